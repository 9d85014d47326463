/*
 * Turns a substitute mode into a nullable flag. The result is true for ToShortText, false for
 * ToLongText or Default, and null for ToNumber, for a null argument, and for any value that
 * matches none of these.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class GetSysCodesSubstituteModeClass
    {
        public static bool? GetBooleanFromSysCodesSubstituteMode(System.Enum sysCodesSubstituteMode)
        {
            bool? shortText = null;
            if (sysCodesSubstituteMode == null)
            {
                return null;
            }
            
            // Enum.CompareTo throws ArgumentException when the argument's enum type differs from
            // the instance's, so passing a value of any other enum type throws here.
            if (sysCodesSubstituteMode.CompareTo(SysCodesSubstituteModeEnums.SubstituteMode.Default) == 0)
            {
                shortText = false;
            }

            if (sysCodesSubstituteMode.CompareTo(SysCodesSubstituteModeEnums.SubstituteMode.ToNumber) == 0)
            {
                shortText = null;
            }

            if (sysCodesSubstituteMode.CompareTo(SysCodesSubstituteModeEnums.SubstituteMode.ToShortText) == 0)
            {
                shortText = true;
            }

            if (sysCodesSubstituteMode.CompareTo(SysCodesSubstituteModeEnums.SubstituteMode.ToLongText) == 0)
            {
                shortText = false;
            }

            return shortText;
        }
    }
}
