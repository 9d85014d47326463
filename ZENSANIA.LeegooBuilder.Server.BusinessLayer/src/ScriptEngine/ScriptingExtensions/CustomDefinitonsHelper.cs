using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using Projects = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions
{
    using SysCodes = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodes;

    [IsScriptRelevant]
    public class CustomDefinitonsHelper : HelperBase
    {
        private CustomDefinitionInfos _projectDefinitions;
        private CustomDefinitionInfos _proposalDefinitions;
        private CustomDefinitionInfos _constructionKitDefinitions;

        /// <summary>
        /// Each definitions list is fetched from the service once, on first use, and then cached
        /// for the lifetime of this helper. Definitions changed later in the same script run are
        /// not seen.
        /// </summary>
        private CustomDefinitionInfos ProjectDefinitions => _projectDefinitions ?? (_projectDefinitions = Context.CustomDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Project, false));
        private CustomDefinitionInfos ProposalDefinitions => _proposalDefinitions ?? (_proposalDefinitions = Context.CustomDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Proposal, false));
        private CustomDefinitionInfos ConstructionKitDefinitions => _constructionKitDefinitions ?? (_constructionKitDefinitions = Context.CustomDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.ConstructionKit, false));
        private CustomDefinitionInfos _companyDefinitions;
        private CustomDefinitionInfos CompanyDefinitions => _companyDefinitions ?? (_companyDefinitions = Context.CustomDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Company, false));
        private CustomDefinitionInfos _configurationItemDefinitons;
        private CustomDefinitionInfos ConfigurationItemDefinitions => _configurationItemDefinitons ?? (_configurationItemDefinitons = Context.CustomDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Component, false));
        private CustomDefinitionInfos _elementDefinitions;
        private CustomDefinitionInfos ElementDefinitions => _elementDefinitions ?? (_elementDefinitions = Context.CustomDefinitionsService.GetCustomDefinitionsInfos(CustomDefinitionTableType.Element, false));

        public CustomDefinitonsHelper(ScriptContext context, CustomScriptArgs args) : base(context, args)
        {
        }

        public CustomDefinitonsHelper(ScriptContext context) : base(context, null) { }

        /// <summary>
        /// Load all custom definition values
        /// </summary>
        /// <returns></returns>
        public Error LoadAllCustomDefinitons()
        {
            try
            {
                // Only the currently selected proposal is loaded. Without one, an Error is
                // returned and nothing is loaded.
                var belegInternal = Context.ProposalService.CurrentProposal;
                if (belegInternal == null)
                    return new Error("Kein Beleg ausgewählt");


                Context.ProposalService.LoadCustomDefinitionValues(belegInternal);
                // Project values are assigned directly from the project service, while every other
                // kind of value is loaded into its item by the service call. Both the project ID
                // and the project object must be present.
                if (belegInternal.InternalProjectID != null && belegInternal.Project != null)
                    belegInternal.Project.ProjectCustomDefinitionValues = Context.ProjectService.GetProjectCustomDefinitionValues(belegInternal.InternalProjectID.Value);
                if (belegInternal.Company1 != null)
                    Context.CompaniesAndPersonsService.LoadCompanyCustomDefinitionValues(belegInternal.Company1);
                if (belegInternal.Company2 != null)
                    Context.CompaniesAndPersonsService.LoadCompanyCustomDefinitionValues(belegInternal.Company2);
                if (belegInternal.Company3 != null)
                    Context.CompaniesAndPersonsService.LoadCompanyCustomDefinitionValues(belegInternal.Company3);
                if (belegInternal.Company4 != null)
                    Context.CompaniesAndPersonsService.LoadCompanyCustomDefinitionValues(belegInternal.Company4);
                // Only the project's first two companies are loaded, while the proposal's four
                // companies are all loaded.
                if (belegInternal.Project?.Company1 != null)
                    Context.CompaniesAndPersonsService.LoadCompanyCustomDefinitionValues(belegInternal.Project.Company1);
                if (belegInternal.Project?.Company2 != null)
                    Context.CompaniesAndPersonsService.LoadCompanyCustomDefinitionValues(belegInternal.Project.Company2);
                if (belegInternal.Configuration != null)
                {
                    // InDepth is walked so that values are loaded for every configuration
                    // position, nested ones included.
                    foreach (var item in belegInternal.Configuration.InDepth)
                    {
                        Context.CustomDefinitionsService.GetComponentCustomValues(item);
                    }
                }

                // Null means success. Any exception is wrapped into an Error instead of being
                // thrown to the script.
                return null;
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Get the type of the custom field on the given Project
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public CustomTableColumnDataType GetDataType(Project item, string fieldName)
        {
            return ParseType(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Get the type of the custom field on the given Proposal
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public CustomTableColumnDataType GetDataType(Proposal item, string fieldName)
        {
            return ParseType(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Get the type of the custom field on the given Company
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public CustomTableColumnDataType GetDataType(CompanyItem item, string fieldName)
        {
            return ParseType(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Get the type of the custom field on the given ConfigurationItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public CustomTableColumnDataType GetDataType(ConfigurationItem item, string fieldName)
        {
            return ParseType(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Get the type of the custom field on the given Element
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public CustomTableColumnDataType GetDataType(Element item, string fieldName)
        {
            return ParseType(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Returns the enum for the given type; defaults to VarChar
        /// </summary>
        /// <param name="container"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private CustomTableColumnDataType ParseType(IEnumerable<ICustomDefinitionValueInfo> container, string fieldName)
        {
            // A missing field, or a field with no data type, is treated as VARCHAR. The match
            // against each enum member's Description attribute ignores case. A type text with no
            // matching description also yields Varchar. A null container throws, so every
            // GetDataType overload needs a non-null item.
            var typeString = (container.FirstOrDefault(x => x.CustomFieldName == fieldName))?.CustomDataType?.ToUpper() ?? "VARCHAR";

            var enumFields = typeof(CustomTableColumnDataType).GetFields();
            foreach (var field in enumFields)
            {
                // Enum members without a Description attribute can never be matched. GetFields on
                // an enum type returns only the public static members, so the GetValue(null) call
                // on the next line works.
                if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute description)
                {
                    if (description.Description.ToUpper() == typeString)
                    {
                        return (CustomTableColumnDataType)field.GetValue(null);
                    }
                }
            }

            return CustomTableColumnDataType.VarChar;
        }

        /// <summary>
        /// Get all the custom codes for a specific custom field on the given item; returns a new SysCodes if none can be found
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public SysCodes GetOptions<T>(T item, string fieldName, string language = null) where T : class
        {
            // The checks are not exclusive, so when a type matches more than one branch, the last
            // match wins. Any other type leaves definitions null, which yields an empty SysCodes.
            CustomDefinitionInfos definitions = null;
            if (item is Project)
            {
                definitions = ProjectDefinitions;
            }

            if (item is Proposal)
            {
                definitions = ProposalDefinitions;
            }

            if (item is CompanyItem)
            {
                definitions = CompanyDefinitions;
            }

            if (item is ConfigurationItem)
            {
                definitions = ConfigurationItemDefinitions;
            }

            if (item is Element)
            {
                definitions = ElementDefinitions;
            }

            return GetOptionsInternal(definitions, fieldName, language);
        }

        /// <summary>
        /// Get the custom codes for the given CustomDefinitions
        /// </summary>
        /// <param name="definitions"></param>
        /// <param name="fieldName"> </param>
        /// <param name="language"></param>
        /// <returns></returns>
        private SysCodes GetOptionsInternal(CustomDefinitionInfos definitions, string fieldname, string language = null)
        {
            if (definitions == null)
            {
                return new SysCodes();
            }

            var dataGroup = definitions.FirstOrDefault(x => x.CustomFieldName == fieldname)?.DataGroup;
            // A field without a data group is not coded, so an empty list is returned instead of
            // querying the code service.
            if (dataGroup.IsNullOrEmpty())
            {
                return new SysCodes();
            }

            // When no language is passed, the current user's language is used.
            return Context.SysCodesService.GetSysCodes(dataGroup, language ?? Context.User.Language);
        }

        /// <summary>
        /// Tries to find the custom code for the given item that has been selected. Returns null if there is none or if none can be found.
        /// The value found can either be the Value property or the ShortText property
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public SysCodeItem GetCode(Project item, string fieldName, string language = null)
        {
            return GetCodeInternal(item?.CustomDefinitionValues, ProjectDefinitions, fieldName, language);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in string format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetString(Project item, string fieldName)
        {
            return GetStringInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in integer format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public int GetInt(Project item, string fieldName)
        {
            return GetIntInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in datetime format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public DateTime GetDateTime(Project item, string fieldName)
        {
            // Unlike GetString and GetInt, this dereferences item without a null check, so a null
            // item throws here.
            return GetDateTimeInternal(item.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Tries to find the custom code for the given item that has been selected. Returns null if there is none or if none can be found.
        /// The value found can either be the Value property or the ShortText property
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public SysCodeItem GetCode(Proposal item, string fieldName, string language = null)
        {
            return GetCodeInternal(item?.CustomDefinitionValues, ProposalDefinitions, fieldName, language);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in string format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetString(Proposal item, string fieldName)
        {
            return GetStringInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in int format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public int GetInt(Proposal item, string fieldName)
        {
            return GetIntInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in datetime format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public DateTime GetDateTime(Proposal item, string fieldName)
        {
            return GetDateTimeInternal(item.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Tries to find the custom code for the given item that has been selected. Returns null if there is none or if none can be found.
        /// The value found can either be the Value property or the ShortText property
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public SysCodeItem GetCode(CompanyItem item, string fieldName, string language = null)
        {
            return GetCodeInternal(item?.CustomDefinitionValues, CompanyDefinitions, fieldName, language);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in string format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetString(CompanyItem item, string fieldName)
        {
            return GetStringInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in int format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public int GetInt(CompanyItem item, string fieldName)
        {
            return GetIntInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in datetime format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public DateTime GetDateTime(CompanyItem item, string fieldName)
        {
            return GetDateTimeInternal(item.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Tries to find the custom code for the given item that has been selected. Returns null if there is none or if none can be found.
        /// The value found can either be the Value property or the ShortText property
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public SysCodeItem GetCode(ConfigurationItem item, string fieldName, string language = null)
        {
            return GetCodeInternal(item?.CustomDefinitionValues, ConfigurationItemDefinitions, fieldName, language);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in string format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetString(ConfigurationItem item, string fieldName)
        {
            return GetStringInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in int format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public int GetInt(ConfigurationItem item, string fieldName)
        {
            return GetIntInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in datetime format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public DateTime GetDateTime(ConfigurationItem item, string fieldName)
        {
            return GetDateTimeInternal(item.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Tries to find the custom code for the given item that has been selected. Returns null if there is none or if none can be found.
        /// The value found can either be the Value property or the ShortText property
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        public SysCodeItem GetCode(Element item, string fieldName, string language = null)
        {
            return GetCodeInternal(item?.CustomDefinitionValues, ElementDefinitions, fieldName, language);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in string format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetString(Element item, string fieldName)
        {
            return GetStringInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in int format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public int GetInt(Element item, string fieldName)
        {
            return GetIntInternal(item?.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Gets a custom property representation of the custom value in datetime format
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public DateTime GetDateTime(Element item, string fieldName)
        {
            return GetDateTimeInternal(item.CustomDefinitionValues, fieldName);
        }

        /// <summary>
        /// Get the content of the custom property in string format
        /// </summary>
        /// <param name="container"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private string GetStringInternal(IEnumerable<ICustomDefinitionValueInfo> container, string fieldName)
        {
            // A null or empty container, an unknown field, or a null value all read as "", so
            // callers never receive null.
            if (container.IsNullOrEmpty())
                return "";
            return container.FirstOrDefault(x => x.CustomFieldName == fieldName)?.StringValue ?? "";
        }

        /// <summary>
        /// Get the content of the custom property in int format
        /// </summary>
        /// <param name="container"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private int GetIntInternal(IEnumerable<ICustomDefinitionValueInfo> container, string fieldName)
        {
            // Non-numeric, empty or out-of-range text reads as 0. A stored 0 therefore cannot be
            // told apart from a missing value.
            if (int.TryParse(GetStringInternal(container, fieldName), out var result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Get the content of the custom property in custom code format
        /// </summary>
        /// <param name="container"></param>
        /// <param name="definitions"></param>
        /// <param name="fieldName"></param>
        /// <param name="language"></param>
        /// <returns></returns>
        private SysCodeItem GetCodeInternal(IEnumerable<ICustomDefinitionValueInfo> container, CustomDefinitionInfos definitions, string fieldName, string language = null)
        {
            // The stored text is read first as a code number. A nonzero number is matched against
            // Code; zero, empty or non-numeric text falls back to matching ShortText. This means a
            // stored code of 0 is looked up by ShortText "0" and not by Code. The result is null
            // when nothing matches.
            var customCodes = GetOptionsInternal(definitions, fieldName, language);
            var index = GetIntInternal(container, fieldName);
            if (index != 0)
            {
                return customCodes.FirstOrDefault(x => x.Code == index);
            }
            else
            {
                var shortText = GetStringInternal(container, fieldName);
                return customCodes.FirstOrDefault(x => x.ShortText == shortText);
            }
        }

        /// <summary>
        /// Get the content of the custom property in datetime format
        /// </summary>
        /// <param name="container"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private DateTime GetDateTimeInternal(IEnumerable<ICustomDefinitionValueInfo> container, string fieldName)
        {
            var stringValue = GetStringInternal(container, fieldName);
            // An empty value returns DateTime.MinValue. The converter is expected to handle the
            // format written by ConvertCustomValueDateTimeToString in the SetValue overloads.
            var result = string.IsNullOrEmpty(stringValue) ? (DateTime?)null : CommonUtils.ConvertCustomValueStringToDateTime(stringValue);
            if (result == null)
            {
                return DateTime.MinValue;
            }
            else
            {
                return result.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Set a sys code as a custom definition value in a Project
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="sysCode"></param>
        /// <returns></returns>
        public OperationResult SetValue(Project item, string fieldName, SysCodeItem sysCode)
        {
            // A null sysCode throws inside this expression, before the clear step runs. The code
            // number is then validated against the field's data group in SetValueInternal.
            return SetValueInternal(() => ClearValue(item, fieldName), ProjectDefinitions, CreateProjectValue(item, fieldName), fieldName, sysCode.Code.ToString());
        }

        /// <summary>
        /// Set an int as a custom definition value in a Project
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Project item, string fieldName, int? value)
        {
            // A null int? becomes "", which SetValueInternal stores as "0" for INT fields.
            return SetValueInternal(() => ClearValue(item, fieldName), ProjectDefinitions, CreateProjectValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a bool as a custom definition value in a Project
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Project item, string fieldName, bool value)
        {
            // bool.ToString() yields "True" or "False". BOOLEAN fields turn this into "1" or "0";
            // other field types store the text as given.
            return SetValueInternal(() => ClearValue(item, fieldName), ProjectDefinitions, CreateProjectValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a string as a custom definition value in a Project
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Project item, string fieldName, string value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ProjectDefinitions, CreateProjectValue(item, fieldName), fieldName, value);
        }

        /// <summary>
        /// Set a datetime a custom definition value in a Project
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Project item, string fieldName, DateTime value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ProjectDefinitions, CreateProjectValue(item, fieldName), fieldName, CommonUtils.ConvertCustomValueDateTimeToString(value));
        }

        /// <summary>
        /// Set a sys code as a custom definition value in a Proposal
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="sysCode"></param>
        /// <returns></returns>
        public OperationResult SetValue(Proposal item, string fieldName, SysCodeItem sysCode)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ProposalDefinitions, CreateProposalValue(item, fieldName), fieldName, sysCode.Code.ToString());
        }

        /// <summary>
        /// Set an int as a custom definition value in a Proposal
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Proposal item, string fieldName, int? value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ProposalDefinitions, CreateProposalValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a bool as a custom definition value in a Proposal
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Proposal item, string fieldName, bool value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ProposalDefinitions, CreateProposalValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a string as a custom definition value in a Proposal
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Proposal item, string fieldName, string value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ProposalDefinitions, CreateProposalValue(item, fieldName), fieldName, value);
        }

        /// <summary>
        /// Set a datetime as a custom definition value in a Proposal
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Proposal item, string fieldName, DateTime value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ProposalDefinitions, CreateProposalValue(item, fieldName), fieldName, CommonUtils.ConvertCustomValueDateTimeToString(value));
        }

        /// <summary>
        /// Set a sys code as a custom definition value in a CompanyItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="sysCode"></param>
        /// <returns></returns>
        public OperationResult SetValue(CompanyItem item, string fieldName, SysCodeItem sysCode)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), CompanyDefinitions, CreateCompanyValue(item, fieldName), fieldName, sysCode.Code.ToString());
        }

        /// <summary>
        /// Set an int as a custom definition value in a CompanyItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(CompanyItem item, string fieldName, int? value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), CompanyDefinitions, CreateCompanyValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a bool as a custom definition value in a CompanyItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(CompanyItem item, string fieldName, bool value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), CompanyDefinitions, CreateCompanyValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a string as a custom definition value in a CompanyItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(CompanyItem item, string fieldName, string value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), CompanyDefinitions, CreateCompanyValue(item, fieldName), fieldName, value);
        }

        /// <summary>
        /// Set a datetime as a custom definition value in a CompanyItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(CompanyItem item, string fieldName, DateTime value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), CompanyDefinitions, CreateCompanyValue(item, fieldName), fieldName, CommonUtils.ConvertCustomValueDateTimeToString(value));
        }

        /// <summary>
        /// Set a sys code as a custom definition value in a ConfigurationItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="sysCode"></param>
        /// <returns></returns>
        public OperationResult SetValue(ConfigurationItem item, string fieldName, SysCodeItem sysCode)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ConfigurationItemDefinitions, CreateComponentValue(item, fieldName), fieldName, sysCode.Code.ToString());
        }

        /// <summary>
        /// Set an int as a custom definition value in a ConfigurationItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(ConfigurationItem item, string fieldName, int? value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ConfigurationItemDefinitions, CreateComponentValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a bool as a custom definition value in a ConfigurationItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(ConfigurationItem item, string fieldName, bool value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ConfigurationItemDefinitions, CreateComponentValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a string as a custom definition value in a ConfigurationItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(ConfigurationItem item, string fieldName, string value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ConfigurationItemDefinitions, CreateComponentValue(item, fieldName), fieldName, value);
        }

        /// <summary>
        /// Set a datetime as a custom definition value in a ConfigurationItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(ConfigurationItem item, string fieldName, DateTime value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ConfigurationItemDefinitions, CreateComponentValue(item, fieldName), fieldName, CommonUtils.ConvertCustomValueDateTimeToString(value));
        }

        /// <summary>
        /// Set a sys code as a custom definition value in a Element
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="sysCode"></param>
        /// <returns></returns>
        public OperationResult SetValue(Element item, string fieldName, SysCodeItem sysCode)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ElementDefinitions, CreateElementValue(item, fieldName), fieldName, sysCode.Code.ToString());
        }

        /// <summary>
        /// Set an int as a custom definition value in a Element
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Element item, string fieldName, int? value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ElementDefinitions, CreateElementValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a bool as a custom definition value in a Element
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Element item, string fieldName, bool value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ElementDefinitions, CreateElementValue(item, fieldName), fieldName, value.ToString());
        }

        /// <summary>
        /// Set a string as a custom definition value in a Element
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Element item, string fieldName, string value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ElementDefinitions, CreateElementValue(item, fieldName), fieldName, value);
        }

        /// <summary>
        /// Set a datetime as a custom definition value in a Element
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public OperationResult SetValue(Element item, string fieldName, DateTime value)
        {
            return SetValueInternal(() => ClearValue(item, fieldName), ElementDefinitions, CreateElementValue(item, fieldName), fieldName, CommonUtils.ConvertCustomValueDateTimeToString(value));
        }

        /// <summary>
        /// Create a custom definition value in a Project
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private Func<ProjectCustomDefinitionValueItem> CreateProjectValue(Project item, string fieldName)
        {
            return () =>
            {
                //sanitize
                fieldName = fieldName.Trim();

                var definition = ProjectDefinitions.FirstOrDefault(x => x.CustomFieldName == fieldName);
                // An unknown field name makes this return null, which SetValueInternal reports as
                // a missing definition.
                if (definition == null)
                {
                    return null;
                }

                var customValue = new ProjectCustomDefinitionValueItem
                {
                    Project = item,
                    ProjectID = item.InternalProjectID,
                    ProjectCustomDefinitionID = Guid.Empty,
                    ProjectCustomValuesItemID = Guid.NewGuid(),
                    ProjectCustomDefinitionItem = definition?.Item as ProjectCustomDefinitionItem
                };
                // The values collection is created on demand so that Add works on items that were
                // loaded without custom values.
                if (item.ProjectCustomDefinitionValues == null)
                {
                    item.ProjectCustomDefinitionValues = new ProjectCustomDefinitionValues();
                }

                item.CustomDefinitionValues.Add(customValue);
                return customValue;
            };
        }

        /// <summary>
        /// Create a custom definition value in a Proposal
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private Func<ProposalCustomDefinitionValueItem> CreateProposalValue(Proposal item, string fieldName)
        {
            return () =>
            {
                //sanitize
                fieldName = fieldName.Trim();

                var definition = ProposalDefinitions.FirstOrDefault(x => x.CustomFieldName == fieldName);
                if (definition == null)
                {
                    return null;
                }

                var customValue = new ProposalCustomDefinitionValueItem
                {
                    Proposal = item,
                    ProposalID = item.InternalProposalID,
                    ProposalCustomDefinitionID = Guid.Empty,
                    ProposalCustomValuesItemID = Guid.NewGuid(),
                    ProposalCustomDefinitionItem = definition?.Item as ProposalCustomDefinitionItem
                };
                if (item.ProposalCustomDefinitionValues == null)
                {
                    item.ProposalCustomDefinitionValues = new ProposalCustomDefinitionValues();
                }

                item.CustomDefinitionValues.Add(customValue);
                return customValue;
            };
        }

        /// <summary>
        /// Create a custom definition value in a CompanyItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private Func<CompanyCustomDefinitionValueItem> CreateCompanyValue(CompanyItem item, string fieldName)
        {
            return () =>
            {
                //sanitize
                fieldName = fieldName.Trim();

                var definition = CompanyDefinitions.FirstOrDefault(x => x.CustomFieldName == fieldName);
                if (definition == null)
                {
                    return null;
                }

                var customValue = new CompanyCustomDefinitionValueItem
                {
                    Company = item,
                    InternalCompanyID = item.InternalCompanyID,
                    CompanyCustomDefinitionID = Guid.Empty,
                    CompanyCustomValuesItemID = Guid.NewGuid(),
                    CompanyCustomDefinitionItem = definition?.Item as CompanyCustomDefinitionItem
                };
                if (item.CompanyCustomDefinitionValues == null)
                {
                    item.CompanyCustomDefinitionValues = new CompanyCustomDefinitionValues();
                }

                item.CustomDefinitionValues.Add(customValue);
                return customValue;
            };
        }

        /// <summary>
        /// Create a custom definition value in a ConfigurationItem
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private Func<ComponentCustomDefinitionValueItem> CreateComponentValue(ConfigurationItem item, string fieldName)
        {
            return () =>
            {
                //sanitize
                fieldName = fieldName.Trim();

                var definition = ConfigurationItemDefinitions.FirstOrDefault(x => x.CustomFieldName == fieldName);
                if (definition == null)
                {
                    return null;
                }

                // Values created from scripts are marked with PropertyValueSource.Script, which
                // only the configuration item variant sets.
                var customValue = new ComponentCustomDefinitionValueItem
                {
                    ConfigurationItem = item,
                    ComponentID = item.ComponentID,
                    ComponentCustomDefinitionID = Guid.Empty,
                    ComponentCustomValuesItemID = Guid.NewGuid(),
                    ComponentCustomDefinitionItem = definition?.Item as ComponentCustomDefinitionItem,
                    PropertyValueSource = PropertyValueSource.Script
                };
                if (item.ComponentCustomDefinitionValues == null)
                {
                    item.ComponentCustomDefinitionValues = new ComponentCustomDefinitionValues();
                }

                item.CustomDefinitionValues.Add(customValue);
                return customValue;
            };
        }

        /// <summary>
        /// Create a custom definition value in a Element
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        private Func<ElementCustomDefinitionValueItem> CreateElementValue(Element element, string fieldName)
        {
            return () =>
            {
                //sanitize
                fieldName = fieldName.Trim();

                var definition = ElementDefinitions.FirstOrDefault(x => x.CustomFieldName == fieldName);
                if (definition == null)
                {
                    return null;
                }

                var customValue = new ElementCustomDefinitionValueItem
                {
                    Element = element,
                    ElementID = element.InternalElementID,
                    ElementCustomDefinitionID = Guid.Empty,
                    ElementCustomValuesItemID = Guid.NewGuid(),
                    ElementCustomDefinitionItem = definition?.Item as ElementCustomDefinitionItem
                };
                if (element.ElementCustomDefinitionValues == null)
                {
                    element.ElementCustomDefinitionValues = new ElementCustomDefinitionValues();
                }

                element.CustomDefinitionValues.Add(customValue);
                return customValue;
            };
        }

        /// <summary>
        /// Set a custom definition value
        /// </summary>
        /// <param name="clearOldValues"></param>
        /// <param name="definitions"></param>
        /// <param name="createNewItem"></param>
        /// <param name="fieldName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private OperationResult SetValueInternal(Func<OperationResult> clearOldValues, CustomDefinitionInfos definitions, Func<ICustomDefinitionValueInfo> createNewItem, string fieldName, string value)
        {
            try
            {
                // Existing values for the field are removed and saved as deleted before the new
                // value is created and checked. A value that later fails the BOOLEAN, INT or code
                // check therefore leaves the field empty rather than unchanged.
                var clearResult = clearOldValues();
                if (!clearResult.Successful)
                {
                    return clearResult;
                }
                // Creation runs only after clearing, because the factory appends the new value to
                // the item's collection and the clear step removes every entry with this field
                // name. Running it earlier would delete the value just added.
                var cdv = createNewItem();
                if (cdv == null)
                {
                    return new Error($"Cannot create value for field '{fieldName}'. Does a definition exist for this FieldName?");
                }

                // Script callers pass bool.ToString(), which gives "True" or "False", so any value
                // other than "1" or "0" is normalised here: a case-insensitive "true" becomes "1"
                // and everything else, including "yes" or "2", becomes "0". "1" and "0" pass
                // through unchanged.
                if (cdv.CustomDataType.ToUpper() == "BOOLEAN" && value != "1" && value != "0")
                {
                    value = value.Equals("true", StringComparison.InvariantCultureIgnoreCase) ? "1" : "0";
                }

                // An empty INT value is stored as "0" rather than rejected, so SetValue(item,
                // name, (int?)null) writes 0. Any other text that int.TryParse rejects, such as
                // "1.5" or "12a", aborts before anything new is saved.
                if (cdv.CustomDataType.ToUpper() == "INT")
                {
                    if (value.IsNullOrEmpty())
                    {
                        value = "0";
                    }
                    if (!int.TryParse(value, out _))
                    {
                        return new Error($"Field \"{fieldName}\" is of type INT but the value \"{value}\" was given");
                    }
                }

                // For coded fields the value must equal one of the code numbers in the field's
                // data group, compared as strings. For example, with codes 1, 2 and 5, the value
                // "2" is accepted and "02" or "3" are rejected. The code list is read in the
                // current user's language because no language is passed.
                var dataGroup = cdv.DataGroup;
                if (dataGroup.IsNotNullOrEmpty() && GetOptionsInternal(definitions, fieldName).All(x => x.Code.ToString() != value))
                {
                    return new Error($"Value \"{value}\" is not a valid code in data group \"{dataGroup}\"");
                }

                //set the new value
                cdv.StringValue = value;

                var baseInfo = new BaseCustomDefinitionValueInfo(cdv);
                var err = Context.CustomDefinitionsService.Save(baseInfo);
                // A save error is converted into an unsuccessful OperationResult that carries the
                // error's message and stack trace. It is not returned as the Error itself.
                return err == null ? new OperationResult() : new OperationResult(false, err.Message, err.StackTrace, null, null);
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Clear custom values in the given Project with the given FieldName
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public OperationResult ClearValue(Project item, string fieldName)
        {
            try
            {
                // The ToList snapshot is required because entries are removed from the same
                // collection while looping. Each removed value is saved as deleted on its own, and
                // the first failure stops the loop, leaving later duplicates in place.
                foreach (var customValue in item.CustomDefinitionValues.Where(x => x.CustomFieldName == fieldName).ToList())
                {
                    item.CustomDefinitionValues.Remove(customValue);
                    customValue.MarkAsDeleted();
                    var baseInfo = new BaseCustomDefinitionValueInfo(customValue);
                    var err = Context.CustomDefinitionsService.Save(baseInfo);
                    if (err != null)
                    {
                        return new OperationResult(false, err.Message);
                    }
                }

                // After the deletions the whole project is saved. A returned error is wrapped as a
                // message OperationResult.
                var res = Context.ProjectService.SaveProject(item, true);
                return res != null ? new OperationResult(res.Message) : new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }
        }

        /// <summary>
        /// Clear custom values in the given Proposal with the given FieldName
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public OperationResult ClearValue(Proposal item, string fieldName)
        {
            try
            {
                // Null entries are skipped. A proposal without a values collection returns an
                // OperationResult built from "NoPreexistingValue", and SetValueInternal treats
                // that result as-is through its Successful flag.
                var items = item.CustomDefinitionValues?.Where(x => x?.CustomFieldName == fieldName).ToList();
                if (items == null)
                {
                    return new OperationResult("NoPreexistingValue");
                }
                foreach (var customValue in items)
                {
                    item.CustomDefinitionValues.Remove(customValue);
                    customValue.MarkAsDeleted();
                    var baseInfo = new BaseCustomDefinitionValueInfo(customValue);
                    var err = Context.CustomDefinitionsService.Save(baseInfo);
                    if (err != null)
                    {
                        return new OperationResult(false, err.Message);
                    }
                }

                // The whole proposal is saved after the matching values are removed.
                var res = Context.ProposalService.Save(item);
                return res != null ? new OperationResult(res.Message) : new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }
        }

        /// <summary>
        /// Clear custom values in the given CompanyItem with the given FieldName
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public OperationResult ClearValue(CompanyItem item, string fieldName)
        {
            try
            {
                foreach (var customValue in item.CustomDefinitionValues.Where(x => x.CustomFieldName == fieldName).ToList())
                {
                    item.CustomDefinitionValues.Remove(customValue);
                    customValue.MarkAsDeleted();
                    var baseInfo = new BaseCustomDefinitionValueInfo(customValue);
                    var err = Context.CustomDefinitionsService.Save(baseInfo);
                    if (err != null)
                    {
                        return new OperationResult(false, err.Message);
                    }
                }

                // The whole company is saved after the matching values are removed.
                var res = Context.CompaniesAndPersonsService.SaveCompany(item);
                return res != null ? new OperationResult(res.Message) : new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }
        }

        /// <summary>
        /// Clear custom values in the given ConfigurationItem with the given FieldName
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public OperationResult ClearValue(ConfigurationItem item, string fieldName)
        {
            try
            {
                // A null item or collection counts as nothing to clear. Configuration items are
                // not saved as a whole here; only the deleted values are saved.
                var items = item?.CustomDefinitionValues?.Where(x => x.CustomFieldName == fieldName).ToList();
                if (items != null)
                {
                    foreach (var customValue in items)
                    {
                        item.CustomDefinitionValues.Remove(customValue);
                        customValue.MarkAsDeleted();
                        var baseInfo = new BaseCustomDefinitionValueInfo(customValue);
                        var err = Context.CustomDefinitionsService.Save(baseInfo);
                        if (err != null)
                        {
                            return new OperationResult(false, err.Message);
                        }
                    }
                }

                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }
        }

        /// <summary>
        /// Clear custom values in the given Element with the given FieldName
        /// </summary>
        /// <param name="item"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public OperationResult ClearValue(Element item, string fieldName)
        {
            try
            {
                foreach (var customValue in item.CustomDefinitionValues.Where(x => x.CustomFieldName == fieldName).ToList())
                {
                    item.CustomDefinitionValues.Remove(customValue);
                    customValue.MarkAsDeleted();
                    var baseInfo = new BaseCustomDefinitionValueInfo(customValue);
                    var err = Context.CustomDefinitionsService.Save(baseInfo);
                    if (err != null)
                    {
                        return new OperationResult(false, err.Message);
                    }
                }

                // The result of the element save is ignored, so this always reports success once
                // the deletions have gone through.
                Context.ElementsService.Save(item);
                return new OperationResult();
            }
            catch (Exception ex)
            {
                return new OperationResult(ex);
            }
        }
    }
}
