/*
 * Decides whether the client may edit configuration items or run commands on rule headers, rule
 * condition rows, rule columns, configurator definitions and versions, attributes and attribute
 * values. Each public method chains private guard checks with short-circuit &&, so the first
 * failing guard writes its error code into the out parameter and the later guards never run. On
 * success, errorMessage holds whatever the last guard wrote, either an empty string or null. The
 * overloads for creating attribute and structure-item rule headers also read version strings as
 * US-format numbers. They then require a gap of at least 0.01 above the version of the header with
 * the highest sequential number.
 */
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Business.Contracts.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client;

#region Validator Methods
public partial class ClientValidator : IClientValidator
{
    #region Macro Methods

    /// <summary>
    /// Runs a fixed ladder of checks and stops at the first failure: permission, proposal state,
    /// concurrent-engineering checkout, configuration presence, item selection,
    /// source-configuration flag. When ignoreProposalTechnicallyReleased is true, a technically
    /// released proposal still passes; the other proposal checks stay in force.
    /// </summary>
    private bool IsConfigurationItemEditable(Proposal proposal, ConfigurationItem configurationItem, bool runningInTravelMode, out string errorMessage, bool ignoreProposalTechnicallyReleased = false)
    {
        // The permission check runs first, so a user without Configuration.Manage always gets this
        // code, whatever state the proposal is in.
        if (!LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Configuration.Manage))
        {
            errorMessage = "NotAllowedToEditConfigurationItem";
            return false;
        }
        // Short-circuit && leaves errorMessage set by the first proposal check that fails. When
        // the ignore flag is true, the technical-release check is skipped entirely.
        if (!(IsProposalEditable(proposal, runningInTravelMode, out errorMessage) && CheckTravelModeDependencies(proposal, runningInTravelMode, out errorMessage) && (ignoreProposalTechnicallyReleased || IsProposalNotTechnicallyReleased(proposal, out errorMessage)) && IsProposalNotMarkedForArchiving(proposal, out errorMessage)))
        {
            return false;
        }
        if (!IsConfigurationItemEditableByConcurrentEngineering(configurationItem, out errorMessage))
        {
            return false;
        }


