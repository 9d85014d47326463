/*
 * Master-data view of one configurator attribute: its value range items, its rule header and
 * rules, and three name-keyed sets of related attributes (dependent, influencing, bidirectional).
 * The internal constructor creates empty relation sets and an empty rule list. The two Complete
 * sets and RangeItems stay null until they are assigned.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class MasterDataLogicAttribute
	{
		public SimpleConfiguratorAttribute ConfiguratorAttribute { get; }
		/// <summary>
		/// Name is the key MasterDataLogicAttributes uses, so it must be non-null and unique within
		/// one set.
		/// </summary>
		public string Name => ConfiguratorAttribute.Name;
		public MasterDataLogicAttributes DependentAttributes { get; }
		public MasterDataLogicAttributes InfluencingAttributes { get; }
		public MasterDataLogicAttributes BidirectionalAttributes { get; }

		/// <summary>
		/// Settable only inside this assembly and null until assigned, unlike the three relation
		/// sets above, which are read-only.
		/// </summary>
		internal MasterDataLogicAttributes CompleteDependentAttributes { get; set; }
		internal MasterDataLogicAttributes CompleteInfluencingAttributes { get; set; }

		public List<MasterDataLogicAttributeRangeItem> RangeItems { get; set; }

		public RuleHeader RuleHeader { get; set; }

		public LogicRules AttributeLogicRules { get; set; }

		public bool IsBidirectionalBuild { get; set; }

		internal MasterDataLogicAttribute(SimpleConfiguratorAttribute configuratorAttribute)
		{
			DependentAttributes = new MasterDataLogicAttributes();
			InfluencingAttributes = new MasterDataLogicAttributes();
			BidirectionalAttributes = new MasterDataLogicAttributes();
			ConfiguratorAttribute = configuratorAttribute;
			AttributeLogicRules = new LogicRules();
		}
	}
}
