using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    ///<summary>
    /// This class supports to copy rules, is usable for sequential handling of rules and assignments
    ///</summary>
    public class RuleCopyHelper
    {
        ///<summary>
        /// Buildes the instance
        ///</summary>
        public RuleCopyHelper(int countRuleHeadersToCopy, ConfiguratorVersionItem targetConfiguratorVersionItem, IIdentityService identityService)
        {
            // One identifier is fetched per header up front, so countRuleHeadersToCopy must be at
            // least the number of AdjustRuleHeader calls made on this instance; a further call
            // indexes past the end of this list.
            _guidsForRuleHeaders = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(countRuleHeadersToCopy);
            _indexGuidForRuleHeaders = 0;
            _targetConfiguratorVersionItem = targetConfiguratorVersionItem;
            _identityService = identityService;

            _targetRuleHeaders = new List<RuleHeader>();
            _targetRuleConditionAttributes = new List<RuleConditionAttribute>();
            _targetRuleConditionValues = new List<RuleConditionValue>();
            _targetAttributeRuleAssignments = new List<AttributeRuleAssignment>();
            _targetStructureItemRuleAssignments = new List<StructureItemRuleAssignment>();
        }

        /// <summary>
        /// Submits data to the headers (version, guid), handling of dropped ConfiguratorAttribute and ConstructionKitItem are submitted from outside
        /// </summary>
        private void AdjustRuleHeaderData(RuleHeader ruleHeader, Guid newLogicID, ConfiguratorAttribute targetConfiguratorAttribute, ConstructionKitItem targetConstructionKitItem)
        {
            // Field changes happen between BeginUpdate and EndUpdate, and MarkAsAdded comes last
            // so the repository inserts the object as new instead of updating the source row.
            ruleHeader.BeginUpdate();
            ruleHeader.LogicID = newLogicID;
            ruleHeader.ConfiguratorID = _targetConfiguratorVersionItem.ConfiguratorID;
            ruleHeader.ValidFrom = _targetConfiguratorVersionItem.Version;
            // The copy stays valid from the target version with an open upper bound; "99.99" is
            // stored as a version string like ValidFrom.
            ruleHeader.ValidTo = "99.99";
            // The sequential number is reset to zero for every copy rather than carried over from
            // the source rule.
            ruleHeader.SequentialNumber = 0;
            // A null target item or attribute clears the link on the copy, so a rule whose source
            // item or attribute has no counterpart in the target is detached rather than pointing
            // into the source configurator.
            ruleHeader.MasterStructureItemID = targetConstructionKitItem?.MasterStructureItemID;
            ruleHeader.ConfiguratorAttributeID = targetConfiguratorAttribute?.ConfiguratorAttributeID;
            // The login user is used as creator on every copied row, so the copies are attributed
            // to whoever runs the copy and not to the author of the source rule.
            ruleHeader.Creator = _identityService.LoginUserID; //{Guid new should not be used directly, it may be differ in database operation
            // The creation time is taken as UTC separately for each object, so rows copied in one
            // run can differ slightly in time.
            ruleHeader.CreateDate = DateTime.UtcNow;
            ruleHeader.EndUpdate();
            // The same object is reused, so the source instance passed in is changed in place and
            // no longer describes the source rule afterwards.
            ruleHeader.MarkAsAdded();
        }

        /// <summary>
        /// Submits data to conditions (version, guid, foreign key to header)
        /// </summary>
        private void AdjustRuleConditionAttributeData(RuleConditionAttribute ruleConditionAttribute, Guid newLogicID, Guid newLogicConditionAttributeID)
        {
            ruleConditionAttribute.BeginUpdate();
            ruleConditionAttribute.LogicID = newLogicID;
            ruleConditionAttribute.LogicConditionAttributeID = newLogicConditionAttributeID;
            ruleConditionAttribute.Creator = _identityService.LoginUserID; //{Guid new should not be used directly, it may be differ in database operation
            ruleConditionAttribute.CreateDate = DateTime.UtcNow;
            ruleConditionAttribute.EndUpdate();
            ruleConditionAttribute.MarkAsAdded();
        }

        /// <summary>
        /// Submits data to conditions (version, guid, foreign key to header)
        /// </summary>
        private void AdjustRuleConditionValueData(RuleConditionValue ruleConditionValue, Guid newLogicID, Guid newLogicConditionValueID)
        {
            ruleConditionValue.BeginUpdate();
            ruleConditionValue.LogicID = newLogicID;
            ruleConditionValue.LogicConditionValueID = newLogicConditionValueID;
            ruleConditionValue.Creator = _identityService.LoginUserID; //{Guid new should not be used directly, it may be differ in database operation
            ruleConditionValue.CreateDate = DateTime.UtcNow;
            ruleConditionValue.EndUpdate();
            ruleConditionValue.MarkAsAdded();
        }

        /// <summary>
        /// Submits data to attribute rule assignment (version, guid, foreign key to header)
        /// </summary>
        private void AdjustAttributeRuleAssignmentData(AttributeRuleAssignment attributeRuleAssignment, Guid newLogicID, Guid newAttributeRuleAssignmentID)
        {
            attributeRuleAssignment.BeginUpdate();
            attributeRuleAssignment.LogicID = newLogicID;
            attributeRuleAssignment.LogicAttributeAssignmentsID = newAttributeRuleAssignmentID;
            attributeRuleAssignment.Creator = _identityService.LoginUserID; //{Guid new should not be used directly, it may be differ in database operation
            attributeRuleAssignment.CreateDate = DateTime.UtcNow;
            attributeRuleAssignment.EndUpdate();
            attributeRuleAssignment.MarkAsAdded();
        }

        /// <summary>
        /// Submits data to subcluster or structure rule assignment (version, guid, foreign key to header)
        /// </summary>
        private void AdjustStructureItemRuleAssignmentData(StructureItemRuleAssignment structureItemRuleAssignment, Guid newLogicID, Guid newStructureItemRuleAssignmentID)  //Is basicly the same as AdjustAttributeRuleAssignmentData. However in case of error or changes it is useful to have separate methods
        {
            structureItemRuleAssignment.BeginUpdate();
            structureItemRuleAssignment.LogicID = newLogicID;
            structureItemRuleAssignment.LogicStructureAssignmentsID = newStructureItemRuleAssignmentID;
            structureItemRuleAssignment.Creator = _identityService.LoginUserID; //{Guid new should not be used directly, it may be differ in database operation
            structureItemRuleAssignment.CreateDate = DateTime.UtcNow;
            structureItemRuleAssignment.EndUpdate();
            structureItemRuleAssignment.MarkAsAdded();

        }

        /// <summary>
        /// Adjust Rulear Structure to new environment, should be performced before persisting the objects
        /// </summary>
        public void AdjustRuleHeader(RuleHeader ruleHeader, ConfiguratorAttribute targetConfiguratorAttribute, ConstructionKitItem targetConstructionKitItem)
        {
            // Each call consumes the next pre-fetched identifier, so headers receive them in call
            // order; the same identifier is then written as LogicID on every child below, which is
            // what ties the children to this header.
            Guid newLogicID = _guidsForRuleHeaders[_indexGuidForRuleHeaders];
            AdjustRuleHeaderData(ruleHeader, newLogicID, targetConfiguratorAttribute, targetConstructionKitItem);
            _indexGuidForRuleHeaders++;
            _targetRuleHeaders.Add(ruleHeader);

            //Adjust Rule Conditions
            if ((ruleHeader.RuleConditionAttributes != null) && (ruleHeader.RuleConditionAttributes.Any()))
            {
                // Identifiers for the children are fetched per header in one batch sized by the
                // collection count, so the index stays within range as long as the collection is
                // not changed while it is iterated.
                IList<Guid> guidsForConditionAttributes = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(ruleHeader.RuleConditionAttributes.Count);
                int indexGuidForRuleConditionAttributes = 0;
                foreach (RuleConditionAttribute ruleConditionAttribute in ruleHeader.RuleConditionAttributes)
                {
                    // The child receives the header's new LogicID as its foreign key together with
                    // its own new identifier.
                    AdjustRuleConditionAttributeData(ruleConditionAttribute, newLogicID, guidsForConditionAttributes[indexGuidForRuleConditionAttributes]);
                    indexGuidForRuleConditionAttributes++;
                    _targetRuleConditionAttributes.Add(ruleConditionAttribute);
                }
            }

            //Adjust Rule Conditions
            if ((ruleHeader.RuleConditionValues != null) && (ruleHeader.RuleConditionValues.Any()))
            {
                IList<Guid> guidsForConditionValue = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(ruleHeader.RuleConditionValues.Count);
                int indexGuidRuleConditionValue = 0;
                foreach (RuleConditionValue ruleConditionValue in ruleHeader.RuleConditionValues)
                {
                    AdjustRuleConditionValueData(ruleConditionValue, newLogicID, guidsForConditionValue[indexGuidRuleConditionValue]);
                    indexGuidRuleConditionValue++;
                    _targetRuleConditionValues.Add(ruleConditionValue);
                }
            }

            //Adjust attribute rule assignments
            if (ruleHeader.AttributeRuleAssignments?.Any() == true)
            {
                IList<Guid> guidsForAttributeRuleAssignment = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(ruleHeader.AttributeRuleAssignments.Count);
                int indexGuidAttributeRuleAssignment = 0;
                foreach (AttributeRuleAssignment attributeRuleAssignment in ruleHeader.AttributeRuleAssignments)
                {
                    AdjustAttributeRuleAssignmentData(attributeRuleAssignment, newLogicID, guidsForAttributeRuleAssignment[indexGuidAttributeRuleAssignment]);
                    indexGuidAttributeRuleAssignment++;
                    _targetAttributeRuleAssignments.Add(attributeRuleAssignment);
                }
            }

            //Adjust subcluster / structure rule assignments
            if ((ruleHeader.StructureItemRuleAssignments != null) && (ruleHeader.StructureItemRuleAssignments.Any()))
            {
                IList<Guid> guidsForStructureItemRuleAssignments = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuids(ruleHeader.StructureItemRuleAssignments.Count);
                int indexGuidStructureItemRuleAssignment = 0;
                foreach (StructureItemRuleAssignment structureItemRuleAssignment in ruleHeader.StructureItemRuleAssignments)
                {
                    AdjustStructureItemRuleAssignmentData(structureItemRuleAssignment, newLogicID, guidsForStructureItemRuleAssignments[indexGuidStructureItemRuleAssignment]);
                    indexGuidStructureItemRuleAssignment++;
                    _targetStructureItemRuleAssignments.Add(structureItemRuleAssignment);
                }
            }
        }

        /// <summary>
        /// Saves target rule headers as collection, however this method is designed to be kind of tolerant on flag ignorance.
        /// Please note that when called in for example foreach loop and BeginUpdate and EndUpdate or SaveEntities are used, these settings are submitted to all following collections as well!
        /// </summary>
        public CoreErrorInfo SaveAdjustedRuleHeaders()
        {
            // Headers are saved first because conditions and assignments refer to them through
            // LogicID; the later saves run only while no error has been returned.
            CoreErrorInfo coreErrorInfo = _identityService.Repository<IRuleHeadersRepository>().Save(_targetRuleHeaders);

            // Each further save runs only when the previous one returned null, which keeps the
            // order headers, condition attributes, condition values, attribute assignments,
            // structure assignments.
            if (coreErrorInfo == null)
                coreErrorInfo = _identityService.Repository<IRuleConditionAttributesRepository>().Save(_targetRuleConditionAttributes);

            if (coreErrorInfo == null)
                coreErrorInfo = _identityService.Repository<IRuleConditionValuesRepository>().Save(_targetRuleConditionValues);

            if (coreErrorInfo == null)
                coreErrorInfo = _identityService.Repository<IAttributeRuleAssignmentsRepository>().Save(_targetAttributeRuleAssignments);

            if (coreErrorInfo == null)
                coreErrorInfo = _identityService.Repository<IStructureItemRuleAssignmentsRepository>().Save(_targetStructureItemRuleAssignments);

            // A null result means every collection was saved. Otherwise this is the first error,
            // and the collections after it were not attempted, while those before it remain saved,
            // since this method rolls nothing back.
            return coreErrorInfo;
        }

        #region Private Fields

        /// <summary>
        /// Ids for the rules, instance globa list
        /// </summary>
        private readonly IList<Guid> _guidsForRuleHeaders;

        /// <summary>
        /// Pointing on ids
        /// </summary>
        private int _indexGuidForRuleHeaders;

        /// <summary>
        /// Use to adjust headers version in saving
        /// </summary>
        private readonly ConfiguratorVersionItem _targetConfiguratorVersionItem;

        /// <summary>
        /// Saves the whole header collection
        /// </summary>
        private readonly List<RuleHeader> _targetRuleHeaders;

        /// <summary>
        /// Saves the whole conditionAttribute collection
        /// </summary>
        private readonly List<RuleConditionAttribute> _targetRuleConditionAttributes;

        /// <summary>
        /// Saves the whole conditionValues collection
        /// </summary>
        private readonly List<RuleConditionValue> _targetRuleConditionValues;

        /// <summary>
        /// Saves the whole ruleAssignments collection
        /// </summary>
        private List<AttributeRuleAssignment> _targetAttributeRuleAssignments;

        /// <summary>
        /// Saves the whole structureItemRuleAssignments collection
        /// </summary>
        private readonly List<StructureItemRuleAssignment> _targetStructureItemRuleAssignments;

        /// <summary>
        /// Instance
        /// </summary>
        private readonly IIdentityService _identityService;
        #endregion

    }
}
