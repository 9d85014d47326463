/*
 * Collects the cache key names as string constants, grouped by static classes into a Global set
 * and a Session set and then by feature area. The nesting only groups the names in code: each
 * value is a plain string with no group prefix, so the group never becomes part of a key. Which
 * cache an item goes to depends on whether the caller uses ICachingService.GlobalData or
 * SessionData, and on the optional region passed to ICache. KeyBuilder builds the stored key as
 * region + ":" + key, or ":" + key when there is no region. Nothing here stops a Session constant
 * from being used with the global cache, or the reverse.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;

/// <summary>
/// Provides global and session-scoped cache accessors.
/// </summary>
public static class Cache
{
    /// <summary>
    /// Provides access to the global (server-side) cache region.
    /// </summary>
    public static class Global
    {
        /// <summary>
        /// Configuration protocol cache keys.
        /// </summary>
        public static class ConfigurationProtocol
        {
            /// <summary>
            /// Every value here except Terms equals the name of its constant. Renaming a constant's
            /// identifier therefore changes no key, but editing the string means entries stored
            /// under the old text are no longer found.
            /// </summary>
            public const string ProtocolDefinitionInfos = "ProtocolDefinitionInfos";
            /// <summary>
            /// This key and ProtocolDefinitionInfos differ only in the Infos suffix. As different
            /// strings they name different entries.
            /// </summary>
            public const string ProtocolDefinitions = "ProtocolDefinitions";
        }

        /// <summary>
        /// Configurator cache keys.
        /// </summary>
        public static class Configurator
        {
            /// <summary>
            /// This is the only key in Global.Configurator. Without a region, KeyBuilder.Build
            /// turns it into ":ConfiguratorVersionCache".
            /// </summary>
            public const string ConfiguratorVersionCache = "ConfiguratorVersionCache";
        }

        /// <summary>
        /// CRM integration cache keys.
        /// </summary>
        public static class CrmIntegrations
        {
            /// <summary>
            /// The value "Client" has no feature word in it, and the CrmIntegrations grouping adds
            /// none. Any other constant with the same text, used in the same cache and region,
            /// would reach the same entry.
            /// </summary>
            public const string Client = "Client";
            public const string Configurations = "Configurations";
            public const string CrmGatewayCrmDataModel = "CrmGatewayCrmDataModel";
        }

        /// <summary>
        /// Document cache keys.
        /// </summary>
        public static class Document
        {
            /// <summary>
            /// Compare Session.Document.ComponentTextData: this global key holds element text data,
            /// and the session key uses a different string, so the two never meet.
            /// </summary>
            public const string ElementTextData = "ElementTextData";
            public const string StyleTemplateFull = "StyleTemplateFull";
            public const string StyleTemplateBare = "StyleTemplateBare";
        }

        /// <summary>
        /// Dynamic entities cache keys.
        /// </summary>
        public static class DynamicEntities
        {
            /// <summary>
            /// This group holds six keys. They are separate strings, so DynamicEntityAssembly and
            /// DynamicEntityAssemblyClassType do not overlap even though one name starts with the
            /// other.
            /// </summary>
            public const string CachedCalculatedHashCode = "CachedCalculatedHashCode";
            public const string DataStructureInfo = "DataStructureInfo";
            public const string DataStructureReader = "DataStructureReader";
            public const string DynamicEntityAssembly = "DynamicEntityAssembly";
            public const string DynamicEntityAssemblyClassType = "DynamicEntityAssemblyClassType";
            public const string DynamicEntityInstance = "DynamicEntityInstance";
        }

        /// <summary>
        /// Element cache keys.
        /// </summary>
        public static class Element
        {
            /// <summary>
            /// This is the only key in Global.Element.
            /// </summary>
            public const string BaseLocalAttributeInfos = "BaseLocalAttributeInfos";
        }

        /// <summary>
        /// Project cache keys.
        /// </summary>
        public static class Projects
        {
            /// <summary>
            /// This key and Proposals.ProposalCustomDefinitionsCache differ only in their first
            /// word.
            /// </summary>
            public const string ProjectCustomDefinitionsCache = "ProjectCustomDefinitionsCache";
        }

        /// <summary>
        /// Proposal cache keys.
        /// </summary>
        public static class Proposals
        {
            public const string ProposalCustomDefinitionsCache = "ProposalCustomDefinitionsCache";
        }

        /// <summary>
        /// Script cache repository keys.
        /// </summary>
        public static class ScriptCacheRepository
        {
            /// <summary>
            /// This group holds four keys. Global.Scripting.ScriptCacheRepository is a separate
            /// constant whose value is the text "ScriptCacheRepository". It is not one of the keys
            /// listed in this class.
            /// </summary>
            public const string CompiledScripts = "CompiledScripts";
            public const string ScriptCache = "ScriptCache";
            /// <summary>
            /// This key and CustomScriptsWithStatusAtWork both begin with the text of
            /// Scripting.CustomScripts, yet each of the three is its own key.
            /// </summary>
            public const string CustomScriptsInTestMode = "CustomScriptsInTestMode";
            public const string CustomScriptsWithStatusAtWork = "CustomScriptsWithStatusAtWork";
        }

        /// <summary>
        /// Scripting cache keys.
        /// </summary>
        public static class Scripting
        {
            /// <summary>
            /// Global.Scripting holds eighteen keys, the largest group in this file.
            /// </summary>
            public const string AlreadyLoadedAssembliesCache = "AlreadyLoadedAssembliesCache";
            public const string AlreadyPreCompiledScriptTypes = "AlreadyPreCompiledScriptTypes";
            /// <summary>
            /// This constant has the same text as
            /// Session.ConfiguratorMaintenance.ClientConfiguratorLogicRefreshModes. As keys the two
            /// are interchangeable, and only the cache and region the caller picks keep their
            /// entries apart.
            /// </summary>
            public const string ClientConfiguratorLogicRefreshModes = "ClientConfiguratorLogicRefreshModes";
            public const string CustomScripts = "CustomScripts";
            /// <summary>
            /// Callers must use this exact spelling. A literal written any other way names a
            /// different key.
            /// </summary>
            public const string EnsureExistanceOfProgramEventMethodsAlreadyChecked = "EnsureExistanceOfProgramEventMethodsAlreadyChecked";
            public const string IsDebugModeActive = "IsDebugModeActive";
            public const string LatestExternalDebugAssembly = "LatestExternalDebugAssembly";
            public const string LatestExternalDebugAssemblyFileName = "LatestExternalDebugAssemblyFileName";
            public const string LocalAssemblyRepository = "LocalAssemblyRepository";
            /// <summary>
            /// Logger and ScriptLogger, a few lines down, are distinct keys.
            /// </summary>
            public const string Logger = "Logger";
            public const string RunningScripts = "RunningScripts";
            /// <summary>
            /// The value matches the name of the nested class Global.ScriptCacheRepository, but
            /// that class's own constants have other values.
            /// </summary>
            public const string ScriptCacheRepository = "ScriptCacheRepository";
            public const string ScriptCompilationDictionary = "ScriptCompilationDictionary";
            public const string ScriptHashes = "ScriptHashes";
            public const string ScriptInitializer = "ScriptInitializer";
            public const string ScriptLogger = "ScriptLogger";
            /// <summary>
            /// SnippedImports differs by one letter from Session.SnippetImports. They are two
            /// distinct keys.
            /// </summary>
            public const string SnippedImports = "SnippedImports";
            /// <summary>
            /// This key and the bare SysCodes key are separate entries, even though one name begins
            /// with the other.
            /// </summary>
            public const string SysCodesForScripting = "SysCodesForScripting";
        }

        /// <summary>
        /// Template cache keys.
        /// </summary>
        public static class Templates
        {
            /// <summary>
            /// This is the only key in Global.Templates. TemplateSets is a separate bare key
            /// further down.
            /// </summary>
            public const string TemplateData = "TemplateData";
        }

        /// <summary>
        /// Bare cache keys not grouped under a sub-region.
        /// </summary>
        public const string ComplementTablesSettings = "ComplementTablesSettings";

        /// <summary>
        /// These bare keys, counted together with ComplementTablesSettings above, come to nineteen.
        /// ComponentCalculationDataColumns and ElementCalculationDataColumns are separate entries.
        /// </summary>
        public const string ComponentCalculationDataColumns = "ComponentCalculationDataColumns";
        public const string CustomDefinitionsInfoDictionary = "CustomDefinitionsInfoDictionary";
        public const string CustomTools = "CustomTools";
        public const string ElementCalculationDataColumns = "ElementCalculationDataColumns";
        public const string ElementClasses = "ElementClasses";
        /// <summary>
        /// This key and CustomDefinitionsInfoDictionary are distinct strings, so the two
        /// dictionaries are stored apart.
        /// </summary>
        public const string LegacyCustomDefinitionsInfoDictionary = "LegacyCustomDefinitionsInfoDictionary";
        public const string MembersOfOwnUsergroups = "MembersOfOwnUsergroups";
        public const string Persons = "Persons";
        public const string PropertiesCache = "PropertiesCache";
        public const string StammCalculationFilterCriteria = "StammCalculationFilterCriteria";
        public const string SubstituteFields = "SubstituteFields";
        public const string SubstitutionFieldSyntaxDictionary = "SubstitutionFieldSyntaxDictionary";
        public const string SysCodes = "SysCodes";
        public const string SysSettings = "SysSettings";
        public const string TemplateSets = "TemplateSets";
        /// <summary>
        /// Unlike every other constant here, the value is not the constant's name: it ends with a
        /// hyphen. KeyBuilder.Build gives ":Terms-", so code written with the literal "Terms" would
        /// not match.
        /// </summary>
        public const string Terms = "Terms-";
        public const string Units = "Units";
        /// <summary>
        /// Users and Persons are separate keys.
        /// </summary>
        public const string Users = "Users";
    }

    /// <summary>
    /// Provides access to session-scoped (per-request) cache keys.
    /// </summary>
    public static class Session
    {
        /// <summary>
        /// Configuration protocol session keys.
        /// </summary>
        public static class ConfigurationProtocol
        {
            /// <summary>
            /// Session.ConfigurationProtocol holds two keys. Both differ from the
            /// Global.ConfigurationProtocol keys.
            /// </summary>
            public const string ConfigurationProtocolInfosForComments = "ConfigurationProtocolInfosForComments";
            public const string ConfigurationProtocolItems = "ConfigurationProtocolItems";
        }

        /// <summary>
        /// Configurator session keys.
        /// </summary>
        public static class Configurator
        {
            /// <summary>
            /// This group holds four configurator keys, and none of them shares text with a Global
            /// key.
            /// </summary>
            public const string AttributeLogicExecuterStatus = "AttributeLogicExecuterStatus";
            public const string CurrentGlobalAttributes = "CurrentGlobalAttributes";
            public const string LogicExecuterSettings = "LogicExecuterSettings";
            public const string StatusReportItemInfos = "StatusReportItemInfos";
        }

        /// <summary>
        /// Configurator maintenance session keys.
        /// </summary>
        public static class ConfiguratorMaintenance
        {
            /// <summary>
            /// This group holds four keys. One of them, ClientConfiguratorLogicRefreshModes,
            /// repeats the text of a Global.Scripting key.
            /// </summary>
            public const string ActiveConfiguratorVersionItem = "ActiveConfiguratorVersionItem";
            public const string AttributeDefinition = "AttributeDefinition";
            /// <summary>
            /// This has the same string as Global.Scripting.ClientConfiguratorLogicRefreshModes.
            /// </summary>
            public const string ClientConfiguratorLogicRefreshModes = "ClientConfiguratorLogicRefreshModes";
            public const string ConfiguratorItem = "ConfiguratorItem";
        }

        /// <summary>
        /// Construction kit session keys.
        /// </summary>
        public static class ConstructionKit
        {
            /// <summary>
            /// This group holds two keys.
            /// </summary>
            public const string AddedRuleHeaderIDs = "AddedRuleHeaderIDs";
            public const string ChangedMasterStructureIDs = "ChangedMasterStructureIDs";
        }

        /// <summary>
        /// CRM integration session keys.
        /// </summary>
        public static class CrmIntegrations
        {
            /// <summary>
            /// This group holds four keys. Settings, like the global Client key, is a short value
            /// with no feature word.
            /// </summary>
            public const string CurrentConfiguration = "CurrentConfiguration";
            public const string LatestImportedProposal = "LatestImportedProposal";
            public const string LocalGatewayCrmDataModel = "LocalGatewayCrmDataModel";
            public const string Settings = "Settings";
        }

        /// <summary>
        /// Document session keys.
        /// </summary>
        public static class Document
        {
            /// <summary>
            /// This key and Global.Document.ElementTextData are different strings.
            /// </summary>
            public const string ComponentTextData = "ComponentTextData";
            public const string TextPreserves = "TextPreserves";
        }

        /// <summary>
        /// Price list session keys.
        /// </summary>
        public static class PriceList
        {
            /// <summary>
            /// Session.PriceList holds six keys.
            /// </summary>
            public const string ConfigurationItemWithPriceList = "ConfigurationItemWithPriceList";
            public const string CurrentConstructionKitHeader = "CurrentConstructionKitHeader";
            public const string CurrentPriceListItems = "CurrentPriceListItems";
            public const string CurrentPriceListStructureItems = "CurrentPriceListStructureItems";
            /// <summary>
            /// The text is used exactly as spelled, so a literal with another spelling would name a
            /// different entry.
            /// </summary>
            public const string QuantitysForReset = "QuantitysForReset";
            public const string NestedChildPriceListSubtreeSnapshot = "NestedChildPriceListSubtreeSnapshot";
        }

        /// <summary>
        /// Project session keys.
        /// </summary>
        public static class Projects
        {
            public const string ProjectFilterValues = "ProjectFilterValues";
        }

        /// <summary>
        /// Proposal session keys.
        /// </summary>
        public static class Proposals
        {
            /// <summary>
            /// Session.Proposals holds six keys, LoadedProposals among them.
            /// </summary>
            public const string BeginUpdateCount = "BeginUpdateCount";
            public const string CurrentProposal = "CurrentProposal";

            /// <summary>
            /// List of loaded proposals. Must not be removed from the requests' caches when the request ends. (May for example be used for debug-log purposes).
            /// </summary>
            public const string LoadedProposals = "LoadedProposals";

            public const string LockCounters = "LockCounters";
            public const string ProposalFilterValues = "ProposalFilterValues";
            public const string SourceProposal = "SourceProposal";
        }

        /// <summary>
        /// Scripting session keys.
        /// </summary>
        public static class Scripting
        {
            /// <summary>
            /// Session.Scripting has only two keys, against eighteen in Global.Scripting, and none
            /// of their values repeat.
            /// </summary>
            public const string InvokationMode = "InvokationMode";
            public const string UserVariables = "UserVariables";
        }

        /// <summary>
        /// Bare session keys not grouped under a sub-region.
        /// </summary>
        public const string ChangedSystemViewHeaderModuleNames = "ChangedSystemViewHeaderModuleNames";

        /// <summary>
        /// Counted together with ChangedSystemViewHeaderModuleNames above, the bare session keys
        /// come to seven.
        /// </summary>
        public const string ComplementTablesCollectedStatements = "ComplementTablesCollectedStatements";
        public const string ConfigurationCalculationData = "ConfigurationCalculationData";
        public const string ExportProposalStatus = "ExportProposalStatus";
        public const string FavoritesInfo = "FavoritesInfo";
        public const string ImportProposalStatus = "ImportProposalStatus";
        /// <summary>
        /// This key and Global.Scripting.SnippedImports differ by one letter and are distinct keys.
        /// </summary>
        public const string SnippetImports = "SnippetImports";
    }
}
