/*
 * Collects the user's inputs for creating a configurator attribute. Every property except
 * ConfiguratorID stores through BindableBase.SetProperty.
 */
using PrismCompatibility;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
	public class ConfiguratorAttributeCreationSettings : BindableBase
    {
		private string _name;
		private string _description;
		private string _groupName;
		private string _attributeValues;
		private int? _unit;
		private string _attributeType;
		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value); }
		}

		public string Description
		{
			get { return _description; }
			set { SetProperty(ref _description, value); }
		}

		public int? Unit
		{
			get { return _unit; }
			set { SetProperty(ref _unit, value); }
		}

		public string AttributeType
		{
			get { return _attributeType; }
			set { SetProperty(ref _attributeType, value); }
		}

		public string GroupName
		{
			get { return _groupName; }
			set { SetProperty(ref _groupName, value); }
		}
		public string AttributeValues
		{
			get { return _attributeValues; }
			set
			{
				// Pipe-separated values are stored one per line. For example, "S|M|L" becomes
				// three lines joined by Environment.NewLine. A null value skips the replacement
				// and is stored as null.
				if (value?.Contains('|') == true) // replace (splitted) Indexes
				{
					value = value.Replace("|", System.Environment.NewLine);
				}
				SetProperty(ref _attributeValues, value);
			}
		}


		/// <summary>
		/// An auto-property, so setting it sends no change notification.
		/// </summary>
		public System.Guid ConfiguratorID { get; set; }
	}
}
