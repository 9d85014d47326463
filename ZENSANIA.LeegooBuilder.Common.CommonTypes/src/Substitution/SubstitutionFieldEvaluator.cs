/*
 * Resolves dotted placeholder texts against the proposal, project, configuration item and
 * configurator info given to the constructor, and reports the expected .NET type of such a
 * placeholder. Both EvaluateField and GetPropertyDataType first cut the text into an instance name
 * and a property name with the same splitting rule, then switch on the instance name.
 * EvaluateField passes the chosen object, the shared SysCodes and the substitute mode to the
 * matching Substitute* helper and returns its value. GetPropertyDataType needs no instance: it
 * reflects over the entity types and falls back to custom definitions.
 * SubstituteFromSysCodesIfNecessary turns a short text or numeric code into its SysCodes
 * substitution.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    using DataAccess = ZENSANIA.LeegooBuilder.Server.DataAccess;
    /// <summary>
    /// Holds one set of source objects per instance, so a single evaluator answers every
    /// placeholder for the same proposal context.
    /// </summary>
    public class SubstitutionFieldEvaluator
    {
        #region Private Members

        /// <summary>
        /// May be null; every "Proposal…" case in EvaluateField checks it and reports no match
        /// instead of calling a helper.
        /// </summary>
        private readonly DataAccess.Core.Proposals.Proposal _proposal;
        /// <summary>
        /// Set independently of _proposal by the full constructor, so "Project…" placeholders may
        /// refer to a project other than _proposal.Project.
        /// </summary>
        private readonly DataAccess.Core.Projects.Project _project;
        private readonly DataAccess.Core.Configuration.ConfigurationItem _configurationItem;
        private readonly ConfiguratorClasses.ConfiguratorInfo _configuratorItem;
        /// <summary>
        /// Handed to every Substitute* helper except the LBUser one; the short constructor leaves
        /// it null.
        /// </summary>
        private readonly SysCodes _sysCodes;
        /// <summary>
        /// Read only by the "Project" case of EvaluateField.
        /// </summary>
        private readonly Interfaces.IIdentityService _identityService;

        #endregion Private Members

        #region Construction and Destruction

        /// <summary>
        /// Any argument may be null; a null source object only makes the placeholders that need it
        /// evaluate to false.
        /// </summary>
        public SubstitutionFieldEvaluator(Interfaces.IIdentityService identityService, DataAccess.Core.Proposals.Proposal proposal, DataAccess.Core.Projects.Project project, DataAccess.Core.Configuration.ConfigurationItem configurationItem, ConfiguratorClasses.ConfiguratorInfo configuratorItem, SysCodes sysCodes)
        {
            _identityService = identityService;
            _proposal = proposal;
            _project = project;
            _configurationItem = configurationItem;
            _configuratorItem = configuratorItem;
            _sysCodes = sysCodes;
        }

        /// <summary>Evaluates fields of the proposal and its project only; without SysCodes the values stay unsubstituted.</summary>
        public SubstitutionFieldEvaluator(Interfaces.IIdentityService identityService, DataAccess.Core.Proposals.Proposal proposal)
            : this(identityService, proposal, proposal?.Project, null, null, null)
        {
        }

        #endregion Construction and Destruction

        #region Public methods

        /// <summary>
        /// Splits at every dot and needs at least two parts. When there are three or more parts and
        /// the second is one of the listed sub-object names, the first two parts form the instance
        /// name; otherwise the first part alone does, and the rest, dots included, is the property
        /// name. Example: "Proposal.Company1.X" gives "Proposal.Company1" and "X";
        /// "Proposal.Company1" gives "Proposal" and "Company1"; "Proposal.A.B" gives "Proposal" and
        /// "A.B".
        /// </summary>
        private static bool SplitTextIntoInstanceAndProperty(string text, out string instanceName, out string propertyName)
        {
            // Out parameters must be assigned before the early false return for texts without a
            // dot.
            instanceName = "";
            propertyName = "";

            // text must not be null; Split is called on it directly.
            var items = text.Split('.');
            if (items.Length <= 1) return false;
            // Only the second part is checked, so "Project.Owner.X" also splits into
            // "Project.Owner" and "X".
            if (items.Length > 2 && items[1].EqualsAny("Company1", "Company2", "PersonOwner1", "PersonOwner2", "PersonOwner3", "Owner", "Company3", "Company4", "Owner1", "Owner2", "Owner3", "PersonSignature1", "PersonSignature2", "Person1", "Person2", "Person3", "Person4", "RepresentativeCompany", "RepresentativePerson"))
            {
                instanceName = string.Join(".", items.Take(2));
                propertyName = string.Join(".", items.Skip(2));
            }
            else
            {
                instanceName = items[0];
                propertyName = string.Join(".", items.Skip(1));
            }

            return true;

        }


        /// <summary>
        /// Returns true only when the instance name matches a case and its source object is
        /// non-null; result is then whatever the helper returned, possibly null. In every other
        /// case it returns false with result "". The delegate is used only by the ConfigurationItem
        /// case.
        /// </summary>
        public bool EvaluateField(string text, out object result, LoadConfigurationItemCustomDefinitionValuesDelegate loadConfigurationItemCustomDefinitionValues,
            SysCodesSubstituteModeEnums.SubstituteMode sysCodesSubstituteMode = SysCodesSubstituteModeEnums.SubstituteMode.ToNumber)
        {
            result = "";
            if (!SplitTextIntoInstanceAndProperty(text, out var instanceName, out var propertyName)) return false;
            // Matching is exact and case-sensitive, so "proposal.X" matches nothing.
            switch (instanceName)
            {
                case "Proposal":
                    if (_proposal != null)
                    {
                        result = SubstituteProposal.GetProposalField(propertyName, _proposal, _sysCodes, sysCodesSubstituteMode, null);
                        // A property that resolves to a user object is reduced to its UserID, so
                        // callers receive a plain value.
                        var usernameObject = result as DataAccess.Core.System.LBUser;
                        if (usernameObject != null) result = usernameObject.UserID;
                        return true;
                    } break;

                case "Proposal.Company1":
                    if (_proposal != null)
                    {
                        // Company helpers also get the proposal as context and false for their
                        // boolean flag; the same call pattern repeats for every company slot.
                        result = SubstituteCompany.GetCompanyField(propertyName, _proposal.Company1, _sysCodes, _proposal, false, sysCodesSubstituteMode, null);
                        return true;
                    } break;

                case "Proposal.Company2":
                    if (_proposal != null)
                    {
                        result = SubstituteCompany.GetCompanyField(propertyName, _proposal.Company2, _sysCodes, _proposal, false, sysCodesSubstituteMode, null);
                        return true;
                    } break;

                case "Proposal.Company3":
                    if (_proposal != null)
                    {
                        result = SubstituteCompany.GetCompanyField(propertyName, _proposal.Company3, _sysCodes, _proposal, false, sysCodesSubstituteMode, null);
                        return true;
                    } break;

                case "Proposal.Company4":
                    if (_proposal != null)
                    {
                        result = SubstituteCompany.GetCompanyField(propertyName, _proposal.Company4, _sysCodes, _proposal, false, sysCodesSubstituteMode, null);
                        return true;
                    } break;

                case "Proposal.PersonOwner1":
                    if (_proposal != null)
                    {
                        // Person helpers get no proposal, only sys codes, the flag and the mode.
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.PersonOwner1, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Proposal.PersonOwner2":
                    if (_proposal != null)
                    {
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.PersonOwner2, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Proposal.PersonOwner3":
                    if (_proposal != null)
                    {
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.PersonOwner3, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Proposal.Owner1":
                    if (_proposal != null)
                    {
                        // User fields are resolved without sys codes or substitute mode.
                        result = SubstituteLBUser.GetLBUserField(propertyName, _proposal.Owner1);
                        return true;
                    } break;

                case "Proposal.Owner2":
                    if (_proposal != null)
                    {
                        result = SubstituteLBUser.GetLBUserField(propertyName, _proposal.Owner2);
                        return true;
                    } break;

                case "Proposal.Owner3":
                    if (_proposal != null)
                    {
                        result = SubstituteLBUser.GetLBUserField(propertyName, _proposal.Owner3);
                        return true;
                    } break;

                case "Proposal.PersonSignature1":
                    if (_proposal != null)
                    {
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.PersonSignature1, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Proposal.PersonSignature2":
                    if (_proposal != null)
                    {
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.PersonSignature2, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Proposal.Person1":
                    if (_proposal != null)
                    {
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.Person1, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Proposal.Person2":
                    if (_proposal != null)
                    {
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.Person2, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Proposal.Person3":
                    if (_proposal != null)
                    {
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.Person3, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Proposal.Person4":
                    if (_proposal != null)
                    {
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.Person4, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Proposal.RepresentativeCompany":
                    if (_proposal != null)
                    {
                        result = SubstituteCompany.GetCompanyField(propertyName, _proposal.RepresentativeCompany, _sysCodes, _proposal, false, sysCodesSubstituteMode, null);
                        return true;
                    } break;

                case "Proposal.RepresentativePerson":
                    if (_proposal != null)
                    {
                        result = SubstitutePerson.GetPersonField(propertyName, _proposal.RepresentativePerson, _sysCodes, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "Project":
                    if (_project != null)
                    {
                        // The identity service is passed through here only.
                        result = SubstituteProject.GetProjectField(_identityService, propertyName, _project, _sysCodes, sysCodesSubstituteMode, null);
                        return true;
                    } break;

                case "Project.Company1":
                    if (_project != null)
                    {
                        // Project company slots still pass _proposal, which may be null or belong
                        // to a different project when the full constructor is used.
                        result = SubstituteCompany.GetCompanyField(propertyName, _project.Company1, _sysCodes, _proposal, false, sysCodesSubstituteMode, null);
                        return true;
                    } break;

                case "Project.Company2":
                    if (_project != null)
                    {
                        result = SubstituteCompany.GetCompanyField(propertyName, _project.Company2, _sysCodes, _proposal, false, sysCodesSubstituteMode, null);
                        return true;
                    } break;

                case "Project.Owner":
                    if (_project != null)
                    {
                        result = SubstituteLBUser.GetLBUserField(propertyName, _project.Owner);
                        return true;
                    } break;

                case "ConfigurationItem":
                    if (_configurationItem != null)
                    {
                        // The delegate is forwarded so the helper can load custom definition
                        // values of the configuration item.
                        result = SubstituteConfigurationItem.GetConfigurationItemField(propertyName, _configurationItem, _sysCodes, loadConfigurationItemCustomDefinitionValues, false, sysCodesSubstituteMode);
                        return true;
                    } break;

                case "ConfiguratorItem":
                    if (_configuratorItem != null)
                    {
                        // Configurator info fields get sys codes but no substitute mode.
                        result = SubstituteConfiguratorItem.GetConfiguratorInfoField(propertyName, _configuratorItem, _sysCodes);
                        return true;
                    } break;
            }

            // Reached for texts whose instance name has no case here, and for matched cases whose
            // source object is null.
            return false;
        }

        /// <summary>
        /// Get expected data-type of property
        /// </summary>
        /// <param name="textWithClassNameAndProperty">Name of class (e.g. Proposal, project, configurator, user, etc. )</param>
        /// <param name="customDefinitionsContainer">Custom definitions container that define data type of customized properties</param>
        /// <returns>Property data type. Null is returned in case of undefined property data type.</returns>
        public static Type GetPropertyDataType(string textWithClassNameAndProperty, ICustomDefinitionsContainer customDefinitionsContainer)
        {
            // Static counterpart of EvaluateField that uses the same splitting rule; a text
            // without a dot yields null.
            if (!SplitTextIntoInstanceAndProperty(textWithClassNameAndProperty, out var instanceName, out var propertyName)) return null;
            System.Reflection.PropertyInfo property = null;
            switch (instanceName)
            {
                // Type.GetProperty looks up a public property by exact name, so a dotted property
                // name such as "A.B" finds nothing. Custom definitions are consulted only when the
                // built-in property is missing and a container is given.
                case "Proposal": property = typeof(DataAccess.Core.Proposals.Proposal).GetProperty(propertyName); 
                    if (property == null && customDefinitionsContainer != null) return GetPropertyDataTypeFromCustomDefinition(propertyName, customDefinitionsContainer.ProposalCustomDefinitions); 
                    break;

                case "Proposal.Company1":
                // Only these two company slots are mapped; Company3, Company4, the representative,
                // signature and numbered person slots, and the project companies all fall through
                // to a null result.
                case "Proposal.Company2": property = typeof(DataAccess.Core.AddressData.CompanyItem).GetProperty(propertyName);
                    if (property == null && customDefinitionsContainer != null) return GetPropertyDataTypeFromCustomDefinition(propertyName, customDefinitionsContainer.CompanyCustomDefinitions);
                    break;

                case "Proposal.PersonOwner1":
                case "Proposal.PersonOwner2":
                // Person properties have no custom-definition fallback.
                case "Proposal.PersonOwner3": property = typeof(DataAccess.Core.AddressData.PersonItem).GetProperty(propertyName); break;
                case "Project": property = typeof(DataAccess.Core.Projects.Project).GetProperty(propertyName);
                    if (property == null && customDefinitionsContainer != null) return GetPropertyDataTypeFromCustomDefinition(propertyName, customDefinitionsContainer.ProjectCustomDefinitions);
                    break;
                case "Project.Owner":
                case "Proposal.Owner1":
                case "Proposal.Owner2":
                // All owner slots resolve against the user type, matching the user helper
                // EvaluateField uses for them.
                case "Proposal.Owner3": property = typeof(DataAccess.Core.System.LBUser).GetProperty(propertyName); break;
                case "ConfigurationItem": property = typeof(DataAccess.Core.Configuration.ConfigurationItem).GetProperty(propertyName);
                    if (property == null && customDefinitionsContainer != null) return GetPropertyDataTypeFromCustomDefinition(propertyName, customDefinitionsContainer.ConfigurationItemCustomDefinitions);
                    break;
                case "ConfiguratorItem": property = typeof(ConfiguratorClasses.ConfiguratorInfo).GetProperty(propertyName); break;
                // This instance name has a type here but no evaluation case in EvaluateField.
                case "ConfiguratorVersionItem": property = typeof(DataAccess.Core.Configurator.ConfiguratorVersionItem).GetProperty(propertyName); break;
            }

            // Null when no case matched or the reflected property was not found.
            return property?.PropertyType;
        }

        /// <summary>
        /// Searches the dictionary values by CustomPropertyName rather than by key, taking the
        /// first match in enumeration order. Flags are tested in a fixed order, text first, so a
        /// definition with several flags set gets the first one's type; booleans map to int. A
        /// match with no flag set yields null.
        /// </summary>
        private static Type GetPropertyDataTypeFromCustomDefinition(string propertyName, System.Collections.Generic.Dictionary<string, DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo> customDefinitionInfos)
        {
            if (string.IsNullOrEmpty(propertyName) || customDefinitionInfos == null) return null;
            // FirstOrDefault on a dictionary yields a default pair whose Value is null, which the
            // check below uses to detect no match.
            var customDefinition = customDefinitionInfos.FirstOrDefault(item => item.Value.CustomPropertyName == propertyName);
            if (customDefinition.Value != null)
            {
                if (customDefinition.Value.IsText) return typeof(string);
                if (customDefinition.Value.IsInteger) return typeof(int);
                if (customDefinition.Value.IsFloat) return typeof(double);
                if (customDefinition.Value.IsDateType) return typeof(DateTime);
                if (customDefinition.Value.IsBoolean) return typeof(int);
            }
            return null;
        }

        #endregion Public methods

        #region Public static methods

        /// <summary>
        /// Works in two steps. A non-numeric value with a data group is first replaced by the code
        /// of the first SysCodes item with that short text and group. Any value that is then an
        /// integer is substituted through SubstituteCodeFromSysCodes, with toShortText passed on.
        /// Example: "5" with a group becomes the substitution of code 5; unmatched text, or any
        /// value without a group, comes back as the original string.
        /// </summary>
        public static object SubstituteFromSysCodesIfNecessary(string stringValue, string dataGroup, SysCodes sysCodes, bool? toShortText)
        {
            // Holds the original text, so it is returned unchanged whenever no integer code is
            // found.
            object result = stringValue;
            if (!dataGroup.IsNullOrEmpty() && !int.TryParse(stringValue, out var code))
            {
                //try to replace SysCodes by the short text
                var item = ((IEnumerable<SysCodeItem>)sysCodes)?.Where(x => x.ShortText == stringValue && x.DataGroup == dataGroup).ToList().FirstOrDefault();
                // Only the local copy changes; result still holds the original text until the
                // numeric substitution below succeeds.
                if (item != null) stringValue = item.Code.ToString();
            }

            // Parses again because stringValue may now be the code taken from the short-text
            // lookup.
            if (!string.IsNullOrEmpty(stringValue) && !string.IsNullOrEmpty(dataGroup) && int.TryParse(stringValue, out var dataCode))
            {
                result = SubstituteFromSysCodes.SubstituteCodeFromSysCodes(dataCode, sysCodes, dataGroup, useShortText: toShortText);
            }

            return result;
        }

        #endregion Public static methods
    }
}
