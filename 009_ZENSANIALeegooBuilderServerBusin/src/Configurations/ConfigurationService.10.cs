extern alias uidesigner;
extern alias referenceset;
extern alias uidesignercrmproxy;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Loader;
using System.Runtime.Versioning;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Aspose.Words;
using Autofac;
using ClosedXML;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Misc;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck.Helpers;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Contracts;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses.MaterialsAndOrders;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Misc.Evaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Calculation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.ExternalPartInformation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.TimeManagement;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Scripting.Classes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Security;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Security.SecurityCalcItems;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Validation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Validation.Misc;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Validation.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Validation.Security;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.ClientDll;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Dictionary.Criteria;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Goods;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Inventory;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Localization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Logging;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.OrderAndMaterialsCalc;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Proposals.Criteria;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Proposals.ExternalPartInformation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Proposals.TemplateManagement;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Security;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.SolutionFs.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Timemanagement;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Validation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.WorkingFileTheory;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Dictionary;
using ZENSANIA.LeegooBuilder.Server.Entities.Proposals;
using ZENSANIA.LeegooBuilder.Server.Entities.Proposals.Calculation;
using ZENSANIA.LeegooBuilder.Server.Entities.Proposals.ExternalPartInformation;
using ZENSANIA.LeegooBuilder.Server.Entities.Proposals.TimeManagement;
using ZENSANIA.LeegooBuilder.Server.Entities.Security;
using ZENSANIA.LeegooBuilder.Server.Entities.Security.SecurityCalcItems;
using ZENSANIA.LeegooBuilder.Server.Entities.Validation;
using ZENSANIA.LeegooBuilder.Server.Entities.Validation.Misc;
using ZENSANIA.LeegooBuilder.Server.Entities.Validation.Proposals;
using ZENSANIA.LeegooBuilder.Server.Entities.Validation.Log;
using ZENSANIA.LeegooBuilder.Server.Entities.Validation.Security;
using ZENSANIA.LeegooBuilder.Server.ExchangeImport;
using ZENSANIA.LeegooBuilder.Server.ExchangeImport.Solutions.Entities;
using ZENSANIA.LeegooBuilder.Server.ExchangeImport.Solutions.Importer.MultiProposalImport;
using ZENSANIA.LeegooBuilder.Server.ExchangeImport.Solutions.LegacyModels.SolutionPointCase;
using ZENSANIA.Licensing;
using ZENSANIA.LicensingHelper;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.Misc;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Notification;
using ZENSANIA.DataProviders.Security;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Common.Security.AccessRightProvider;
using ZENSANIA.LeegooBuilder.Common.Security.Constants;
using ZENSANIA.LeegooBuilder.Common.Security.Implementation;
using ZENSANIA.LeegooBuilder.Common.Security.IpAndTimeCheck;
using ZENSANIA.LeegooBuilder.Common.Security.MenuAndPageLocking;
using ZENSANIA.LeegooBuilder.Common.Security.MenuAndPageLocking.Entities;
using ZENSANIA.LeegooBuilder.Common.Security.MenuAndPageLocking.Mapper;
using ZENSANIA.LeegooBuilder.Common.Security.Proxy;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Scripting;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Scripting.Entities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Globalization.Entities.Enum;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.BulkWriteLogic.CalculationData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.DAO.Globalization;
using ZENSANIA.LeegoSqlServerRessource;
using ZENSANIA.LeegooBuilder.Server.ExchangeImport.Solutions.Importer.ListImport;
using ZENSANIA.SqlServerAndDatabaseHelper;
using Microsoft.Data.SqlClient;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services.LeegoSqlServerRessource;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services.LeegoSqlServerRessource.Helpers;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Shared;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Shared.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Export.Server;
using ZENSANIA.SerializeHelper;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

