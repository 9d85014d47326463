using System;
using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contains service methods for materiallists
    /// </summary>
    public interface IMaterialListService
    {


        /// <summary>
        /// Reads material items per element; kept only for old callers, as material lists are now
        /// held per calculation data row.
        /// </summary>
        [Obsolete("Use LoadMaterialItemInfosForElementCalculationData instead")]
        IEnumerable<MaterialItemInfo> LoadElementMaterialItemInfos(Guid internalElementID);

        /// <summary>
        /// Material items are stored per calculation data row, not per element.
        /// </summary>
        Result<List<MaterialItemInfo>> LoadMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID);

        [Obsolete("Use SaveMaterialItemInfosForElementCalculationData instead")]
        CoreErrorInfo SaveElementMaterialItemInfos(Guid internalElementID, List<MaterialItemInfo> materialItemInfos);
        
        Result SaveMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID, List<MaterialItemInfo> materialItemInfos);

        /// <summary>
        /// Copies the material items of one calculation data row to another, given both row ids.
        /// </summary>
        Result CopyMaterialItemInfosForElementCalculationData(Guid sourceElementCalculationDataID, Guid targetElementCalculationDataID);

        /// <summary>
        /// Returns true, if the element with the given id has at least one materiallist in the material list maintenance
        /// </summary>
        /// <param name="internalElementID"></param>
        /// <returns>true if the element has at least one materiallist</returns>
        Result<bool> HasElementAnyMaterialList(Guid internalElementID);

        /// <summary>
        /// Applies material lists to the calculation data of the given proposal as the settings
        /// describe.
        /// </summary>
        Result ApplyMaterialListToCalculationData(ApplyMaterialListSettings applyMaterialListSettings, Proposal proposal);
            
        Result<List<MaterialItemInfo>> LoadComponentMaterialItemInfos(Guid componentID, Proposal proposal);

        /// <summary>
        /// Material items of a component are read and saved in the context of the proposal passed
        /// in.
        /// </summary>
        CoreErrorInfo SaveComponentMaterialItemInfos(Guid componentID, List<MaterialItemInfo> materialItemInfos, Proposal proposal);
    }
}
