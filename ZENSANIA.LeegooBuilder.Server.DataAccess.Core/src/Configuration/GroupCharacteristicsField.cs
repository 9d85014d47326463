namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

	[IsScriptRelevant]
	public class GroupCharacteristicsField
	{
		/// <summary>
		/// Max Länge muss 100 sein, weil es ein fixer wert ist, was den BK von EW GCF eingelesen wird
		/// </summary>
		private const int GroupCharacteristicsFieldLength = 100;

		private readonly ConfigurationItem _configurationItem;

		public GroupCharacteristicsField(ConfigurationItem configurationItem)
		{
			_configurationItem = configurationItem;
		}

		/// <summary>
		/// Position numbers are formatted to three digits, so 7 becomes "007".
		/// </summary>
		public bool this[int lfd]
		{
			get => this[lfd.ToString("D3")];
			set => this[lfd.ToString("D3")] = value;
		}

		public bool this[string lfd]
		{
			get
			{
				if(_configurationItem.GroupCharacteristics == null)
				{
					return false;
				}

				// Positions are 1-based, so "001" is character 0; a string that is not a number
				// throws FormatException.
				int index = int.Parse(lfd) - 1;

				// Positions beyond the stored string read as false.
				if(_configurationItem.GroupCharacteristics.Length < (index + 1))
				{
					return false;
				}

				return _configurationItem.GroupCharacteristics[index] == '1';
			}
			set
			{
				string groupCharacteristics = "";

				if(_configurationItem.GroupCharacteristics != null)
				{
					groupCharacteristics = _configurationItem.GroupCharacteristics;
				}

				// Padding with spaces makes any position up to 100 writable; the trailing spaces
				// are trimmed again when the value is stored.
				groupCharacteristics = groupCharacteristics.PadRight(GroupCharacteristicsFieldLength);

				int index = int.Parse(lfd) - 1;

				groupCharacteristics = CommonUtils.ReplaceAt(groupCharacteristics, index, value ? '1' : '0');
				_configurationItem.GroupCharacteristics = groupCharacteristics.TrimEnd();

				// A write from the script engine also records Script as the source of that
				// position.
				if(CommonUtils.IsCalledByScriptEngine())
				{
					_configurationItem.GroupCharacteristicsValueSourceField[lfd] = PropertyValueSource.Script;
				}
			}
		}
	}

	/// <summary>
	/// Handelt es sich hier, woher die Property gesetzt wurde
	/// "", " " = keine Herkunft (kann überschrieben werden)
	/// "L" = Manuell geändert (kann nicht überschrieben werden)
	/// "X" = Elementabhängigkeit (kann überschrieben werden)
	/// "R" = Regeländerung (kann überschrieben werden)
	/// "D" = Übernahme vom Projekt (kann überschrieben werden)
	/// "A" = Analyse (kann überschrieben werden)
	/// "S" = "Skript: kann überschrieben werden
	/// </summary>
	public class GroupCharacteristicsValueSourceField
	{
		/// <summary>
		/// Max Länge muss 100 sein, weil es ein fixer wert ist, was den BK von EW GCF eingelesen wird
		/// </summary>
		private const int GroupCharacteristicsValueSourceFieldLength = 100;

		private readonly ConfigurationItem _configurationItem;

		public GroupCharacteristicsValueSourceField(ConfigurationItem configurationItem)
		{
			_configurationItem = configurationItem;
		}

		public PropertyValueSource this[int lfd]
		{
			get => this[lfd.ToString("D3")];
			set => this[lfd.ToString("D3")] = value;
		}

		public PropertyValueSource this[string lfd]
		{
			get
			{
				if(_configurationItem.BoolsValueSource == null)
				{
					return PropertyValueSource.None;
				}

				int index = int.Parse(lfd) - 1;

				if(_configurationItem.BoolsValueSource.Length < (index + 1))
				{
					return PropertyValueSource.None;
				}

				// Spaces written as padding between positions read as no source.
				if(_configurationItem.BoolsValueSource[index] == ' ')
				{
					return PropertyValueSource.None;
				}

				return (PropertyValueSource)_configurationItem.BoolsValueSource[index];
			}
			set
			{
				string boolsValueSource = _configurationItem.BoolsValueSource ?? "";

				boolsValueSource = boolsValueSource.PadRight(GroupCharacteristicsValueSourceFieldLength);

				int index = int.Parse(lfd) - 1;

				// The enum value is stored as a single character, which the getter casts back.
				boolsValueSource = CommonUtils.ReplaceAt(boolsValueSource, index, (char)value);
				_configurationItem.BoolsValueSource = boolsValueSource.TrimEnd();
			}
		}
	}
}
