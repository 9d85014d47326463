/*
 * Declares configurator maintenance as signatures only. Most writes return CoreErrorInfo and hand
 * back what they created, or the sequence numbers they changed, through out parameters, while
 * reads return enumerations or info collections. Several members take no configurator ID
 * (CheckObjectsOfCurrentConfigurator, GetFormulasOfActiveConfigurator,
 * GetQueriesOfActiveConfigurator, SetActiveVersionAsStandardVersion,
 * CorrectNumericAttributeStringValuesInCurrentConfigurator), so what they work on comes from state
 * the implementation holds, not from their arguments.
 */
using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contract for maintaining configurators: definitions, versions, attributes, groups, values,
    /// formulas, queries, rules, translations and data cards. The test-mode logic service runs the
    /// active configurator while it is edited.
    /// </summary>
    public interface IConfiguratorMaintenanceService
    {
        /// <summary>
        /// Read-only here; callers cannot assign the active version item through this property.
        /// </summary>
        ConfiguratorVersionItem ActiveConfiguratorVersionItem { get; }

        /// <summary>
        /// This and BuildSpecialExpressionList convert in opposite directions between one
        /// expression string and a list of ConfiguratorSpecialExpression.
        /// </summary>
        string BuildSpecialExpressionFromList(List<ConfiguratorSpecialExpression> specialExpressions);

        List<ConfiguratorSpecialExpression> BuildSpecialExpressionList(string expression);

        /// <summary>
        /// Returns nothing, so a failure cannot be reported through a return value.
        /// </summary>
        void ChangeActiveConfiguratorVersion(Guid activeConfiguratorVersionID);

        /// <summary>
        /// The only rename call; its result wraps usage info in a CoreResponse instead of returning
        /// a CoreErrorInfo, and a null attributeDefinitionID is allowed by the signature.
        /// </summary>
        CoreResponse<ConfiguratorObjectUsageInfo> ChangeConfiguratorAttributeNames(Guid? attributeDefinitionID, Dictionary<string, string> attributeNameChanges);

        ConfiguratorObjectUsageInfos CheckObjectsOfCurrentConfigurator();

        void ClearConfiguratorCache();

        ConfiguratorItem ConfiguratorItem { get; }

        /// <summary>
        /// Typed as IConfiguratorLogicService, not as IConfiguratorLogicServiceTestMode, so callers
        /// see only the base contract.
        /// </summary>
        IConfiguratorLogicService ConfiguratorLogicServiceTestMode { get; }

        /// <summary>
        /// The three copy calls take the IDs to copy as an IEnumerable&lt;Guid&gt; and report
        /// through CoreErrorInfo; only the attribute copy takes a target group, and it may be null.
        /// </summary>
        CoreErrorInfo CopyAttributeGroupsFromAttributeDefinition(Guid sourceAttributeDefinitionID, IEnumerable<Guid> configuratorAttributeGroupIDsToCopy);

        CoreErrorInfo CopyAttributeValuesFromAttributeDefinition(Guid targetConfiguratorID, Guid sourceAttributeDefinitionID, string attributeName, IEnumerable<Guid> configuratorAttributeValueIDsToCopy);

        CoreErrorInfo CopyConfiguratorAttributesFromAttributeDefinition(Guid targetConfiguratorID, Guid sourceAttributeDefinitionID, IEnumerable<Guid> configuratorAttributeIDsToCopy, Guid? targetConfiguratorAttributeGroupID);

        /// <summary>
        /// Unlike the other copy calls, this one returns the new ConfiguratorItem inside a
        /// CoreResponse.
        /// </summary>
        CoreResponse<ConfiguratorItem> CopyConfiguratorDefinition(CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings);

        NumericAttributeStringValuesCorrectionResult CorrectNumericAttributeStringValuesInCurrentConfigurator();

        CoreErrorInfo CreateAndSaveConfiguratorAttribute(ConfiguratorAttributeCreationSettings configuratorAttributeCreationSettings);

        /// <summary>
        /// The created definition comes back through the out parameter alongside the CoreErrorInfo.
        /// </summary>
        CoreErrorInfo CreateAttributeDefinition(AttributeDefinitionCreationSettings attributeDefinitionCreationSettings, out ConfiguratorItem newAttributeDefinition);

        /// <summary>
        /// Rule header changes return the header list after the change through an out parameter;
        /// the create calls also hand back the ID of the new header.
        /// </summary>
        CoreErrorInfo CreateAttributeRuleHeader(Guid configuratorAttributeID, out IEnumerable<RuleHeader> ruleHeaders, out Guid newRuleHeaderID);

        /// <summary>
        /// These three create calls return the new object itself, not a CoreErrorInfo, and pass its
        /// dictionary entry out; the attribute and value calls also take a start version string.
        /// </summary>
        ConfiguratorAttribute CreateConfiguratorAttribute(Guid configuratorID, string startVersion, out ConfiguratorAttributeDictionaryEntry currentAttributeDictionaryEntry);

        ConfiguratorAttributeGroup CreateConfiguratorAttributeGroup(Guid configuratorID, Guid? parentGroupID, out ConfiguratorAttributeGroupDictionaryEntry currentGroupDictionaryEntry);

        ConfiguratorAttributeValue CreateConfiguratorAttributeValue(Guid configuratorAttributeID, string startVersion, out ConfiguratorAttributeValueDictionaryEntry currentAttributeValueDictionaryEntry);

        /// <summary>
        /// Hands out both the new item and its first version item.
        /// </summary>
        CoreErrorInfo CreateConfiguratorDefinition(ConfiguratorItem configuratorItemInput, out ConfiguratorItem newConfiguratorItem, out ConfiguratorVersionItem newConfiguratorVersionItem);

        CoreErrorInfo CreateConfiguratorVersionItem(ConfiguratorVersionItemSettings configuratorVersionItemSettings, out ConfiguratorVersionItem configuratorVersionItem);

        CoreErrorInfo CreateStructureItemRuleHeader(Guid masterStructureItemID, out IEnumerable<RuleHeader> ruleHeaders, out Guid newRuleHeaderID);

        CoreErrorInfo DeleteAttributeRuleHeader(Guid configuratorAttributeID, Guid ruleHeaderID, out IEnumerable<RuleHeader> ruleHeaders);

        /// <summary>
        /// The delete calls that take an attribute, group or value return, by ID, the sequence
        /// numbers that changed.
        /// </summary>
        CoreErrorInfo DeleteConfiguratorAttribute(Guid configuratorAttributeID, out Dictionary<Guid, int> changedAttributeSequence);

        CoreErrorInfo DeleteConfiguratorAttributeGroup(Guid configuratorID, Guid attributeGroupID, out Dictionary<Guid, int> changedGroupSequence);

        CoreErrorInfo DeleteConfiguratorAttributeValue(Guid configuratorAttributeValueID, out Dictionary<Guid, int> changedAttributeValueSequence);

        CoreErrorInfo DeleteConfiguratorDefinition(Guid configuratorID);

        CoreErrorInfo DeleteConfiguratorFormula(Guid formulaID);

        CoreErrorInfo DeleteConfiguratorQuery(Guid lookupID);

        CoreErrorInfo DeleteConfiguratorVersion(Guid configuratorVersionID);

        CoreErrorInfo DeleteStructureItemRuleHeader(Guid masterStructureItemID, Guid ruleHeaderID, out IEnumerable<RuleHeader> ruleHeaders);

        /// <summary>
        /// Both searches take the text and a wholeWordOnly flag and return one FullTextSearchInfo
        /// per hit.
        /// </summary>
        IEnumerable<FullTextSearchInfo> FindFormulasWithText(string text, bool wholeWordOnly);

        IEnumerable<FullTextSearchInfo> FindQueriesWithText(string text, bool wholeWordOnly);

        IEnumerable<RuleHeader> GetAttributeRuleHeaders(Guid configuratorAttributeID);

        IEnumerable<MathParserExpressionInfo> GetAvailableMathematicExpressions();

        ConfiguratorObjectUsageInfos GetConfiguratorObjectUsageInfos(ConfiguratorObjectSearchSettings searchSettings);

        IEnumerable<RuleHeader> GetConstructionKitItemRuleHeaders(Guid constructionKitItemID);

        TreeStructure<ConstructionKitItemInfo> GetConstructionKitTreeInfo();

        IEnumerable<ConfiguratorAttributeInfo> GetCurrentTestModeAttributeInfos();

        IEnumerable<string> GetDependentConfiguratorsWithAttribute(Guid attributeDefinitionID, string attributeName);

        IEnumerable<string> GetDependentConfiguratorsWithAttributeGroup(Guid attributeDefinitionID, string groupName);

        IEnumerable<string> GetDependentConfiguratorsWithAttributeValues(Guid attributeDefinitionID, string attributeName, string attributeValue);

        IEnumerable<ConfiguratorFormula> GetFormulasOfActiveConfigurator();

        IEnumerable<ConfiguratorLookup> GetQueriesOfActiveConfigurator();

        List<string> GetReservedFunctionNames();

        ConfiguratorRuleHeaderInfo GetRuleHeaderInfo(Guid ruleHeaderID);

        /// <summary>
        /// The flag is the only input, so the variable set depends only on whether a lookup
        /// substitution is asked for.
        /// </summary>
        Dictionary<string, string> GetSystemVariablesForConfiguratorLogic(bool isLookupSubstitution);

        bool IsConfiguratorAttributeUsedInConfigurations(Guid configuratorAttributeID);

        IEnumerable<ConfiguratorItem> LoadAllAttributeDefinitions(bool checkUserRights);

        /// <summary>
        /// Both parameters are optional: a null filter and no custom rights check are the defaults.
        /// </summary>
        IEnumerable<ConfiguratorItem> LoadAllConfigurators(FilterQuery filterElement = null, bool mustCheckCustomRights = false);

        IEnumerable<ConfiguratorFormula> LoadAllFormulas();

        IEnumerable<ConfiguratorLookup> LoadAllQueries();

        ConfiguratorItemInfos LoadAttributeDefinitionInfos(Guid configuratorID, bool mustCheckUsedInConfigurators = false);

        /// <summary>
        /// Returns nothing; the added and the modified value infos come back in two separate out
        /// lists.
        /// </summary>
        void LoadAttributeValueDifferencesFromDefinition(Guid attributeDefinitionID, Guid configuratorID, out List<ConfiguratorAttributeValueUpdateInfo> definitionAttributesValuesAdded, out List<ConfiguratorAttributeValueUpdateInfo> configuratorAttributesValuesModified);

        /// <summary>
        /// Besides the CoreErrorInfo it fills two maps from a string to a list of strings.
        /// </summary>
        CoreErrorInfo LoadAttributesWithValuesOnlyOccurenceLists(Guid attributeDefinitionID, out Dictionary<string, List<string>> attributesWithValuesOnlyInConfigurators, out Dictionary<string, List<string>> attributesWithValuesOnlyInAttributeDefinition);

        ConfiguratorItem LoadConfigurator(Guid configuratorID, Guid configuratorVersionID);

        IEnumerable<ConfiguratorAttributeValue> LoadConfiguratorAttributeValuesFromAttributeDefinition(Guid attributeDefinitionID, string attributeName);

        ConfiguratorDataCards LoadProductDataCards(Guid configuratorID, string language);

        IEnumerable<Guid> LoadProposalIDsContainingConfigurator(Guid configuratorID);

        /// <summary>
        /// The one member returning Result&lt;T&gt;; the rule is chosen by its number within the
        /// attribute.
        /// </summary>
        Result<ConfiguratorTranslationInfo> LoadTranslatedRuleAssignmentTextAttributeValue(Guid configuratorAttributeId, int ruleNumber, string language, string sourceAttributeValue);

        IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfos(ConfiguratorTranslationSettings configuratorTranslationSettings);

        IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfosWithSameObjectName(ConfiguratorTranslationInfo translationInfo, string targetLanguage);

        /// <summary>
        /// Both this call and RefreshDataOfLogicService take no arguments and return nothing.
        /// </summary>
        void NotifyConfiguratorLogicUpdated();

        /// <summary>
        /// Each update info is mapped to another update info in the dictionary passed in.
        /// </summary>
        CoreErrorInfo ProcessAttributeValueUpdates(Dictionary<ConfiguratorAttributeValueUpdateInfo, ConfiguratorAttributeValueUpdateInfo> attributeValueUpdateInfoAssignments);

        void RefreshDataOfLogicService();

        CoreErrorInfo SaveConfiguratorAttribute(ConfiguratorAttribute attribute, ConfiguratorAttributeValues attributeValues);

        CoreErrorInfo SaveConfiguratorAttributeDefinitionInfos(ConfiguratorItemInfos attributeDefinitionInfos);

        CoreErrorInfo SaveConfiguratorAttributeGroups(ConfiguratorAttributeGroups attributeGroups);

        CoreErrorInfo SaveConfiguratorDefinition(ConfiguratorItem configuratorDefinition);

        CoreErrorInfo SaveConfiguratorFormula(ConfiguratorFormula configuratorFormula);

        CoreErrorInfo SaveConfiguratorQuery(ConfiguratorLookup configuratorQuery);

        CoreErrorInfo SaveConfiguratorVersion(ConfiguratorVersionItem configuratorVersionItem);

        CoreErrorInfo SaveConstructionKitItemInfos(IEnumerable<ConstructionKitItemInfo> items);

        CoreErrorInfo SaveGUIDefinitions(GUIDefinitions guiDefinitions);

        CoreErrorInfo SaveProductDataCards(List<ConfiguratorDataCard> configuratorDataCards, string language);

        CoreErrorInfo SaveRuleHeader(RuleHeader ruleHeader, ConfiguratorRuleHeaderInfo ruleHeaderInfo);

        CoreErrorInfo SaveTranslationInfos(IEnumerable<ConfiguratorTranslationInfo> configuratorTranslationInfos, string targetLanguage);

        CoreErrorInfo SetActiveVersionAsStandardVersion();

        /// <summary>
        /// Sets one release status for the rules of one logic type in a single call.
        /// </summary>
        CoreErrorInfo SetReleaseStatusOfRules(RuleHeaderLogicType logicType, ConfiguratorReleaseStatus releaseStatus);

        /// <summary>
        /// Takes the definition ID and the value assignments to carry into configurators.
        /// </summary>
        CoreErrorInfo UpdateAttributeDefinitionChangesInConfigurators(Guid attributeDefinitionID, IEnumerable<ConfiguratorAttributeValueAssignmentInfo> attributeValueAssignmentInfos);
    }
}
