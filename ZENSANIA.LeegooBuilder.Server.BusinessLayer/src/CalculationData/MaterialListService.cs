using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.DataTransfer.DTO.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using FieldDataType = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CalculationData;

/// <summary>
/// Service for handling element material lists, including loading, saving, and copying material items for calculation data.
/// </summary>
[IsScriptRelevant]
public class MaterialListService : ServiceBase, IMaterialListService
{
    private readonly ICachingService _cachingService;
    private readonly IMaterialListRepository _materialListRepository;

    /// <summary>
    /// Initializes a new instance of the <see cref="MaterialListService"/> class.
    /// </summary>
    /// <param name="identityService">Identity service for repository access.</param>
    public MaterialListService(IIdentityService identityService, ICachingService cachingService, IMaterialListRepository materialListRepository) : base(identityService) {
        _cachingService = cachingService;
        _materialListRepository = materialListRepository;
    }

    /// <summary>
    /// Component calculation columns are cached globally under a fixed key. They are loaded once on
    /// a cache miss and shared by all later calls.
    /// </summary>
    private IList<CalculationDataColumn> CalculationDataColumns {
        get {
            IList<CalculationDataColumn> calculationDataColumns = _cachingService.GlobalData.Get<IList<CalculationDataColumn>>("ComponentCalculationDataColumns");
            if (calculationDataColumns == null) {
                calculationDataColumns = IdentityService.Repository<ICalculationDataAdminRepository>().GetCalculationDataColumns(CalculationDataTableType.Component);
                _cachingService.GlobalData.Store("ComponentCalculationDataColumns", calculationDataColumns);
            }
            return calculationDataColumns;
        }
    }

    /// <summary>
    /// Loads all material items for the specified element.
    /// </summary>
    /// <param name="internalElementID">The element's internal identifier.</param>
    /// <returns>List of <see cref="MaterialItemInfo"/> for the element.</returns>
    [Obsolete("Use LoadMaterialItemInfosForElementCalculationData instead")]
    public IEnumerable<MaterialItemInfo> LoadElementMaterialItemInfos(Guid internalElementID) {
        StammMaterialData materialData = IdentityService.Repository<IStammMaterialDataRepository>().LoadByElementID(internalElementID);
        var materialItemInfos = new List<MaterialItemInfo>();

        foreach (StammMaterialDataItem materialItem in materialData) {
            materialItemInfos.Add(new MaterialItemInfo(materialItem));
        }

        return materialItemInfos;
    }

