/*
 * Exposes configurator maintenance operations on ProjectAndConfigurationService by forwarding each
 * call, with its arguments and out parameters unchanged, to the IConfiguratorMaintenanceService
 * the class holds. Most members are one-line delegations with no validation, caching or error
 * translation, so the returned CoreErrorInfo, CoreResponse or data object is exactly what the
 * maintenance service produced. A few members combine services. NotifyBaseDataUpdated routes a
 * change notice to one of four services by type, and GetFullTextSearchInfos merges hits from the
 * scripting and maintenance services. The two debug-mode executions pick a logic service by mode
 * and hand it the maintenance service as an argument.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Web;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services; 
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.ElementClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Projects;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.FileManipulationService.Configurator;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.FileManipulationService.ConstructionKit;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.FileManipulationService.Scripting.ExpressionScripting;
// using ZENSANIA.LeegooBuilder.Server.BusinessLayer.FileManipulationService.Scripting.GlobalScripting.Updater;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer
{
    public partial class ProjectAndConfigurationService : Automapper.ServiceWithIdentityCheck.ServiceBase, IProjectAndConfigurationService
    {
        #region Services

        /// <summary>
        /// Get-only access to the maintenance service field. Each method in the region below
        /// reaches the service through this property, so changing the field changes the target of
        /// all of them at once. There is no null check or lazy creation here, so a null field
        /// surfaces as a NullReferenceException in whichever method calls it.
        /// </summary>
        public IConfiguratorMaintenanceService ConfiguratorMaintenanceService
        {
            get
            {
                return this.configuratorMaintenanceService;
            }
        }

        #endregion

        #region Configurator Service Methods

        /// <summary>
        /// Rule headers are looked up by owner: this method takes an attribute ID and the next
        /// takes a construction kit item ID. Both hand back the target's enumerable as it is,
        /// without copying or materializing it here.
        /// </summary>
        public IEnumerable<RuleHeader> GetAttributeRuleHeaders(Guid configuratorAttributeID)
        {
            return ConfiguratorMaintenanceService.GetAttributeRuleHeaders(configuratorAttributeID);
        }

        public IEnumerable<RuleHeader> GetConstructionKitItemRuleHeaders(Guid constructionKitItemID)
        {
            return ConfiguratorMaintenanceService.GetConstructionKitItemRuleHeaders(constructionKitItemID);
        }

        /// <summary>
        /// Returns detail info for one rule header, of the same ConfiguratorRuleHeaderInfo type
        /// that SaveRuleHeader accepts together with the header.
        /// </summary>
        public ConfiguratorRuleHeaderInfo GetRuleHeaderInfo(Guid ruleHeaderID)
        {
            return ConfiguratorMaintenanceService.GetRuleHeaderInfo(ruleHeaderID);
        }

        /// <summary>
        /// The isLookupSubstitution flag is passed through untouched; which variables it selects is
        /// decided by the maintenance service.
        /// </summary>
        public Dictionary<string, string> GetSystemVariablesForConfiguratorLogic(bool isLookupSubstitution)
        {
            return ConfiguratorMaintenanceService.GetSystemVariablesForConfiguratorLogic(isLookupSubstitution);
        }

        /// <summary>
        /// Besides the error info, the out parameters return a rule header list and the new
        /// header's ID. C# requires the target to assign both before it returns normally, so they
        /// are set even when the error info reports a problem.
        /// </summary>
        public CoreErrorInfo CreateAttributeRuleHeader(Guid configuratorAttributeID, out IEnumerable<RuleHeader> ruleHeaders, out Guid newRuleHeaderID)
        {
            return ConfiguratorMaintenanceService.CreateAttributeRuleHeader(configuratorAttributeID, out ruleHeaders, out newRuleHeaderID);
        }

        /// <summary>
        /// Deletion needs both the owning attribute ID and the header ID, and it hands back a
        /// header list through the out parameter in the same way as creation.
        /// </summary>
        public CoreErrorInfo DeleteAttributeRuleHeader(Guid configuratorAttributeID, Guid ruleHeaderID, out IEnumerable<RuleHeader> ruleHeaders)
        {
            return ConfiguratorMaintenanceService.DeleteAttributeRuleHeader(configuratorAttributeID, ruleHeaderID, out ruleHeaders);
        }

        /// <summary>
        /// This create/delete pair mirrors the attribute pair above but is keyed by a master
        /// structure item ID.
        /// </summary>
        public CoreErrorInfo CreateStructureItemRuleHeader(Guid masterStructureItemID, out IEnumerable<RuleHeader> ruleHeaders, out Guid newRuleHeaderID)
        {
            return ConfiguratorMaintenanceService.CreateStructureItemRuleHeader(masterStructureItemID, out ruleHeaders, out newRuleHeaderID);
        }

        public CoreErrorInfo DeleteStructureItemRuleHeader(Guid masterStructureItemID, Guid ruleHeaderID, out IEnumerable<RuleHeader> ruleHeaders)
        {
            return ConfiguratorMaintenanceService.DeleteStructureItemRuleHeader(masterStructureItemID, ruleHeaderID, out ruleHeaders);
        }

        public CoreErrorInfo SaveRuleHeader(RuleHeader ruleHeader, ConfiguratorRuleHeaderInfo ruleHeaderInfo)
        {
            return ConfiguratorMaintenanceService.SaveRuleHeader(ruleHeader, ruleHeaderInfo);
        }

        /// <summary>
        /// Applies one release status to every rule selected by logic type, not to individual
        /// headers.
        /// </summary>
        public CoreErrorInfo SetReleaseStatusOfRules(RuleHeaderLogicType logicType, ConfiguratorReleaseStatus releaseStatus)
        {
            return ConfiguratorMaintenanceService.SetReleaseStatusOfRules(logicType, releaseStatus);
        }

        /// <summary>
        /// Returns the construction kit as a TreeStructure of item infos, while
        /// SaveConstructionKitItemInfos takes a flat enumerable of the same info type.
        /// </summary>
        public TreeStructure<ConstructionKitItemInfo> GetConstructionKitTreeInfo()
        {
            return ConfiguratorMaintenanceService.GetConstructionKitTreeInfo();
        }

        public CoreErrorInfo SaveConstructionKitItemInfos(IEnumerable<ConstructionKitItemInfo> items)
        {
            return ConfiguratorMaintenanceService.SaveConstructionKitItemInfos(items);
        }

        public CoreErrorInfo SaveConfiguratorVersion(ConfiguratorVersionItem configuratorVersionItem)
        {
            return ConfiguratorMaintenanceService.SaveConfiguratorVersion(configuratorVersionItem);
        }

        /// <summary>
        /// Builds a new version item from the settings and returns it through the out parameter;
        /// SaveConfiguratorVersion above persists an existing item.
        /// </summary>
        public CoreErrorInfo CreateConfiguratorVersionItem(ConfiguratorVersionItemSettings configuratorVersionItemSettings, out ConfiguratorVersionItem configuratorVersionItem)
        {
            return ConfiguratorMaintenanceService.CreateConfiguratorVersionItem(configuratorVersionItemSettings, out configuratorVersionItem);
        }

        /// <summary>
        /// Returns nothing, so the caller gets no error info, and any failure can reach it only as
        /// an exception.
        /// </summary>
        public void ChangeActiveConfiguratorVersion(Guid activeConfiguratorVersionID)
        {
            ConfiguratorMaintenanceService.ChangeActiveConfiguratorVersion(activeConfiguratorVersionID);
        }

        public CoreErrorInfo DeleteConfiguratorVersion(Guid configuratorVersionID)
        {
            return ConfiguratorMaintenanceService.DeleteConfiguratorVersion(configuratorVersionID);
        }

        public CoreErrorInfo SaveConfiguratorDefinition(ConfiguratorItem configuratorItem)
        {
            return ConfiguratorMaintenanceService.SaveConfiguratorDefinition(configuratorItem);
        }

        /// <summary>
        /// Creation returns two out objects, the new configurator and its version item, both
        /// produced by the target from the input item.
        /// </summary>
        public CoreErrorInfo CreateConfiguratorDefinition(ConfiguratorItem configuratorItemInput, out ConfiguratorItem newConfiguratorItem, out ConfiguratorVersionItem newConfiguratorVersionItem)
        {
            return ConfiguratorMaintenanceService.CreateConfiguratorDefinition(configuratorItemInput, out newConfiguratorItem, out newConfiguratorVersionItem);
        }

        public CoreErrorInfo DeleteConfiguratorDefinition(Guid configuratorID)
        {
            return ConfiguratorMaintenanceService.DeleteConfiguratorDefinition(configuratorID);
        }

        /// <summary>
        /// DeleteConfiguratorDefinition in this class does not consult these proposal IDs. Any
        /// usage check before deleting lies with the caller or the target.
        /// </summary>
        public IEnumerable<Guid> LoadProposalIDsContainingConfigurator(Guid configuratorID)
        {
            return ConfiguratorMaintenanceService.LoadProposalIDsContainingConfigurator(configuratorID);
        }

        public CoreErrorInfo SetActiveVersionAsStandardVersion()
        {
            return ConfiguratorMaintenanceService.SetActiveVersionAsStandardVersion();
        }

        /// <summary>
        /// Unlike most members, copying returns a CoreResponse that wraps the new ConfiguratorItem,
        /// instead of an error info plus an out parameter.
        /// </summary>
        public CoreResponse<ConfiguratorItem> CopyConfiguratorDefinition(CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings)
        {
            return ConfiguratorMaintenanceService.CopyConfiguratorDefinition(copyConfiguratorDefinitionSettings);
        }

        /// <summary>
        /// Both the configurator ID and the version ID are passed exactly as given.
        /// </summary>
        public ConfiguratorItem LoadConfigurator(Guid configuratorID, Guid configuratorVersionID)
        {
            return ConfiguratorMaintenanceService.LoadConfigurator(configuratorID, configuratorVersionID);
        }

        /// <summary>
        /// filterElement and the rights flag go to the target unchanged; this layer applies no
        /// filtering of its own.
        /// </summary>
        public IEnumerable<ConfiguratorItem> LoadAllConfigurators(FilterQuery filterElement, bool mustCheckCustomRights)
        {
            return ConfiguratorMaintenanceService.LoadAllConfigurators(filterElement, mustCheckCustomRights);
        }

        /// <summary>
        /// Attribute definitions come back as ConfiguratorItem objects, the same type used for
        /// configurators.
        /// </summary>
        public IEnumerable<ConfiguratorItem> LoadAllAttributeDefinitions(bool checkUserRights)
        {
            return ConfiguratorMaintenanceService.LoadAllAttributeDefinitions(checkUserRights);
        }

        public CoreErrorInfo SaveConfiguratorAttribute(ConfiguratorAttribute attribute, ConfiguratorAttributeValues attributeValues)
        {
            return ConfiguratorMaintenanceService.SaveConfiguratorAttribute(attribute, attributeValues);
        }

        /// <summary>
        /// The public name differs from the target method SaveGUIDefinitions, so renaming either
        /// side means keeping this mapping in step.
        /// </summary>
        public CoreErrorInfo SaveConfiguratorGUIDefinitions(GUIDefinitions guiDefinitions)
        {
            return ConfiguratorMaintenanceService.SaveGUIDefinitions(guiDefinitions);
        }

        public CoreErrorInfo SaveConfiguratorAttributeGroups(ConfiguratorAttributeGroups attributeGroups)
        {
            return ConfiguratorMaintenanceService.SaveConfiguratorAttributeGroups(attributeGroups);
        }

        /// <summary>
        /// Covers only the active configurator's formulas. LoadAllConfiguratorFormulas further down
        /// calls the target's LoadAllFormulas instead.
        /// </summary>
        public IEnumerable<ConfiguratorFormula> GetFormulasOfActiveConfigurator()
        {
            return ConfiguratorMaintenanceService.GetFormulasOfActiveConfigurator();
        }

        public CoreErrorInfo DeleteConfiguratorFormula(Guid formulaID)
        {
            return ConfiguratorMaintenanceService.DeleteConfiguratorFormula(formulaID);
        }

        public CoreErrorInfo SaveConfiguratorFormula(ConfiguratorFormula configuratorFormula)
        {
            return ConfiguratorMaintenanceService.SaveConfiguratorFormula(configuratorFormula);
        }

        public IEnumerable<ConfiguratorFormula> LoadAllConfiguratorFormulas()
        {
            return ConfiguratorMaintenanceService.LoadAllFormulas();
        }

        /// <summary>
        /// Queries are handled as ConfiguratorLookup objects, and deletion takes a lookupID, so
        /// query and lookup refer to the same objects throughout this API.
        /// </summary>
        public IEnumerable<ConfiguratorLookup> GetQueriesOfActiveConfigurator()
        {
            return ConfiguratorMaintenanceService.GetQueriesOfActiveConfigurator();
        }

        public CoreErrorInfo DeleteConfiguratorQuery(Guid lookupID)
        {
            return ConfiguratorMaintenanceService.DeleteConfiguratorQuery(lookupID);
        }

        public CoreErrorInfo SaveConfiguratorQuery(ConfiguratorLookup configuratorQuery)
        {
            return ConfiguratorMaintenanceService.SaveConfiguratorQuery(configuratorQuery);
        }

        /// <summary>
        /// Forwards to the target's LoadAllQueries, whose name differs from this public one.
        /// </summary>
        public IEnumerable<ConfiguratorLookup> LoadAllConfiguratorQueries()
        {
            return ConfiguratorMaintenanceService.LoadAllQueries();
        }

        /// <summary>
        /// mustCheckUsedInConfigurators defaults to false, so callers that omit it skip that check.
        /// The target method is named LoadAttributeDefinitionInfos.
        /// </summary>
        public ConfiguratorItemInfos LoadConfiguratorAttributeDefinitionInfos(Guid configuratorID, bool mustCheckUsedInConfigurators = false)
        {
            return ConfiguratorMaintenanceService.LoadAttributeDefinitionInfos(configuratorID, mustCheckUsedInConfigurators);
        }

        /// <summary>
        /// targetConfiguratorAttributeGroupID is nullable and passed as is; the meaning of a null
        /// group is decided by the target.
        /// </summary>
        public CoreErrorInfo CopyConfiguratorAttributesFromAttributeDefinition(Guid targetConfiguratorID, Guid sourceAttributeDefinitionID, IEnumerable<Guid> configuratorAttributeIDsToCopy, Guid? targetConfiguratorAttributeGroupID)
        {
            return ConfiguratorMaintenanceService.CopyConfiguratorAttributesFromAttributeDefinition(targetConfiguratorID, sourceAttributeDefinitionID, configuratorAttributeIDsToCopy, targetConfiguratorAttributeGroupID);
        }

        public CoreErrorInfo CopyAttributeGroupsFromAttributeDefinition(Guid sourceAttributeDefinitionID, IEnumerable<Guid> configuratorAttributeGroupIDsToCopy)
        {
            return  ConfiguratorMaintenanceService.CopyAttributeGroupsFromAttributeDefinition(sourceAttributeDefinitionID, configuratorAttributeGroupIDsToCopy); 
        }

        public CoreErrorInfo CreateAttributeDefinition(AttributeDefinitionCreationSettings attributeDefinitionCreationSettings, out ConfiguratorItem newAttributeDefinition)
        {
            return ConfiguratorMaintenanceService.CreateAttributeDefinition(attributeDefinitionCreationSettings, out newAttributeDefinition);
        }

        public CoreErrorInfo UpdateAttributeDefinitionChangesInConfigurators(Guid attributeDefinitionID, IEnumerable<ConfiguratorAttributeValueAssignmentInfo> attributeValueAssignmentInfos)
        {
            return ConfiguratorMaintenanceService.UpdateAttributeDefinitionChangesInConfigurators(attributeDefinitionID, attributeValueAssignmentInfos);
        }

        /// <summary>
        /// Returns two out dictionaries that map strings to string lists. One holds values found
        /// only in configurators and the other holds values found only in the attribute definition.
        /// </summary>
        public CoreErrorInfo LoadAttributesWithValuesOnlyOccurenceLists(Guid attributeDefinitionID, out Dictionary<string, List<string>> attributesWithValuesOnlyInConfigurators, out Dictionary<string, List<string>> attributesWithValuesOnlyInAttributeDefinition)
        {
            return ConfiguratorMaintenanceService.LoadAttributesWithValuesOnlyOccurenceLists(attributeDefinitionID, out attributesWithValuesOnlyInConfigurators, out attributesWithValuesOnlyInAttributeDefinition); 
        }

        /// <summary>
        /// Here attributeDefinitionID is nullable, attributeNameChanges pairs one string key with
        /// one string value per entry, and the result wraps usage info in a CoreResponse.
        /// </summary>
        public CoreResponse<ConfiguratorObjectUsageInfo> ChangeConfiguratorAttributeNames(Guid? attributeDefinitionID, Dictionary<string, string> attributeNameChanges)
        {
            return ConfiguratorMaintenanceService.ChangeConfiguratorAttributeNames(attributeDefinitionID, attributeNameChanges);
        }

        /// <summary>
        /// The three public GetDependend methods forward to the target's GetDependent methods. Each
        /// narrows the search further: by group name, then by attribute name, then by attribute
        /// name and value.
        /// </summary>
        public IEnumerable<string> GetDependendConfiguratorsWithAttributeGroup(Guid attributeDefinitionID, string groupName)
        {
            return ConfiguratorMaintenanceService.GetDependentConfiguratorsWithAttributeGroup(attributeDefinitionID, groupName);
        }

        public IEnumerable<string> GetDependendConfiguratorsWithAttribute(Guid attributeDefinitionID, string attributeName)
        {
            return ConfiguratorMaintenanceService.GetDependentConfiguratorsWithAttribute(attributeDefinitionID, attributeName);
        }

        public IEnumerable<string> GetDependendConfiguratorsWithAttributeValues(Guid attributeDefinitionID, string attributeName, string attributeValue)
        {
            return ConfiguratorMaintenanceService.GetDependentConfiguratorsWithAttributeValues(attributeDefinitionID, attributeName, attributeValue);
        }

        /// <summary>
        /// Returns a plain boolean with no error info, so a failure in the target reaches the
        /// caller only as an exception.
        /// </summary>
        public bool IsConfiguratorAttributeUsedInConfigurations(Guid configuratorAttributeID)
        {
            return ConfiguratorMaintenanceService.IsConfiguratorAttributeUsedInConfigurations(configuratorAttributeID); 
        }
           
        /// <summary>
        /// Each delete method for groups, attributes and values returns a Guid-to-int dictionary
        /// through its out parameter, and the target fills it.
        /// </summary>
        public CoreErrorInfo DeleteConfiguratorAttributeGroup(Guid configuratorID, Guid attributeGroupID, out Dictionary<Guid, int> changedGroupSequence)
        {
            return ConfiguratorMaintenanceService.DeleteConfiguratorAttributeGroup(configuratorID, attributeGroupID, out changedGroupSequence); 
        }

        public CoreErrorInfo DeleteConfiguratorAttribute(Guid configuratorAttributeID, out Dictionary<Guid, int> changedAttributeSequence)
        {
            return ConfiguratorMaintenanceService.DeleteConfiguratorAttribute(configuratorAttributeID, out changedAttributeSequence); 
        }

        public CoreErrorInfo DeleteConfiguratorAttributeValue(Guid configuratorAttributeValueID, out Dictionary<Guid, int> changedAttributeValueSequence)
        {
            return ConfiguratorMaintenanceService.DeleteConfiguratorAttributeValue(configuratorAttributeValueID, out changedAttributeValueSequence); 
        }

        /// <summary>
        /// Each create method returns the new object directly and its dictionary entry through an
        /// out parameter. Groups take an optional parent group ID, while attributes and values take
        /// a startVersion string instead.
        /// </summary>
        public ConfiguratorAttributeGroup CreateConfiguratorAttributeGroup(Guid configuratorID, Guid? parentGroupID, out ConfiguratorAttributeGroupDictionaryEntry currentGroupDictionaryEntry)
        {
            return ConfiguratorMaintenanceService.CreateConfiguratorAttributeGroup(configuratorID, parentGroupID, out currentGroupDictionaryEntry); 
        }

        public ConfiguratorAttribute CreateConfiguratorAttribute(Guid configuratorID, string startVersion, out ConfiguratorAttributeDictionaryEntry currentAttributeDictionaryEntry)
        {
            return ConfiguratorMaintenanceService.CreateConfiguratorAttribute(configuratorID, startVersion, out currentAttributeDictionaryEntry); 
        }

        public ConfiguratorAttributeValue CreateConfiguratorAttributeValue(Guid  configuratorAttributeID, string startVersion, out ConfiguratorAttributeValueDictionaryEntry currentAttributeValueDictionaryEntry)
        {
            return ConfiguratorMaintenanceService.CreateConfiguratorAttributeValue(configuratorAttributeID, startVersion, out currentAttributeValueDictionaryEntry); 
        }

        public IEnumerable<ConfiguratorAttributeValue> LoadConfiguratorAttributeValuesFromAttributeDefinition(Guid attributeDefinitionID, string attributeName)
        {
            return ConfiguratorMaintenanceService.LoadConfiguratorAttributeValuesFromAttributeDefinition(attributeDefinitionID, attributeName);
        }

        /// <summary>
        /// Copies selected values of one named attribute from an attribute definition into a
        /// configurator. Note the argument order: target configurator first, then the source
        /// definition.
        /// </summary>
        public CoreErrorInfo CopyAttributeValuesFromAttributeDefinition(Guid targetConfiguratorID, Guid sourceAttributeDefinitionID, string attributeName, IEnumerable<Guid> configuratorAttributeValueIDsToCopy)
        {
            return ConfiguratorMaintenanceService.CopyAttributeValuesFromAttributeDefinition(targetConfiguratorID, sourceAttributeDefinitionID,attributeName, configuratorAttributeValueIDsToCopy); 
        }

        public CoreErrorInfo SaveConfiguratorAttributeDefinitionInfos(ConfiguratorItemInfos attributeDefinitionInfos)
        {
            return ConfiguratorMaintenanceService.SaveConfiguratorAttributeDefinitionInfos(attributeDefinitionInfos); 
        }

        /// <summary>
        /// Creation and saving happen in a single target call, driven by the settings object.
        /// </summary>
        public CoreErrorInfo CreateAndSaveConfiguratorAttribute(ConfiguratorAttributeCreationSettings configuratorAttributeCreationSettings)
        {
            return ConfiguratorMaintenanceService.CreateAndSaveConfiguratorAttribute(configuratorAttributeCreationSettings); 
        }

        public IEnumerable<MathParserExpressionInfo> GetAvailableMathematicExpressions()
        {
            return ConfiguratorMaintenanceService.GetAvailableMathematicExpressions();
        }

        public void NotifyBaseDataUpdated(NofifyBaseDataUpdatedType nofifyBaseDataUpdatedType)
        {
            // Only the configurator case uses the maintenance service. The other three cases go to
            // the construction kit, system view and elements services. There is no default branch,
            // so any enum value outside these four cases does nothing and raises no error.
            switch (nofifyBaseDataUpdatedType)
            {
                case NofifyBaseDataUpdatedType.ConfiguratorBaseData:
                    ConfiguratorMaintenanceService.NotifyConfiguratorLogicUpdated();
                    break;
                case NofifyBaseDataUpdatedType.ConstructionKitBaseData:
                    ConstructionKitService.NotifyConstructionKitUpdated();
                    break;

                case NofifyBaseDataUpdatedType.SystemViewBaseData:
                    SystemViewsService.NotifySystemViewUpdated();
                    break;
                case NofifyBaseDataUpdatedType.ElementsBaseData:
                    ElementsService.NotifyElementsUpdated();
                    break;
            }
        }

        /// <summary>
        /// Clears only the maintenance service's cache. Unlike NotifyBaseDataUpdated, it never
        /// touches the other services.
        /// </summary>
        public void ClearConfiguratorCache()
        {
            this.ConfiguratorMaintenanceService.ClearConfiguratorCache();
        }

        public CoreErrorInfo ExecuteLookupInDebugMode(DebugQuerySettings debugQuerySettings, out ConfiguratorQueryResultInfo result)
        {
            // The logic service is chosen from debugQuerySettings.LogicServiceMode, so a null
            // settings object throws NullReferenceException before any lookup runs. The
            // maintenance service is passed along as an argument, and result is forwarded as the
            // out parameter.
            return GetCurrentConfiguratorLogicService(debugQuerySettings.LogicServiceMode)
                .ExecuteLookupInDebugMode(debugQuerySettings, this.ConfiguratorMaintenanceService, out result);
        }

        public CoreErrorInfo ExecuteFormulaInDebugMode(ConfiguratorFormula configuratorFormula, ConfiguratorLogicServiceMode logicServiceMode, out double result, out string substitutedFormulaText)
        {
            // Follows the same pattern for formulas, but the mode arrives as its own parameter.
            // Both result and substitutedFormulaText are out values that the chosen logic service
            // must set.
            return GetCurrentConfiguratorLogicService(logicServiceMode)
                .ExecuteFormulaInDebugMode(configuratorFormula, this.ConfiguratorMaintenanceService, out result, out substitutedFormulaText);
        }

        public ConfiguratorObjectUsageInfos GetConfiguratorObjectUsageInfos(ConfiguratorObjectSearchSettings searchSettings)
        {
            return this.ConfiguratorMaintenanceService.GetConfiguratorObjectUsageInfos(searchSettings);
        }

        public IEnumerable<FullTextSearchInfo> GetFullTextSearchInfos(string text, bool wholeWordOnly)
        {
            // Builds one combined list in a fixed order: script hits, then formula hits, then
            // query hits, with no de-duplication or sorting. For example, two matching scripts,
            // one formula and no queries give three entries, with the scripts at index 0 and 1. If
            // any search throws, the partly filled local list is dropped and the exception
            // propagates. A null result from any search would make AddRange throw
            // ArgumentNullException.
            var result = new List<FullTextSearchInfo>();
            result.AddRange(this.ScriptingService.FindScriptsWithText(text, wholeWordOnly));
            result.AddRange(this.ConfiguratorMaintenanceService.FindFormulasWithText(text, wholeWordOnly));
            result.AddRange(this.ConfiguratorMaintenanceService.FindQueriesWithText(text, wholeWordOnly));
            return result;
        }

        public IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfos(ConfiguratorTranslationSettings configuratorTranslationSettings)
        {
            // Translation infos are loaded according to the settings object. Saving, and the
            // same-object-name lookup below, take the target language as a separate string.
            return this.ConfiguratorMaintenanceService.LoadTranslationInfos(configuratorTranslationSettings);
        }

        public CoreErrorInfo SaveTranslationInfos(IEnumerable<ConfiguratorTranslationInfo> configuratorTranslationInfos, string targetLanguage)
        {
            return this.ConfiguratorMaintenanceService.SaveTranslationInfos(configuratorTranslationInfos, targetLanguage);
        }

        public IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfosWithSameObjectName(ConfiguratorTranslationInfo translationInfo, string targetLanguage)
        {
            return this.ConfiguratorMaintenanceService.LoadTranslationInfosWithSameObjectName(translationInfo, targetLanguage);
        }

        public void LoadAttributeValueDifferencesFromDefinition(Guid attributeDefinitionID, Guid configuratorID, out List<ConfiguratorAttributeValueUpdateInfo> definitionAttributesValuesAdded, out List<ConfiguratorAttributeValueUpdateInfo> configuratorAttributesValuesModified)
        {
            // Returns nothing, so the differences come back only through the two out lists. Their
            // element type, ConfiguratorAttributeValueUpdateInfo, is also the key and value type
            // that ProcessAttributeValueUpdates takes.
            this.ConfiguratorMaintenanceService.LoadAttributeValueDifferencesFromDefinition(attributeDefinitionID, configuratorID, out definitionAttributesValuesAdded, out configuratorAttributesValuesModified);
        }

        public CoreErrorInfo ProcessAttributeValueUpdates(Dictionary<ConfiguratorAttributeValueUpdateInfo, ConfiguratorAttributeValueUpdateInfo> attributeValueUpdateInfoAssignments)
        {
            return this.ConfiguratorMaintenanceService.ProcessAttributeValueUpdates(attributeValueUpdateInfoAssignments);
        }

        public ConfiguratorDataCards LoadProductDataCards(Guid configuratorID, string language)
        {
            // Data cards are loaded and saved per configurator and language. Saving takes a List
            // of cards rather than the ConfiguratorDataCards object that loading returns.
            return this.ConfiguratorMaintenanceService.LoadProductDataCards(configuratorID, language); 
        }

        public CoreErrorInfo SaveProductDataCards(List<ConfiguratorDataCard> configuratorDataCards, string language)
        {
            return this.ConfiguratorMaintenanceService.SaveProductDataCards(configuratorDataCards, language);
        }

        public List<ConfiguratorSpecialExpression> BuildSpecialExpressionList(string expression)
        {
            // This method and BuildSpecialExpressionFromList convert in opposite directions
            // between an expression string and a list of ConfiguratorSpecialExpression parts; the
            // target does both conversions.
            return this.ConfiguratorMaintenanceService.BuildSpecialExpressionList(expression); 
        }

        public string BuildSpecialExpressionFromList(List<ConfiguratorSpecialExpression> specialExpressions)
        {
            return this.ConfiguratorMaintenanceService.BuildSpecialExpressionFromList(specialExpressions); 
        }

        public List<string> GetReservedFunctionNames()
        {
            // Returns the target's List directly, with no copy made in this method.
            return this.ConfiguratorMaintenanceService.GetReservedFunctionNames(); 
        }

        public NumericAttributeStringValuesCorrectionResult CorrectNumericAttributeStringValuesInCurrentConfigurator()
        {
            // Takes no ID and acts on the current configurator, as selected by the maintenance
            // service; the outcome is reported through the result object.
            return this.ConfiguratorMaintenanceService.CorrectNumericAttributeStringValuesInCurrentConfigurator(); 
        }
        #endregion

        /// <summary>
        /// These expression-bodied accessors for the logic service and the sub-configurations
        /// generator sit outside the region. Like ConfiguratorMaintenanceService, they return their
        /// fields directly without a null check.
        /// </summary>
        public IConfiguratorLogicService ConfiguratorLogicService => _configuratorLogicService;

        public ISubConfigurationsGeneratorService SubConfigurationsGeneratorService => _subConfigurationsGeneratorService;
    }
}
