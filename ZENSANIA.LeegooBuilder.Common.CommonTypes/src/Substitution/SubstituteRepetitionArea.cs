/*
 * Reads a named public property of a TextRepetitionAreaItem by reflection and returns it as text.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class SubstituteRepetitionArea
    {
        /// <summary>
        /// Returns "" when no public property has that exact case-sensitive name or when its value
        /// is null. Otherwise it returns the value's ToString(). The property is looked up by name
        /// again for each use.
        /// </summary>
        public static string GetRepetitionAreaField(string substField, TextRepetitionAreaItem textRepetitionAreaItem, SysCodes sysCodes)
        {

            string substStr = "";//default substitute for unknown fields

            if (typeof(TextRepetitionAreaItem).GetProperty(substField) != null && typeof(TextRepetitionAreaItem).GetProperty(substField).GetValue(textRepetitionAreaItem, null) != null)
            {
                substStr = typeof(TextRepetitionAreaItem).GetProperty(substField).GetValue(textRepetitionAreaItem, null).ToString();
            }

            return substStr;
        }


    }
}
