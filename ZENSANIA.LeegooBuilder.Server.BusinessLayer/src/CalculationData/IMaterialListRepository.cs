using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CalculationData
{
    /// <summary>
    /// Reads and writes the material item infos attached to element calculation data.
    /// </summary>
    public interface IMaterialListRepository
    {
        /// <summary>
        /// Lädt die MaterialItemInfos für die ElementCalculationId
        /// </summary>
        /// <param name="elementCalculationDataID"></param>
        /// <returns></returns>
        Result<List<MaterialItemInfo>> LoadMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID);

        /// <summary>
        /// Schreibt die MaterialItemInfos für die ElementCalculationId
        /// </summary>
        /// <param name="elementCalculationDataID"></param>
        /// <param name="materialItemInfos"></param>
        /// <returns></returns>
        Result SaveMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID, List<MaterialItemInfo> materialItemInfos);

        /// <summary>
        /// prüft ob Element bzw. unterhalb irgendein MaterialListData existiert
        /// </summary>
        /// <param name="internalElementID"></param>
        /// <returns></returns>
        Result<bool> HasElementAnyMaterialList(Guid internalElementID);

    }    
}
