/*
 * Collects the translatable texts of configurators into a list of translation infos and writes
 * edited translations back to the dictionary repositories. LoadTranslationInfos walks one
 * configurator, or every configurator that is not a type attribute definition, and gathers
 * attributes, attribute values, groups, GUI captions, optional data cards and text attribute
 * texts. Every candidate passes through AddTranslationInfo, which applies the filters from the
 * settings and appends to the shared _translationInfos list, stamped with _currentConfiguratorID.
 * A load must therefore set the settings and the current configurator before any Add helper runs.
 * The static SaveTranslationInfos routes each info by its type to a save method that loads or
 * creates the target-language entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;

using ZENSANIA.BasicHelpers.Extensions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    public partial class ConfiguratorTranslationBuilder {
        /// <summary>
        /// Source of every repository used by the instance methods; the static save methods receive
        /// their own service instead.
        /// </summary>
        private readonly IIdentityService _identityService;
        /// <summary>
        /// Shared result list filled by AddTranslationInfo. Each public load method clears it and
        /// then returns this same instance, so a list a caller already holds is emptied and
        /// refilled by the next load.
        /// </summary>
        private readonly List<ConfiguratorTranslationInfo> _translationInfos;
        /// <summary>
        /// Stamped onto each new info by AddTranslationInfo, so it must point to the configurator
        /// being processed before any Add helper is called.
        /// </summary>
        private Guid _currentConfiguratorID;
        private readonly LeegooContextFactory _dbFactory;
        /// <summary>
        /// Read once in the constructor from the DefaultLanguage system setting; it selects the
        /// basic-language dictionary entries and data cards that serve as the source texts.
        /// </summary>
        private string BasicLanguage { get; }
        /// <summary>
        /// Replaced at the start of each load. AddTranslationInfo reads its filters and target
        /// language, so the Add helpers depend on a load having set it first.
        /// </summary>
        private ConfiguratorTranslationSettings ConfiguratorTranslationSettings { get; set; }
        /// <summary>
        /// Maps an attribute name to its distinct values for GetAttr expansion. It is created fresh
        /// by LoadTranslationInfos, so cached values live for one full load only.
        /// </summary>
        private Dictionary<string, List<string>> _sourceAttributeValuesCacheFromGetAttr;

        /// <summary>
        /// Lazily filled backing field; once loaded, it is kept for the lifetime of this builder
        /// instance and is not reloaded between loads.
        /// </summary>
        private List<string> _allLookupNames;
        private List<string> AllLookupNames {
            get {
                // Cachen des AllLookupNames Wertes für bessere Performance
                if (_allLookupNames == null) {
                    // *** Config-DB ***
                    // Zugriff: LOOKUP
                    using (Entity dbContext = _dbFactory.Create()) {
                        // Distinct so each lookup name appears once;
                        // LoadSourceAttributeValuesByGetAttr compares against this list ignoring
                        // case.
                        _allLookupNames = dbContext.FO_LOOKUP.Select(x => x.NAME).Distinct().ToList();
                    }
                }

                return _allLookupNames;
            }
        }

        /// <summary>
        /// Only the default language is read from the system settings here; the identity service
        /// and context factory are kept for later repository and database access.
        /// </summary>
        public ConfiguratorTranslationBuilder(ISysSettingsService sysSettingsService, IIdentityService identityService, LeegooContextFactory dbFactory)
        {
            _translationInfos = new List<ConfiguratorTranslationInfo>();
            _identityService = identityService;
            _dbFactory = dbFactory;
            BasicLanguage = sysSettingsService.GetParameterValue(SysSettingsParameter.DefaultLanguage);
        }

        /// <summary>
        /// Returns the shared list, filled in configurator order. For each configurator it adds
        /// attributes with their values, then groups, then GUI texts of the chosen versions, then
        /// data cards if requested, then text attributes.
        /// </summary>
        public IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfos(ConfiguratorTranslationSettings configuratorTranslationSettings)
        {
            // Clearing first means results never mix with those of an earlier call on the same
            // builder.
            _translationInfos.Clear();
            ConfiguratorTranslationSettings = configuratorTranslationSettings;
            // Cacheinitialisierung
            _sourceAttributeValuesCacheFromGetAttr = new Dictionary<string, List<string>>();

            // Holds either the single requested configurator or all of them.
            var configuratorIDs = new List<Guid>();

            // A missing or empty ConfiguratorID means every configurator is processed.
            if (ConfiguratorTranslationSettings.ConfiguratorID == null || ConfiguratorTranslationSettings.ConfiguratorID == Guid.Empty) {
                var configurator = _identityService.Repository<IConfiguratorRepository>().Load();
                // Configurators flagged as type attribute definitions are left out of the full
                // run.
                configuratorIDs.AddRange(configurator.Where(item => !item.IsTypeAttributeDefinition).Select(item => item.ConfiguratorID));
            } else {
                configuratorIDs.Add(ConfiguratorTranslationSettings.ConfiguratorID.Value);
            }

            foreach (Guid configuratorID in configuratorIDs) {
                // Set before any Add helper runs so that every info created for this configurator
                // carries its ID.
                _currentConfiguratorID = configuratorID;
                var configuratorAttributes = _identityService.Repository<IConfiguratorAttributesRepository>().Load(configuratorID);

                foreach (ConfiguratorAttribute configuratorAttribute in configuratorAttributes) {
                    // Each attribute is followed directly by its own values; the value infos use
                    // the attribute's name as their object name.
                    AddAttributeTranslationInfo(configuratorAttribute);
                    foreach (ConfiguratorAttributeValue configuratorAttributeValue in configuratorAttribute.ConfiguratorAttributeValues) {
                        AddAttributeValueTranslationInfo(configuratorAttributeValue, configuratorAttribute.Name);
                    }
                }

                var configuratorAttributeGroups = _identityService.Repository<IConfiguratorAttributeGroupsRepository>().Load(configuratorID);
                foreach (ConfiguratorAttributeGroup configuratorAttributeGroup in configuratorAttributeGroups.ToList()) {
                    AddGroupTranslationInfo(configuratorAttributeGroup);
                }

                // Nur die Hauptversion ist relevant, IsCommonLanguage Option ist entfallen
                var versions = _identityService.Repository<IConfiguratorVersionsRepository>().Load(configuratorID);
                // Max picks the greatest released version string under the default string
                // comparison. If no version is released, Max over the empty set yields null, so
                // only DebugExclusive versions are loaded below.
                string maxReleaseVersion = versions.Where(item => item.ConfiguratorReleaseStatus.GetValueOrDefault() == ConfiguratorReleaseStatus.Released).Max(item => item.Version);

                foreach (var versionItem in versions) {
                    // Die in Entwicklung befindliche Version wird ebenfalls hinzugezogen, damit die dort geänderten Texte nicht unter den Tisch fallen
                    if (versionItem.ConfiguratorReleaseStatus.GetValueOrDefault() == ConfiguratorReleaseStatus.DebugExclusive || versionItem.Version == maxReleaseVersion) {
                        // Five GUI object types are queried one after another, each with its own
                        // repository call.
                        LoadTranslationInfoForGuiObjects(versionItem, "TGroupBox");
                        LoadTranslationInfoForGuiObjects(versionItem, "TLabel");
                        LoadTranslationInfoForGuiObjects(versionItem, "TButton");
                        LoadTranslationInfoForGuiObjects(versionItem, "TPanel");
                        LoadTranslationInfoForGuiObjects(versionItem, "TEASEdit");
                    }
                }

                // Data cards are included only when the settings ask for them; they cost two extra
                // repository loads per configurator.
                if (ConfiguratorTranslationSettings.IncludeConfiguratorDataCards) {
                    LoadTranslationInfoForConfiguratorDataCards(configuratorID, configuratorAttributes);
                }

                // Reuses the attribute collection loaded above, so its text attributes and their
                // rules are checked without reloading the attributes.
                LoadTranslationInfosForTextAttributes(configuratorID, configuratorAttributes);
            }

            // The returned list is the builder's own field.
            return _translationInfos;
        }

        // Nur die Hauptversion ist relevant, IsCommonLanguage Option ist entfallen
        private void LoadTranslationInfoForGuiObjects(ConfiguratorVersionItem versionItem, string objectType) {
            // Loads the definitions of one object type for this version, passing the target
            // language to the repository.
            var guiDefinitions = _identityService.Repository<IGUIDefinitionsRepository>().LoadGUIDefinitions(versionItem.ConfiguratorVersionID, ConfiguratorTranslationSettings.TargetLanguage, objectType);
            foreach (GUIDefinition guiDefinition in guiDefinitions.ToList()) {
                // The version string becomes the info's version number, so infos for the same
                // object from two versions can be told apart.
                AddGuiDefinitionTranslationInfo(guiDefinition, versionItem.Version);
            }
        }

        /// <summary>
        /// Central gate for every info. It returns null when a filter rejects the text, and callers
        /// check for null before setting extra fields. The checks run in order: empty basic text,
        /// an existing target text in only-empty mode, the basic search text, the target search
        /// text, and numeric basic text.
        /// </summary>
        private ConfiguratorTranslationInfo AddTranslationInfo(ConfiguratorTranslationType translationType, string objectName, string descriptionBasicLanguage, string descriptionTargetLanguage, Guid? referenceObjectID)
        {
            // An entry with no basic-language text has nothing to translate.
            if(string.IsNullOrEmpty(descriptionBasicLanguage))
                return null;

            // In only-empty mode, any text that already has a translation is skipped.
            if(ConfiguratorTranslationSettings.UseOnlyEmptyTargetLanguageDescriptions && !string.IsNullOrEmpty(descriptionTargetLanguage))
                return null;

            // Case-insensitive substring search; for example, the search "door" keeps the basic
            // text "Front Door" and drops "Window".
            if(!string.IsNullOrEmpty(ConfiguratorTranslationSettings.SearchBasicLanguageDescription) 
                && !descriptionBasicLanguage.Contains(ConfiguratorTranslationSettings.SearchBasicLanguageDescription, StringComparison.InvariantCultureIgnoreCase))
                return null;

            // When a target search is set, a missing translation never matches, so untranslated
            // entries drop out.
            if(!string.IsNullOrEmpty(ConfiguratorTranslationSettings.SearchTargetLanguageDescription)
                && (descriptionTargetLanguage == null
                    || !descriptionTargetLanguage.Contains(ConfiguratorTranslationSettings.SearchTargetLanguageDescription, StringComparison.InvariantCultureIgnoreCase)))
                return null;
            // Bei Zahlenwerten ist der Übersetzungseintrag nicht in der Übersetzungstabelle enthalten
            if(double.TryParse(descriptionBasicLanguage, System.Globalization.NumberStyles.Number, AttributeValueConverter.CultureInfoUS, out _))
                return null;
            // Every info gets the configurator that is current at this moment, which the load
            // loops set beforehand.
            var translationInfo = new ConfiguratorTranslationInfo {
                ConfiguratorID = _currentConfiguratorID,
                TranslationType = translationType,
                ObjectName = objectName,
                DescriptionBasicLanguage = descriptionBasicLanguage,
                DescriptionTargetLanguage = descriptionTargetLanguage,
                ReferenceObjectID = referenceObjectID,
            };

            // No duplicate check is made, so the same text can appear several times, for example
            // once per configurator or per version.
            _translationInfos.Add(translationInfo);
            return translationInfo;
        }

        /// <summary>
        /// Basic and target texts both come from the attribute's own Dictionary, chosen by
        /// language; if a language appears twice, the first entry wins.
        /// </summary>
        private void AddAttributeTranslationInfo(ConfiguratorAttribute configuratorAttribute)
        {
            var configuratorAttributeDictionaryEntryBasicLanguage = configuratorAttribute.Dictionary.FirstOrDefault(item => item.Language == BasicLanguage);
            var configuratorAttributeDictionaryEntryTargetLanguage = configuratorAttribute.Dictionary.FirstOrDefault(item => item.Language == ConfiguratorTranslationSettings.TargetLanguage);

            var translationInfo = AddTranslationInfo(ConfiguratorTranslationType.Attribute, configuratorAttribute.Name,
                configuratorAttributeDictionaryEntryBasicLanguage?.Description,
                configuratorAttributeDictionaryEntryTargetLanguage?.Description,
                configuratorAttribute.ConfiguratorAttributeID);

            if (translationInfo != null)
            {
                // The version number field holds the validity range as text; a null ValidTo yields
                // text ending in " - ".
                translationInfo.ConfiguratorVersionNumber = $"{configuratorAttribute.ValidFrom} - {configuratorAttribute.ValidTo}";
            }
        }


        /// <summary>
        /// The basic text here is the raw AttributeValue itself, not a dictionary entry; only the
        /// target text comes from the value's Dictionary.
        /// </summary>
        private void AddAttributeValueTranslationInfo(ConfiguratorAttributeValue configuratorAttributeValue, string attributeName)
        {
            var configuratorAttributeValueDictionaryEntry = configuratorAttributeValue.Dictionary.FirstOrDefault(item => item.Language == ConfiguratorTranslationSettings.TargetLanguage);

            var translationInfo = AddTranslationInfo(ConfiguratorTranslationType.AttributeValue, attributeName,
                configuratorAttributeValue.AttributeValue,
                configuratorAttributeValueDictionaryEntry?.Description,
                configuratorAttributeValue.AttributeValueID);
            if (translationInfo != null)
            {
                // As with attributes, the validity range of the value serves as the version label.
                translationInfo.ConfiguratorVersionNumber = $"{configuratorAttributeValue.ValidFrom} - {configuratorAttributeValue.ValidTo}";
            }
        }

        /// <summary>
        /// Group infos get no version number, since groups carry no validity range here.
        /// </summary>
        private void AddGroupTranslationInfo(ConfiguratorAttributeGroup configuratorAttributeGroup)
        {
            var configuratorAttributeGroupDictionaryEntryBasicLanguage = configuratorAttributeGroup.Dictionary.FirstOrDefault(item => item.Language == BasicLanguage);
            var configuratorAttributeGroupDictionaryEntryTargetLanguage = configuratorAttributeGroup.Dictionary.FirstOrDefault(item => item.Language == ConfiguratorTranslationSettings.TargetLanguage);

            AddTranslationInfo(ConfiguratorTranslationType.Group, configuratorAttributeGroup.Name,
                configuratorAttributeGroupDictionaryEntryBasicLanguage?.Description,
                configuratorAttributeGroupDictionaryEntryTargetLanguage?.Description,
                configuratorAttributeGroup.AttributeGroupID);
        }

        /// <summary>
        /// The basic text is read from the GUI property list rather than from the dictionary; only
        /// the target text comes from the definition's Dictionary.
        /// </summary>
        private void AddGuiDefinitionTranslationInfo(GUIDefinition guiDefinition, string version)
        {
            var guiDefinitionsDictionaryEntryTargetLanguage = guiDefinition.Dictionary.FirstOrDefault(item => item.Language == ConfiguratorTranslationSettings.TargetLanguage);

            // ZENSANIA edit controls keep their text under SpecializedDescription, and all other
            // controls keep it under Caption.
            var descriptionBasicLanguage = PropertyListHelper.GetValue(guiDefinition.GUIProperties, guiDefinition.IsZENSANIAEdit ? "SpecializedDescription" : "Caption");

            var translationInfo = AddTranslationInfo(ConfiguratorTranslationType.GuiDefinition,
                guiDefinition.ObjectName,
                descriptionBasicLanguage,
                guiDefinitionsDictionaryEntryTargetLanguage?.Description,
                guiDefinition.ConfiguratorGUIDefinitionID);
            if (translationInfo != null)
            {
                // The version string of the version being read is used as is.
                translationInfo.ConfiguratorVersionNumber = version;
            }
        }

        /// <summary>
        /// Loads the cards twice, once per language, and pairs them by card ID; target cards with
        /// no basic-language counterpart are never visited.
        /// </summary>
        private void LoadTranslationInfoForConfiguratorDataCards(Guid configuratorID, ConfiguratorAttributes configuratorAttributes)
        {
            // Cards in the basic language drive the loop.
            var basicLanguageDataCards = _identityService.Repository<IConfiguratorDataCardsRepository>().Load(configuratorID, BasicLanguage);
            var targetLanguageDataCards = _identityService.Repository<IConfiguratorDataCardsRepository>().Load(configuratorID, ConfiguratorTranslationSettings.TargetLanguage);


            foreach (ConfiguratorDataCard basicLanguageDataCard in basicLanguageDataCards)
            {
                // Cards with an empty basic description are skipped here, before the pairing and
                // name lookups run.
                if (!string.IsNullOrEmpty(basicLanguageDataCard.Description))
                {
                    // A linear search per card; a card without a target-language counterpart
                    // yields a null target text.
                    var targetLanguageDataCard = targetLanguageDataCards.FirstOrDefault(item => item.ConfiguratorDataCardID == basicLanguageDataCard.ConfiguratorDataCardID);

                    // Builds a display name from the card's sequence number and the basic-language
                    // name of its attribute.
                    string objectName = GetDataCardObjectName(basicLanguageDataCard,configuratorAttributes, BasicLanguage);

                    AddTranslationInfo(ConfiguratorTranslationType.DataCard, objectName, basicLanguageDataCard.Description,
                        targetLanguageDataCard?.Description,
                        basicLanguageDataCard.ConfiguratorDataCardID);
                }
            }
        }

        /// <summary>
        /// Only attributes flagged as text attributes are considered. Each contributes its default
        /// text, then the values assigned to it by import/export rules.
        /// </summary>
        private void LoadTranslationInfosForTextAttributes(Guid configuratorID, ConfiguratorAttributes configuratorAttributes)
        {
            var textAttributes = configuratorAttributes.Where(item => item.IsTextAttribute).ToList();

            // Returning early avoids the four repository loads below when the configurator has no
            // text attributes.
            if (!textAttributes.HasItems())
                return;
            // Hier werden nur die RuleHeader + AttributeRuleAssignments benötigt, da andere TextAttribute ausgeschlossen wurden
            var configuratorItem = new ConfiguratorItem {
                ConfiguratorAttributes = configuratorAttributes,
                RuleHeaders = _identityService.Repository<IRuleHeadersRepository>().Load(configuratorID, null, RuleHeaderLogicType.IMPORTEXPORT),
                ConfiguratorFormulas = _identityService.Repository<IConfiguratorFormulasRepository>().Load(configuratorID),
                ConfiguratorLookups = _identityService.Repository<IConfiguratorLookupsRepository>().Load(configuratorID),

            };

            // Every text attribute is handled independently against the shared ConfiguratorItem.
            foreach (ConfiguratorAttribute configuratorAttribute in textAttributes) {
                // The default text is handled first, by the overload that takes only the
                // attribute.
                AddTextAttributeValueTranslationInfo(configuratorAttribute);
                // Selects the rule headers that assign to this attribute; only the IMPORTEXPORT
                // rule headers were loaded.
                var ruleHeaders = configuratorItem.RuleHeaders.Where(item => item.ConfiguratorAttributeID == configuratorAttribute.ConfiguratorAttributeID);
                foreach (RuleHeader ruleHeader in ruleHeaders) {
                    // Assignments with an empty value are skipped before the more costly overload
                    // runs.
                    foreach (AttributeRuleAssignment attributeRuleAssignment in ruleHeader.AttributeRuleAssignments.Where(item => !string.IsNullOrEmpty(item.Value))) {
                        AddTextAttributeValueTranslationInfo(attributeRuleAssignment, ruleHeader, configuratorAttribute.Name, configuratorItem);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the attribute's default text as a TextAttribute info keyed by the attribute ID,
        /// without a rule number.
        /// </summary>
        private void AddTextAttributeValueTranslationInfo(ConfiguratorAttribute configuratorAttribute)
        {
            // Trim makes whitespace-only default texts count as empty.
            if (string.IsNullOrEmpty(configuratorAttribute.DefaultText?.Trim()))
                return;

            // Numeric default texts are skipped, matching the numeric rule in AddTranslationInfo.
            if (AttributeValueConverter.IsNumberUSFormat(configuratorAttribute.DefaultText))
                return;

            // !Note: "all Attribute values (in Formulas, detected in Attribute defintion or .." - here: Default Text)
            //        ".. and all state input attributes (attributes, where possible values are defined, + text additional definable)": AttributeValue (+DefaultText if own text is allowed)"
            if (configuratorAttribute.TextAttributeDictionary == null)
                configuratorAttribute.TextAttributeDictionary = _identityService.Repository<IConfiguratorTextAttributeDictionaryRepository>().Load(configuratorAttribute.ConfiguratorAttributeID);


            // The text dictionary is loaded only when missing and is stored on the attribute, so
            // later calls for the same attribute object reuse it.
            var textAttributeDictionaryEntryTargetLanguage = configuratorAttribute
                .TextAttributeDictionary
                .FirstOrDefault(item => item.Language == ConfiguratorTranslationSettings.TargetLanguage);

            // The info carries the attribute ID and no RuleNumber, which tells
            // SaveTextAttributeValueTranslationInfo to key the entry by attribute.
            var translationInfo = AddTranslationInfo(ConfiguratorTranslationType.TextAttribute, configuratorAttribute.Name,
                configuratorAttribute.DefaultText,
                textAttributeDictionaryEntryTargetLanguage?.Description,
                configuratorAttribute.ConfiguratorAttributeID);
            if (translationInfo != null)
            {
                translationInfo.ConfiguratorVersionNumber = $"{configuratorAttribute.ValidFrom} - {configuratorAttribute.ValidTo}";
            }
        }

        // Bestimmte Wiederholungen vermeiden
        // "=" Berechnungsausdruck wird nicht mehr verwendet
        private void AddTextAttributeValueTranslationInfo(AttributeRuleAssignment attributeRuleAssignment,
            RuleHeader ruleHeader, string configuratorAttributeOfRuleHeaderName, ConfiguratorItem configuratorItem)
        {
            // The assignment value is trimmed once, and every check and the plain-text info below
            // use the trimmed form.
            string assignmentValue = attributeRuleAssignment.Value?.Trim();
            // A value that is empty after trimming gives nothing to translate.
            if(string.IsNullOrEmpty(assignmentValue))
                return;

            // Wenn User z.B. "foo1435." schreibt, darf nicht übersetzt werden, da sonst das Zahlenformat kaputt gemacht wird.
            if(AttributeValueConverter.IsNumberUSFormat(assignmentValue) || ExpressionSubstituter.IsSystemVariable(assignmentValue))
                return;
            // - ist Absicht, daher keine Übersetzung hinzufügen
            if (assignmentValue == "-")
                return;
            // Note: Matches Formula
            if (configuratorItem.ConfiguratorFormulas.Any(item => assignmentValue.Equals(item.Name, StringComparison.OrdinalIgnoreCase)))
                return;
            // Note: Matches Lookup
            if (configuratorItem.ConfiguratorLookups.Any(item => assignmentValue.StartsWith(item.Name, StringComparison.OrdinalIgnoreCase)))
                return;

            // Verbesserung String-Attribute
            var configuratorAttribute = configuratorItem.ConfiguratorAttributes.FirstOrDefault(x => x.Name == assignmentValue);

            // Attribute wird nach GetAttr weitergegeben
            if(configuratorAttribute != null && !configuratorAttribute.IsStringAttribute)
                return;

            // Attribute wird nach GetInheritAttr weitergegeben
            if (assignmentValue.StartsWith("GetInheritAttr"))
                return;

            // Values that reach this point are not numeric, a system variable, "-", a formula
            // name, text starting with a lookup name (a lookup "Price" also excludes "PriceList"),
            // the name of a non-string attribute, or a GetInheritAttr call. The dictionary is
            // loaded on demand and cached on the assignment.
            if (attributeRuleAssignment.TextAttributeDictionary == null)
                attributeRuleAssignment.TextAttributeDictionary = _identityService.Repository<IConfiguratorTextAttributeDictionaryRepository>().LoadByAttributeRuleAssignment(attributeRuleAssignment.LogicAttributeAssignmentsID);

            // Keeps the target-language entries of this rule; there can be several, one per source
            // value in the string-attribute and GetAttr cases.
            var textAttributeDictionaryEntries = attributeRuleAssignment.TextAttributeDictionary
                .Where(item => item.Language == ConfiguratorTranslationSettings.TargetLanguage && item.RuleNumber == attributeRuleAssignment.RuleNumber)
                .ToList();

            // Hier werden einfach alle zu übersetzenden Texte des übergebenen Attributes und nicht die aus der GetAttr-Anweisung verwendet!
            if (configuratorAttribute != null && configuratorAttribute.IsStringAttribute)
            {
                // When the value names a string attribute, each of that attribute's values becomes
                // its own info, paired with the entry whose SourceAttributeValue equals it.
                foreach (var attributeValue in configuratorAttribute.ConfiguratorAttributeValues)
                {
                    var targetTextAttributeDictionaryEntry = textAttributeDictionaryEntries.FirstOrDefault(x => x.SourceAttributeValue == attributeValue.AttributeValue);

                    // ReferenceObjectID is the assignment ID, not an attribute ID; the RuleNumber
                    // set below tells the save step which kind of key it holds.
                    var translationInfo = AddTranslationInfo(ConfiguratorTranslationType.TextAttribute, configuratorAttributeOfRuleHeaderName,
                        attributeValue.AttributeValue, targetTextAttributeDictionaryEntry?.Description,
                    attributeRuleAssignment.LogicAttributeAssignmentsID);

                    if (translationInfo != null)
                    {
                        // A non-null RuleNumber marks the info as coming from a rule assignment
                        // when it is saved.
                        translationInfo.RuleNumber = attributeRuleAssignment.RuleNumber;
                        // The version label is the rule header's validity range, not the
                        // attribute's.
                        translationInfo.ConfiguratorVersionNumber = $"{ruleHeader.ValidFrom} - {ruleHeader.ValidTo}";
                        // This flag makes the save step match an existing entry by
                        // SourceAttributeValue as well as by language and rule.
                        translationInfo.IsFromSourceAttribute = true;
                    }
                }
                // Returning here keeps the assignment text itself (the attribute name) from
                // becoming an info.
                return;
            }

            // GetAttr expressions are expanded into the values of the attribute they read.
            if (assignmentValue.StartsWith("GetAttr"))
            {
                // Null comes back when the expression cannot be parsed or the parsed name is
                // empty.
                List<string> sourceAttributeValues = GetSourceAttributeValuesByGetAttr(assignmentValue);
                // A null or empty result falls through to the plain path, so the GetAttr
                // expression text itself is then offered for translation.
                if (sourceAttributeValues != null && sourceAttributeValues.Count > 0)
                {
                    foreach (string sourceAttributeValue in sourceAttributeValues)
                    {
                        // Each source value is paired with its own existing translation for this
                        // rule, if there is one.
                        var targetTextAttributeDictionaryEntry = textAttributeDictionaryEntries.FirstOrDefault(x => x.SourceAttributeValue == sourceAttributeValue);
                        var translationInfo = AddTranslationInfo(ConfiguratorTranslationType.TextAttribute, configuratorAttributeOfRuleHeaderName,
                        sourceAttributeValue,
                        targetTextAttributeDictionaryEntry?.Description,
                        attributeRuleAssignment.LogicAttributeAssignmentsID);
                        if (translationInfo != null)
                        {
                            translationInfo.RuleNumber = attributeRuleAssignment.RuleNumber;
                            translationInfo.ConfiguratorVersionNumber = $"{ruleHeader.ValidFrom} - {ruleHeader.ValidTo}";
                            translationInfo.IsFromSourceAttribute = true;
                        }
                    }
                    // As in the string-attribute branch, returning skips the plain-text info for
                    // the expression.
                    return;
                }
            }

            // The plain path takes the first entry of this rule and language, whatever its
            // SourceAttributeValue.
            var textAttributeDictionaryEntryTargetLanguage = textAttributeDictionaryEntries.FirstOrDefault();

            // The trimmed assignment text becomes the basic text, keyed by the assignment ID.
            var translationInfo2 = AddTranslationInfo(ConfiguratorTranslationType.TextAttribute, configuratorAttributeOfRuleHeaderName,
            assignmentValue,
            textAttributeDictionaryEntryTargetLanguage?.Description,
            attributeRuleAssignment.LogicAttributeAssignmentsID);
            if (translationInfo2 != null)
            {
                // Without IsFromSourceAttribute, the save step matches an entry by language and
                // rule number only.
                translationInfo2.RuleNumber = attributeRuleAssignment.RuleNumber;
                translationInfo2.ConfiguratorVersionNumber = $"{ruleHeader.ValidFrom} - {ruleHeader.ValidTo}";
            }

        }

        /// <summary>
        /// Parses a GetAttr expression and returns the distinct values of the attribute named by
        /// the parsed targetCfgName, or null if parsing fails.
        /// </summary>
        private List<string> GetSourceAttributeValuesByGetAttr(string assignmentValue)
        {
            string targetCfgName;
            string requestedAttribName;
            string sourceAttribName;
            bool funcExtendedWantsOptToo;
            int? requestedGroupID;
            bool parseType = SpecialExpressionEvaluatorAttributeLogic.ParseGetAttrExpression(assignmentValue, out targetCfgName, out requestedAttribName, out sourceAttribName, out funcExtendedWantsOptToo, out requestedGroupID);
            // An unparsable expression yields null, and the caller falls back to treating the text
            // as plain.
            if (!parseType)
            {
                return null;
            }

            // Only targetCfgName is passed on for the value lookup.
            return LoadSourceAttributeValuesByGetAttr(targetCfgName);
        }

        /// <summary>
        /// The values of every attribute of that name (the attribute GetAttr reads), without lookup names; cached per name.
        /// </summary>
        private List<string> LoadSourceAttributeValuesByGetAttr(string sourceAttributeName)
        {
            // An empty name returns null, and nothing is cached for it.
            if (string.IsNullOrEmpty(sourceAttributeName))
                return null;

            // A cache hit returns the same list instance stored earlier in this load.
            if (_sourceAttributeValuesCacheFromGetAttr.TryGetValue(sourceAttributeName, out var cachedValues))
                return cachedValues;

            var values = new List<string>();
            // Values are gathered across every attribute the repository returns for this name,
            // which can span several configurators.
            foreach (ConfiguratorAttribute sourceAttribute in _identityService.Repository<IConfiguratorAttributesRepository>().LoadAttributesByName(null, sourceAttributeName))
            {
                foreach (ConfiguratorAttributeValue sourceAttributeValue in _identityService.Repository<IConfiguratorAttributeValuesRepository>().LoadByAttributeID(sourceAttribute.ConfiguratorAttributeID))
                {
                    var value = sourceAttributeValue.AttributeValue;
                    // Skips whitespace-only values, exact duplicates (the check is case-sensitive,
                    // so "Red" and "red" are both kept) and any value that equals a lookup name
                    // ignoring case.
                    if (!string.IsNullOrEmpty(value?.Trim()) && !values.Contains(value) && !AllLookupNames.Contains(value, StringComparer.OrdinalIgnoreCase))
                        values.Add(value);
                }
            }

            // Empty lists are cached as well, so a name without values is not queried again in the
            // same load.
            _sourceAttributeValuesCacheFromGetAttr[sourceAttributeName] = values;
            return values;
        }


        /// <summary>
        /// The new ID comes from the core utilities repository, reached through the static
        /// DataRepository rather than an identity service.
        /// </summary>
        private static Guid GetNewGuid()
        {
            return DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
        }

        /// <summary>
        /// Saves each info through the method for its type. It returns the first error and stops
        /// there, so later infos are not saved; saves already made are not undone by this method. A
        /// null result means no error was reported.
        /// </summary>
        public static CoreErrorInfo SaveTranslationInfos(IEnumerable<ConfiguratorTranslationInfo> configuratorTranslationInfos, string targetLanguage, IIdentityService identityService) {
            CoreErrorInfo coreErrorInfo = null;
            foreach (var translationInfo in configuratorTranslationInfos) {
                switch (translationInfo.TranslationType) {
                    case ConfiguratorTranslationType.Attribute:
                        coreErrorInfo = SaveAttributeTranslationInfo(translationInfo, targetLanguage, identityService);
                        break;
                    case ConfiguratorTranslationType.AttributeValue:
                        coreErrorInfo = SaveAttributeValueTranslationInfo(translationInfo, targetLanguage, identityService);
                        break;
                    case ConfiguratorTranslationType.Group:
                        coreErrorInfo = SaveGroupTranslationInfo(translationInfo, targetLanguage, identityService);
                        break;
                    case ConfiguratorTranslationType.GuiDefinition:
                        coreErrorInfo = SaveGuiDefinitionTranslationInfo(translationInfo, targetLanguage, identityService);
                        break;
                    case ConfiguratorTranslationType.DataCard:
                        coreErrorInfo = SaveDataCardTranslationInfo(translationInfo, targetLanguage, identityService);
                        break;
                    case ConfiguratorTranslationType.TextAttribute:
                        coreErrorInfo = SaveTextAttributeValueTranslationInfo(translationInfo, targetLanguage, identityService);
                        break;
                }

                // coreErrorInfo is still null at the start of each pass, so an unhandled
                // translation type leaves it null and the loop continues.
                if (coreErrorInfo != null) break;
            }

            return coreErrorInfo;
        }

        /// <summary>
        /// These properties build a new error object with a new exception on each access, so no
        /// instance is shared between calls.
        /// </summary>
        private static CoreErrorInfo MissingReferenceObjectIDErrorInfo => new CoreErrorInfo(new BusinessLayerException(nameof(BusinessLayerError.MissingReferenceObjectID)));
        private static CoreErrorInfo MissingTargetLanguageErrorInfo => new CoreErrorInfo(new BusinessLayerException(nameof(BusinessLayerError.MissingTargetLanguage)));

        /// <summary>Speichert die Übersetzung zu einem Attribut.</summary>
        /// <param name="translationInfo">Information zur Übersetzung.</param>
        /// <param name="targetLanguage">Zielsprache.</param>
        /// <param name="identityService">Eine <see cref="IIdentityService"/>-Instanz.</param>
        /// <returns>Fehlerinformation wenn vorhanden.</returns>
        internal static CoreErrorInfo SaveAttributeTranslationInfo(ConfiguratorTranslationInfo translationInfo, string targetLanguage, IIdentityService identityService) {
            // ReferenceObjectID should never be null, but make sure here
            if(translationInfo.ReferenceObjectID == null)
                return MissingReferenceObjectIDErrorInfo;

            // An empty target language would create entries with no language, so it is rejected
            // before any repository access.
            if(string.IsNullOrEmpty(targetLanguage))
                return MissingTargetLanguageErrorInfo;

            // Looks for the attribute's existing entry in the target language and creates a new
            // one with a fresh ID if there is none.
            var entry = identityService.Repository<IConfiguratorAttributeDictionaryRepository>().Load(translationInfo.ReferenceObjectID.Value).FirstOrDefault(item => item.Language == targetLanguage);
            if(entry == null) {
                entry = new ConfiguratorAttributeDictionaryEntry {
                    AttributeDefinitionDictionaryID = GetNewGuid(),
                    ConfiguratorAttributeID = translationInfo.ReferenceObjectID,
                    Language = targetLanguage
                };
            }

            // The description is overwritten even when null or empty; unlike the GUI, data card
            // and text saves, an empty text is not marked for deletion here.
            entry.Description = translationInfo.DescriptionTargetLanguage;

            return identityService.Repository<IConfiguratorAttributeDictionaryRepository>().Save(entry);
        }

        /// <summary>Speichert die Übersetzung zum einem Attributwert.</summary>
        /// <param name="translationInfo">Information zur Übersetzung.</param>
        /// <param name="targetLanguage">Zielsprache.</param>
        /// <param name="identityService">Eine <see cref="IIdentityService"/>-Instanz.</param>
        /// <returns>Fehlerinformation wenn vorhanden.</returns>
        internal static CoreErrorInfo SaveAttributeValueTranslationInfo(ConfiguratorTranslationInfo translationInfo, string targetLanguage, IIdentityService identityService) {
            // ReferenceObjectID should never be null, but make sure here
            if(translationInfo.ReferenceObjectID == null)
                return MissingReferenceObjectIDErrorInfo;

            if(string.IsNullOrEmpty(targetLanguage))
                return MissingTargetLanguageErrorInfo;
            // Same pattern as the attribute save, keyed by the attribute value ID.
            var entry = identityService.Repository<IConfiguratorAttributeValueDictionaryRepository>().Load(translationInfo.ReferenceObjectID.Value).FirstOrDefault(item => item.Language == targetLanguage);
            if(entry == null) {
                entry = new ConfiguratorAttributeValueDictionaryEntry {
                    AttributeValueDictionaryID = GetNewGuid(),
                    AttributeValueID = translationInfo.ReferenceObjectID,
                    Language = targetLanguage
                };
            }

            // An empty translation is saved as an empty description, with no deletion.
            entry.Description = translationInfo.DescriptionTargetLanguage;

            return identityService.Repository<IConfiguratorAttributeValueDictionaryRepository>().Save(entry);
        }

        /// <summary>Speichert die Übersetzung zu einer Attributgruppe.</summary>
        /// <param name="translationInfo">Information zur Übersetzung.</param>
        /// <param name="targetLanguage">Zielsprache.</param>
        /// <param name="identityService">Eine <see cref="IIdentityService"/>-Instanz.</param>
        /// <returns>Fehlerinformation wenn vorhanden.</returns>
        internal static CoreErrorInfo SaveGroupTranslationInfo(ConfiguratorTranslationInfo translationInfo, string targetLanguage, IIdentityService identityService) {
            // ReferenceObjectID should never be null, but make sure here
            if(translationInfo.ReferenceObjectID == null)
                return MissingReferenceObjectIDErrorInfo;

            if(string.IsNullOrEmpty(targetLanguage))
                return MissingTargetLanguageErrorInfo;

            // Same pattern, keyed by the attribute group ID.
            var entry = identityService.Repository<IConfiguratorAttributeGroupDictionaryRepository>().Load(translationInfo.ReferenceObjectID.Value).FirstOrDefault(item => item.Language == targetLanguage);
            if(entry == null) {
                entry = new ConfiguratorAttributeGroupDictionaryEntry {
                    AttributeGroupDictionaryID = GetNewGuid(),
                    AttributeGroupID = translationInfo.ReferenceObjectID,
                    Language = targetLanguage
                };
            }

            // As with attributes, an empty text is stored without marking the entry deleted.
            entry.Description = translationInfo.DescriptionTargetLanguage;

            return identityService.Repository<IConfiguratorAttributeGroupDictionaryRepository>().Save(entry);
        }

        /// <summary>Speichert die Übersetzung zu einem GUI Element des Konfigurators.</summary>
        /// <param name="translationInfo">Information zur Übersetzung.</param>
        /// <param name="targetLanguage">Zielsprache.</param>
        /// <param name="identityService">Eine <see cref="IIdentityService"/>-Instanz.</param>
        /// <returns>Fehlerinformation wenn vorhanden.</returns>
        internal static CoreErrorInfo SaveGuiDefinitionTranslationInfo(ConfiguratorTranslationInfo translationInfo, string targetLanguage, IIdentityService identityService) {
            // ReferenceObjectID should never be null, but make sure here
            if(translationInfo.ReferenceObjectID == null)
                return MissingReferenceObjectIDErrorInfo;

            if(string.IsNullOrEmpty(targetLanguage))
                return MissingTargetLanguageErrorInfo;

            // Entries are looked up by GUI definition ID and then filtered by language.
            var entry = identityService.Repository<IGuidefsDictionaryRepository>().LoadByGuiDefinition(translationInfo.ReferenceObjectID.Value).FirstOrDefault(item => item.Language == targetLanguage);
            if(entry == null) {
                entry = new GuidefsDictionaryEntry {
                    ConfiguratorGUIDefinitionDictionaryID = GetNewGuid(),
                    ConfiguratorGUIDefinitionID = translationInfo.ReferenceObjectID,
                    Language = targetLanguage
                };
            }

            entry.Description = translationInfo.DescriptionTargetLanguage;

            // An empty translation marks the entry deleted, so clearing a GUI text in the editor
            // removes its dictionary entry through Save.
            if(string.IsNullOrEmpty(entry.Description))
                entry.MarkAsDeleted();

            return identityService.Repository<IGuidefsDictionaryRepository>().Save(entry);
        }

        /// <summary>Speichert die Übersetzung zu einer Datenkarte.</summary>
        /// <param name="translationInfo">Information zur Übersetzung.</param>
        /// <param name="targetLanguage">Zielsprache.</param>
        /// <param name="identityService">Eine <see cref="IIdentityService"/>-Instanz.</param>
        /// <returns>Fehlerinformation wenn vorhanden.</returns>
        internal static CoreErrorInfo SaveDataCardTranslationInfo(ConfiguratorTranslationInfo translationInfo, string targetLanguage, IIdentityService identityService) {
            // ReferenceObjectID should never be null, but make sure here
            if(translationInfo.ReferenceObjectID == null)
                return MissingReferenceObjectIDErrorInfo;

            if(string.IsNullOrEmpty(targetLanguage))
                return MissingTargetLanguageErrorInfo;

            // Same pattern for data cards; the new entry's card ID takes the non-nullable Value.
            var entry = identityService.Repository<IConfiguratorDataCardDictionaryRepository>().Load(translationInfo.ReferenceObjectID.Value).FirstOrDefault(item => item.Language == targetLanguage);
            if(entry == null) {
                entry = new ConfiguratorDataCardDictionaryEntry {
                    ConfiguratorDataCardDictionaryEntryID = GetNewGuid(),
                    ConfiguratorDataCardID = translationInfo.ReferenceObjectID.Value,
                    Language = targetLanguage
                };
            }

            entry.Description = translationInfo.DescriptionTargetLanguage;

            // As with GUI entries, an empty translation marks the entry deleted.
            if(string.IsNullOrEmpty(entry.Description))
                entry.MarkAsDeleted();

            return identityService.Repository<IConfiguratorDataCardDictionaryRepository>().Save(entry);
        }

        /// <summary>
        /// Handles both kinds of text infos. Those with a RuleNumber are keyed by the rule
        /// assignment, and those without one are keyed by the attribute for its default text.
        /// </summary>
        internal static CoreErrorInfo SaveTextAttributeValueTranslationInfo(ConfiguratorTranslationInfo translationInfo, string targetLanguage, IIdentityService identityService) {
            // ReferenceObjectID should never be null, but make sure here
            if(translationInfo.ReferenceObjectID == null)
                return MissingReferenceObjectIDErrorInfo;

            if(string.IsNullOrEmpty(targetLanguage))
                return MissingTargetLanguageErrorInfo;

            // RuleNumber is set only by the rule-assignment path of the loader, so it serves as
            // the discriminator.
            var isFromAttributeRuleAssignment = translationInfo.RuleNumber != null;
            ConfiguratorTextAttributeDictionaryEntry entry = null;
            var textAttributeDictionaryRepository = identityService.Repository<IConfiguratorTextAttributeDictionaryRepository>();

            if (isFromAttributeRuleAssignment) {
                // Loads every text entry of the assignment, across languages and rules, and
                // narrows it below.
                var textAttributeDictionary = textAttributeDictionaryRepository.LoadByAttributeRuleAssignment(translationInfo.ReferenceObjectID.Value);
                if (translationInfo.IsFromSourceAttribute)
                {
                    // Infos from a string attribute or GetAttr hold one entry per source value, so
                    // the basic text must match SourceAttributeValue as well.
                    entry = textAttributeDictionary.FirstOrDefault(item => item.Language == targetLanguage && item.RuleNumber == translationInfo.RuleNumber && item.SourceAttributeValue == translationInfo.DescriptionBasicLanguage);
                }
                else
                {
                    // Plain assignment texts have one entry per language and rule.
                    entry = textAttributeDictionary.FirstOrDefault(item => item.Language == targetLanguage && item.RuleNumber == translationInfo.RuleNumber);
                }
            }
            else {
                // Default-text entries are found by attribute ID and language alone.
                entry = textAttributeDictionaryRepository.Load(translationInfo.ReferenceObjectID.Value).FirstOrDefault(item => item.Language == targetLanguage);
            }

            if(entry == null) {
                // A new entry gets exactly one owner ID. SourceAttributeValue is filled for every
                // rule-based info, including plain ones, where it equals the assignment text.
                entry = new ConfiguratorTextAttributeDictionaryEntry {
                    TextAttributeDictionaryID = GetNewGuid(),
                    ConfiguratorAttributeID = !isFromAttributeRuleAssignment ? translationInfo.ReferenceObjectID : (Guid?)null,
                    LogicAttributeAssignmentsID = isFromAttributeRuleAssignment ? translationInfo.ReferenceObjectID : (Guid?)null,
                    Language = targetLanguage,
                    RuleNumber = translationInfo.RuleNumber,
                    SourceAttributeValue = isFromAttributeRuleAssignment ? translationInfo.DescriptionBasicLanguage : null
                };
            }

            // The edited target text replaces any previous description.
            entry.Description = translationInfo.DescriptionTargetLanguage;

            // An empty translation marks the entry deleted, as for GUI and data card entries.
            if(string.IsNullOrEmpty(entry.Description))
                entry.MarkAsDeleted();

            return textAttributeDictionaryRepository.Save(entry);
        }

        /// <summary>
        /// Finds every attribute, attribute value or group across configurators that shares the
        /// given info's object name, and returns their infos in the target language. Other
        /// translation types yield an empty list.
        /// </summary>
        public IEnumerable<ConfiguratorTranslationInfo> LoadTranslationInfosWithSameObjectName(ConfiguratorTranslationInfo translationInfo, string targetLanguage)
        {
            _translationInfos.Clear();

            // Only TargetLanguage is set on the fresh settings; the GetAttr cache is not reset
            // here, but this path does not use it.
            ConfiguratorTranslationSettings = new ConfiguratorTranslationSettings { TargetLanguage = targetLanguage};

            var configuratorIDs = new List<Guid>();
            var configurator = _identityService.Repository<IConfiguratorRepository>().Load();
            // Uses the same configurator set as a full load, leaving out type attribute
            // definitions.
            configuratorIDs.AddRange(configurator.Where(item => !item.IsTypeAttributeDefinition).Select(item => item.ConfiguratorID));

            if (translationInfo.TranslationType.EqualsAny(ConfiguratorTranslationType.Attribute, ConfiguratorTranslationType.AttributeValue))
            {
                // Attributes come from a name search and are kept only if they belong to a
                // configurator in the set above.
                var possibleAttributes = _identityService.Repository<IConfiguratorAttributesRepository>().LoadAttributesByName(null, translationInfo.ObjectName);
                foreach (ConfiguratorAttribute configuratorAttribute in possibleAttributes.Where(item => item.ConfiguratorID != null && configuratorIDs.Contains(item.ConfiguratorID.Value)))
                {
                    // The current configurator is switched per attribute so each info carries the
                    // configurator of its own attribute.
                    if (configuratorAttribute.ConfiguratorID != null)
                        _currentConfiguratorID = configuratorAttribute.ConfiguratorID.Value;

                    switch (translationInfo.TranslationType)
                    {
                        case ConfiguratorTranslationType.Attribute:
                            // The dictionary is loaded here because the attributes from the name
                            // search are used with freshly loaded dictionaries before
                            // AddAttributeTranslationInfo reads them.
                            configuratorAttribute.Dictionary = _identityService.Repository<IConfiguratorAttributeDictionaryRepository>().Load(configuratorAttribute.ConfiguratorAttributeID);
                            AddAttributeTranslationInfo(configuratorAttribute);
                            break;
                        case ConfiguratorTranslationType.AttributeValue:
                            // All values of the attribute are loaded, and only the one whose text
                            // equals the given basic text is used.
                            configuratorAttribute.ConfiguratorAttributeValues = _identityService.Repository<IConfiguratorAttributeValuesRepository>().LoadByAttributeID(configuratorAttribute.ConfiguratorAttributeID);
                            // Exact, case-sensitive match on the value text; attributes without
                            // that value add nothing.
                            var configuratorAttributeValue = configuratorAttribute.ConfiguratorAttributeValues.FirstOrDefault(item => item.AttributeValue == translationInfo.DescriptionBasicLanguage);
                            if (configuratorAttributeValue != null)
                            {
                                configuratorAttributeValue.Dictionary = _identityService.Repository<IConfiguratorAttributeValueDictionaryRepository>().Load(configuratorAttributeValue.AttributeValueID);
                                AddAttributeValueTranslationInfo(configuratorAttributeValue, configuratorAttribute.Name);
                            }                            
                            break;
                    }
                }
            }
            
            // Groups are found by name and filtered to the same configurator set.
            if (translationInfo.TranslationType == ConfiguratorTranslationType.Group)
            {
                foreach (ConfiguratorAttributeGroup configuratorAttributeGroup in _identityService.Repository<IConfiguratorAttributeGroupsRepository>().LoadAttributeGroupsByName(translationInfo.ObjectName).Where(item => item.ConfiguratorID != null && configuratorIDs.Contains(item.ConfiguratorID.Value)))
                {
                    if (configuratorAttributeGroup.ConfiguratorID != null)
                        _currentConfiguratorID = configuratorAttributeGroup.ConfiguratorID.Value;

                    // The group's dictionary is loaded before AddGroupTranslationInfo reads its
                    // basic and target entries.
                    configuratorAttributeGroup.Dictionary = _identityService.Repository<IConfiguratorAttributeGroupDictionaryRepository>().Load(configuratorAttributeGroup.AttributeGroupID);
                    AddGroupTranslationInfo(configuratorAttributeGroup);
                }
            }

            // Like LoadTranslationInfos, this returns the shared list field.
            return _translationInfos;
        }

        /// <summary>
        /// Builds "(sequence) description" from the card's number and the basic-language
        /// description of its attribute; for example, number 3 and "Colour" give "(3) Colour", and
        /// a missing attribute or entry gives "(3) ".
        /// </summary>
        internal static string GetDataCardObjectName(ConfiguratorDataCard dataCard, ConfiguratorAttributes configuratorAttributes, string basicLanguage)
        {
            var attribute = configuratorAttributes.FirstOrDefault(item => item.ConfiguratorAttributeID == dataCard.ConfiguratorAttributeID);

            return $"({dataCard.SequentialNumber}) {attribute?.Dictionary?.FirstOrDefault(item => item.Language == basicLanguage)?.Description}";
        }
    }
}