public partial class ConfigurationService : ServiceBase, IConfigurationService
{
    public async Task<Result<MoveConfigurationItemsReturnParameters>> MoveConfigurationItems(MoveConfigurationItemsParameters args)
    {
        try
        {
            // The proposal is read without taking a lock.
            var proposal = ProposalService.GetProposal(args.InternalProposalId, lockProposal: false);
            // A null proposal, a null configuration and an empty configuration all lead to the
            // same "empty or not loaded" error below.
            if (proposal?.Configuration?.Count > 0)
            {
                var configuration = proposal.Configuration;
                // The reference is the first breadth-first match on ComponentID. Unless the insert
                // mode is Child, a node whose ID equals the first requested item is never accepted
                // as reference, so an item is not placed next to itself.
                var referenceTreeNode = configuration.FindInBreadth(x => args.ReferenceItemId == x.Value.ComponentID && (args.InsertMode == TreeStructureItemInsertMode.Child || args.ConfigurationItemIds?.FirstOrDefault() != x.Value.ComponentID));
                if (referenceTreeNode != null)
                {
                    var itemsToMove = new List<TreeStructureItem<ConfigurationItem>>();
                    // IDs not found in the configuration are dropped without an error, and the
                    // return value lists only the items actually moved. A duplicate ID is looked
                    // up again and added twice.
                    args.ConfigurationItemIds?.ForEach(itemId =>
                    {
                        var itemToMove = configuration.FindInBreadth(x => itemId == x.Value.ComponentID);
                        if (itemToMove != null)
                            itemsToMove.Add(itemToMove);
                    });
                    // The request may list IDs in any order; sorting by AbsoluteIndex puts the
                    // moved items in their current tree order. For example, IDs 9, 4, 7 at indexes
                    // 30, 10, 20 become 4, 7, 9.
                    itemsToMove.Sort((x, y) => x.Value.AbsoluteIndex.CompareTo(y.Value.AbsoluteIndex));

                    var validatorMessages = new StringBuilder();
                    itemsToMove.ForEach(itemToMove =>
                    {
                    });
                    if (validatorMessages.Length > 0)
                        return new Error($"Items cannot be moved:\n{validatorMessages}");

                    // Property-changed notifications on the moved items stay suspended while the
                    // tree is rearranged. Without this, each intermediate step of the reorder
                    // would raise its own notification.
                    itemsToMove.ForEach(itemToMove => itemToMove.Value.SetSuspendingPropertyChanged(true));
                    // BeginInit and EndInit bracket all ReorderNode calls so the configuration
                    // handles them as one batch. Any change added to the reorder must stay between
                    // these two calls.
                    configuration.BeginInit();
                    // If none of the requested IDs was found, the list is empty and First throws.
                    // The catch below turns that into an Error result.
                    var firstItem = itemsToMove.First();
                    // Only the first item is placed relative to the reference with the requested
                    // insert mode. The others then follow that first item, so the group stays
                    // together.
                    ReorderNode(firstItem, referenceTreeNode, args.InsertMode);
                    // The remaining items are handled from last to first, each placed relative to
                    // the first moved item. This order matters: with items A, B, C, moving C and
                    // then B next to A gives A, B, C rather than A, C, B.
                    itemsToMove.Skip(1).Reverse().ForEach(itemToMove =>
                    {
                        ReorderNode(itemToMove, itemsToMove[0]);
                    });
                    configuration.EndInit();

                    // Notifications are turned back on only after EndInit. Each moved item is then
                    // marked as modified so its new position counts as a change.
                    itemsToMove.ForEach(itemToMove =>
                    {
                        itemToMove.Value.SetSuspendingPropertyChanged(false);
                        itemToMove.Value.MarkAsModified();
                    });

                    return new MoveConfigurationItemsReturnParameters
                    {
                        MovedConfigurationItems = itemsToMove.Select(item => item.Value.ComponentID).ToList()
                    };
                }

                return new Error($"Reference item with ID {args.ReferenceItemId} not found in configuration.");
            }

            return new Error("Configuration is empty or not loaded.");
        }
        catch (Exception e)
        {
            // Any exception, including one from the tree operations, is returned as an Error
            // result instead of being thrown; database: false is passed with it.
            return new Error(e, database: false);
        }
    }
}
