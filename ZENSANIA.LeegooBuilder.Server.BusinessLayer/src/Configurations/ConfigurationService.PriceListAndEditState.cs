/*
 * Looks up which price-list construction kits contain a given element and updates a configuration
 * item's edit state. IsPartOfAPriceList runs one database query over kit headers and their items
 * and returns lightweight headers keyed by each kit's root element. UpdateEditState changes one
 * item's state, records its component id in the caller's change collection and raises the
 * component edit-status program event, gathering script errors instead of stopping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autofac;
using ZENSANIA.BasicHelpers;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using ConstructionKitHeader = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitHeader;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations
{
	public partial class ConfigurationService : Automapper.ServiceWithIdentityCheck.ServiceBase, IConfigurationService
	{
		/// <summary>
		/// Returns one header per matching price list, with MasterStructureID set to the root
		/// item's element id rather than the kit's own id; an empty list means no match.
		/// </summary>
		public Result<List<ConstructionKitHeader>> IsPartOfAPriceList(Guid internalElementId, DateTime? referenceDate = null)
		{
			var result = new List<ConstructionKitHeader>();

			using var ctx = _dbFactory.Create();

			// The element must appear as a non-root item (ParentItemID set). Validity bounds are
			// inclusive and a null bound is open, so for referenceDate 2020-06-01 an item valid
			// from 2020-06-01 with no end date matches. The root item must also be valid on that
			// date. When referenceDate is null, all date checks are skipped.
			ctx.ConstructionKitHeader.Include(x => x.ConstructionKitItems).Where(y => y.TypeOfMasterStructure == (int)MasterStructureType.PriceList)
							   .Where(y => y.ConstructionKitItems.Any(x => x.ParentItemID != null && x.InternalElementID == internalElementId
								                                                                   && (referenceDate == null
									                                                                       || ((x.DateValidFrom == null || x.DateValidFrom <= referenceDate)
									                                                                           && (x.DateValidTo == null || x.DateValidTo >= referenceDate))))).Select(y => new
							   {
								   Root = y.ConstructionKitItems.Where(z => z.ParentItemID == null).FirstOrDefault(),
								   y.Name
							   })
							   .Where(y => referenceDate == null
							               || ((y.Root.DateValidFrom == null || y.Root.DateValidFrom <= referenceDate)
							                   && (y.Root.DateValidTo == null || y.Root.DateValidTo >= referenceDate))).ToList().ForEach(x =>
							   {
								   // Kits whose root item has no element id are left out of the
								   // result.
								   if (x.Root.InternalElementID.HasValue)
								   {
									   result.Add(new ConstructionKitHeader
									   {
										   MasterStructureID = x.Root.InternalElementID.Value,
										   Name = x.Name
									   });
								   }
							   });
			
			return result;
		}

		/// <summary>
		/// Returns early when the state is unchanged, so the id is not recorded and no event runs.
		/// </summary>
		private void UpdateEditState(TreeStructureItem<ConfigurationItem> item, EditState newSubItemEditState, ref TmpChangedItems tmpChangedItems)
		{
			// avoid unnecessary event call for the same edit state!
			if (item.Value.EditState == newSubItemEditState)
			{
				return;
			}

			// The id is recorded before the event runs, so the change is tracked even when the
			// script fails.
			tmpChangedItems.changedIds.Add(item.Value.ComponentID);

			// The previous state is captured before it is overwritten, so the event arguments
			// carry both the new and the old value.
			var oldState = item.Value.EditState;

			item.Value.EditState = newSubItemEditState;

			var scriptExecuteResult = ProgramEventService.OnComponentEditStatusChanged(new ComponentEditStateChangedArgs(item, newSubItemEditState, oldState), out var returnArgs);

			// Script errors are collected as text in tmpChangedItems rather than thrown, leaving
			// the caller to decide how to report them.
			if (scriptExecuteResult.HasErrors)
			{
				tmpChangedItems.scriptErrors.Add(scriptExecuteResult.MessageAsString);
			}
		}
	}
}
