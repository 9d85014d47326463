/*
 * Resolves a named person field into substitution text. GetPersonField can switch to a Unicode
 * variant of the field, turns Salutation and ShortSalutation into a lookup of the gender code,
 * reads the property by reflection and then translates code fields through the system codes. The
 * static UseFreeText switch is shared by all callers and makes Position return the free-text
 * position. GetLBUserField applies the same steps to an LBUser's person.
 */
using System;
using System.Linq;
using System.Reflection;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;


namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class PersonPositionSubstitution
    {
        /// <summary>
        /// Shared process-wide, so setting it changes the Position output of every later
        /// GetPersonField call.
        /// </summary>
        public static bool UseFreeText { get; set; }
    }

    public static class SubstitutePerson
    {
        /// <summary>
        /// Hilfsroutine zum entscheiden ob das Feld eine Unicode-Variante gefordert ist
        /// </summary>
        private static bool CheckUniCodePersonFields(string substField)
        {
            // For these names GetPersonField appends "U" and reads that property when showUniCode
            // is true; any other name is read unchanged.
            if ((substField == "Email") ||
                (substField == "Fax") ||
                (substField == "HomeTelephone") ||
                (substField == "MobileNumber") ||
                (substField == "Telephone") ||
                (substField == "Position") ||
                (substField == "Department") ||
                (substField == "Title") ||
                (substField == "FirstName") ||
                (substField == "Name"))
                return true;
            return false;
        }

        public static object GetPersonField(string substField, PersonItem person, SysCodes sysCodes, bool showUniCode, Enum sysCodesSubstituteMode)
        {
            var sysCodesSubstEntryMode = GetSysCodesSubstituteModeClass.GetBooleanFromSysCodesSubstituteMode(sysCodesSubstituteMode);
            // The free-text path skips the PERSFUNC code lookup and returns an empty string when
            // the person or the text is null.
            if ((substField == "Position") && PersonPositionSubstitution.UseFreeText)
            {
                return (showUniCode ? person?.PositionStringU : person?.PositionString) ?? string.Empty;
            }

            bool bShortSalutation = false;
            bool bSalutation = false;
            if (showUniCode)
            {
                // Because "Position" becomes "PositionU", the PERSFUNC translation at the end no
                // longer matches and the Unicode text is returned as read.
                if (CheckUniCodePersonFields(substField))
                    substField += "U";
            }
            // Both salutation names read the Gender property; the two flags remember which form
            // was asked for.
            if ((substField == "Salutation") || (substField == "ShortSalutation"))
            {
                bShortSalutation = (substField == "ShortSalutation");
                bSalutation = (substField == "Salutation");
                substField = "Gender";
            }
            var prop = typeof(PersonItem).GetProperty(substField);
            var value = "" as object;

            // A null person or null property value leaves value as "", which skips the code
            // translations below.
            if ((person != null) && (typeof(PersonItem).GetProperty(substField) != null))
            {
                if (typeof(PersonItem).GetProperty(substField).GetValue(person, null) != null)
                {
                    value = typeof(PersonItem).GetProperty(substField).GetValue(person, null);
                }
            }

            // prop is dereferenced here, but this only runs when value is non-empty, which needs a
            // matching property.
            if (value != null && value.ToString() != "" && (prop.PropertyType.FullName.Contains("System.DateTime")))
            {
                value = ((DateTime)value).ToString("d", System.Globalization.CultureInfo.CurrentCulture);
            }

            // A non-empty gender code is translated in short form, and the result plus "K" (short)
            // or "L" (long) is looked up in the ANREDE group. Example: if the code translates to
            // "X", ShortSalutation looks up "XK".
            if ((bShortSalutation | bSalutation) && (value != null))
            {
                string sGender = string.Empty;

                if (!string.IsNullOrEmpty(value.ToString()))
                {
                    sGender = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "GESCHLECHT", true);
                }

                if (!string.IsNullOrEmpty(sGender))
                {
                    string sShortSalutation = sGender + "K";
                    string sSalutation = sGender + "L";

                    if (bShortSalutation && (value.ToString() != ""))
                    {
                        value = SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes(sShortSalutation, sysCodes, "ANREDE");
                    }

                    if (bSalutation && (value.ToString() != ""))
                    {
                        value = SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes(sSalutation, sysCodes, "ANREDE");
                    }
                }
                else
                {
                    // Without a gender the keys "NK" and "NL" are tried; a lookup that returns the
                    // key itself counts as no entry and yields an empty string.
                    string sShortSalutation = "NK";
                    string sSalutation = "NL";

                    if (bShortSalutation)
                    {
                        value = SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes(sShortSalutation, sysCodes, "ANREDE");
                        if ((string)value == sShortSalutation)
                        {
                            value = string.Empty;
                        }
                    }

                    if (bSalutation)
                    {
                        value = SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes(sSalutation, sysCodes, "ANREDE");
                        if ((string)value == sSalutation)
                        {
                            value = string.Empty;
                        }
                    }
                }
            }

            // BusinessField holds an int code translated through BUSIFIELD; an empty value is
            // kept.
            if (substField == "BusinessField")
            {
                if (value.ToString() != "")
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "BUSIFIELD", sysCodesSubstEntryMode);
            }

            // Gender is only translated as itself when no salutation was asked for; a salutation
            // has already replaced value with text.
            if ((substField == "Gender") && !(bShortSalutation | bSalutation))
            {
                if (value.ToString() != "")
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "GESCHLECHT", sysCodesSubstEntryMode);
            }

            if (substField == "Position")
            {
                if (value.ToString() != "")
                    value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "PERSFUNC", sysCodesSubstEntryMode);
            }
            return value ?? string.Empty;
        }

        /// <summary>
        /// lbuser must be non-null because its Person is read directly; the result is always turned
        /// into a string.
        /// </summary>
        public static string GetLBUserField(string substField, LBUser lbuser, SysCodes sysCodes, bool showUniCode, Enum sysCodesSubstituteMode)
        {
            return GetPersonField(substField, lbuser.Person, sysCodes, showUniCode, sysCodesSubstituteMode).ToString();
        }
    }
}
