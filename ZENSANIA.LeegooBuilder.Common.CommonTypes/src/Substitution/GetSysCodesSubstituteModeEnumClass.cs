/*
 * Removes trailing mode keywords from a field path that has been split into parts, and reports the
 * chosen substitute mode through the ref parameter. ToShortText, then ToLongText or ToLongSpell,
 * then ToNumber are checked in turn against the current last part. Up to three suffixes can be
 * stripped, and the last check that matches sets the mode. For example, [..., "TONUMBER",
 * "TOSHORTTEXT"] ends as ToNumber with both parts removed. The mode is left unchanged when no
 * keyword matches.
 */
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class GetSysCodesSubstituteModeEnumClass
    {
        public static string[] GetSysCodesSubstituteModeEnumFromProperty(string[] substituteField, ref System.Enum sysCodesSubstituteMode)
        {
            // An empty array throws IndexOutOfRangeException. The same happens at a later check
            // when stripping has left the array empty.
            if (substituteField[substituteField.Length - 1].Equals(
                    "TOSHORTTEXT", System.StringComparison.OrdinalIgnoreCase))
            {
                sysCodesSubstituteMode = SysCodesSubstituteModeEnums.SubstituteMode.ToShortText;
                // Where removes every part equal to the last one, using case-sensitive string
                // equality, not just the final position. So an identical keyword earlier in the
                // path is dropped as well.
                substituteField = substituteField.Where(w => w != substituteField[substituteField.Length - 1]).ToArray();
            }

            if (substituteField[substituteField.Length - 1].Equals("TOLONGTEXT", System.StringComparison.OrdinalIgnoreCase)
                || substituteField[substituteField.Length - 1].Equals("ToLongSpell", 
                    System.StringComparison.OrdinalIgnoreCase))
            {
                sysCodesSubstituteMode = SysCodesSubstituteModeEnums.SubstituteMode.ToLongText;
                substituteField = substituteField.Where(w => w != substituteField[substituteField.Length - 1]).ToArray();
            }
            if (substituteField[substituteField.Length - 1].Equals("TONUMBER", System.StringComparison.OrdinalIgnoreCase))
            {
                sysCodesSubstituteMode = SysCodesSubstituteModeEnums.SubstituteMode.ToNumber;
                substituteField = substituteField.Where(w => w != substituteField[substituteField.Length - 1]).ToArray();
            }

            return substituteField;
        }
    }
}
