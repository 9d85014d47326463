/*
 * Wraps a construction kit item as a node in a tree of structure items; LogicLinker fills in its
 * rule header and rules. AddChild records the parent link, and PositionNumber walks that link to
 * build a dotted position. Element loads the item's element on first use through the identity
 * service and caches it on the construction kit item.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class LogicStructureItem
	{
		private LogicStructureItem _parent;

		public ConstructionKitItem ConstructionKitItem { get; set; }

		/// <summary>
		/// Reads through to ConstructionKitItem, so that item must be set before this is used.
		/// </summary>
		public Guid MasterStructureItemID => ConstructionKitItem.MasterStructureItemID;

		public RuleHeader RuleHeader { get; set; }

		public LogicRules StructureItemLogicRules { get; set; }

		public List<LogicStructureItem> Children { get; set; }

		private readonly IIdentityService _identityService;

		/// <summary>
		/// Indicates that the structure item is automatically selected, regardless of whether there is a rule for it.
		/// </summary>
		public bool IsAlwaysSelected => ConstructionKitItem.IsAlwaysSelected.GetValueOrDefault() == 1 || ConstructionKitItem.IsRoot;

		public LogicStructureItem(IIdentityService identityService)
		{
			_identityService = identityService;
			Children = new List<LogicStructureItem>();
			StructureItemLogicRules = new LogicRules();
		}

		/// <summary>
		/// Only children added through this method get a parent. A node added to Children directly
		/// reports position "1".
		/// </summary>
		public void AddChild(LogicStructureItem childLogicStructureItem)
		{
			Children.Add(childLogicStructureItem);
			childLogicStructureItem._parent = this;
		}

		/// <summary>
		/// Computed recursively on every read from zero-based sequential numbers. The root gives
		/// "1", a child with SequentialNumber 0 gives "1.1", and its child with SequentialNumber 2
		/// gives "1.1.3".
		/// </summary>
		public string PositionNumber
		{
			get
			{
				if (_parent == null)
				{
					return "1";
				}

				return $"{_parent.PositionNumber}.{ConstructionKitItem.SequentialNumber + 1}";
			}
		}

		public bool HasRules()
		{
			return StructureItemLogicRules != null && StructureItemLogicRules.Count > 0;
		}

		public Element Element
		{
			get
			{
				// Load the Element which belongs to this structure item, if the Element is not alaready loaded.
				if (ConstructionKitItem.Element == null && ConstructionKitItem.InternalElementID != null)
				{
					// Loads the element by primary key, then its variable fields. The result is
					// stored on ConstructionKitItem, so later reads reuse it. Without an
					// InternalElementID the property returns null.
					var elementRepository = _identityService.Repository<IElementsRepository>();
					ConstructionKitItem.Element = elementRepository.LoadByPrimaryKey(ConstructionKitItem.InternalElementID.Value);
					ElementHelper.LoadVarFields(ConstructionKitItem.Element, _identityService.ToCoreStartupInfo());
				}
				return ConstructionKitItem.Element;
			}
		}
	}
}
