using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
	/// <summary>
	/// The related objects of a configurator attribute and the flags read from its columns
	/// (type 'S' string, 'T' text, 'I' integer, 'R' real; 1 = set for the 0/1 columns).
	/// </summary>
	public partial class ConfiguratorAttribute
	{
		public ConfiguratorAttributeValues ConfiguratorAttributeValues { get; set; } = new ConfiguratorAttributeValues();

		public ConfiguratorAttributeGroup ConfiguratorAttributeGroup { get; set; }

		public ConfiguratorAttributeDictionary Dictionary { get; set; }

		public ConfiguratorAttributeDictionaryEntry CurrentDictionaryEntry { get; set; }

		public ConfiguratorTextAttributeDictionary TextAttributeDictionary { get; set; }

		/// <summary>
		/// The text of the current dictionary entry, else of the only entry, else empty.
		/// Setting it changes the current entry only.
		/// </summary>
		public string Description
		{
			get
			{
				if (CurrentDictionaryEntry != null)
					return CurrentDictionaryEntry.Description;
				if (Dictionary?.Count == 1 && !string.IsNullOrEmpty(Dictionary[0]?.Description))
					return Dictionary[0].Description;
				if (!string.IsNullOrEmpty(FallbackDescription))
					return FallbackDescription;
				return string.Empty;
			}
			set
			{
				if (CurrentDictionaryEntry != null)
					CurrentDictionaryEntry.Description = value;
			}
		}

		public string AttributeGroupName => ConfiguratorAttributeGroup?.Name;

		/// <summary>The description in the basic language, used when the current language has none (as on the group).</summary>
		public string FallbackDescription { get; set; }

		public int? AttributeGroupSequentialNumber => ConfiguratorAttributeGroup?.SequentialNumber;

		/// <summary>Set by the maintenance service: the attribute of an attribute definition is used by a configurator.</summary>
		public bool IsUsedInConfigurators { get; set; }

		public bool IsStringAttribute => AttributeType == "S";

		public bool IsTextAttribute => AttributeType == "T";

		public bool IsIntegerAttribute => AttributeType == "I";

		public bool IsRealAttribute => AttributeType == "R";

		public bool IsNumericAttribute => IsIntegerAttribute || IsRealAttribute;

		public bool IsNotDeleted => ChangeTracker.State != ObjectState.Deleted;

		public bool IsMultiselect
		{
			get => MultiSelect == 1;
			set => MultiSelect = value ? 1 : 0;
		}

		public bool IsNoGUI
		{
			get => NoGUI == 1;
			set => NoGUI = value ? 1 : 0;
		}

		public bool IsMustFill
		{
			get => MustFill == 1;
			set => MustFill = value ? 1 : 0;
		}

		public bool IsFixed
		{
			get => Fixed == 1;
			set => Fixed = value ? 1 : 0;
		}

		public bool IsLeading
		{
			get => Leading == 1;
			set => Leading = value ? 1 : 0;
		}
	}
}
