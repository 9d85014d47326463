/*
 * Pushes changes made in an attribute definition out to every configurator and to attributes of
 * other definitions that depend on it. The changes are group and attribute descriptions, units,
 * empty comments and value renames chosen by the user, each rename given as a pair from
 * ValueFromConfigurator to ValueFromAttributeDefinition for one attribute name. ExecuteUpdate
 * first fills the definition and the two dependent lists held in fields. It then runs groups,
 * attributes and values, logic and global attributes in that order, and returns at the first error
 * without running later stages. Renamed values are also rewritten inside '|'-separated lists held
 * by rule condition values, rule assignments, global attributes and STAMM_DGTEXTWDH start
 * conditions. ProcessAttributeValueUpdates runs the value and logic stages one value pair at a
 * time by overwriting the shared fields, and the two Load… methods return the differences a caller
 * needs to choose those pairs.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
    using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
    using ZENSANIA.LeegooBuilder.Server.Entities;
    using GlobalAttribute = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes.GlobalAttribute;

    /// <summary>
    /// Updater class for dealing with changes from the attribute definition on the configurator.
    /// </summary>
    public class AttributeDefinitionToConfiguratorsUpdater
    {
        #region Private fields

        /// <summary>
        /// Source of the repositories used for nearly every load and save; a few calls instead go
        /// through DataRepository.Repository with the startup info taken from this service.
        /// </summary>
        private readonly IIdentityService _identityService;

        /// <summary>
        /// The attribute definition whose changes we are about to sync with its configurators.
        /// </summary>
        private readonly ConfiguratorItem _attributeDefinition;

        /// <summary>
        /// Null until BuildDependentConfiguratorAndAttributesList or ProcessAttributeValueUpdates
        /// assigns it, and every Update… stage iterates it, so those stages must not run before one
        /// of them.
        /// </summary>
        private List<Guid> _dependentConfiguratorIDs;

        /// <summary>
        /// Pairs of attribute name (Key) and the ID of the configurator that attribute is loaded
        /// from (Value). Each stage handles them separately from _dependentConfiguratorIDs,
        /// filtered to that one attribute name.
        /// </summary>
        private List<KeyValuePair<string, Guid>> _dependentAttributesFromOtherDefinition;

        /// <summary>
        /// Replacement table for renamed values; stays null when the constructor got null.
        /// UpdateLogics, UpdateGlobalAttributes, AssignChangedAttributeValues and
        /// ReplaceRepetitionAreaStartConditions then do nothing with it.
        /// </summary>
        private List<ConfiguratorAttributeValueAssignmentInfo> _attributeValueAssignmentInfos;

        /// <summary>
        /// Language passed to the loads of groups and attributes with their dictionary entries, and
        /// used by UpdateSingleAttributeValue to pick the description entry to rewrite.
        /// </summary>
        private readonly string _language;

        #endregion

        #region Private properties

        /// <summary>
        /// Reads through _attributeDefinition, so it throws a NullReferenceException if the
        /// constructor received a null ID.
        /// </summary>
        private Guid AttributeDefinitionID
        {
            get
            {
                // Only the ID is set at construction; groups and attributes on this item stay
                // unset until LoadAttributeDefinition runs.
                return _attributeDefinition.ConfiguratorID;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Only stores its arguments; nothing is loaded until ExecuteUpdate or
        /// LoadAttributeValuesDifferingFromDefinition runs.
        /// </summary>
        public AttributeDefinitionToConfiguratorsUpdater(
            IIdentityService identityService,
            Guid? attributeDefinitionID,
            IEnumerable<ConfiguratorAttributeValueAssignmentInfo> attributeValueAssignmentInfos,
            string defaultLanguage)
        {
            this._identityService = identityService;

            // A null ID leaves _attributeDefinition null. ProcessAttributeValueUpdates still works
            // in that case, because its path never reads the definition.
            if (attributeDefinitionID != null)
            {
                _attributeDefinition = new ConfiguratorItem { ConfiguratorID = attributeDefinitionID.Value };
            }

            if (attributeValueAssignmentInfos != null)
            {
                // Copies the sequence into a list of its own, so the caller's enumerable is
                // enumerated once here and not again later.
                _attributeValueAssignmentInfos = new List<ConfiguratorAttributeValueAssignmentInfo>(attributeValueAssignmentInfos);
            }

            _language = defaultLanguage;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Loads the attribute definition data.
        /// </summary>
        private void LoadAttributeDefinition()
        {
            // Both loads use _language. Later stages match the configurators' groups and
            // attributes against these by name and read their first dictionary entry.
            _attributeDefinition.ConfiguratorAttributeGroups = this._identityService.Repository<IConfiguratorAttributeGroupsRepository>().Load(AttributeDefinitionID, _language);
            _attributeDefinition.ConfiguratorAttributes = this._identityService.Repository<IConfiguratorAttributesRepository>().Load(AttributeDefinitionID, _language);
        }

        /// <summary>
        /// Builds the dependenty configurator and attribute lists.
        /// </summary>
        private void BuildDependentConfiguratorAndAttributesList()
        {
            // Loaded first because the second query takes these IDs as an argument.
            _dependentConfiguratorIDs = this._identityService.Repository<IConfiguratorMaintenanceRepository>().LoadDependendConfiguratorIDs(AttributeDefinitionID);
            // Overwrites any list set earlier, including the empty one left behind by
            // ProcessAttributeValueUpdates.
            _dependentAttributesFromOtherDefinition = this._identityService.Repository<IConfiguratorMaintenanceRepository>().LoadDependendAttributeNamesFromOtherDefinition(AttributeDefinitionID, _dependentConfiguratorIDs);
        }

        /// <summary>
        /// For all attributes which have at least 1 value _only_ (possibly multiple occurences) within the
        /// given configurators (but not in the given attribute definition).
        /// </summary>
        /// <param name="attributesWithValuesOnlyInConfigurators">
        /// Collection of attribute names and their values which are only used in the configurators. Note:
        /// values may occur multiple times within the configurators. Then this key is added twice to the
        /// resulting list).
        /// </param>
        /// <param name="attributesWithValuesOnlyInAttributeDefinition">
        /// Collection of attribute names and their values which are only used in the attribute definition.
        /// </param>
        public void LoadAttributesWithValuesOnlyOccurenceLists(
            out Dictionary<string, List<string>> attributesWithValuesOnlyInConfigurators,
            out Dictionary<string, List<string>> attributesWithValuesOnlyInAttributeDefinition)
        {
            // Attributes where values only exist in the configurators (because they don't exist
            // in the attribute definition).
            attributesWithValuesOnlyInConfigurators = new Dictionary<string, List<string>>();
            // The repository returns flat name/value pairs, which may repeat;
            // AssignOnlyOccurenceListToAttribute groups them by name.
            List<KeyValuePair<string, string>> valuesOnlyInConfigurators =
                this._identityService.Repository<IConfiguratorMaintenanceRepository>().LoadAttributesWithValuesOnlyInConfigurators(AttributeDefinitionID);
            // Repeated pairs are kept, so a value used in two configurators appears twice in that
            // attribute's list.
            AssignOnlyOccurenceListToAttribute(attributesWithValuesOnlyInConfigurators, valuesOnlyInConfigurators);

            // Attributes where values only exist in the attribute defintion (meaning they can
            // not be updated in the configurators).
            attributesWithValuesOnlyInAttributeDefinition = new Dictionary<string, List<string>>();
            // Uses DataRepository.Repository with the startup info instead of
            // _identityService.Repository, unlike the query above.
            List<KeyValuePair<string, string>> valuesOnlyInAttributeDefinition =
                DataRepository.Repository<IConfiguratorMaintenanceRepository>(this._identityService.ToCoreStartupInfo()).LoadAttributesWithValuesOnlyInAttributeDefinition(AttributeDefinitionID);
            AssignOnlyOccurenceListToAttribute(attributesWithValuesOnlyInAttributeDefinition, valuesOnlyInAttributeDefinition);
        }

        /// <summary>
        /// Check if any of the given value items are assigned and if so, update value accordingly
        /// </summary>
        /// <param name="attributeName"></param>
        /// <param name="valueItems"></param>
        /// <returns></returns>
        private bool CheckAssignments(
            string attributeName,
            string[] valueItems)
        {
            // Rewrites valueItems in place and reports whether any item changed. Example:
            // attributeName "Color", items ["red","blue"] and an assignment Color red→crimson give
            // ["crimson","blue"] and true. An assignment red→red changes nothing and returns
            // false.
            bool unresolvedCollisions = false;
            for (int i = 0; i < valueItems.Count(); i++)
            {
                string valueItem = valueItems[i];
                // Only the first matching assignment counts for each item. Names and values are
                // compared with ordinary case-sensitive string equality, and the table must not be
                // null, which the callers check first.
                ConfiguratorAttributeValueAssignmentInfo valueAssignment =
                    _attributeValueAssignmentInfos.FirstOrDefault(item =>
                        item.AttributeName == attributeName && item.ValueFromConfigurator == valueItem);

                // Compares against the current item, so a replacement equal to the old text is not
                // reported as a change and the record is not saved.
                if (valueAssignment != null && valueItems[i] != valueAssignment.ValueFromAttributeDefinition)
                {
                    valueItems[i] = valueAssignment.ValueFromAttributeDefinition;
                    unresolvedCollisions = true;
                }
            }

            return unresolvedCollisions;
        }

        /// <summary>
        /// Assign the only occurence list. lookups attribute with name of value only occurence in attribute
        /// and assigns value to that attribute's value occurence list.
        /// </summary>
        /// <param name="attributesWithValuesOnly">
        /// Collection of attribute names with their values which occur only within its occurence list.
        /// </param>
        /// <param name="onlyOccurenceList">
        /// List for assigning correct attributeNames.
        /// </param>
        private static void AssignOnlyOccurenceListToAttribute(
            Dictionary<string, List<string>> attributesWithValuesOnly,
            IEnumerable<KeyValuePair<string, string>> onlyOccurenceList)
        {
            // Groups the pairs by attribute name. Example: (A,x), (A,y), (B,x) become {A:[x,y],
            // B:[x]}; a repeated (A,x) would add x to A's list a second time.
            foreach (var onlyOccurence in onlyOccurenceList)
            {
                string attributeName = onlyOccurence.Key;
                List<string> valuesWhichAreOnlyOccurent;
                if (attributesWithValuesOnly.ContainsKey(attributeName))
                {
                    valuesWhichAreOnlyOccurent = attributesWithValuesOnly[attributeName];
                }
                else
                {
                    valuesWhichAreOnlyOccurent = new List<string>();
                    attributesWithValuesOnly.Add(attributeName, valuesWhichAreOnlyOccurent);
                }

                valuesWhichAreOnlyOccurent.Add(onlyOccurence.Value);
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Executes the attribute definition syncing.
        /// </summary>
        /// <returns>Error info object in case of error, else null.</returns>
        public CoreErrorInfo ExecuteUpdate()
        {
            // Both loads must come first, because every stage below reads _attributeDefinition or
            // the dependent lists they fill.
            LoadAttributeDefinition();
            BuildDependentConfiguratorAndAttributesList();

            // Each stage saves its own changes before the next one starts; a failing stage stops
            // the chain, but this method does not undo what earlier stages have already saved.
            CoreErrorInfo errorInfo = UpdateGroups();
            if (errorInfo != null) return errorInfo;

            errorInfo = UpdateAttributesAndValues();
            if (errorInfo != null) return errorInfo;

            errorInfo = UpdateLogics();
            if (errorInfo != null) return errorInfo;

            errorInfo = UpdateGlobalAttributes();
            if (errorInfo != null) return errorInfo;

            return null;
        }

        /// <summary>
        /// Update all the attribute gorups of the configurators.
        /// </summary>
        /// <returns>Error info object in case of error, else null.</returns>
        private CoreErrorInfo UpdateGroups()
        {
            List<ConfiguratorAttributeGroupDictionaryEntry> saveConfiguratorAttributeGroupDictionaryEntries =
                new List<ConfiguratorAttributeGroupDictionaryEntry>();

            // For each dependent configurator, every group at any depth (InDepth) is looked up by
            // name in the definition's group tree. FindInBreadth returns the first group found
            // with that name.
            foreach (var configuratorID in _dependentConfiguratorIDs)
            {
                var configuratorAttributeGroups =
                    DataRepository.Repository<IConfiguratorAttributeGroupsRepository>(this._identityService.ToCoreStartupInfo())
                        .Load(configuratorID, _language);

                foreach (var attributeGroupOfConfigurator in configuratorAttributeGroups.InDepth)
                {
                    string groupName = attributeGroupOfConfigurator.Name;
                    ConfiguratorAttributeGroup attributeGroupOfAttributeDefinition =
                        _attributeDefinition.ConfiguratorAttributeGroups.FindInBreadth(item => item.Name == groupName);
                    if (attributeGroupOfAttributeDefinition != null)
                    {
                        ConfiguratorAttributeGroupDictionaryEntry groupOfConfiguratorDictionaryEntry =
                            attributeGroupOfConfigurator.Dictionary.FirstOrDefault();
                        ConfiguratorAttributeGroupDictionaryEntry groupOfAttributeDefinitionDictionaryEntry =
                            attributeGroupOfAttributeDefinition.Dictionary.FirstOrDefault();
                        // Nothing is copied when the definition group has no dictionary entry in
                        // the loaded data.
                        if (groupOfAttributeDefinitionDictionaryEntry != null)
                        {
                            // Unlike attributes, a configurator group that has no entry gets a new
                            // one created for _language, so the description can still be copied
                            // onto it.
                            if (groupOfConfiguratorDictionaryEntry == null)
                            {
                                groupOfConfiguratorDictionaryEntry =
                                    AttributesCreator.CreateConfiguratorAttributeGroupDictionaryEntry(attributeGroupOfConfigurator, _language);
                            }

                            groupOfConfiguratorDictionaryEntry.Description = groupOfAttributeDefinitionDictionaryEntry.Description;
                            saveConfiguratorAttributeGroupDictionaryEntries.Add(groupOfConfiguratorDictionaryEntry);
                        }
                    }
                }
            }

            // Saves the collected entries in one call, which also runs when the list is empty.
            return this._identityService.Repository<IConfiguratorAttributeGroupDictionaryRepository>().Save(saveConfiguratorAttributeGroupDictionaryEntries);
        }

        /// <summary>
        /// Update all the attribute and attribute values of the configurators.
        /// </summary>
        /// <returns>Error info object in case of error, else null.</returns>
        private CoreErrorInfo UpdateAttributesAndValues()
        {
            CoreErrorInfo errorInfo = null;
            List<ConfiguratorAttributeDictionaryEntry> saveAttributeDictionaryEntries =
                new List<ConfiguratorAttributeDictionaryEntry>();
            List<ConfiguratorAttributeValue> saveAttributeValues = new List<ConfiguratorAttributeValue>();
            List<ConfiguratorAttributeValueDictionaryEntry> saveAttributeValueDictionaryEntries =
                new List<ConfiguratorAttributeValueDictionaryEntry>();
            List<ConfiguratorAttribute> saveAttributes = new List<ConfiguratorAttribute>();

            // Every attribute of every dependent configurator goes into saveAttributes and is
            // saved later, whether or not the loop below changes it.
            foreach (var configuratorID in _dependentConfiguratorIDs)
            {
                ConfiguratorAttributes attributes = this._identityService.Repository<IConfiguratorAttributesRepository>().Load(configuratorID, _language);
                saveAttributes.AddRange(attributes);
            }

            foreach (var attributeWithDevAttributeDefinition in _dependentAttributesFromOtherDefinition)
            {
                // Loads by configurator ID (Value) and attribute name (Key), with values and
                // dictionaries; a null result is skipped.
                var attributeFromOtherDefinition = this._identityService.Repository<IConfiguratorAttributesRepository>().LoadByNameWithValuesAndDictionaries(
                    attributeWithDevAttributeDefinition.Value, attributeWithDevAttributeDefinition.Key, _language);

                if (attributeFromOtherDefinition != null)
                {
                    saveAttributes.Add(attributeFromOtherDefinition);
                }
            }

            foreach (var attributeOfConfigurator in saveAttributes)
            {
                string attributeName = attributeOfConfigurator.Name;

                // Matches by exact name against the definition; attributes the definition does not
                // have are still saved, but unchanged.
                ConfiguratorAttribute attributeOfAttributeDefinition =
                    _attributeDefinition.ConfiguratorAttributes.FirstOrDefault(item => item.Name == attributeName);

                if (attributeOfAttributeDefinition != null)
                {
                    ConfiguratorAttributeDictionaryEntry attributeOfConfiguratorDictionaryEntry =
                        attributeOfConfigurator.Dictionary.FirstOrDefault();
                    ConfiguratorAttributeDictionaryEntry attributeOfAttributeDefinitionDictionaryEntry =
                        attributeOfAttributeDefinition.Dictionary.FirstOrDefault();

                    // Both attributes must have a dictionary entry; otherwise the description,
                    // unit, comment and all value changes are skipped for this attribute, and no
                    // entry is created as UpdateGroups does for groups.
                    if (attributeOfConfiguratorDictionaryEntry != null && attributeOfAttributeDefinitionDictionaryEntry != null)
                    {
                        attributeOfConfiguratorDictionaryEntry.Description = attributeOfAttributeDefinitionDictionaryEntry.Description;
                        saveAttributeDictionaryEntries.Add(attributeOfConfiguratorDictionaryEntry);

                        // Unit is always overwritten, while the comment below is only filled when
                        // the configurator's own comment is null or empty.
                        attributeOfConfigurator.Unit = attributeOfAttributeDefinition.Unit;

                        if (string.IsNullOrEmpty(attributeOfConfigurator.Comment))
                        {
                            attributeOfConfigurator.Comment = attributeOfAttributeDefinition.Comment;
                        }

                        // assign changes on the values from parameter. This interface is used by the value assignement replacement dialog
                        AssignChangedAttributeValues(attributeOfConfigurator, saveAttributeValues, saveAttributeValueDictionaryEntries);

                        // Runs after the renames, so values are matched by their new text. A
                        // configurator value renamed from "red" to "crimson" picks up the comment
                        // of the definition's "crimson" value.
                        AssignCommentsOfAttributeValues(attributeOfConfigurator, attributeOfAttributeDefinition, saveAttributeValues);
                    }
                }
            }

            // Save order is attributes, values, value dictionary entries, attribute dictionary
            // entries and then the repetition start conditions; each step runs only if every
            // earlier one returned null.
            errorInfo = this._identityService.Repository<IConfiguratorAttributesRepository>().Save(saveAttributes);
            if (errorInfo == null)
            {
                errorInfo = this._identityService.Repository<IConfiguratorAttributeValuesRepository>().Save(saveAttributeValues);
            }

            if (errorInfo == null)
            {
                errorInfo = this._identityService.Repository<IConfiguratorAttributeValueDictionaryRepository>().Save(saveAttributeValueDictionaryEntries);
            }

            if (errorInfo == null)
            {
                errorInfo = this._identityService.Repository<IConfiguratorAttributeDictionaryRepository>().Save(saveAttributeDictionaryEntries);
            }

            if (errorInfo == null)
            {
                // Done last, so the start conditions are only rewritten after all attribute and
                // value data has been saved without error.
                errorInfo = this.AdjustRepetitionAreaStartConditions();
            }

            return errorInfo;
        }

        /// <summary>
        /// assign comments of attribute definition values to their corresponding values if the
        /// attribute definition with the configurator don't have any comment yet.
        /// </summary>
        /// <param name="attributeOfConfigurator">this attribute definitively should not be null.</param>
        /// <param name="attributeOfAttributeDefinition">this attribute definitively should not be null.</param>
        /// <param name="saveAttributeValues">attribute values to save.</param>
        private static void AssignCommentsOfAttributeValues(ConfiguratorAttribute attributeOfConfigurator, ConfiguratorAttribute attributeOfAttributeDefinition, List<ConfiguratorAttributeValue> saveAttributeValues)
        {
            // SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME LIKE '%comment%'
            // does return the only table with a comment column SYSTEM_CONFIGURATOR_ATTRIBUTE_VALUES.

            // thats why we can take both if clauses to exit method if no string attribute.
            if (!attributeOfConfigurator.IsStringAttribute)
            {
                // Non-string attributes are left alone; their values keep whatever comments they
                // have.
                return;
            }

            foreach (ConfiguratorAttributeValue attributeValueOfConfigurator in attributeOfConfigurator.ConfiguratorAttributeValues)
            {
                // Pairs values by exact AttributeValue text; a configurator value with no
                // counterpart in the definition keeps its comment.
                ConfiguratorAttributeValue attributeValueOfAttributeDefinition =
                    attributeOfAttributeDefinition.ConfiguratorAttributeValues.FirstOrDefault(
                        item => item.AttributeValue == attributeValueOfConfigurator.AttributeValue);

                // Only fills a null or empty comment. The inequality test skips cases where
                // nothing would change, for example when both comments are empty strings.
                if (attributeValueOfAttributeDefinition != null &&
                    string.IsNullOrEmpty(attributeValueOfConfigurator.Comment) &&
                    attributeValueOfConfigurator.Comment != attributeValueOfAttributeDefinition.Comment)
                {
                    attributeValueOfConfigurator.Comment = attributeValueOfAttributeDefinition.Comment;

                    // prevent having the attribute twice in save list because it was already added
                    // in assignChangedAttributeValues(Method.
                    if (!saveAttributeValues.Contains(attributeValueOfConfigurator))
                    {
                        // This covers a value that gained a comment without being renamed; renamed
                        // values are already in the list from AssignChangedAttributeValues.
                        saveAttributeValues.Add(attributeValueOfConfigurator);
                    }
                }
            }
        }

        /// <summary>
        /// Assign the changed attribute values.
        /// </summary>
        /// <param name="attributeOfConfigurator">Attribute of configurator to assign the value to.</param>
        /// <param name="saveAttributeValues">List of attribute values to save.</param>
        /// <param name="saveAttributeValueDictionaryEntries">List of attribute values dictionary entries to save.</param>
        private void AssignChangedAttributeValues(ConfiguratorAttribute attributeOfConfigurator,
            List<ConfiguratorAttributeValue> saveAttributeValues,
            List<ConfiguratorAttributeValueDictionaryEntry> saveAttributeValueDictionaryEntries)
        {
            // Needed because the lambdas below compare against this name for every value.
            string attributeName = attributeOfConfigurator.Name;

            // only assign changes for string attributes.
            if (!attributeOfConfigurator.IsStringAttribute ||
                _attributeValueAssignmentInfos == null ||
                !_attributeValueAssignmentInfos.Any(item => item.AttributeName == attributeName))
            {
                // Returns before the loop when the attribute is not a string attribute, when there
                // is no replacement table, or when the table has no entry for this attribute name.
                return;
            }

            foreach (ConfiguratorAttributeValue attributeValueOfConfigurator in attributeOfConfigurator.ConfiguratorAttributeValues)
            {
                // The first assignment whose ValueFromConfigurator equals this value's current
                // text wins.
                ConfiguratorAttributeValueAssignmentInfo valueAssignment =
                    _attributeValueAssignmentInfos.FirstOrDefault(
                        item =>
                            item.AttributeName == attributeName &&
                            item.ValueFromConfigurator == attributeValueOfConfigurator.AttributeValue);

                if (valueAssignment != null)
                {
                    // The value record is renamed in place and queued for saving.
                    attributeValueOfConfigurator.AttributeValue = valueAssignment.ValueFromAttributeDefinition;
                    saveAttributeValues.Add(attributeValueOfConfigurator);

                    ConfiguratorAttributeValueDictionaryEntry attributeValueDictionaryEntry =
                        attributeValueOfConfigurator.Dictionary.FirstOrDefault();

                    if (attributeValueDictionaryEntry != null)
                    {
                        // The first dictionary entry's description is set to the new value text as
                        // well, so the displayed text follows the rename; a value without an entry
                        // only has its AttributeValue changed.
                        attributeValueDictionaryEntry.Description = valueAssignment.ValueFromAttributeDefinition;
                        saveAttributeValueDictionaryEntries.Add(attributeValueDictionaryEntry);
                    }
                }
            }
        }

        /// <summary>
        /// Update the logics, meaning attribute values changed by the user are updated in the logic.
        /// </summary>
        /// <returns>Error info object in case of error, else null.</returns>
        private CoreErrorInfo UpdateLogics()
        {
            // With no renames there is nothing to rewrite in rules, so the stage succeeds without
            // loading anything.
            if (_attributeValueAssignmentInfos == null || !_attributeValueAssignmentInfos.Any())
            {
                return null;
            }

            // Rule assignments are only processed when the condition values were saved without
            // error.
            CoreErrorInfo errorInfo = UpdateConditionValues();

            if (errorInfo == null)
            {
                errorInfo = UpdateAttributeRuleAssignments();
            }

            return errorInfo;
        }

        /// <summary>
        /// Query and update the condition values.
        /// </summary>
        /// <returns>Error info object in case of error, else null.</returns>
        private CoreErrorInfo UpdateConditionValues()
        {
            List<RuleConditionValue> saveConditionValues = new List<RuleConditionValue>();

            // Every distinct attribute name that has a rename; used to limit which condition IDs
            // the repository returns.
            List<string> attributeNames =
                _attributeValueAssignmentInfos.Select(item => item.AttributeName).Distinct().ToList();

            // Each pair holds the attribute name the condition refers to (Key) and the condition
            // value's primary key (Value), so CheckAssignments applies only that attribute's
            // renames.
            List<KeyValuePair<string, Guid>> conditionIDs = new List<KeyValuePair<string, Guid>>();

            foreach (var configuratorID in _dependentConfiguratorIDs)
            {
                List<KeyValuePair<string, Guid>> conditionIDsOfConfigurator =
                    this._identityService.Repository<IConfiguratorMaintenanceRepository>().LoadConditionIDsWithChangedAttributeValues(
                        configuratorID, attributeNames);

                conditionIDs.AddRange(conditionIDsOfConfigurator);
            }

            foreach (var attributeWithDevAttributeDefinition in _dependentAttributesFromOtherDefinition)
            {
                string attributeName = attributeWithDevAttributeDefinition.Key;

                // Attributes from other definitions are queried in their own configurator, and
                // only when their name has a rename.
                if (attributeNames.Contains(attributeName))
                {
                    List<KeyValuePair<string, Guid>> conditionIDsOfConfigurator =
                    this._identityService.Repository<IConfiguratorMaintenanceRepository>().LoadConditionIDsWithChangedAttributeValues(
                        attributeWithDevAttributeDefinition.Value, new List<string> { attributeName });

                    conditionIDs.AddRange(conditionIDsOfConfigurator);
                }
            }

            foreach (var conditionID in conditionIDs)
            {
                RuleConditionValue conditionValue = this._identityService.Repository<IRuleConditionValuesRepository>().LoadByPrimaryKey(conditionID.Value);
                string attributeName = conditionID.Key;
                // The stored value is treated as a '|'-separated list. Example: "red|blue" with
                // Color red→crimson becomes "crimson|blue" once rejoined below.
                string[] valueItems = ExpressionSubstituter.SplitText(conditionValue.Value, new char[] { '|' });

                bool unresolvedCollisions = CheckAssignments(attributeName, valueItems);

                // Unchanged conditions are not added, so only rewritten values are saved.
                if (unresolvedCollisions)
                {
                    conditionValue.Value = string.Join("|", valueItems);
                    saveConditionValues.Add(conditionValue);
                }
            }

            return this._identityService.Repository<IRuleConditionValuesRepository>().Save(saveConditionValues);
        }

        /// <summary>
        /// Updates the attribute rule assignments, meaning the changed attribute values specified by the user are
        /// updated accordingly.
        /// </summary>
        /// <returns>Error info object in case of error, else null.</returns>
        private CoreErrorInfo UpdateAttributeRuleAssignments()
        {
            List<AttributeRuleAssignment> saveAttributeRuleAssignments = new List<AttributeRuleAssignment>();

            List<string> attributeNames =
                _attributeValueAssignmentInfos.Select(item => item.AttributeName).Distinct().ToList();
            // Pairs of attribute name (Key) and rule assignment primary key (Value), collected the
            // same way as the condition IDs in UpdateConditionValues.
            List<KeyValuePair<string, Guid>> attributeRuleAssignmentIDs = new List<KeyValuePair<string, Guid>>();

            foreach (var configuratorID in _dependentConfiguratorIDs)
            {
                List<KeyValuePair<string, Guid>> attributeRuleAssignmentIDsOfConfigurator =
                    this._identityService.Repository<IConfiguratorMaintenanceRepository>().LoadRuleAssignmentIDsWithChangedAttributeValues(
                        configuratorID, attributeNames);

                attributeRuleAssignmentIDs.AddRange(attributeRuleAssignmentIDsOfConfigurator);
            }

            foreach (var attributeWithDevAttributeDefinition in _dependentAttributesFromOtherDefinition)
            {
                string attributeName = attributeWithDevAttributeDefinition.Key;

                if (attributeNames.Contains(attributeName))
                {
                    List<KeyValuePair<string, Guid>> attributeRuleAssignmentIDsOfConfigurator =
                        this._identityService.Repository<IConfiguratorMaintenanceRepository>().LoadRuleAssignmentIDsWithChangedAttributeValues(
                            attributeWithDevAttributeDefinition.Value, new List<string> { attributeName });

                    attributeRuleAssignmentIDs.AddRange(attributeRuleAssignmentIDsOfConfigurator);
                }
            }

            foreach (var attributeRuleAssignmentID in attributeRuleAssignmentIDs)
            {
                AttributeRuleAssignment attributeRuleAssignment = this._identityService.Repository<IAttributeRuleAssignmentsRepository>().LoadByPrimaryKey(attributeRuleAssignmentID.Value);
                string attributeName = attributeRuleAssignmentID.Key;

                // Range and Value are handled separately, and a change in either one queues the
                // record.
                string range = attributeRuleAssignment.Range;
                if (!string.IsNullOrEmpty(range))
                {
                    // A leading '+' or '-' is kept aside so it is not taken as part of the first
                    // value; range[0] is safe because the range is known to be non-empty here.
                    char? modifier = range[0].EqualsAny('+', '-') ? range.ElementAt(0) : (char?)null;
                    if (modifier != null)
                        range = range.Remove(0, 1);

                    string[] valueItems = ExpressionSubstituter.SplitText(range, new char[] { '|' });
                    bool unresolvedCollisions = CheckAssignments(attributeName, valueItems);

                    if (unresolvedCollisions)
                    {
                        // When there is no modifier, concatenating the null char? adds nothing.
                        // Example: "+red|blue" with red→crimson becomes "+crimson|blue", and
                        // "red|blue" becomes "crimson|blue".
                        attributeRuleAssignment.Range = modifier + string.Join("|", valueItems);
                        saveAttributeRuleAssignments.Add(attributeRuleAssignment);
                    }
                }

                if (!string.IsNullOrEmpty(attributeRuleAssignment.Value))
                {
                    string[] valueItems = ExpressionSubstituter.SplitText(attributeRuleAssignment.Value, new char[] { '|' });
                    bool unresolvedCollisions = CheckAssignments(attributeName, valueItems);

                    if (unresolvedCollisions)
                    {
                        attributeRuleAssignment.Value = string.Join("|", valueItems);

                        // The record may already be queued because its Range changed, so it is
                        // added only once.
                        if (!saveAttributeRuleAssignments.Contains(attributeRuleAssignment))
                        {
                            saveAttributeRuleAssignments.Add(attributeRuleAssignment);
                        }
                    }
                }
            }

            return this._identityService.Repository<IAttributeRuleAssignmentsRepository>().Save(saveAttributeRuleAssignments);
        }

        /// <summary>
        /// Update the global attributes, meaning the changed attribute values specified by the user
        /// are updated accordingly.
        /// </summary>
        /// <returns>Error info object in case of error, else null.</returns>
        private CoreErrorInfo UpdateGlobalAttributes()
        {
            // With no renames there is nothing to rewrite, so the stage succeeds without loading
            // anything.
            if (_attributeValueAssignmentInfos == null || !_attributeValueAssignmentInfos.Any())
            {
                return null;
            }

            List<GlobalAttribute> saveGlobalAttributes = new List<GlobalAttribute>();

            List<string> attributeNames =
                _attributeValueAssignmentInfos.Select(item => item.AttributeName).Distinct().ToList();

            List<KeyValuePair<string, Guid>> globalAttributeIDs = new List<KeyValuePair<string, Guid>>();

            foreach (var configuratorID in _dependentConfiguratorIDs)
            {
                // Goes through DataRepository.Repository with the startup info, while the loads
                // and saves of global attributes below use _identityService.Repository.
                List<KeyValuePair<string, Guid>> globalAttributeIDsOfConfigurator =
                    DataRepository.Repository<IConfiguratorMaintenanceRepository>(this._identityService.ToCoreStartupInfo()).LoadGlobalAttributeIDsWithChangedAttributeValues(
                        configuratorID, attributeNames);

                globalAttributeIDs.AddRange(globalAttributeIDsOfConfigurator);
            }

            foreach (var attributeWithDevAttributeDefinition in _dependentAttributesFromOtherDefinition)
            {
                string attributeName = attributeWithDevAttributeDefinition.Key;

                // Attributes from other definitions are queried in their own configurator, and
                // only when their name has a rename.
                if (attributeNames.Contains(attributeName))
                {
                    List<KeyValuePair<string, Guid>> globalAttributeIDsOfConfigurator =
                    DataRepository.Repository<IConfiguratorMaintenanceRepository>(this._identityService.ToCoreStartupInfo()).LoadGlobalAttributeIDsWithChangedAttributeValues(
                        attributeWithDevAttributeDefinition.Value, new List<string> { attributeName });

                    globalAttributeIDs.AddRange(globalAttributeIDsOfConfigurator);
                }
            }

            foreach (var globalAttributeID in globalAttributeIDs)
            {
                GlobalAttribute globalAttribute = this._identityService.Repository<IGlobalAttributesRepository>().LoadByPrimaryKey(globalAttributeID.Value);
                string attributeName = globalAttributeID.Key;

                // AttributeValue is treated as a '|'-separated list and rewritten with that
                // attribute's renames, as in UpdateConditionValues.
                string[] valueItems = ExpressionSubstituter.SplitText(globalAttribute.AttributeValue, new char[] { '|' });

                bool unresolvedCollisions = CheckAssignments(attributeName, valueItems);

                // Only rewritten global attributes are saved.
                if (unresolvedCollisions)
                {
                    globalAttribute.AttributeValue = string.Join("|", valueItems);
                    saveGlobalAttributes.Add(globalAttribute);
                }
            }

            return this._identityService.Repository<IGlobalAttributesRepository>().Save(saveGlobalAttributes);
        }

        /// <summary>
        /// In case if the configurator value needs _not_ to get replaced because the attribute value
        /// collection to update _only_ occurs within this configurator.
        /// </summary>
        /// <param name="configuratorID"> Configurator identifier.</param>
        /// <param name="definitionAttributesValuesAdded">Collection of attribute names and the attribute values that are only existent in the attribute definition and not in this configurator.</param>
        /// <param name="configuratorAttributesValuesModified">Collection of attribute names and the attribute values which are only existent in this configurator and not in the attribute definition.</param>
        public void LoadAttributeValuesDifferingFromDefinition(Guid configuratorID, out List<ConfiguratorAttributeValueUpdateInfo> definitionAttributesValuesAdded, out List<ConfiguratorAttributeValueUpdateInfo> configuratorAttributesValuesModified)
        {
            // Both lists are created here, so a configurator with no matching attributes yields
            // two empty lists rather than null.
            definitionAttributesValuesAdded = new List<ConfiguratorAttributeValueUpdateInfo>();
            configuratorAttributesValuesModified = new List<ConfiguratorAttributeValueUpdateInfo>();

            // Reloads the definition's groups and attributes into _attributeDefinition, so this
            // works without ExecuteUpdate having run, but it needs a non-null definition ID.
            this.LoadAttributeDefinition();
            // Loaded without a language argument, unlike the other attribute loads here.
            var attributesOfConfigurator = this._identityService.Repository<IConfiguratorAttributesRepository>().Load(configuratorID);
            foreach (ConfiguratorAttribute attributeOfConfigurator in attributesOfConfigurator)
            {
                ConfiguratorAttribute definitionAttribute = null;
                // An attribute whose SourceConfiguratorID names another configurator is compared
                // with that configurator's attribute of the same name. Otherwise, including when
                // no source is set, it is compared with this definition's attribute.
                if (attributeOfConfigurator.SourceConfiguratorID.HasValue && attributeOfConfigurator.SourceConfiguratorID != this.AttributeDefinitionID)
                {
                    // load attribute from existing definition
                    definitionAttribute = this._identityService.Repository<IConfiguratorAttributesRepository>().LoadByNameWithValuesAndDictionaries(attributeOfConfigurator.SourceConfiguratorID.Value, attributeOfConfigurator.Name, this._language);
                }
                else
                {
                    // take loaded attribute from definition
                    definitionAttribute = this._attributeDefinition.ConfiguratorAttributes.FirstOrDefault(item => item.Name == attributeOfConfigurator.Name);
                }

                // Attributes with no counterpart are skipped and appear in neither list.
                if (definitionAttribute != null)
                {
                    // Two set differences on exact AttributeValue text. Example: definition {red,
                    // green} and configurator {red, crimson} put green into
                    // definitionAttributesValuesAdded and crimson into
                    // configuratorAttributesValuesModified.
                    foreach (var attributeValueFromDefinition in definitionAttribute.ConfiguratorAttributeValues.Where(item => !FindValueInList(attributeOfConfigurator, item.AttributeValue)))
                    {
                        definitionAttributesValuesAdded.Add(new ConfiguratorAttributeValueUpdateInfo(attributeValueFromDefinition, definitionAttribute.Name, definitionAttribute.ConfiguratorID));
                    }

                    foreach (var attributeValueFromConfigurator in attributeOfConfigurator.ConfiguratorAttributeValues.Where(item => !FindValueInList(definitionAttribute, item.AttributeValue)))
                    {
                        // Records the configurator's own ID, while the added list records the ID
                        // of the definition attribute the value came from.
                        configuratorAttributesValuesModified.Add(new ConfiguratorAttributeValueUpdateInfo(attributeValueFromConfigurator, attributeOfConfigurator.Name, attributeOfConfigurator.ConfiguratorID));
                    }
                }
            }
        }

        /// <summary>
        /// Executes an update on a sepcified configurator attribute value.
        /// </summary>
        /// <param name="targetConfiguratorAttributeValueID">Configurator attribute value identifier to be updated.</param>
        /// <param name="newAttributeValue">Value containing the new attribute value.</param>
        /// <returns>Null if successful, otherwise some kind of error information object.</returns>
        private CoreErrorInfo UpdateSingleAttributeValue(Guid targetConfiguratorAttributeValueID, String newAttributeValue)
        {
            // Renames one value record and its description directly, without going through
            // _attributeValueAssignmentInfos.
            var attributeValuesRepository = this._identityService.Repository<IConfiguratorAttributeValuesRepository>();
            ConfiguratorAttributeValue attributeValue = attributeValuesRepository.LoadByPrimaryKey(targetConfiguratorAttributeValueID);
            if (attributeValue == null)
            {
                // A missing value record counts as success, so the caller goes on with the logic
                // and global attribute updates.
                return null;
            }

            // The value is saved before its description; if the save fails the description is left
            // untouched.
            attributeValue.AttributeValue = newAttributeValue;
            CoreErrorInfo errorInfo = attributeValuesRepository.Save(attributeValue);
            if (errorInfo != null)
            {
                return errorInfo;
            }

            var dictionaryRepository = this._identityService.Repository<IConfiguratorAttributeValueDictionaryRepository>();
            // Only the description in _language is changed; the ?. copes with a null load result,
            // and a missing entry is skipped without error.
            var descriptionEntry =
                dictionaryRepository.Load(targetConfiguratorAttributeValueID)?.FirstOrDefault(item => item.Language == this._language);
            if (descriptionEntry != null)
            {
                descriptionEntry.Description = attributeValue.AttributeValue;

                errorInfo = dictionaryRepository.Save(descriptionEntry);
                if (errorInfo != null)
                {
                    return errorInfo;
                }
            }

            return null;
        }

        /// <summary>
        /// Executes logic updates on a specified configuration attribute value.
        /// </summary>
        /// <param name="attributeValueUpdateInfoAssignments">Holds the update infos for the configurator attribute value to be updated.</param>
        /// <returns>Error info object in case of error, else null.</returns>
        public CoreErrorInfo ProcessAttributeValueUpdates(Dictionary<ConfiguratorAttributeValueUpdateInfo, ConfiguratorAttributeValueUpdateInfo> attributeValueUpdateInfoAssignments)
        {
            // Each key is a configurator value and its entry is the definition value that replaces
            // it, as filled from the lists of LoadAttributeValuesDifferingFromDefinition.
            foreach (var kvp in attributeValueUpdateInfoAssignments)
            {
                ConfiguratorAttributeValueUpdateInfo valueInfoFromConfigurator = kvp.Key;
                ConfiguratorAttributeValueUpdateInfo valueInfoFromAttributeDefinition = kvp.Value;

                // Pairs whose configurator side is null or has no ConfiguratorID are skipped.
                if (valueInfoFromConfigurator?.ConfiguratorID != null)
                {
                    // The shared fields are overwritten with exactly one rename and one
                    // configurator, so UpdateLogics and UpdateGlobalAttributes rewrite only that
                    // configurator's references to this value. The attribute name comes from the
                    // definition side.
                    this._attributeValueAssignmentInfos = new List<ConfiguratorAttributeValueAssignmentInfo>()
                    {
                        new ConfiguratorAttributeValueAssignmentInfo()
                        {
                            ValueFromAttributeDefinition = valueInfoFromAttributeDefinition.AttributeValue,
                            ValueFromConfigurator = valueInfoFromConfigurator.AttributeValue,
                            AttributeName = valueInfoFromAttributeDefinition.AttributeName
                        }
                    };

                    this._dependentConfiguratorIDs = new List<Guid>()
                    {
                        valueInfoFromConfigurator.ConfiguratorID.Value
                    };

                    // Emptied so that no attributes from other definitions are touched. The fields
                    // keep the last pair's contents after return; ExecuteUpdate reassigns the two
                    // lists but not _attributeValueAssignmentInfos.
                    this._dependentAttributesFromOtherDefinition = new List<KeyValuePair<string, Guid>>();

                    // Order matters: the value is renamed first and its references in conditions,
                    // rule assignments and global attributes afterwards; the first error ends the
                    // whole loop.
                    CoreErrorInfo errorInfo = this.UpdateSingleAttributeValue(valueInfoFromConfigurator.AttributeValueID, valueInfoFromAttributeDefinition.AttributeValue);
                    if (errorInfo != null)
                    {
                        return errorInfo;
                    }

                    errorInfo = this.UpdateLogics();
                    if (errorInfo != null)
                    {
                        return errorInfo;
                    }

                    errorInfo = this.UpdateGlobalAttributes();
                    if (errorInfo != null)
                    {
                        return errorInfo;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Uses one data context for all configurators, so the changed start conditions are written
        /// by a single SaveChanges at the end. Any exception is returned as a CoreErrorInfo instead
        /// of being thrown.
        /// </summary>
        private CoreErrorInfo AdjustRepetitionAreaStartConditions()
        {
            using Entity entity = new();

            try
            {
                // Iterates a copy of the ID list rather than the field itself.
                foreach (Guid id in new List<Guid>(_dependentConfiguratorIDs))
                {
                    this.ReplaceRepetitionAreaStartConditions(entity, id);
                }

                foreach (var dependentAttributeInfo in _dependentAttributesFromOtherDefinition)
                {
                    // For attributes from other definitions, only renames of that one attribute
                    // are applied, inside the configurator given by Value.
                    ReplaceRepetitionAreaStartConditions(entity, dependentAttributeInfo.Value, dependentAttributeInfo.Key);
                }

                entity.SaveChanges();
            }
            catch (Exception ex)
            {
                return new CoreErrorInfo(ex);
            }

            return null;
        }

        /// <summary>
        /// Rewrites start conditions of the form "Name.Attribute|x|v1║v2…". Example: configurator
        /// "Cfg" with Color red→crimson turns "Cfg.Color|x|red║blue" into
        /// "Cfg.Color|x|crimson║blue".
        /// </summary>
        private void ReplaceRepetitionAreaStartConditions(Entity entity, Guid configuratorID, string? attributeNameToCheck = null)
        {
            var configuratorItem = this._identityService.Repository<IConfiguratorRepository>().LoadByPrimaryKey(configuratorID);
            // Skips configurators that cannot be loaded or have no name, and does nothing when
            // there is no replacement table.
            if (string.IsNullOrEmpty(configuratorItem?.Name) || _attributeValueAssignmentInfos == null)
            {
                return;
            }

            // Preselects rows whose WHBSTART_CONDITIONS begins with the configurator name,
            // ignoring case; the exact attribute prefix is checked per assignment below.
            var repetitions = entity.STAMM_DGTEXTWDH.Where(x => x.WHBSTART_CONDITIONS.ToUpper().StartsWith(configuratorItem.Name.ToUpper()));
            foreach (var repetition in repetitions)
            {
                foreach (ConfiguratorAttributeValueAssignmentInfo valueAssignment in _attributeValueAssignmentInfos)
                {
                    // A given attributeNameToCheck limits the renames to that attribute; null
                    // applies every assignment.
                    if (attributeNameToCheck != null)
                    {
                        if (valueAssignment.AttributeName != attributeNameToCheck)
                        {
                            continue;
                        }
                    }

                    var searchString = configuratorItem.Name + "." + valueAssignment.AttributeName + "|";
                    // The "Name.Attribute|" prefix is compared without regard to case, but the
                    // values themselves are compared case-sensitively below.
                    if (repetition.WHBSTART_CONDITIONS.ToUpper().StartsWith(searchString.ToUpper()))
                    {
                        var items = repetition.WHBSTART_CONDITIONS.Split("|");
                        List<string> newItems = new List<string>();
                        // Conditions with fewer than three '|' parts are left unchanged. Otherwise
                        // only the first three parts are written back, the third one rebuilt.
                        if (items.Length > 2)
                        {
                            // The third part holds the values, separated by '║'; each item equal
                            // to ValueFromConfigurator is replaced and the others are kept in
                            // order.
                            foreach (string condition in items[2].Split("║"))
                            {
                                newItems.Add(condition.Equals(valueAssignment.ValueFromConfigurator) ? valueAssignment.ValueFromAttributeDefinition : condition);
                            }

                            // Only changes the tracked row; nothing is stored until SaveChanges
                            // runs in AdjustRepetitionAreaStartConditions.
                            repetition.WHBSTART_CONDITIONS = string.Join("|", [items[0], items[1], string.Join("║", newItems)]);
                        }
                    }
                }
            }
        }

        internal static bool FindValueInList(ConfiguratorAttribute attribute, string attributeValue)
        {
            // True when any value of the attribute has exactly this text (case-sensitive); used
            // for both set differences in LoadAttributeValuesDifferingFromDefinition.
            return attribute.ConfiguratorAttributeValues.Any(item => item.AttributeValue == attributeValue);
        }

        #endregion
    }
}
