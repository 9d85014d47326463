using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
	/// <summary>
	/// Groupcharacteristics as a wrapper-type, because the length can be any size
	/// </summary>
	[IsScriptRelevant]
	public class GroupCharacteristicsField
	{
		/// <summary>
		/// The element
		/// </summary>
		readonly Element _element;
		/// <summary>
		/// The string is padded to this length before writing, so positions above 100 are past the
		/// padding.
		/// </summary>
		const int GroupCharacteristicsFieldLength = 100;

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="element"></param>
		public GroupCharacteristicsField(Element element)
		{
			_element = element;
		}

		/// <summary>
		/// Gets or Sets the value if the digit is e.g. 002
		/// </summary>
		/// <param name="lfd"></param>
		/// <returns></returns>
		public bool this[int lfd]
		{
			// Formats the position as three digits, for example 2 becomes "002", before the string
			// indexer parses it back.
			get { return this[lfd.ToString("D3")]; }
			set { this[lfd.ToString("D3")] = value; }
		}

		/// <summary>
		/// Gets or sets value by string 
		/// </summary>
		/// <param name="lfd"></param>
		/// <returns></returns>
		public bool this[string lfd]
		{
			get
			{
				if (_element.GroupCharacteristics == null)
					return false;

				// Positions are 1-based, so "001" reads the first character; non-numeric text
				// makes int.Parse throw.
				int index = int.Parse(lfd) - 1;
				//It can be that HST has not all digits
				if (_element.GroupCharacteristics.Length < (index + 1))
					return false;

				// Only the character '1' counts as set; a space or any other character reads as
				// false.
				return _element.GroupCharacteristics[index] == '1';
			}
			set
			{
				string tmp = "";
				if (_element.GroupCharacteristics != null)
					tmp = _element.GroupCharacteristics;
				// Padding lets a position beyond the current length be written; the gap is filled
				// with spaces.
				tmp = tmp.PadRight(GroupCharacteristicsFieldLength);
				int index = int.Parse(lfd) - 1;
				tmp = CommonUtils.ReplaceAt(tmp, index, value ? '1' : '0');
				// Trailing spaces are trimmed, so clearing the last set position can still leave a
				// trailing '0'.
				_element.GroupCharacteristics = tmp.TrimEnd();
			}
		}
	}
}
