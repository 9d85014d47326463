/*
 * Resolves a named substitution field against a company record, either from a CompanyItem property
 * found by reflection or from the company's custom definition values. Coded values are then turned
 * into their text from the sys codes. GetCompanyField is the main entry point. It can switch to
 * the Unicode variant of a field, formats date values, and loads custom definition values on the
 * first miss, storing them on the company. GetCompanyFieldValueForShowPoBox builds on
 * GetCompanyField and the proposal's ShowPoBox field to choose between street and PO box address
 * lines. GetProjectCompanyField is a reduced reflection-only lookup.
 */
using ZENSANIA.BasicHelpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using NLog;
using System;
using System.Linq;
using System.Reflection;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class SubstituteCompany
    {
        /// <summary>
        /// Matches exact, case-sensitive names only. These are the address fields whose output
        /// depends on whether the PO box or the street address is shown. GetCompanyField uses this
        /// list to keep such names from getting the "U" suffix.
        /// </summary>
        private static bool CheckShowPoBoxFields(string substField)
        {
            return substField == "Street1"
                || substField == "Street1U"
                || substField == "StreetNumber"
                || substField == "Street2"
                || substField == "Street2U"
                || substField == "PostOfficeBoxDescription"
                || substField == "PostOfficeBox"
                || substField == "PostOfficeBoxTown"
                || substField == "PostOfficeBoxTownU" 
                || substField == "ZipCodeForPostOfficeBox"
                || substField == "ZipCode";
        }

        /// <summary>
        /// Lists the fields that have a Unicode twin property named with a trailing "U". Street1,
        /// Street2 and PostOfficeBoxTown also appear in CheckShowPoBoxFields, so GetCompanyField
        /// never suffixes them. For those fields GetCompanyFieldValueForShowPoBox picks the "U"
        /// variant itself.
        /// </summary>
        private static bool CheckUniCodeCompanyFields(string substField)
        {
            return substField == "UserField1"
                || substField == "UserField2"
                || substField == "UserField3"
                || substField == "UserField4"
                || substField == "UserField5"
                || substField == "UserField6"
                || substField == "UserField7"
                || substField == "UserField8"
                || substField == "UserField9"
                || substField == "UserField10"
                || substField == "CompanyTitle"
                || substField == "Town"
                || substField == "Street1"
                || substField == "Street2"
                || substField == "Name1"
                || substField == "Name2"
                || substField == "Name3"
                || substField == "PostOfficeBoxTown";
        }

        /// <summary>
        /// Returns the text for one address field given its already resolved Value. The PO box
        /// branch is taken when the company has a non-empty PostOfficeBox and the proposal's
        /// ShowPoBox field reads "1". In that case street lines and Town are blanked and the PO box
        /// fields pass through. Otherwise the street fields pass through and the PO box fields are
        /// blanked. Any field not named in the branch taken, such as Town in the street branch,
        /// returns "".
        /// </summary>
        private static string GetCompanyFieldValueForShowPoBox( string substField, CompanyItem company, SysCodes sysCodes, Proposal proposal, object Value, bool showUniCode, Enum sysCodesSubstituteMode)
        {
            string returnString =  "";

            // A global switch, separate from the showUniCode argument, that decides whether
            // Street1, Street2 and PostOfficeBoxTown are read from their "U" properties.
            bool showUniCodeCustomer = DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled;

            // GetCompanyField returns "" rather than null when the property is missing or null, so
            // a company without a PO box fails the second test. The ShowPoBox check requires the
            // exact text "1", so any other value selects the street branch.
            if(GetCompanyField("PostOfficeBox", company, sysCodes, proposal, showUniCode, SysCodesSubstituteModeEnums.SubstituteMode.ToLongText) != null && GetCompanyField("PostOfficeBox", company, sysCodes, proposal, showUniCode, SysCodesSubstituteModeEnums.SubstituteMode.ToLongText).ToString() != "" && SubstituteProposal.GetProposalField("ShowPoBox", proposal, sysCodes, sysCodesSubstituteMode).ToString() == "1")
            {
                if (substField == "Town")
                {
                    returnString = "";
                }
                if (substField == "Street1")
                {
                    returnString = "";
                }
                if (substField == "Street1U")
                {
                    returnString = "";
                }
                if (substField == "StreetNumber")
                {
                    returnString = "";
                }
                if (substField == "Street2")
                {
                    returnString = "";
                }
                if (substField == "Street2U")
                {
                    returnString = "";
                }
                if (substField == "PostOfficeBoxDescription")
                {
                    // Value must unbox to an int code here. It is mapped through the POBOXTXT sys
                    // code group, and the literal true is passed as the toShortText flag.
                    returnString = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)Value, sysCodes, "POBOXTXT", true);
                }
                if (substField == "PostOfficeBox")
                {
                    returnString = Value.ToString();
                }
                // PostOfficeBoxTown is resolved here; the remaining PO box and zip code fields are
                // resolved in the else branch below.
                if (substField == "PostOfficeBoxTown")
                {
                    if(showUniCodeCustomer)
                    {
                        // Looks up the Unicode twin directly. Value was resolved for the plain
                        // field, so it cannot be reused for the Unicode text.
                        returnString = GetCompanyField("PostOfficeBoxTownU", company, sysCodes, proposal, showUniCode, SysCodesSubstituteModeEnums.SubstituteMode.ToLongText).ToString();
                    }
                    else
                    {
                        returnString = Value.ToString();
                    }
                }
                else
                {
                    if (substField == "PostOfficeBoxTownU")
                    {
                        returnString = Value.ToString();
                    }
                    if (substField == "ZipCodeForPostOfficeBox")
                    {
                        returnString = Value.ToString();
                    }
                    // With the PO box shown, ZipCode still passes through.
                    if (substField == "ZipCode")
                    {
                        returnString = Value.ToString();
                    }
                }
            }
            else
            {
                // Street branch. Street1 and Street2 follow the same Unicode switch used for
                // PostOfficeBoxTown above, while the already-Unicode fields pass Value through
                // unchanged.
                if (substField == "Street1")
                {
                    if (showUniCodeCustomer)
                    {
                        returnString = GetCompanyField("Street1U", company, sysCodes, proposal, showUniCode, SysCodesSubstituteModeEnums.SubstituteMode.ToLongText).ToString();
                    }
                    else
                    {
                        returnString = Value.ToString();
                    }
                }
                if (substField == "Street1U")
                {
                    returnString = Value.ToString();
                }
                if (substField == "StreetNumber")
                {
                    returnString = Value.ToString();
                }
                if (substField == "Street2")
                {
                    if (showUniCodeCustomer)
                    {
                        returnString = GetCompanyField("Street2U", company, sysCodes, proposal, showUniCode, SysCodesSubstituteModeEnums.SubstituteMode.ToLongText).ToString();
                    }
                    else
                    {
                        returnString = Value.ToString();
                    }
                }
                if (substField == "Street2U")
                {
                    returnString = Value.ToString();
                }
                if (substField == "ZipCode")
                {
                    returnString = Value.ToString();
                }
                // When the street address is shown, the PO box zip code and the other PO box lines
                // are emptied, so a template holding both address forms prints only one.
                if (substField == "ZipCodeForPostOfficeBox")
                {
                    returnString = "";
                }
                if (substField == "PostOfficeBoxDescription")
                {
                    returnString = "";
                }
                if (substField == "PostOfficeBox")
                {
                    returnString = "";
                }
                if (substField == "PostOfficeBoxTown")
                {
                    returnString = "";
                }
                if(substField == "PostOfficeBoxTownU")
                {
                    returnString = "";
                }
            }

            return returnString;
        }

        /// <summary>
        /// Resolves substField to an object. A CompanyItem property is tried first, then a company
        /// custom definition value, and the result finally goes through the sys code mapping in
        /// SubstituteCodeFromCompanyProperties. A field that matches neither source yields "".
        /// langs is used only for date formatting.
        /// </summary>
        public static object GetCompanyField(string substField, CompanyItem company, SysCodes sysCodes, Proposal proposal, bool showUniCode, Enum mode, LanguageOptions langs = null)
        {
            // The nullable flag derived from mode is passed on to every sys code lookup as its
            // short or long text choice.
            bool? toShortText = GetSysCodesSubstituteModeClass.GetBooleanFromSysCodesSubstituteMode(mode);

            // Example: with showUniCode true, "Name1" becomes "Name1U" and is then read from that
            // property. "Street1" is in both lists and stays unchanged.
            if (showUniCode && !CheckShowPoBoxFields(substField) && CheckUniCodeCompanyFields(substField))
            {
                substField += "U";
            }


            // "" is the default so that a missing property or a null property value ends up as an
            // empty string rather than null.
            object value = "";
            PropertyInfo piCompanyType = typeof (CompanyItem).GetProperty(substField);
            if (piCompanyType != null)
            {
                if (company != null)
                {
                    if (piCompanyType.GetValue(company, null) != null)
                    {
                        value = piCompanyType.GetValue(company, null);
                    }
                }
                // The type check also matches nullable DateTime, because its full type name
                // contains the DateTime name. Empty values skip formatting.
                try
                {
                    //issue in date time format
                    if(value !=null && value.ToString()!="" && piCompanyType.PropertyType.FullName.Contains(typeof(DateTime).FullName))
                    {
                        value = DateTimeFormattingHelper.FormatDateTime(value, mode, langs);
                    }
                }
                catch(Exception ex)
                {
                    LogManager.GetCurrentClassLogger().Error(ex);
                }
            }
            else
            {
                // A null company with an unknown field yields an empty value, as in the branch
                // above.
                if(company != null && company.CompanyCustomDefinitionValues == null)
                {
                    // Loaded at most once per company instance, with a fixed "de-DE" culture, and
                    // stored on the company so later calls reuse it. If the stored collection is
                    // non-null but lacks the field, no reload happens.
                    company.CompanyCustomDefinitionValues = DataRepository.Repository<ICompanyCustomDefinitionValuesRepository>(SqlCoreStartupInfo.Empty).LoadByCompanyID(company.InternalCompanyID, "de-DE");
                }
                // Custom property names are matched case-insensitively. A null company or null
                // collection leaves customProperty null and value stays "".
                CompanyCustomDefinitionValueItem customProperty = company?.CompanyCustomDefinitionValues?.FirstOrDefault(item => item.CustomPropertyName.Equals(substField, StringComparison.InvariantCultureIgnoreCase));
                if(customProperty != null && !string.IsNullOrEmpty(customProperty.StringValue))
                {
                    // Only a non-empty StringValue is used. The value's DataGroup decides whether
                    // it is replaced by sys code text.
                    value = SubstitutionFieldEvaluator.SubstituteFromSysCodesIfNecessary(customProperty.StringValue, customProperty.DataGroup, sysCodes, toShortText);
                }
            }

            // Runs for both sources, so a custom property named like a coded field, e.g.
            // "Country", is mapped again here.
            value = SubstituteCodeFromCompanyProperties(substField, sysCodes, value, toShortText);

            return value;
        }

        private static object SubstituteCodeFromCompanyProperties(string substField, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodes sysCodes, object value, bool? toShortText)
        {
            // Returns early when the value's text is exactly "". That covers the default from
            // GetCompanyField, so empty fields skip every cast below.
            if((value?.ToString() ?? null) == "")
            {
                return value;
            }
            // Each coded field is matched case-insensitively to its sys code group. The value must
            // unbox to an int code. For example, Country with code 49 becomes the LAND entry for
            // 49, in short or long text as toShortText says.
            if (substField.Equals("Country", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "LAND", toShortText);
            }
            if (substField.Equals("BusinessField", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "BUSIFIELD", toShortText);
            }
            if (substField.Equals("CompanyType", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "FIRMAART", toShortText);
            }
            if (substField.Equals("SalesRegion", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "VERTRBER", toShortText);
            }
            if (substField.Equals("CustomerPriceGroup", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "KUNDPRGRP", toShortText);
            }
            if (substField.Equals("TermOfPayment", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "ZAHLUNGSBEDINGUNG", toShortText);
            }
            if (substField.Equals("TermOfDelivery", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "LIEFERBEDINGUNG", toShortText);
            }
            if (substField.Equals("TypeOfShipment", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "VERSANDART", toShortText);
            }
            if (substField.Equals("InstallationCountry", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "INCOCTRY", toShortText);
            }
            if (substField.Equals("Region", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "REGION", toShortText);
            }
            if (substField.Equals("TargetCurrency", StringComparison.OrdinalIgnoreCase))
            {
                // The currency is stored as a string key, so it goes through the short-text lookup
                // instead of the int code lookup.
                value = SubstituteFromSysCodes.SubstituteShortTextFromSysCodes((string)value, sysCodes, "WAEHRUNG", toShortText);
            }
            if (substField.Equals("PostOfficeBoxDescription", StringComparison.OrdinalIgnoreCase))
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "POBOXTXT", toShortText);
            }
            // These two names use exact, case-sensitive comparison, unlike the checks above.
            if (substField == "IncoToLocation")
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "INCOTOLOC", toShortText);
            }
            if (substField == "IncoLocation")
            {
                value = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)value, sysCodes, "INCOTLOC", toShortText);
            }

            return value;
        }

        /// <summary>
        /// Reads a CompanyItem property by reflection and applies the sys code mapping. There is no
        /// Unicode switch, no custom definition fallback and no date formatting. A missing property
        /// or null company yields "".
        /// </summary>
        public static object GetProjectCompanyField(string substField, CompanyItem company, ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodes sysCodes, Project project, bool? toShortText, bool firstCall = true)
        {
            object value = "";
            PropertyInfo piCompanyType = typeof (CompanyItem).GetProperty(substField);
            if (piCompanyType != null)
            {
                if (company != null)
                {
                    if (piCompanyType.GetValue(company, null) != null)
                    {
                        value = piCompanyType.GetValue(company, null);
                    }
                }
            }

            value = SubstituteCodeFromCompanyProperties(substField, sysCodes, value, toShortText);

            return value;
        }
    }
}
