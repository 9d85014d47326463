/*
 * Maintains a single configurator rule header. It turns the header's condition attributes and
 * condition values into rows for editing, merges edited rows and assignments sent back by a client
 * into the header's collections and saves them, and creates or deletes whole headers within a
 * configurator item. Updates run in a fixed order (condition attributes, then condition values,
 * then attribute or structure item assignments) and stop at the first save that returns an error.
 * Each merge matches client objects to stored ones by ID, updates or adds them, marks stored ones
 * missing from the client data as deleted, saves the whole collection and only then drops those
 * from memory.
 */
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.Security.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    /// <summary>
    /// Works on one rule header given at construction; every instance method checks that header for
    /// null, so a builder without a header yields empty rows, no updates and a null error result.
    /// </summary>
    internal class AttributeRuleBuilder
    {
        /// <summary>
        /// The header whose collections are read, merged and saved; it may be null.
        /// </summary>
        private readonly RuleHeader _ruleHeader;
        /// <summary>
        /// Supplies the repositories used for saving condition attributes, values, assignments and
        /// text dictionary entries.
        /// </summary>
        private readonly IIdentityService _identityService;
        /// <summary>
        /// Optional; only DeleteRuleHeader uses it, and only when it is set, to remove text
        /// dictionary entries directly from the database.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;

        public AttributeRuleBuilder(RuleHeader ruleHeader, IIdentityService identityService, LeegooContextFactory dbFactory = null)
        {
            _ruleHeader = ruleHeader;
            _identityService = identityService;
            _dbFactory = dbFactory;
        }

        /// <summary>
        /// Builds one row per condition attribute, then attaches each condition value to the row
        /// with the same ConditionNumber, keyed by the value's RuleNumber. Values with no matching
        /// row or no RuleNumber are left out.
        /// </summary>
        public IEnumerable<ConfiguratorConditionRow> BuildConditionRows()
        {
            var configuratorConditionRows = new List<ConfiguratorConditionRow>();

            if(_ruleHeader == null)
                return configuratorConditionRows;

            // Rows come out sorted by ConditionNumber, so attributes numbered 3, 1, 2 produce rows
            // in the order 1, 2, 3.
            foreach(var ruleConditionAttribute in _ruleHeader.RuleConditionAttributes.OrderBy(item => item.ConditionNumber))
            {
                var conditionRow = new ConfiguratorConditionRow();
                conditionRow.RuleConditionAttribute = ruleConditionAttribute;
                conditionRow.OperatorAndValueInfos = new Dictionary<int, RuleConditionValue>();
                configuratorConditionRows.Add(conditionRow);
            }

            foreach(var ruleConditionValue in _ruleHeader.RuleConditionValues)
            {
                // Find returns the first row with this ConditionNumber, so if two attributes share
                // a number, all matching values go to the earlier one.
                var conditionRow = configuratorConditionRows.Find(item => item.RuleConditionAttribute.ConditionNumber == ruleConditionValue.ConditionNumber);
                if(conditionRow != null)
                {
                    if(ruleConditionValue.RuleNumber.HasValue)
                        conditionRow.OperatorAndValueInfos.Add(ruleConditionValue.RuleNumber.Value, ruleConditionValue);
                }
            }

            return configuratorConditionRows;
        }

        /// <summary>
        /// Returns one empty assignment info per attribute result field, eight in all, in a fixed
        /// order, with no data taken from the header.
        /// </summary>
        public List<ConfiguratorAttributeAssignmentInfo> BuildAttributeAssignmentInfos()
        {
            return new List<ConfiguratorAttributeAssignmentInfo>
            {
                new ConfiguratorAttributeAssignmentInfo {ResultFieldType = ConfiguratorAttributeRulesResultFields.Value},
                new ConfiguratorAttributeAssignmentInfo {ResultFieldType = ConfiguratorAttributeRulesResultFields.PresetValue},
                new ConfiguratorAttributeAssignmentInfo {ResultFieldType = ConfiguratorAttributeRulesResultFields.ReadOnly},
                new ConfiguratorAttributeAssignmentInfo {ResultFieldType = ConfiguratorAttributeRulesResultFields.Styles},
                new ConfiguratorAttributeAssignmentInfo {ResultFieldType = ConfiguratorAttributeRulesResultFields.IsCommited},
                new ConfiguratorAttributeAssignmentInfo {ResultFieldType = ConfiguratorAttributeRulesResultFields.Visible},
                new ConfiguratorAttributeAssignmentInfo {ResultFieldType = ConfiguratorAttributeRulesResultFields.ValueFuture},
                new ConfiguratorAttributeAssignmentInfo {ResultFieldType = ConfiguratorAttributeRulesResultFields.PresetValueFuture}
            };
        }

        /// <summary>
        /// Returns one empty assignment info per structure item result field, six in all, in a
        /// fixed order; the header is not read.
        /// </summary>
        public List<ConfiguratorStructureItemAssignmentInfo> BuildStructureItemAssignmentInfos()
        {
            return new List<ConfiguratorStructureItemAssignmentInfo>
            {
                new ConfiguratorStructureItemAssignmentInfo {ResultFieldType = ConfiguratorStructureItemRulesResultFields.Quantity},
                new ConfiguratorStructureItemAssignmentInfo {ResultFieldType = ConfiguratorStructureItemRulesResultFields.Selection},
                new ConfiguratorStructureItemAssignmentInfo {ResultFieldType = ConfiguratorStructureItemRulesResultFields.IsCommited},
                new ConfiguratorStructureItemAssignmentInfo {ResultFieldType = ConfiguratorStructureItemRulesResultFields.Styles},
                new ConfiguratorStructureItemAssignmentInfo {ResultFieldType = ConfiguratorStructureItemRulesResultFields.Dependencies},
                new ConfiguratorStructureItemAssignmentInfo {ResultFieldType = ConfiguratorStructureItemRulesResultFields.QuantityFuture}
            };
        }

        #region Update

        /// <summary>
        /// Fetches a fresh GUID from the core utilities repository; every new condition, value,
        /// assignment and header ID in this class comes from here.
        /// </summary>
        internal static Guid GetNewGuid()
        {
            return DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
        }

        /// <summary>
        /// Runs the three merge steps in order and returns the first error. Assignments are merged
        /// only after conditions and values saved cleanly. Attribute headers take the attribute
        /// assignments; every other case, including a null header, goes to the structure item
        /// branch, and only when the client sent structure item assignments.
        /// </summary>
        public CoreErrorInfo UpdateRuleHeaderWithRuleHeaderInfo(ConfiguratorRuleHeaderInfo ruleHeaderInfo)
        {
            var coreErrorInfo =  UpdateConditionAttributesWithRuleHeaderInfo(ruleHeaderInfo);

            if (coreErrorInfo == null)
                coreErrorInfo = UpdateConditionValuesWithRuleHeaderInfo(ruleHeaderInfo);

            if(coreErrorInfo == null)
            {
                if(_ruleHeader?.RuleHeaderLogicType == RuleHeaderLogicType.Attribute)
                    coreErrorInfo = UpdateAttributeAssignmentsWithRuleHeaderInfo(ruleHeaderInfo);
                else if(ruleHeaderInfo.StructureItemRuleAssignments != null)
                    coreErrorInfo = UpdateStructureItemAssignmentsWithRuleHeaderInfo(ruleHeaderInfo);
            }

            return coreErrorInfo;
        }

        /// <summary>
        /// Merges the client's condition attributes into the header by LogicConditionAttributeID. A
        /// match gets the client's name and condition number. A client attribute with no match is
        /// added only if it has a name.
        /// </summary>
        private CoreErrorInfo  UpdateConditionAttributesWithRuleHeaderInfo(ConfiguratorRuleHeaderInfo ruleHeaderInfo)
        {
            // Keeps the client objects themselves, so IDs assigned to newly added ones below are
            // also seen by the deletion checks that use this list.
            var clientRuleConditionAttributes = ruleHeaderInfo.ConfiguratorConditionRows.Select(item => item.RuleConditionAttribute).ToList();

            foreach(var clientRuleConditionAttribute in clientRuleConditionAttributes)
            {
                var ruleConditionAttribute = _ruleHeader?.RuleConditionAttributes.FirstOrDefault(item => item.LogicConditionAttributeID == clientRuleConditionAttribute.LogicConditionAttributeID);

                if(ruleConditionAttribute != null)
                {
                    ruleConditionAttribute.AttributeName = clientRuleConditionAttribute.AttributeName;
                    ruleConditionAttribute.ConditionNumber = clientRuleConditionAttribute.ConditionNumber;
                }
                else if(!string.IsNullOrEmpty(clientRuleConditionAttribute.AttributeName))
                {
                    // Only new objects that arrive without an ID get one; an added attribute that
                    // already carries an ID keeps it.
                    if(clientRuleConditionAttribute.State() == ObjectState.Added && clientRuleConditionAttribute.LogicConditionAttributeID == Guid.Empty)
                        clientRuleConditionAttribute.LogicConditionAttributeID = GetNewGuid();

                    // New attributes are tied to this header through its LogicID before they join
                    // its collection.
                    clientRuleConditionAttribute.LogicID = _ruleHeader?.LogicID;
                    _ruleHeader?.RuleConditionAttributes.Add(clientRuleConditionAttribute);
                }
            }

            if(_ruleHeader != null)
            {
                // Iterates over a copy. Any stored attribute whose ID the client did not send is
                // marked deleted but stays in the list until the save has succeeded.
                foreach(var ruleConditionAttribute in _ruleHeader.RuleConditionAttributes.ToList())
                {
                    if (clientRuleConditionAttributes.All(item => item.LogicConditionAttributeID != ruleConditionAttribute.LogicConditionAttributeID))
                        ruleConditionAttribute.MarkAsDeleted();
                }

                // Saves the whole collection, marked entries included, in one call.
                var coreErrorInfo = _identityService.Repository<IRuleConditionAttributesRepository>().Save(_ruleHeader.RuleConditionAttributes);

                if (coreErrorInfo == null)
                {
                    // 1. Augenblicklich entfernen was alles gelöscht wurde
                    for (var index = _ruleHeader.RuleConditionAttributes.Count - 1; index >= 0; index--)
                    {
                        var ruleConditionAttribute = _ruleHeader.RuleConditionAttributes[index];
                        if (clientRuleConditionAttributes.All(item => item.LogicConditionAttributeID != ruleConditionAttribute.LogicConditionAttributeID))
                        {
                            _ruleHeader.RuleConditionAttributes.RemoveAt(index);
                        }
                    }
                }
                return coreErrorInfo;
            }

            return null;
        }

        /// <summary>
        /// Merges condition values like the attribute step, but gathers the client values from
        /// every row's dictionary. A stored match takes over operator, value, condition number and
        /// rule number. An unmatched client value is added only when both Operator and Value are
        /// non-empty.
        /// </summary>
        private CoreErrorInfo UpdateConditionValuesWithRuleHeaderInfo(ConfiguratorRuleHeaderInfo ruleHeaderInfo)
        {
            var clientRuleConditionValues = new List<RuleConditionValue>();

            foreach (var conditionRow in ruleHeaderInfo.ConfiguratorConditionRows)
            {
                // Values from all rows go into one flat list, so matching and deletion look only
                // at LogicConditionValueID and ignore which row a value came from.
                clientRuleConditionValues.AddRange(conditionRow.OperatorAndValueInfos.Values);
            }

            foreach(var clientRuleConditionValue in clientRuleConditionValues)
            {
                var ruleConditionValue = _ruleHeader?.RuleConditionValues.FirstOrDefault(item => item.LogicConditionValueID == clientRuleConditionValue.LogicConditionValueID);

                if(ruleConditionValue != null)
                {
                    ruleConditionValue.Operator = clientRuleConditionValue.Operator;
                    ruleConditionValue.Value = clientRuleConditionValue.Value;
                    ruleConditionValue.ConditionNumber = clientRuleConditionValue.ConditionNumber;
                    ruleConditionValue.RuleNumber = clientRuleConditionValue.RuleNumber;
                }
                else if(!string.IsNullOrEmpty(clientRuleConditionValue.Operator) && !string.IsNullOrEmpty(clientRuleConditionValue.Value))
                {
                    if (clientRuleConditionValue.State() == ObjectState.Added && clientRuleConditionValue.LogicConditionValueID == Guid.Empty)
                    {
                        clientRuleConditionValue.LogicConditionValueID = GetNewGuid();
                    }

                    clientRuleConditionValue.LogicID = _ruleHeader?.LogicID;
                    _ruleHeader?.RuleConditionValues.Add(clientRuleConditionValue);
                }


            }

            if(_ruleHeader != null)
            {
                // A stored value that the client no longer sends is marked deleted here; this
                // includes values whose row was dropped in the attribute step.
                foreach(var ruleConditionValue in _ruleHeader.RuleConditionValues.ToList())
                {
                    if (clientRuleConditionValues.All(item => item.LogicConditionValueID != ruleConditionValue.LogicConditionValueID))
                        ruleConditionValue.MarkAsDeleted();
                }

                // Saves the whole value collection; entries are taken out of memory only when it
                // returns no error.
                var coreErrorInfo = _identityService.Repository<IRuleConditionValuesRepository>().Save(_ruleHeader.RuleConditionValues);

                if (coreErrorInfo == null)
                {
                    // 1. Augenblicklich entfernen was alles gelöscht wurde
                    for (var index = _ruleHeader.RuleConditionValues.Count - 1; index >= 0; index--)
                    {
                        var ruleConditionValue = _ruleHeader.RuleConditionValues[index];
                        if (clientRuleConditionValues.All(item => item.LogicConditionValueID != ruleConditionValue.LogicConditionValueID))
                        {
                            _ruleHeader.RuleConditionValues.RemoveAt(index);
                        }
                    }
                }
                return coreErrorInfo;
            }

            return null;
        }

        /// <summary>
        /// Merges attribute assignments by LogicAttributeAssignmentsID. A match gets the client's
        /// rule number and every result field copied by name. Unlike conditions, an unmatched
        /// client assignment is always added, even when it is empty.
        /// </summary>
        private CoreErrorInfo UpdateAttributeAssignmentsWithRuleHeaderInfo(ConfiguratorRuleHeaderInfo ruleHeaderInfo)
        {
            foreach(var attributeRuleAssignmentFromHeaderInfo in ruleHeaderInfo.AttributeRuleAssignments)
            {
                var attributeRuleAssignment = _ruleHeader?.AttributeRuleAssignments.FirstOrDefault(item => item.LogicAttributeAssignmentsID == attributeRuleAssignmentFromHeaderInfo.LogicAttributeAssignmentsID);

                if(attributeRuleAssignment != null)
                {
                    attributeRuleAssignment.RuleNumber = attributeRuleAssignmentFromHeaderInfo.RuleNumber;

                    // Walks all names of the result field enum, so a field added to that enum is
                    // copied through the string indexer without changing this loop.
                    foreach(var resultField in Enum.GetNames(typeof(ConfiguratorAttributeRulesResultFields)))
                    {
                        attributeRuleAssignment[resultField] = attributeRuleAssignmentFromHeaderInfo[resultField];
                    }
                }
                else
                {
                    // The object is added before it may get a new ID; because it is the same
                    // reference, the deletion check below sees the assigned ID.
                    _ruleHeader?.AttributeRuleAssignments.Add(attributeRuleAssignmentFromHeaderInfo);
                    if(attributeRuleAssignmentFromHeaderInfo.State() == ObjectState.Added && attributeRuleAssignmentFromHeaderInfo.LogicAttributeAssignmentsID == Guid.Empty)
                    {
                        attributeRuleAssignmentFromHeaderInfo.LogicAttributeAssignmentsID = GetNewGuid();
                    }
                }
            }

            if(_ruleHeader != null)
            {
                foreach(var attributeRuleAssignment in _ruleHeader.AttributeRuleAssignments.ToList())
                {
                    if (ruleHeaderInfo.AttributeRuleAssignments.All(item => item.LogicAttributeAssignmentsID !=
                        attributeRuleAssignment.LogicAttributeAssignmentsID))
                    {
                        // Before the assignment itself is saved, the text dictionary entries of a
                        // removed assignment whose Value is empty are found by matching
                        // RuleNumber, marked deleted and saved on their own.
                        attributeRuleAssignment.MarkAsDeleted();

                        // Dictionary muss noch behandelt werden!
                        if (String.IsNullOrEmpty(attributeRuleAssignment.Value))
                        {
                            var removeEntries = attributeRuleAssignment.TextAttributeDictionary?.Where(item => item.RuleNumber == attributeRuleAssignment.RuleNumber).ToList();
                            if (removeEntries != null && removeEntries.Any())
                            {
                                foreach (var removeEntry in removeEntries)
                                    removeEntry.MarkAsDeleted();

                                _identityService.Repository<IConfiguratorTextAttributeDictionaryRepository>().Save(removeEntries);
                            }
                        }
                    }
                }

                // Only the result of this save is returned. The dictionary saves above are made
                // before it and separately from it.
                var coreErrorInfo = _identityService.Repository<IAttributeRuleAssignmentsRepository>().Save(_ruleHeader.AttributeRuleAssignments);

                if (coreErrorInfo == null)
                {
                    // 1. Augenblicklich entfernen was alles gelöscht wurde
                    for (var index = _ruleHeader.AttributeRuleAssignments.Count - 1; index >= 0; index--)
                    {
                        var attributeRuleAssignment = _ruleHeader.AttributeRuleAssignments[index];
                        if (ruleHeaderInfo.AttributeRuleAssignments.All(item => item.LogicAttributeAssignmentsID !=
                            attributeRuleAssignment.LogicAttributeAssignmentsID))
                        {
                            _ruleHeader.AttributeRuleAssignments.RemoveAt(index);
                        }
                    }
                }

                return coreErrorInfo;
            }

            return null;
        }

        /// <summary>
        /// Same merge as for attribute assignments, applied to structure item assignments keyed by
        /// LogicStructureAssignmentsID and copying the structure item result fields by name.
        /// </summary>
        private CoreErrorInfo UpdateStructureItemAssignmentsWithRuleHeaderInfo(ConfiguratorRuleHeaderInfo ruleHeaderInfo)
        {
            foreach (var structureItemRuleAssignmentFromHeaderInfo in ruleHeaderInfo.StructureItemRuleAssignments)
            {
                var structureItemRuleAssignment = _ruleHeader?.StructureItemRuleAssignments.FirstOrDefault(item => item.LogicStructureAssignmentsID == structureItemRuleAssignmentFromHeaderInfo.LogicStructureAssignmentsID);

                if (structureItemRuleAssignment != null)
                {
                    structureItemRuleAssignment.RuleNumber = structureItemRuleAssignmentFromHeaderInfo.RuleNumber;

                    // The copied fields come from ConfiguratorStructureItemRulesResultFields, so
                    // the enum sets which properties are taken from the client.
                    foreach (var resultField in Enum.GetNames(typeof(ConfiguratorStructureItemRulesResultFields)))
                    {
                        structureItemRuleAssignment[resultField] = structureItemRuleAssignmentFromHeaderInfo[resultField];
                    }
                }
                else
                {
                    _ruleHeader?.StructureItemRuleAssignments.Add(structureItemRuleAssignmentFromHeaderInfo);
                    if (structureItemRuleAssignmentFromHeaderInfo.State() == ObjectState.Added && structureItemRuleAssignmentFromHeaderInfo.LogicStructureAssignmentsID == Guid.Empty)
                    {
                        structureItemRuleAssignmentFromHeaderInfo.LogicStructureAssignmentsID = GetNewGuid();
                    }
                }
            }

            if (_ruleHeader != null)
            {
                // Stored structure assignments that are missing from the client list are marked
                // deleted. No dictionary cleanup happens here, unlike the attribute branch.
                foreach (var structureItemRuleAssignment in _ruleHeader.StructureItemRuleAssignments.ToList())
                {
                    if (ruleHeaderInfo.StructureItemRuleAssignments.All(item => item.LogicStructureAssignmentsID !=
                        structureItemRuleAssignment.LogicStructureAssignmentsID))
                        structureItemRuleAssignment.MarkAsDeleted();
                }

                // On a successful save, the marked assignments are removed from memory by the
                // backward loop below.
                var coreErrorInfo = _identityService.Repository<IStructureItemRuleAssignmentsRepository>().Save(_ruleHeader.StructureItemRuleAssignments);

                if (coreErrorInfo == null)
                {
                    // 1. Augenblicklich entfernen was alles gelöscht wurde
                    for (var index = _ruleHeader.StructureItemRuleAssignments.Count - 1; index >= 0; index--)
                    {
                        var structureItemRuleAssignment = _ruleHeader.StructureItemRuleAssignments[index];
                        if (ruleHeaderInfo.StructureItemRuleAssignments.All(item => item.LogicStructureAssignmentsID !=
                            structureItemRuleAssignment.LogicStructureAssignmentsID))
                        {
                            _ruleHeader.StructureItemRuleAssignments.RemoveAt(index);
                        }
                    }
                }

                return coreErrorInfo;
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Creates a released, non-multiple header for an attribute or a master structure item,
        /// seeded with one condition attribute, one condition value and one assignment, all with
        /// condition and rule number 1. It appends the header to the configurator item and closes
        /// the ValidFrom/ValidTo range of the previous last sibling.
        /// </summary>
        public static RuleHeader GetNewRuleHeader(Guid referenceID, bool isAttributeRule, ConfiguratorItem configuratorItem,
            string versionValidFrom)
        {
            var ruleHeader = new RuleHeader
            {
                LogicID = GetNewGuid(),
                ConfiguratorID = configuratorItem.ConfiguratorID,
                ValidFrom = versionValidFrom,
                ValidTo = "99.99",
                IsMultipleRule = false,
                RuleHeaderLogicType = isAttributeRule ? RuleHeaderLogicType.Attribute : RuleHeaderLogicType.Structure,
                ConfiguratorReleaseStatus = ConfiguratorReleaseStatus.Released,
                RuleConditionAttributes = new RuleConditionAttributes(),
                RuleConditionValues = new RuleConditionValues()
            };

            // The seed condition attribute has no name yet.
            ruleHeader.RuleConditionAttributes.Add(new RuleConditionAttribute
            {
                ConditionNumber = 1,
                LogicID = ruleHeader.LogicID,
                LogicConditionAttributeID = GetNewGuid()
            });

            // The seed value links condition 1 to rule 1, so BuildConditionRows puts it in row 1
            // under key 1.
            ruleHeader.RuleConditionValues.Add(new RuleConditionValue
            {
                ConditionNumber = 1,
                RuleNumber = 1,
                LogicID = ruleHeader.LogicID,
                LogicConditionValueID = GetNewGuid()
            });

            List<RuleHeader> ruleHeaders;

            if(isAttributeRule)
            {
                ruleHeader.ConfiguratorAttributeID = referenceID;
                ruleHeader.AttributeRuleAssignments = new AttributeRuleAssignments();
                ruleHeader.AttributeRuleAssignments.Add(new AttributeRuleAssignment
                {
                    RuleNumber = 1,
                    LogicID = ruleHeader.LogicID,
                    LogicAttributeAssignmentsID = GetNewGuid(),
                    
                });

                // Siblings are the headers for the same attribute. They are collected before the
                // new header is added at the end, so it is not counted among them.
                ruleHeaders = new List<RuleHeader>(configuratorItem.RuleHeaders.Where(header => header.ConfiguratorAttributeID == referenceID));
            }
            else
            {
                ruleHeader.MasterStructureItemID = referenceID;
                ruleHeader.StructureItemRuleAssignments = new StructureItemRuleAssignments();
                // A new structure rule starts with Quantity "1" and Selection "true" as text
                // values.
                ruleHeader.StructureItemRuleAssignments.Add(new StructureItemRuleAssignment
                {
                    RuleNumber = 1,
                    LogicID = ruleHeader.LogicID,
                    LogicStructureAssignmentsID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                    Quantity = "1",
                    Selection = "true"
                });

                // Siblings here are the headers that share the same master structure item.
                ruleHeaders = new List<RuleHeader>(configuratorItem.RuleHeaders.Where(header => header.MasterStructureItemID == referenceID));
            }

            // Max over the nullable sequential numbers gives null when there are no siblings, so
            // the first header for a reference gets 0.
            var lastSequentialNumber = ruleHeaders.Max(item => item.SequentialNumber);
            if(lastSequentialNumber != null)
            {
                // The new header gets the next number after the highest; with siblings 0 and 1 it
                // gets 2.
                ruleHeader.SequentialNumber = lastSequentialNumber + 1;

                var lastRuleHeader =
                    ruleHeaders.FirstOrDefault(item => item.SequentialNumber == lastSequentialNumber);

                // The value converted is the new header's own ValidFrom. The sibling holding the
                // highest number then ends just before it.
                var previousVersionValidFrom = ruleHeader.ValidFrom.ConvertTextToNumberUSFormat();

                if (lastRuleHeader != null && previousVersionValidFrom != null)
                {
                    var newValidTo = previousVersionValidFrom.Value - 0.01;

                    // For example, a converted ValidFrom of 3.5 gives 3.49, written as "03.49" in
                    // US format. If the text does not convert, the sibling's ValidTo stays as it
                    // was.
                    lastRuleHeader.ValidTo = newValidTo.ToString("00.00", AttributeValueConverter.CultureInfoUS);
                }
            }
            else
            {
                ruleHeader.SequentialNumber = 0;
            }

            configuratorItem.RuleHeaders.Add(ruleHeader);

            return ruleHeader;
        }

        /// <summary>
        /// Marks this header deleted, reopens the range of the new last sibling if needed, removes
        /// the related text dictionary entries when a context factory is available, then saves all
        /// headers of the configurator item. The header leaves the item's list only after that save
        /// succeeds.
        /// </summary>
        public CoreErrorInfo DeleteRuleHeader(IIdentityService identityService, ConfiguratorItem configuratorItem)
        {
            if(_ruleHeader == null)
                return null;

            // Read before deletion so it can be compared with the remaining siblings.
            var victimSequentialNumber = _ruleHeader.SequentialNumber;
            _ruleHeader.MarkAsDeleted();

            List<RuleHeader> ruleHeaders;

            if(_ruleHeader.RuleHeaderLogicType == RuleHeaderLogicType.Attribute)
            {
                // Sibling filters leave out deleted headers, including this one, which was just
                // marked.
                ruleHeaders = new List<RuleHeader>(configuratorItem.RuleHeaders.Where(header => header.ConfiguratorAttributeID == _ruleHeader.ConfiguratorAttributeID && header.State() != ObjectState.Deleted));
            }
            else
            {
                ruleHeaders = new List<RuleHeader>(configuratorItem.RuleHeaders.Where(header => header.MasterStructureItemID == _ruleHeader.MasterStructureItemID && header.State() != ObjectState.Deleted));
            }

            // Null when no sibling remains, in which case no range is reopened.
            var maxRuleNumber = ruleHeaders.Max(item => item.SequentialNumber);

            // Only when the deleted header had the highest number does the next highest get
            // "99.99" as ValidTo. For example, deleting 2 out of 0, 1, 2 reopens 1, while deleting
            // 1 changes nothing.
            if (victimSequentialNumber != null && maxRuleNumber != null && victimSequentialNumber > maxRuleNumber)
            {
                var maxRuleHeader =
                   ruleHeaders.LastOrDefault(item => item.SequentialNumber == maxRuleNumber);
                
                if(maxRuleHeader != null)
                    maxRuleHeader.ValidTo = "99.99";
            }

            var dbFactory = _dbFactory;
            if (dbFactory != null)
            {
                // The dictionary cleanup uses its own context. Its entries are selected through
                // their link to the assignment table whose key equals this header's LogicID.
                using (var db = dbFactory.Create())
                {
                    try
                    {
                        var entries = db.FO_TEXTMERKMALDICTIONARY.Where(item => item.FO_MERKMALLOGAT.FO_MERKMALLOGKP.FO_MERKMALLOGKP_ID == _ruleHeader.LogicID).ToList();
                        db.FO_TEXTMERKMALDICTIONARY.RemoveRange(entries);
                        db.SaveChanges();
                    }
                    catch (Exception e)
                    {
                        // An exception here returns an error before the headers are saved, so the
                        // deleted header stays in the item's list, still marked.
                        return new CoreErrorInfo(e);
                    }
                }
            }

            // Saves the item's entire header collection through the identity service passed in,
            // not the one held by the field; this also covers the ValidTo change made above.
            var coreErrorInfo = identityService.Repository<IRuleHeadersRepository>().Save(configuratorItem.RuleHeaders);
            if (coreErrorInfo == null)
            {
                // Removing the header from memory only after a successful save keeps the list in
                // step with what was stored.
                configuratorItem.RuleHeaders.Remove(_ruleHeader);
            }

            return coreErrorInfo;
        }
    }
}
