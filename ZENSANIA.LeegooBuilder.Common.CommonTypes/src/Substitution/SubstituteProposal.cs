/*
 * Turns a placeholder name into display text drawn from a Proposal. GetProposalField reads a
 * public Proposal property by reflection, or else the proposal's custom definition value of that
 * name. It then formats dates, resolves the StatusLK user to a person's full name, and translates
 * numeric codes and currency codes into SysCodes text. GetProposalSubField routes a two-part name
 * such as Company1 plus a subfield to SubstituteCompany or SubstitutePerson for the linked object.
 * GetCustomDefinitionDataType decides which custom values are handled as dates. All members are
 * static and share no state, so calls can come in any order.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Helpers;
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class SubstituteProposal
    {
        /// <summary>
        /// Returns null only for a null proposal. It returns "" for a field that matches no
        /// property and no custom value, or whose value is null. Otherwise it returns the raw value
        /// or the text produced by the steps below. The chain of field-name checks runs after the
        /// value is read, so each check sees the value left by the lookup step.
        /// </summary>
        public static object GetProposalField(string substField, Proposal proposal, SysCodes sysCodes, Enum mode, LanguageOptions langs = null)
        {
            if (proposal == null)
                return null;

            // The nullable result decides the currency handling further down. A non-null value
            // translates currency codes into SysCodes text. A null value only turns a non-numeric
            // currency code into its running number.
            bool? isinInSysCodesSubstituteMode = GetSysCodesSubstituteModeClass.GetBooleanFromSysCodesSubstituteMode(mode);
            // Starting from "" rather than null lets every later substStr.ToString() != "" check
            // skip the code lookups for unknown fields and null values.
            object substStr = "";//default substitute for unknown fields


            // These two names return a fixed marker before any property is read, so their Proposal
            // values are never used here.
            if (substField == "FileData" || substField == "LongTitle")
                return "<*BLT*>";

            // The lookup is case-sensitive and finds only public properties, so "statusba" does
            // not match StatusBA. It falls through to the custom-value search instead.
            PropertyInfo tPropProposal = typeof(Proposal).GetProperty(substField);

            if (tPropProposal != null)
            {
                // A null property value leaves substStr at "", so the date formatting and the code
                // lookups below are skipped.
                if (tPropProposal.GetValue(proposal, null) != null)
                {
                    substStr = tPropProposal.GetValue(proposal, null);
                }

                // FullName of a Nullable<DateTime> contains "System.DateTime" inside its generic
                // arguments. Because of that, both DateTime and DateTime? properties are formatted
                // here.
                if ((substStr != null) && (substStr.ToString() != "") && tPropProposal.PropertyType.FullName.Contains("System.DateTime"))
                {
                    substStr = DateTimeFormattingHelper.FormatDateTime(substStr, mode, langs);
                }

            }             
            else // prüfe, ob ein agilen Feld gesucht wird
            {

                // Custom values are matched on the exact CustomPropertyName, and the first match
                // wins. A null ProposalCustomDefinitionValues collection gives no match, which
                // leaves "".
                var proposalCustomProp = proposal.ProposalCustomDefinitionValues?.FirstOrDefault(item => item.CustomPropertyName == substField);
                if (proposalCustomProp != null)
                {
                    // This type check sits outside the try block below. An unsupported
                    // CustomDataType therefore throws NotSupportedException out of
                    // GetProposalField.
                    if (GetCustomDefinitionDataType(proposalCustomProp) == typeof(DateTime))
                    {
                        // Custom dates are stored as an eight-digit year-month-day string. If
                        // parsing fails or StringValue is null, the exception is swallowed and the
                        // field stays "".
                        try
                        {
                            //Beim Formatieren wird der Kulturinfo InvariantCulture übergeben, damit auch auf Servern mit einer anderen Kultur der rchtige Datumswert als Text herauskommt
                            substStr = DateTimeFormattingHelper.FormatDateTime(DateTime.ParseExact(proposalCustomProp.StringValue, "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture), mode, langs);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        // Every non-date custom value, including INT, FLOAT and BOOLEAN ones, is
                        // passed on as its raw string together with its DataGroup.
                        substStr = SubstitutionFieldEvaluator.SubstituteFromSysCodesIfNecessary(proposalCustomProp.StringValue, proposalCustomProp.DataGroup, sysCodes, isinInSysCodesSubstituteMode);
                    }
                }

            }
            // StatusLK holds a user's Guid, and the (Guid) cast requires the value to be a boxed
            // Guid. The user is loaded first. Its Person is then loaded separately when only
            // PersonID is set. If no user or person is found, the result is "<unknown>".
            if (substField == "StatusLK" && substStr.ToString() != "")
            {
                LBUser tLBUser = DataRepository.Repository<ILBUsersRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey((Guid)substStr);
                if (tLBUser != null && tLBUser.Person == null)
                    if (tLBUser.PersonID!=null)
                        tLBUser.Person = DataRepository.Repository<IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(tLBUser.PersonID.Value);

                if (tLBUser?.Person != null)
                    substStr = tLBUser.Person.FullName;
                else
                    substStr = "<unknown>";


            }
            // From here on, each code field is unboxed with (int) and replaced by its entry in the
            // named SysCodes group. A nullable int property with a value boxes as int, so the cast
            // succeeds. A value left at "" skips the lookup.
            if (substField == "ProposalType" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "BELEGART", isinInSysCodesSubstituteMode);
            }
            if (substField == "StatusBA" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "STATUSBA", isinInSysCodesSubstituteMode);
            }
            if (substField == "StatusGK" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "STATUSGK", isinInSysCodesSubstituteMode);
            }
            if (substField == "Role3" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "FIRMAROLLE", isinInSysCodesSubstituteMode);
            }
            if (substField == "Role4" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "FIRMAROLLE", isinInSysCodesSubstituteMode);
            }
            if (substField == "IncoCountry" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "LAND", isinInSysCodesSubstituteMode);
            }
            if (substField == "IncoToLocation" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "INCOTOLOC", isinInSysCodesSubstituteMode);
            }
            // BasicIncoToLocation uses the INCOTLOC group, while IncoToLocation above uses
            // INCOTOLOC.
            if (substField == "BasicIncoToLocation" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "INCOTLOC", isinInSysCodesSubstituteMode);
            }

            // This only receives the out value of the TryParse checks below.
            int intStr = 0;
            // Both branches first convert the currency code string into its running number in the
            // WAEHRUNG group. The (string) cast expects a string property or the "" default.
            if (isinInSysCodesSubstituteMode != null)
            {
                int intCurStr = 0;
                if (substField == "BasicCurrency")
                {
                    intCurStr = SubstituteFromSysCodes.SubstituteDevsToLfdnrFromSysCodes((string)substStr, sysCodes, "WAEHRUNG"); //aktuelle Währung in Laufender Nummer
                }
                if (substField == "TargetCurrency")
                {
                    intCurStr = SubstituteFromSysCodes.SubstituteDevsToLfdnrFromSysCodes((string)substStr, sysCodes, "WAEHRUNG"); //aktuelle Währung in Laufender Nummer
                }

                // The SysCodes text replaces the code only when a running number above zero was
                // found. Otherwise the original code string is returned unchanged.
                if (intCurStr > 0)
                {
                    if (substField == "BasicCurrency" && substStr.ToString() != "")
                    {
                        substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(intCurStr, sysCodes, "WAEHRUNG", isinInSysCodesSubstituteMode);
                    }
                    if (substField == "TargetCurrency" && substStr.ToString() != "")
                    {
                        substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(intCurStr, sysCodes, "WAEHRUNG", isinInSysCodesSubstituteMode);
                    }
                }
            }
            else
            {
                int intCurStr = 0;
                if (substField == "BasicCurrency")
                {
                    intCurStr = SubstituteFromSysCodes.SubstituteDevsToLfdnrFromSysCodes((string)substStr, sysCodes, "WAEHRUNG"); //aktuelle Währung in Laufender Nummer
                }
                if (substField == "TargetCurrency")
                {
                    intCurStr = SubstituteFromSysCodes.SubstituteDevsToLfdnrFromSysCodes((string)substStr, sysCodes, "WAEHRUNG"); //aktuelle Währung in Laufender Nummer
                }
                // A code that already parses as an integer is kept as it is. A non-numeric code is
                // replaced by its running number, so a lookup returning 3 yields the string "3".
                if ((substField == "BasicCurrency") && (int.TryParse(substStr.ToString(), out intStr) == false) && substStr.ToString()!="" && isinInSysCodesSubstituteMode==null)
                {
                    substStr = intCurStr.ToString();
                }
                if ((substField == "TargetCurrency") && (int.TryParse(substStr.ToString(), out intStr) == false) && substStr.ToString() != "" && isinInSysCodesSubstituteMode == null)
                {
                    substStr = intCurStr.ToString();
                }
            }
            // These code fields follow the same unbox-and-translate pattern as the ones above.
            // They run after the currency handling, which does not touch them.
            if (substField == "BusinessField" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "BUSIFIELD", isinInSysCodesSubstituteMode);
            }
            if (substField == "Product" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "PRODUCT", isinInSysCodesSubstituteMode);
            }
            if (substField == "Probability" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "PROBABILITY", isinInSysCodesSubstituteMode);
            }
            if (substField == "OrderAward" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "ORDERAWARD", isinInSysCodesSubstituteMode);
            }
            if (substField == "InstallationCountry" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "LAND", isinInSysCodesSubstituteMode);
            }
            if (substField == "IncoTerms" && substStr.ToString() != "")
            {
                substStr = SubstituteFromSysCodes.SubstituteCodeFromSysCodes((int)substStr, sysCodes, "INCOTERMS", isinInSysCodesSubstituteMode);
            }

            // The result is an object. It can be a formatted string or a raw property value of any
            // type, so callers convert it themselves.
            return substStr;
        }


        /// <summary>
        /// Checks propName against the linked objects in a fixed order, and the first matching
        /// branch decides the result. When the linked object exists, the subfield comes from
        /// SubstituteCompany, SubstitutePerson or GetLBUserField. Company1, Person1, the owners and
        /// the signature and representative persons pass showUnicodeSupplier. The other companies,
        /// Person2 to Person4 and PersonOwner2 and PersonOwner3 pass showUnicodeCustomer.
        /// </summary>
        public static string GetProposalSubField(string propName, string subPropName, Proposal proposal, SysCodes sysCodes, Enum mode, bool showUnicodeSupplier, bool showUnicodeCustomer, LanguageOptions langs = null)
        {
            if (proposal?.Company1 != null && propName == "Company1")
            {
                return SubstituteCompany.GetCompanyField(subPropName, proposal?.Company1, sysCodes, proposal, showUnicodeSupplier, mode, langs)?.ToString();
            }
            else if (proposal?.Company2 != null && propName == "Company2")
            {
                return SubstituteCompany.GetCompanyField(subPropName, proposal?.Company2, sysCodes, proposal, showUnicodeCustomer, mode, langs)?.ToString();
            }
            else if (proposal?.Company3 != null && propName == "Company3")
            {
                return SubstituteCompany.GetCompanyField(subPropName, proposal?.Company3, sysCodes, proposal, showUnicodeCustomer, mode, langs)?.ToString();
            }
            else if (proposal?.Company4 != null && propName == "Company4")
            {
                return SubstituteCompany.GetCompanyField(subPropName, proposal?.Company4, sysCodes, proposal, showUnicodeCustomer, mode, langs)?.ToString();
            }
            else if (proposal?.RepresentativeCompany != null && propName == "RepresentativeCompany")
            {
                return SubstituteCompany.GetCompanyField(subPropName, proposal?.RepresentativeCompany, sysCodes, proposal, showUnicodeCustomer, mode, langs)?.ToString();
            }

            else if (proposal?.Person1 != null && propName == "Person1")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal?.Person1, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.Person1 == null && propName == "Person1")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal.Person1, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.Person2 != null && propName == "Person2")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal?.Person2, sysCodes, showUnicodeCustomer, mode)?.ToString();
            }
            else if (proposal?.Person2 == null && propName == "Person2")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal.Person2, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.Person3 != null && propName == "Person3")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal?.Person3, sysCodes, showUnicodeCustomer, mode)?.ToString();
            }
            else if (proposal?.Person3 == null && propName == "Person3")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal.Person3, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.Person4 != null && propName == "Person4")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal?.Person4, sysCodes, showUnicodeCustomer, mode)?.ToString();
            }
            else if (proposal?.Person4 == null && propName == "Person4")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal.Person4, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }

            else if (proposal?.Owner1 != null && propName == "Owner1")
            {
                // GetLBUserField already returns a string, so no ToString() is needed here.
                return SubstitutePerson.GetLBUserField(subPropName, proposal?.Owner1, sysCodes, showUnicodeSupplier, mode);
            }
            else if (proposal?.Owner2 != null && propName == "Owner2")
            {
                return SubstitutePerson.GetLBUserField(subPropName, proposal?.Owner2, sysCodes, showUnicodeSupplier, mode);
            }
            else if (proposal?.Owner3 != null && propName == "Owner3")
            {
                return SubstitutePerson.GetLBUserField(subPropName, proposal?.Owner3, sysCodes, showUnicodeSupplier, mode);
            }

            else if (proposal?.Owner1ID != null && proposal.Owner1?.Person != null && propName == "PersonOwner1")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal.Owner1.Person, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if ((proposal?.Owner1ID == null || proposal.Owner1?.Person == null) && propName == "PersonOwner1")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal?.Owner1?.Person, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.Owner2ID != null && proposal.Owner2?.Person != null && propName == "PersonOwner2")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal.Owner2.Person, sysCodes, showUnicodeCustomer, mode)?.ToString();
            }
            else if ((proposal?.Owner2ID == null || proposal.Owner2?.Person == null) && propName == "PersonOwner2")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal?.Owner2?.Person, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.Owner3ID != null && proposal.Owner3?.Person != null && propName == "PersonOwner3")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal.Owner3.Person, sysCodes, showUnicodeCustomer, mode)?.ToString();
            }
            else if ((proposal?.Owner3ID == null || proposal.Owner3?.Person == null) && propName == "PersonOwner3")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal?.Owner3?.Person, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.PersonSignature1 != null && propName == "PersonSignature1")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal?.PersonSignature1, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.PersonSignature1 == null && propName == "PersonSignature1")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal.PersonSignature1, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.PersonSignature2 != null && propName == "PersonSignature2")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal.PersonSignature2, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.PersonSignature2 == null && propName == "PersonSignature2")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal.PersonSignature2, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.RepresentativePerson != null && propName == "RepresentativePerson")
            {
                return SubstitutePerson.GetPersonField(subPropName, proposal?.RepresentativePerson, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }
            else if (proposal?.RepresentativePerson == null && propName == "RepresentativePerson")
            {
                if (subPropName == "Salutation" || subPropName == "ShortSalutation")
                    return SubstitutePerson.GetPersonField(subPropName, proposal.RepresentativePerson, sysCodes, showUnicodeSupplier, mode)?.ToString();
            }

            
            // Reached for an unknown propName, a missing company or owner, or a non-salutation
            // subfield of a missing person.
            return "";
        }

        /// <summary>
        /// Upper-casing makes the match case-insensitive, so "Date", "DATE" and "DateTime" all give
        /// DateTime. Any other name throws NotSupportedException, and a null CustomDataType throws
        /// NullReferenceException from ToUpper.
        /// </summary>
        private static Type GetCustomDefinitionDataType(ProposalCustomDefinitionValueItem item)
        {
            switch (item.CustomDataType.ToUpper())
            {
                case "INT":
                    return typeof(Int32);
                case "FLOAT":
                    return typeof(Double);
                case "NVARCHAR":
                    return typeof(String);
                case "DATETIME":
                case "DATE":
                    return typeof(DateTime);
                case "BOOLEAN":
                    return typeof(Boolean);
                default:
                    throw new NotSupportedException("unsupported custom data type " + item.CustomDataType);
            }
        }
    }

}