        // A proposal whose Configuration was never loaded has nothing to edit, so every item edit
        // is rejected at this point.
        if (proposal.Configuration == null)
        {
            errorMessage = "ConfigurationNotInitialized";
            return false;
        }
        if (!IsConfigurationItemSelected(configurationItem, out errorMessage) || !IsConfigurationItemEditableByConcurrentEngineering(configurationItem, out errorMessage))
        {
            return false;
        }
        // The null-conditional makes a null item pass this step; only an item explicitly flagged
        // as a source configuration is rejected here.
        if (configurationItem?.IsSourceConfiguration == true)
        {
            errorMessage = "NotAllowedToEditSourceConfiguration";
            return false;
        }
        // Overwrites whatever value the last passing check left in errorMessage, so success always
        // reports an empty string.
        errorMessage = string.Empty;
        return true;
    }
    /// <summary>
    /// Fails only when the item's inherited edit state is TechnicalOk and the edit targets a
    /// protected field. A protected field is the whole item (column null), one of the four listed
    /// column types, or a column named Quantity, DifferingQuantity or QuantityTotal, compared
    /// case-insensitively. Example: a TechnicalOk item with column FieldName "quantity" fails. A
    /// TechnicalOk item with a different column type and field name passes, so that column stays
    /// editable.
    /// </summary>
    private bool IsEditStateOfConfigurationItemTechnicalOk(ConfigurationItem configurationItem, out string errorMessage, ConfigurationCalculationDataColumnBase? column = null)
    {
        if (configurationItem != null && configurationItem.EditStateInherited == EditState.TechnicalOk)
        {
            // Because of short-circuit ||, FieldName is read only when column is non-null and not
            // one of the listed types.
            if (column == null ||
                column is ConfigurationCalculationDataColumnAOSelect ||
                column is ConfigurationCalculationDataColumnConstructionType ||
                column is ConfigurationCalculationDataColumnGroupCharacteristic ||
                column is ConfigurationCalculationDataColumnConfigurationItemProperty ||
                column.FieldName.Equals("Quantity", StringComparison.InvariantCultureIgnoreCase) ||
                column.FieldName.Equals("DifferingQuantity", StringComparison.InvariantCultureIgnoreCase) ||
                column.FieldName.Equals("QuantityTotal", StringComparison.InvariantCultureIgnoreCase))
            {
                errorMessage = "EditStateOfConfigurationItemIsTechnicalOk";
                return false;
            }

        }
        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Inverted result: true means the item's ComponentID appears in sourceConfigurationIds, and
    /// callers treat true as the failure case. A null item or a null list yields false with an
    /// empty message.
    /// </summary>
    private bool IsConfigurationItemListedIsSourcesInConfigurationEditor(ConfigurationItem configurationItem, List<Guid> sourceConfigurationIds, out string errorMessage)
    {
        if (configurationItem != null && sourceConfigurationIds?.Contains(configurationItem.ComponentID) == true)
        {
            errorMessage = "ThisComponentIsListedInSourceConfiguration";
            return true;
        }
        errorMessage = string.Empty;
        return false;
    }

    /// <summary>
    /// Reads the inherited edit state, so an item counts as released when that property reports
    /// Released.
    /// </summary>
    private bool IsEditStateOfConfigurationItemReleased(ConfigurationItem? configurationItem, out string? errorMessage)
    {
        if (configurationItem != null && configurationItem.EditStateInherited == EditState.Released)
        {
            errorMessage = "EditStateOfConfigurationItemIsReleased";
            return false;
        }
        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Searches the tree with FindInDepth for any item whose own EditState (not the inherited one)
    /// is TechnicalOk or Released, and fails if one is found. A null tree passes.
    /// </summary>
    private bool HasReleasedSubConfigurationItems(TreeStructureItem<ConfigurationItem> configurationItem, out string errorMessage)
    {
        if (configurationItem?.FindInDepth(item => item.EditState is EditState.TechnicalOk or EditState.Released) != null)
        {
            errorMessage = "ConfigurationItemHasReleasedOrTechnicalReleasedSubComponents";
            return false;
        }
        errorMessage = string.Empty;
        return true;

    }

    /// <summary>
    /// A null Element makes the flag null, which passes. Unlike most guards, success here sets
    /// errorMessage to null rather than an empty string.
    /// </summary>
    private bool IsElementDescriptionNotFixed(ConfigurationItem? configurationItem, out string? errorMessage)
    {
        if (configurationItem != null)
        {
            bool? flagDescriptionFixed = configurationItem.Element?.Flag5_DescriptionFixed;
            if (flagDescriptionFixed == true)
            {
                errorMessage = "DescriptionIsFixed";
                return false;
            }
        }
        errorMessage = null;
        return true;
    }

    /// <summary>
    /// Fails when the item is read-only under concurrent engineering; a null item passes.
    /// </summary>
    private bool IsConfigurationItemEditableByConcurrentEngineering(ConfigurationItem? configurationItem, out string? errorMessage)
    {
        if (configurationItem?.IsReadOnlyByConcurrentEngineering == true)
        {
            errorMessage = "ComponentNotCheckedout";
            return false;
        }

        errorMessage = null;
        return true;
    }
    #endregion
    #region Implementation of IClientValidator

    /// <summary>
    /// Passing column != null as ignoreProposalTechnicallyReleased lets column-level edits through
    /// on a technically released proposal. IsEditStateOfConfigurationItemTechnicalOk then decides
    /// which columns stay blocked on TechnicalOk items. Whole-item edits (column null) still
    /// require a proposal that is not technically released.
    /// </summary>
    public bool ValidateCanEditConfigurationItemStandardProperty(Proposal proposal, ConfigurationItem? configurationItem, bool runningInTravelMode,
        List<Guid> sourceConfigurationIds,
        out string errorMessage, ConfigurationCalculationDataColumnBase? column = null)
    {
        if (!IsConfigurationItemEditable(proposal, configurationItem, runningInTravelMode, out errorMessage, column != null))
        {
            return false;
        }

        if (!IsEditStateOfConfigurationItemTechnicalOk(configurationItem, out errorMessage, column))
        {
            return false;
        }

        // The guard returns true when the item is listed as a source, so a true result here
        // rejects the edit.
        if (IsConfigurationItemListedIsSourcesInConfigurationEditor(configurationItem, sourceConfigurationIds, out errorMessage))
        {
            return false;
        }


        // The Released check runs last, after the source-list check, so an item that is both
        // listed as a source and released reports the source-list code.
        if (!IsEditStateOfConfigurationItemReleased(configurationItem, out errorMessage))
        {
            return false;
        }
        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// A source proposal is rejected before any other check. The standard-property call passes no
    /// column, so technically released proposals and TechnicalOk items are rejected too. Last comes
    /// the fixed-description flag, whose null success value ends up in errorMessage.
    /// </summary>
    public bool ValidateCanEditConfigurationItemDescription(Proposal proposal, ConfigurationItem? configurationItem, bool runningInTravelMode, bool isSourcePorposal,
        List<Guid> sourceConfigurationIds, out string errorMessage)
    {
        if (isSourcePorposal)
        {
            errorMessage = "SourceProposal";
            return false;
        }

        return ValidateCanEditConfigurationItemStandardProperty(proposal, configurationItem, runningInTravelMode, sourceConfigurationIds, out errorMessage) && IsElementDescriptionNotFixed(configurationItem, out errorMessage);

    }

    /// <summary>
    /// No column is passed, so the standard checks treat this as a whole-item edit: a TechnicalOk
    /// item fails even though an AOSelect column would also be protected. Afterwards, the element
    /// flag that disallows the AO flag blocks the edit.
    /// </summary>
    public bool ValidateCanEditConfigurationItemAOSelect(Proposal proposal, ConfigurationItem? configurationItem, bool runningInTravelMode, List<Guid> sourceConfigurationIds, out string errorMessage)
    {
        if (!ValidateCanEditConfigurationItemStandardProperty(proposal, configurationItem, runningInTravelMode, sourceConfigurationIds, out errorMessage))
        {
            return false;
        }
        if (configurationItem != null)
        {
            bool? flagDisallowAOFlag = configurationItem.Element?.Flag12_DisallowAOFlag;
            if (flagDisallowAOFlag == true)
            {
                errorMessage = "DisallowAOFlagIsSet";
                return false;
            }
        }
        errorMessage = null;
        return true;
    }

    /// <summary>
    /// Uses the opposite convention from the bool validators: it returns null when allowed and the
    /// error code string when the attribute is not selected.
    /// </summary>
    public string ValidateCanExecuteCreateAttributeRuleHeader(ConfiguratorAttribute configuratorAttribute)
    {
        if (!IsAttributeSelected(configuratorAttribute, out var errorMessage))
        {
            return errorMessage;
        }

        return null;
    }

    /// <summary>
    /// Example: the AttributeRule header with the highest SequentialNumber has ValidFrom "2.5".
    /// startVersion "2.5" matches by ordinal string and returns MSG_RecordAlreadyExists. "2.6"
    /// gives 2.59, which is not below 2.5, so it returns null. "2.4" or "2.50" gives 2.39 or 2.49,
    /// below 2.5, so it returns MSG_InaccessableRuleHeaderExists.
    /// </summary>
    public string ValidateCanExecuteCreateAttributeRuleHeader(ConfiguratorAttribute configuratorAttribute, IEnumerable<RuleHeader> existingRuleHeadersForAttribute, string startVersion)
    {
        string basicValidation = ValidateCanExecuteCreateAttributeRuleHeader(configuratorAttribute);
        if (basicValidation != null)
        {
            return basicValidation;
        }

        // Without a start version or a header list there is nothing to compare, so only the
        // selection check applies and creation is allowed.
        if (string.IsNullOrEmpty(startVersion) || existingRuleHeadersForAttribute == null)
        {
            return null;
        }
        // Materialized once because the sequence is enumerated twice below.
        List<RuleHeader> existingAttributeHeaders = existingRuleHeadersForAttribute.ToList();

        if (existingAttributeHeaders.Any(header =>
                header.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule &&
                string.Equals(header.ValidFrom, startVersion, StringComparison.Ordinal)))
        {
            return "MSG_RecordAlreadyExists";
        }

        // Compares against the AttributeRule header with the highest SequentialNumber, not the one
        // with the highest ValidFrom. Headers of other logic types are ignored.
        RuleHeader ruleHeader = existingAttributeHeaders.Where(header => header.RuleHeaderLogicType == RuleHeaderLogicType.AttributeRule)
            .OrderByDescending(header => header.SequentialNumber).FirstOrDefault();

        // If either string fails to convert, the value is null and the gap check is skipped, so
        // creation is allowed.
        double? startVersionNumber = startVersion.ConvertTextToNumberUSFormat();
        double? ruleHeaderVersionNumber = ruleHeader?.ValidFrom.ConvertTextToNumberUSFormat();

        // It is allowed to enter multiple header for a software runtime, however there must be a defined gap between the validty ranges
        if (startVersionNumber != null && ruleHeaderVersionNumber != null && startVersionNumber.Value - 0.01 < ruleHeaderVersionNumber.Value)
        {
            return "MSG_InaccessableRuleHeaderExists";
        }
        return null;
    }

    /// <summary>
    /// Deletion needs a selected header that is not released; the selection check runs first, so a
    /// missing header reports that code.
    /// </summary>
    public bool ValidateCanExecuteDeleteRuleHeader(RuleHeader ruleHeader, out string errorMessage)
    {
        return IsRuleHeaderSelected(ruleHeader, out errorMessage) && IsRuleHeaderNotReleased(ruleHeader, out errorMessage);
    }

    public bool ValidateCanExecuteCopyRuleHeader(RuleHeader ruleHeader, out string errorMessage)
    {
        return IsRuleHeaderSelected(ruleHeader, out errorMessage);
    }

    public bool ValidateCanExecutePasteRuleHeader(RuleHeader ruleHeader, out string errorMessage)
    {
        return IsRuleHeaderSelected(ruleHeader, out errorMessage);
    }

    public bool ValidateCanExecuteCreateStructureItemRuleHeader(TreeStructureItem<ConstructionKitItemInfo> constructionKitInfoTreeItem, out string errorMessage)
    {
        return IsConstructionKitItemSelected(constructionKitInfoTreeItem, out errorMessage);
    }

    /// <summary>
    /// Same duplicate and version-gap rules as the attribute overload, but for StructureItemRule
    /// headers, and it returns a bool with the code in errorMessage. On the early true return,
    /// errorMessage keeps whatever the selection check wrote on success.
    /// </summary>
    public bool ValidateCanExecuteCreateStructureItemRuleHeader(TreeStructureItem<ConstructionKitItemInfo> constructionKitInfoTreeItem,
        IEnumerable<RuleHeader> existingRuleHeaders, string startVersion, out string errorMessage)
    {
        if (!ValidateCanExecuteCreateStructureItemRuleHeader(constructionKitInfoTreeItem, out errorMessage))
        {
            return false;
        }

        if (string.IsNullOrEmpty(startVersion) || existingRuleHeaders == null)
        {
            return true;
        }

        // An array argument is reused as is; other sequences are copied once, since they are
        // enumerated twice.
        RuleHeader[] existingStructureHeaders = existingRuleHeaders as RuleHeader[] ?? existingRuleHeaders.ToArray();

        if (existingStructureHeaders.Any(header =>
                header.RuleHeaderLogicType == RuleHeaderLogicType.StructureItemRule &&
                string.Equals(header.ValidFrom, startVersion, StringComparison.Ordinal)))
        {
            errorMessage = "MSG_RecordAlreadyExists";
            return false;
        }

        // As in the attribute overload, only the header with the highest SequentialNumber is used
        // for the 0.01 gap check. For example, a header at "3.0" with a start version of "3.005"
        // fails because 2.995 is below 3.0.
        RuleHeader ruleHeader = existingStructureHeaders.Where(header => header.RuleHeaderLogicType == RuleHeaderLogicType.StructureItemRule)
            .OrderByDescending(header => header.SequentialNumber).FirstOrDefault();

        double? startVersionNumber = startVersion.ConvertTextToNumberUSFormat();
        double? ruleHeaderVersionNumber = ruleHeader?.ValidFrom.ConvertTextToNumberUSFormat();

        // It is allowed to enter multiple header for a software runtime, however there must be a defined gap between the validty ranges
        if (startVersionNumber != null && ruleHeaderVersionNumber != null && startVersionNumber.Value - 0.01 < ruleHeaderVersionNumber.Value)
        {
            errorMessage = "MSG_InaccessableRuleHeaderExists";
            return false;
        }

        return true;
    }
    /// <summary>
    /// Condition rows can be created only while the rule header is in test mode.
    /// </summary>
    public bool ValidateCanExecuteCreateRuleConditionRow(RuleHeader ruleHeader, out string errorMessage)
    {
        return IsRuleHeaderInTestMode(ruleHeader, out errorMessage);
    }
    public bool ValidateCanExecuteDeleteRuleConditionRow(RuleHeader ruleHeader, ConfiguratorConditionRow configuratorConditionRow, out string errorMessage)
    {
        return IsRuleHeaderInTestMode(ruleHeader, out errorMessage) &&
               IsAttributeRuleConditionSelected(configuratorConditionRow, out errorMessage);
    }

    /// <summary>
    /// Pasting needs test mode plus both a reference row to paste at and a copied row; the
    /// reference row is checked first.
    /// </summary>
    public bool ValidateCanExecutePasteRuleConditionRow(RuleHeader ruleHeader, ConfiguratorConditionRow referenceConfiguratorConditionRow, ConfiguratorConditionRow copiedConfiguratorConditionRow,
        out string errorMessage)
    {
        return IsRuleHeaderInTestMode(ruleHeader, out errorMessage) && IsAttributeRuleConditionSelected(referenceConfiguratorConditionRow, out errorMessage) &&
               IsAttributeRuleConditionSelected(copiedConfiguratorConditionRow, out errorMessage);
    }

    public bool ValidateCanExecuteCreateRuleColumn(RuleHeader ruleHeader, out string errorMessage)
    {
        return IsRuleHeaderInTestMode(ruleHeader, out errorMessage);
    }

    /// <summary>
    /// Order matters for the reported code: test mode first, then the reference rule number, then
    /// the copied column info.
    /// </summary>
    public bool ValidateCanExecutePasteRuleColumn(RuleHeader ruleHeader, int referenceRuleNumber, ConfiguratorRuleColumnInfo copiedRuleColumnInfo, out string errorMessage)
    {
        return IsRuleHeaderInTestMode(ruleHeader, out errorMessage) &&
               IsRuleNumberValid(referenceRuleNumber, out errorMessage) &&
               IsConfiguratorRuleColumnInfoAssigned(copiedRuleColumnInfo, out errorMessage);
    }

    public bool ValidateCanExecuteDeleteRuleColumn(RuleHeader ruleHeader, int ruleNumber, out string errorMessage)
    {
        return IsRuleHeaderInTestMode(ruleHeader, out errorMessage) && IsRuleNumberValid(ruleNumber, out errorMessage);
    }

    /// <summary>
    /// Modifying a version needs only a loaded version; the lock and release checks apply only to
    /// its objects (see ValidateCanExecuteModifyConfiguratorObjects).
    /// </summary>
    public bool ValidateCanExecuteModifyConfiguratorVersion(ConfiguratorVersionItem configuratorVersionItem, out string errorMessage)
    {
        return IsConfiguratorVersionLoaded(configuratorVersionItem, out errorMessage);
    }

    public bool ValidateCanExecuteCreateConfiguratorVersion(ConfiguratorItem configuratorItem, out string errorMessage)
    {
        return IsConfiguratorLoaded(configuratorItem, out errorMessage);
    }

    public bool ValidateCanExecuteModifyConfiguratorDefinition(ConfiguratorItem configuratorItem, out string errorMessage)
    {
        return IsConfiguratorLoaded(configuratorItem, out errorMessage);
    }

    /// <summary>
    /// Depends only on the user's product-group rights, not on any selected item.
    /// </summary>
    public bool ValidateCanExecuteCreateConfiguratorDefinition(out string errorMessage)
    {
        if (!HasAnyUserRightToLoadProductGroups)
        {
            errorMessage = "NotAllowedToViewProductGroups";
            return false;
        }

        errorMessage = null;
        return true;
    }

    /// <summary>
    /// The delete permission check runs before the loaded check, so an unauthorized user gets the
    /// permission code even when nothing is loaded.
    /// </summary>
    public bool ValidateCanExecuteDeleteConfiguratorDefinition(ConfiguratorItem configuratorItem, out string errorMessage)
    {
        if (!LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Configurator.Delete))
        {
            errorMessage = "NotAllowedToDeleteConfigurator";
            return false;
        }

        return IsConfiguratorLoaded(configuratorItem, out errorMessage);
    }

    /// <summary>
    /// Object edits require a version that is loaded, not locked and not released, checked in that
    /// order.
    /// </summary>
    public bool ValidateCanExecuteModifyConfiguratorObjects(ConfiguratorVersionItem configuratorVersionItem, out string errorMessage)
    {
        return IsConfiguratorVersionLoaded(configuratorVersionItem, out errorMessage) &&
               IsConfiguratorVersionNotLocked(configuratorVersionItem, out errorMessage) &&
               IsConfiguratorVersionNotReleased(configuratorVersionItem, out errorMessage);
    }

    /// <summary>
    /// &amp;&amp; binds tighter than ||, so each construction-kit line is one condition. Copying
    /// the kit needs NewRootElementID; not copying it needs MasterStructureID. Example:
    /// MustCopyConstructionKit false with no MasterStructureID yields MSG_MissingInput even when
    /// the name and source ID are set.
    /// </summary>
    public bool ValidateCanExecuteCopyConfiguratorDefinition(CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings, out string errorMessage)
    {
        if (copyConfiguratorDefinitionSettings == null ||
            string.IsNullOrEmpty(copyConfiguratorDefinitionSettings.NewConfiguratorName) ||
            !copyConfiguratorDefinitionSettings.SourceConfiguratorID.HasValue ||
            copyConfiguratorDefinitionSettings.MustCopyConstructionKit && string.IsNullOrEmpty(copyConfiguratorDefinitionSettings.NewRootElementID) ||
            !copyConfiguratorDefinitionSettings.MustCopyConstructionKit && !copyConfiguratorDefinitionSettings.MasterStructureID.HasValue)
        {
            errorMessage = "MSG_MissingInput";
            return false;
        }

        errorMessage = null;
        return true;
    }

    public bool ValidateCanExecuteCreateConfiguratorAttribute(ConfiguratorItem configuratorItem, TreeStructureItem<ConfiguratorAttributeGroup> configuratorAttributeGroupTreeItem,
        out string errorMessage)
    {
        return IsConfiguratorLoaded(configuratorItem, out errorMessage) && IsAttributeGroupSelected(configuratorAttributeGroupTreeItem, out errorMessage);
    }

    public bool ValidateCanExecuteDeleteConfiguratorAttribute(ConfiguratorAttribute configuratorAttribute, out string errorMessage)
    {
        return IsAttributeSelected(configuratorAttribute, out errorMessage);
    }

    public bool ValidateCanExecuteCopyConfiguratorAttribute(ConfiguratorItem configuratorItem, TreeStructureItem<ConfiguratorAttributeGroup> configuratorAttributeGroupTreeItem,
        ConfiguratorAttribute sourceConfiguratorAttribute, out string errorMessage)
    {
        return IsConfiguratorLoaded(configuratorItem, out errorMessage) && IsAttributeGroupSelected(configuratorAttributeGroupTreeItem, out errorMessage) && IsAttributeSelected(sourceConfiguratorAttribute, out errorMessage);
    }

    /// <summary>
    /// Checks that the name is non-empty and does not clash with attribute names, any attribute
    /// value, formulas, lookups or reserved function names. The first clash found sets the code.
    /// </summary>
    public bool ValidateCanUseNameForConfiguratorAttribute(string name, IEnumerable<ConfiguratorAttribute> configuratorAttributes, IEnumerable<ConfiguratorFormula> configuratorFormulas,
        IEnumerable<ConfiguratorLookup> configuratorLookups, List<string> reservedFunctionNames, out string errorMessage)
    {
        return IsTextNotEmpty(name, out errorMessage) && IsNameUniqueForAttributes(name, configuratorAttributes, out errorMessage) &&
               IsNameUniqueForAllAttributeValues(name, configuratorAttributes, out errorMessage) && IsNameNotContainedInConfiguratorFormulas(name, configuratorFormulas, out errorMessage)
               && IsNameNotContainedInConfiguratorQueries(name, configuratorLookups, out errorMessage) && IsNameNotReservedFunctionName(name, reservedFunctionNames, out errorMessage);
    }

    public bool ValidateCanExecuteCreateAndSaveConfiguratorAttribute(ConfiguratorAttributeCreationSettings configuratorAttributeCreationSettings, out string errorMessage)
    {
        return IsAttributeCreationSettingsFilled(configuratorAttributeCreationSettings, out errorMessage);
    }

    public bool ValidateCanExecuteEditProductDataCard(ConfiguratorItem configuratorItem, out string errorMessage)
    {
        return IsConfiguratorLoaded(configuratorItem, out errorMessage);
    }

    /// <summary>
    /// Only attributes of string type accept explicit values, so creation checks the type after
    /// selection.
    /// </summary>
    public bool ValidateCanExecuteCreateConfiguratorAttributeValue(ConfiguratorAttribute configuratorAttribute, out string errorMessage)
    {
        return IsAttributeSelected(configuratorAttribute, out errorMessage) && IsAttributeOfTypeString(configuratorAttribute, out errorMessage);
    }

    /// <summary>
    /// Same rule as single-value creation: a selected attribute of string type.
    /// </summary>
    public bool ValidateCanExecuteInsertConfiguratorAttributeValues(ConfiguratorAttribute configuratorAttribute, out string errorMessage)
    {
        return IsAttributeSelected(configuratorAttribute, out errorMessage) && IsAttributeOfTypeString(configuratorAttribute, out errorMessage);
    }

    public bool ValidateCanExecuteDeleteConfiguratorAttributeValue(ConfiguratorAttributeValue configuratorAttributeValue, out string errorMessage)
    {
        return IsAttributeValueSelected(configuratorAttributeValue, out errorMessage);
    }

    /// <summary>
    /// Copying also requires a selected source value, checked after the target attribute's type.
    /// </summary>
    public bool ValidateCanExecuteCopyConfiguratorAttributeValue(ConfiguratorAttribute configuratorAttribute, ConfiguratorAttributeValue sourceConfiguratorAttributeValue, out string errorMessage)
    {
        return IsAttributeSelected(configuratorAttribute, out errorMessage) && IsAttributeOfTypeString(configuratorAttribute, out errorMessage) && IsAttributeValueSelected(sourceConfiguratorAttributeValue, out errorMessage);
    }

    /// <summary>
    /// The text must be non-empty and not already used by another value of the same attribute.
    /// </summary>
    public bool ValidateCanUseTextForConfiguratorAttributeValue(string text, IEnumerable<ConfiguratorAttributeValue> configuratorAttributeValues, out string errorMessage)
    {
        return IsTextNotEmpty(text, out errorMessage) && IsTextUniqueForAttributeValues(text, configuratorAttributeValues, out errorMessage);
    }

    /// <summary>
    /// Sorting is refused when there are no values to sort.
    /// </summary>
    public bool ValidateCanSortConfiguratorAttributeValues(IEnumerable<ConfiguratorAttributeValue> configuratorAttributeValues, out string errorMessage)
    {
        return HasAttributeValues(configuratorAttributeValues, out errorMessage);
    }

    public bool ValidateCanExecuteCreateConfiguratorAttributeGroup(ConfiguratorItem configuratorItem, out string errorMessage)
    {
        return IsConfiguratorLoaded(configuratorItem, out errorMessage);
    }
    #endregion
}

#endregion
