/*
 * Returns the system cultures whose Name matches one of the given names, sorted by IETF language
 * tag.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Linq;

	public class CultureSelector
	{
		public static List<CultureInfo> GetCultures(List<string> names)
		{
			// The match is ordinal and case-sensitive, and names that match no culture are
			// ignored.
			return CultureInfo.GetCultures(CultureTypes.AllCultures).OrderBy(c => c.IetfLanguageTag).Where(culture=>names.Any(culture.Name.Equals)).ToList();
		}
	}
}
