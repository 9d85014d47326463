/*
 * Represents one selectable value in an attribute's range. It is copied field by field from a
 * SimpleConfiguratorAttributeValue when constructed, so later changes to the source's properties
 * do not show here.
 */
using System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class MasterDataLogicAttributeRangeItem
	{
		public string AttributeValue { get; set; }
		public Guid? AttributeValueID { get; set; }
		public int? SequentialNumber { get; set; }
		public bool IsNotMultiselectable { get; set; }
		public string LocalizedAttributeValue { get; set; }
		public Guid? ImageID { get; set; }
		public bool IsSpecialValue { get; set; }

		public MasterDataLogicAttributeRangeItem(SimpleConfiguratorAttributeValue configuratorAttributeValue)
		{
			AttributeValue = configuratorAttributeValue.AttributeValue;
			AttributeValueID = configuratorAttributeValue.AttributeValueID;
			IsNotMultiselectable = configuratorAttributeValue.IsNotMultiselectable;
			// The source's Description becomes the localized text, while AttributeValue keeps the
			// raw value.
			LocalizedAttributeValue = configuratorAttributeValue.Description;
			SequentialNumber = configuratorAttributeValue.SequentialNumber;
			ImageID = configuratorAttributeValue.ImageID;
			IsSpecialValue = configuratorAttributeValue.IsSpecialValue;
		}
	}
}