    /// <summary>
    /// Loads all material item infos for a given element calculation data. If no material list entries exist, Success is false.
    /// </summary>
    /// <param name="elementCalculationDataID">The calculation data's ID.</param>
    /// <returns>List of <see cref="MaterialItemInfo"/> for <paramref name="elementCalculationDataID"/>.</returns>
    public Result<List<MaterialItemInfo>> LoadMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID)
    {   
        return _materialListRepository.LoadMaterialItemInfosForElementCalculationData(elementCalculationDataID);
    }

    /// <summary>
    /// Links the item to the element only when an ID is given. A primary key is assigned only while
    /// the item has none, so existing rows keep their identity when they are updated.
    /// </summary>
    private void AssignMaterialItemInfoToStammMaterialDataItem(MaterialItemInfo materialItemInfo, StammMaterialDataItem stammMaterialDataItem, Guid? internalElementID) {
        if (internalElementID.HasValue) {
            stammMaterialDataItem.InternalElementID = internalElementID;
        }

        if (stammMaterialDataItem.StammMaterialDataID == Guid.Empty) {
            stammMaterialDataItem.StammMaterialDataID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
        }
        stammMaterialDataItem.SequentialNumber = materialItemInfo.SequentialNumber;
        stammMaterialDataItem.MaterialDataID = materialItemInfo.MaterialDataID;
        stammMaterialDataItem.Description = materialItemInfo.Description;
        stammMaterialDataItem.Remark = materialItemInfo.Remark;
        stammMaterialDataItem.Quantity = materialItemInfo.Quantity;

        AssignMaterialItemInfoToCalculationFields(materialItemInfo, stammMaterialDataItem.CalculationFields);
    }

    /// <summary>
    /// Copies the item's field values into the calculation fields by name. A field that does not
    /// exist yet is created with the column's data type, or as a text field if no column with that
    /// name is known. Existing field types are not changed.
    /// </summary>
    private void AssignMaterialItemInfoToCalculationFields(MaterialItemInfo materialItemInfo, CalculationFields calculationFields) {
        foreach (var kvp in materialItemInfo.MaterialDataFieldValues) {
            var propName = kvp.Key;
            var propValue = kvp.Value;
            var calcField = calculationFields[propName];

            if (calcField == null) {
                var calcDataColumn = CalculationDataColumns.FirstOrDefault(item => item.ColumnName == propName);
                var fieldDataType = FieldDataType.TextControl;
                if (calcDataColumn != null) {
                    fieldDataType = calcDataColumn.FieldDataType;
                }
                calcField = new CalculationField(propName, fieldDataType, null);
                calculationFields.Add(propName, calcField);
            }
            calcField.Value = propValue;
        }
    }

    /// <summary>
    /// Saves all material item infos for the given calculation data. Very first the material list for the given element is loaded from persistent data (if no material list entries exist, an empty material list is generated)
    /// </summary>
    [Obsolete("Use SaveMaterialItemInfosForElementCalculationData instead")]
    public CoreErrorInfo SaveElementMaterialItemInfos(Guid internalElementID, List<MaterialItemInfo> materialItemInfos) {
        IStammMaterialDataRepository stammMaterialDataRepository = IdentityService.Repository<IStammMaterialDataRepository>();
        StammMaterialData stammMaterialData = stammMaterialDataRepository.LoadByElementID(internalElementID);

        #region Remove existings
        // Items are matched by SequentialNumber. Stored items whose number is absent from the
        // input are marked deleted, and matched items are overwritten. If the input holds
        // duplicate numbers, only the first one matching is used.
        foreach (StammMaterialDataItem stammMaterialDataItem in stammMaterialData) {
            MaterialItemInfo materialItemInfo = materialItemInfos.FirstOrDefault(item => item.SequentialNumber == stammMaterialDataItem.SequentialNumber);

            if (materialItemInfo == null) {
                stammMaterialDataItem.MarkAsDeleted();
            } else {
                AssignMaterialItemInfoToStammMaterialDataItem(materialItemInfo, stammMaterialDataItem, internalElementID);
            }
        }
        #endregion

        foreach (MaterialItemInfo materialItemInfo in materialItemInfos) {
            #region Create new
            // Adds only the input items whose SequentialNumber has no stored counterpart. Stored
            // items marked deleted above still count as present, so their number is not re-created
            // here.
            if (stammMaterialData.All(item => item.SequentialNumber != materialItemInfo.SequentialNumber)) {
                var stammMaterialDataItem = new StammMaterialDataItem();
                AssignMaterialItemInfoToStammMaterialDataItem(materialItemInfo, stammMaterialDataItem, internalElementID);
                stammMaterialData.Add(stammMaterialDataItem);
            }
            #endregion
        }

        return stammMaterialDataRepository.Save(stammMaterialData);
    }

    /// <summary>
    /// Saves all material item infos for the given element calculation data. 
    /// Existing material list, which is also stored in the persistence data, is merged with the given material item infos. 
    /// All existing items in the persistence data, that are not included in the given material item infos, are deleted. 
    /// All items in the <paramref name="materialItemInfos"/> are added to the persistent material list for the given element calculation data.
    /// </summary>
    /// <param name="elementCalculationDataID">The calculation data's ID.</param>
    /// <param name="materialItemInfos">List of <see cref="MaterialItemInfo"/> to save.</param>
    public Result SaveMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID, List<MaterialItemInfo> materialItemInfos)
    {
        return _materialListRepository.SaveMaterialItemInfosForElementCalculationData(elementCalculationDataID, materialItemInfos);
    }

    /// <summary>
    /// Copies all material items from one element to another by loading and saving their material list information.
    /// </summary>
    /// <param name="sourceElementCalculationDataID">The source element's calculation data ID.</param>
    /// <param name="targetElementCalculationDataID">The target element's calculation data ID.</param>
    /// <returns>Copy of material list or, in error case, error info object.</returns>
    public Result CopyMaterialItemInfosForElementCalculationData(Guid sourceElementCalculationDataID, Guid targetElementCalculationDataID)
    {
        // Copying from a source with no entries returns Ok without saving. The target's existing
        // list is then left as it was rather than emptied.
        Result<List<MaterialItemInfo>> result = LoadMaterialItemInfosForElementCalculationData(sourceElementCalculationDataID);

        if (!result.Successful) {
            return new Error(result);
        }
        if (!result.Value.Any()) {
            return new Ok();
        }
        return SaveMaterialItemInfosForElementCalculationData(targetElementCalculationDataID, result.Value);
    }

    /// <summary>
    /// Returns true, if the given element has a material list entry in the persistence data.
    /// </summary>
    /// <param name="internalElementID">The elements internal ID.</param>
    /// <returns>True, if persistent data for the given element has a material list entry.</returns>
    public Result<bool> HasElementAnyMaterialList(Guid internalElementID)
    {
        return _materialListRepository.HasElementAnyMaterialList(internalElementID);
    }

    /// <summary>
    /// Loads all material item infos for the specified component. If no material list entries exist and no proposal is given, Success is false. If no material list entries exist and a proposal is given, the material list is loaded from the base calculation data item in the proposal configuration.
    /// </summary>
    /// <param name="componentID">The component's ID.</param>
    /// <param name="proposal">The proposal whose configuration is searched for the component is only searched, if there are no material list entries in the persistence data and if a proposal is given.</param>
    /// <returns>List of <see cref="MaterialItemInfo"/> for the component.</returns>
    public Result<List<MaterialItemInfo>> LoadComponentMaterialItemInfos(Guid componentID, Proposal proposal) {
        try {
            ConfigMaterialData materialData = IdentityService.Repository<IConfigMaterialDataRepository>().LoadByComponentID(componentID);

            // The proposal fallback applies only when the component has no list of its own. The
            // list is then taken from the base element calculation data of the matching
            // configuration item. If neither source exists, the result is an empty, successful
            // list.
            if (!materialData.Any() && proposal != null) {
                ConfigurationItem? configurationItem = proposal.Configuration.FindInDepth(item => item.ComponentID == componentID);
                if (configurationItem?.BaseCalculationDataItem != null) {
                    return LoadMaterialItemInfosForElementCalculationData(configurationItem.BaseCalculationDataItem.ElementCalculationDataID);
                }
            }
            var materialItemInfos = new List<MaterialItemInfo>();
            foreach (ConfigMaterialDataItem materialItem in materialData) {
                materialItemInfos.Add(new MaterialItemInfo(materialItem));
            }
            return new Ok<List<MaterialItemInfo>>(materialItemInfos);            
        } catch (Exception ex) {
            return new Error<List<MaterialItemInfo>>(ex);
        }
    }

    private void AssignMaterialItemInfoToConfigMaterialDataItem(MaterialItemInfo materialItemInfo, ConfigMaterialDataItem configMaterialDataItem, Guid? componentID) {
        if (componentID.HasValue) {
            configMaterialDataItem.ComponentID = componentID;
        }

        if (configMaterialDataItem.ComponentMaterialDataID == Guid.Empty) {
            configMaterialDataItem.ComponentMaterialDataID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
        }
        configMaterialDataItem.SequentialNumber = materialItemInfo.SequentialNumber;
        configMaterialDataItem.MaterialDataID = materialItemInfo.MaterialDataID;
        configMaterialDataItem.Description = materialItemInfo.Description;
        configMaterialDataItem.Remark = materialItemInfo.Remark;
        configMaterialDataItem.Quantity = materialItemInfo.Quantity;

        AssignMaterialItemInfoToCalculationFields(materialItemInfo, configMaterialDataItem.CalculationFields);
    }

    /// <summary>
    /// Saves all material item infos for the specified component. Very first the material list for the given component is loaded from persistent data (if no material list entries exist, an empty material list is generated).
    /// </summary>
    /// <param name="componentID">The component's ID.</param>
    /// <param name="materialItemInfos">List of <see cref="MaterialItemInfo"/> to save.</param>
    /// <param name="proposal">The proposal to be saved. Is not saved in this method</param>
    /// <returns>Error info if the save fails, otherwise null.</returns>
    public CoreErrorInfo SaveComponentMaterialItemInfos(Guid componentID, List<MaterialItemInfo> materialItemInfos, Proposal proposal) {
        IConfigMaterialDataRepository configMaterialDataRepository = IdentityService.Repository<IConfigMaterialDataRepository>();
        ConfigMaterialData configMaterialData = configMaterialDataRepository.LoadByComponentID(componentID);

        // The same sequential-number merge as for elements: unmatched stored items are marked
        // deleted, matched items are updated, and new numbers are added.
        foreach (ConfigMaterialDataItem configMaterialDataItem in configMaterialData) {
            MaterialItemInfo materialItemInfo = materialItemInfos.FirstOrDefault(item => item.SequentialNumber == configMaterialDataItem.SequentialNumber);

            if (materialItemInfo == null) {
                configMaterialDataItem.MarkAsDeleted();
            } else {
                AssignMaterialItemInfoToConfigMaterialDataItem(materialItemInfo, configMaterialDataItem, componentID);
            }
        }

        foreach (MaterialItemInfo materialItemInfo in materialItemInfos) {
            if (configMaterialData.All(item => item.SequentialNumber != materialItemInfo.SequentialNumber)) {
                var configMaterialDataItem = new ConfigMaterialDataItem();
                AssignMaterialItemInfoToConfigMaterialDataItem(materialItemInfo, configMaterialDataItem, componentID);
                configMaterialData.Add(configMaterialDataItem);
            }
        }
        // The surviving IDs are captured before Save, while the deletion state is still readable
        // on the items.
        List<Guid> existingMaterialDataIDs = configMaterialData.Where(item => item.State() != ObjectState.Deleted).Select(del => del.ComponentMaterialDataID).ToList();
        CoreErrorInfo saveResult = configMaterialDataRepository.Save(configMaterialData);

        // Dereferences the proposal without a null check. Callers of this method must pass a
        // proposal.
        ConfigurationItem configurationItem = proposal.Configuration.FindInDepth(item => item.ComponentID == componentID);
        if (configurationItem != null) {
            // Mirrors the saved state into the in-memory configuration item. The flag is true only
            // if at least one undeleted material item remains.
            configurationItem.HasSpecializedMaterialData = existingMaterialDataIDs.Any();
            configurationItem.ConfigMaterialData = new ConfigMaterialData(configMaterialData.Where(item => existingMaterialDataIDs.Contains(item.ComponentMaterialDataID)));
        }

        return saveResult;
    }

    /// <summary>
    /// Applies the material list to calculation data.
    /// </summary>
    /// <param name="applyMaterialListSettings">The settings how to apply the material list to calculation data.</param>
    /// <returns>Ok or error.</returns>
    public Result ApplyMaterialListToCalculationData(ApplyMaterialListSettings applyMaterialListSettings, Proposal proposal)
    {
        // A component ID takes precedence. The element path runs only when no component is given.
        if (applyMaterialListSettings.ComponentID.HasValue) {
            return ApplyComponentMaterialListToCalculationData(applyMaterialListSettings, proposal);
        }
        return ApplyElementMaterialListToCalculationData(applyMaterialListSettings);
    }

    /// <summary>
    /// Applies the element material list to element calculation data with the given ID. 
    /// </summary>
    /// <param name="applyMaterialListSettings">The settings how to apply the material list to calculation data.</param>
    /// <returns>Ok or error.</returns>
    private Result ApplyElementMaterialListToCalculationData(ApplyMaterialListSettings applyMaterialListSettings) {
        // Without an element calculation data ID there is nothing to update, so the call succeeds
        // with no effect.
        if (!applyMaterialListSettings.ElementCalculationDataID.HasValue) {
            return new Ok();
        }
        var elementCalculationDataID = applyMaterialListSettings.ElementCalculationDataID.Value;
        // The repository is called directly here. The public wrapper has the same effect.
        Result<List<MaterialItemInfo>> result = _materialListRepository.LoadMaterialItemInfosForElementCalculationData(elementCalculationDataID);
        if (!result.Successful) {
            return new Error(result);
        }
        Dictionary<string, double> summaryFieldValues = new Dictionary<string, double>();
        foreach (MaterialItemInfo materialItemInfo in result.Value) {
            var calculationFields = new CalculationFields();
            AssignMaterialItemInfoToCalculationFields(materialItemInfo, calculationFields);
            // A missing quantity counts as 0, so that item adds nothing to any total.
            BuildSummaryForCalculationFields(calculationFields, summaryFieldValues, materialItemInfo.Quantity ?? 0);
        }
        StammCalculationDataItem elementCalculationData = IdentityService.Repository<IStammCalculationDataRepository>().LoadByPrimaryKey(elementCalculationDataID);
        if (elementCalculationData == null) {
            return new Error("No element calculation data found for given ID");
        }
        FillCalculationDataWithSummarizedValues(summaryFieldValues, elementCalculationData.CalculationFields, null);
        // When direct saving is skipped, the changed fields stay only on the loaded object.
        // Persisting them is left to the caller.
        if (applyMaterialListSettings.MustSkipDirectSaving) {
            return new Ok();
        }
        CoreErrorInfo? saveCalculationDataResult = IdentityService.Repository<IStammCalculationDataRepository>().Save(elementCalculationData);
        if (saveCalculationDataResult != null) {
            return new Error(saveCalculationDataResult.Message);
        }
        return new Ok();  
    }

    /// <summary>
    /// Writes each summed total into the target fields. A total of exactly 0 normally clears the
    /// field to null, so an empty or all-zero material list leaves no value behind. When a
    /// comparison summary is given and it holds a non-zero total for the same field, the field is
    /// set to 0 instead of null, so the zero still shows as a value that differs from that
    /// comparison list. Fields missing from the target are added as text fields.
    /// </summary>
    private static void FillCalculationDataWithSummarizedValues(Dictionary<string, double> summaryFieldValues, CalculationFields calculationFields, Dictionary<string, double>? stammMaterialSummaryFieldValues) {
        foreach (var kvp in summaryFieldValues) {
            var fieldName = kvp.Key;
            CalculationField calculationField = null;
            if (!calculationFields.ContainsKey(fieldName)) {
                calculationField = new CalculationField(kvp.Key, FieldDataType.TextControl, null);
                calculationFields.Add(fieldName, calculationField);
            }
            else {
                calculationField = calculationFields[fieldName];
            }
            // Equals(0.0) is an exact comparison. A total such as 0.1*3 - 0.3 is not exactly zero
            // and is written as a value.
            if (kvp.Value.Equals(0.0)) {
                if (stammMaterialSummaryFieldValues != null && stammMaterialSummaryFieldValues.TryGetValue(fieldName, out var fieldValue)) {
                    if (!fieldValue.Equals(0.0)) {
                        calculationField.Value = 0;
                        continue;
                    }
                }
                calculationField.Value = null;
            }
            else {
                calculationField.Value = kvp.Value;
            }
        }
    }

    /// <summary>
    /// Applies the component material list to component calculation data. 
    /// </summary>
    /// <param name="applyMaterialListSettings">The settings how to apply the material list to calculation data.</param>
    /// <returns>Ok or error.</returns>
    private Result ApplyComponentMaterialListToCalculationData(ApplyMaterialListSettings applyMaterialListSettings, Proposal proposal) {
        if (!applyMaterialListSettings.ComponentID.HasValue)
        {
            return new Ok();
        }
        var componentID = applyMaterialListSettings.ComponentID.Value;
        ConfigMaterialData componentMaterialData = IdentityService.Repository<IConfigMaterialDataRepository>().LoadByComponentID(componentID);
        Dictionary<string, double> summaryFieldValues = new Dictionary<string, double>();
        foreach (ConfigMaterialDataItem materialItem in componentMaterialData) {
            BuildSummaryForCalculationFields(materialItem.CalculationFields, summaryFieldValues, materialItem.Quantity ?? 0);
        }
        // The calculation data for the component is resolved in order. First the in-memory
        // proposal configuration is used, so unsaved edits there are updated. Next the persisted
        // item is loaded. Only as a last resort is a new item created.
        ConfigurationItem? configurationItem = proposal.Configuration.FindInDepth(item => item.ComponentID == componentID);
        if (configurationItem != null && configurationItem.ConfigCalculationData == null) {
            configurationItem.ConfigCalculationData = new ConfigCalculationData();
        }
        ConfigCalculationDataItem configCalculationDataItem = configurationItem != null ? configurationItem.ConfigCalculationData.FirstOrDefault() : null;
        if (configCalculationDataItem == null) {
            configCalculationDataItem = IdentityService.Repository<IConfigCalculationDataRepository>().LoadByComponentID(componentID);
        }
        if (configCalculationDataItem == null) {
            configCalculationDataItem = new ConfigCalculationDataItem() {
                ComponentCalculationDataID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                ComponentID = componentID,
                ElementID = applyMaterialListSettings.ElementID
            };
            // The new item is attached to the proposal only when the component exists in its
            // configuration. Otherwise it is saved on its own, unless direct saving is skipped.
            configurationItem?.ConfigCalculationData.Add(configCalculationDataItem);
        }

        // Clear all numeric fields in the calculation data item
        if (!componentMaterialData.Any()) {
            ClearNumericCalculationFields(configCalculationDataItem.CalculationFields, out var hasNonNumericFields);
            if (!hasNonNumericFields) {
                configCalculationDataItem.MarkAsDeleted();
            }
        }
        
        #region Summary comparison
        // The optional element material list is summed in the same way as the component list. The
        // fill step can then tell a component total of zero from a comparison total that is
        // non-zero.
        Dictionary<string, double>? stammMaterialSummaryFieldValues = null;
        if (applyMaterialListSettings.SummaryCompareInternalElementCalculationDataID.HasValue) {
            Result<List<MaterialItemInfo>> result = LoadMaterialItemInfosForElementCalculationData(applyMaterialListSettings.SummaryCompareInternalElementCalculationDataID.Value);
            if (!result.Successful) {
                return new Error(result);
            }
            stammMaterialSummaryFieldValues = new Dictionary<string, double>();
            foreach (MaterialItemInfo materialItemInfo in result.Value) {
                var calculationFields = new CalculationFields();
                AssignMaterialItemInfoToCalculationFields(materialItemInfo, calculationFields);
                BuildSummaryForCalculationFields(calculationFields, stammMaterialSummaryFieldValues, materialItemInfo.Quantity ?? 0);
            }
        }
        #endregion
        FillCalculationDataWithSummarizedValues(summaryFieldValues, configCalculationDataItem.CalculationFields, stammMaterialSummaryFieldValues);
        if (applyMaterialListSettings.MustSkipDirectSaving) {
            return new Ok();
        }
        CoreErrorInfo? saveResult = IdentityService.Repository<IConfigCalculationDataRepository>().Save(configCalculationDataItem);
        if (saveResult != null)
        {
            return new Error(saveResult.Message);
        }
        return new Ok();
    }

    /// <summary>
    /// Adds value times quantity for every float or integer field into the running totals, keyed by
    /// field name. Example: fields Weight=2.5 and Quantity=4 on one item, and Weight=1 and
    /// Quantity=3 on another, give Weight=13. Non-numeric fields are ignored.
    /// </summary>
    private void BuildSummaryForCalculationFields(CalculationFields calculationFields, Dictionary<string, double> summaryFieldValues, double quantity) {
        foreach (var calcuField in calculationFields.Values)
        {
            if (calcuField.DataType.IsFloat() || calcuField.DataType.IsInteger())
            {
                var fieldName = calcuField.FieldName;
                // Registers a numeric field with a total of 0 even when its value is null. A
                // column present only with empty values still reaches the fill step and is cleared
                // there.
                if (!summaryFieldValues.ContainsKey(fieldName))
                {
                    summaryFieldValues[fieldName] = 0;
                }
                var fieldValue = calcuField.Value;
                if (fieldValue != null)
                {
                    summaryFieldValues[fieldName] += Convert.ToDouble(fieldValue) * quantity;
                }
            }
        }
    }

    /// <summary>
    /// Nulls every numeric field. Reports whether any non-numeric field still holds a value other
    /// than null or an empty string, so the caller can decide whether the item is worth keeping.
    /// </summary>
    private void ClearNumericCalculationFields(CalculationFields calculationFields, out bool hasNonNumericFieldsFilled) {
        hasNonNumericFieldsFilled = false;
        foreach (var calcuField in calculationFields.Values) {
            if (!calcuField.DataType.IsFloat() && !calcuField.DataType.IsInteger()) {
                if (calcuField.Value == null || (calcuField.Value is string valueString && string.IsNullOrEmpty(valueString))) {
                    continue;
                }
                else {
                    hasNonNumericFieldsFilled = true;
                }
            }
            else {
                calcuField.Value = null;
            }
        }
    }
}
