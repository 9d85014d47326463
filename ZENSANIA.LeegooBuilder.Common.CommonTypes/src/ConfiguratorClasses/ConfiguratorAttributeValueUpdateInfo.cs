/*
 * Carries the change data for one configurator attribute value, copied from a
 * ConfiguratorAttributeValue together with its attribute name and configurator ID.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    public class ConfiguratorAttributeValueUpdateInfo
    {
		public string AttributeName { get; set; }

		public string AttributeValue { get; set; }
		

		public Guid AttributeValueID { get; set; }

		public DateTime? ModifyDate { get; set; }

		public Guid? Modifier { get;set; }

		public Guid? ConfiguratorID { get; set;}

		public ConfiguratorAttributeValueUpdateInfo()
		{
		}

		/// <summary>
		/// Dereferences configuratorAttributeValue right away, so it must not be null. Only the
		/// value, its ID, the modifier and the modify date are copied from it.
		/// </summary>
		public ConfiguratorAttributeValueUpdateInfo(ConfiguratorAttributeValue configuratorAttributeValue, string attributeName, Guid? configuratorID)
		{
			AttributeValue = configuratorAttributeValue.AttributeValue;
			AttributeValueID = configuratorAttributeValue.AttributeValueID;
			Modifier = configuratorAttributeValue.Modifier;
			ModifyDate = configuratorAttributeValue.ModifyDate;
			AttributeName = attributeName;
			ConfiguratorID = configuratorID;
		}

		public override string ToString()
		{
			// For example, the value "10" with the name "Width" gives "10 [Width]".
			return AttributeValue + " [" + AttributeName + "]";
		}
	}
}
