/*
 * Declares construction kit operations as signatures only: loading headers by language, type or
 * filter, loading a header's kit or combination matrix from a header argument without a return
 * value, creating, saving, copying and deleting headers and items, and setting combination matrix
 * values between two tree items.
 */
using System;
using System.Collections.Generic;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ConstructionKitHeader = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitHeader;
using ConstructionKitItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit.ConstructionKitItem;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contract for construction kits: headers, items, combination matrix and product infos.
    /// </summary>
    public interface IConstructionKitService
    {
        /// <summary>
        /// Copy returns a headers response, not a CoreErrorInfo.
        /// </summary>
        ConstructionKitHeadersResponse Copy(Guid copyFromMasterStructureID, string newName, int newTypeOfMasterStructure, Guid newRootInternalElementID);

        CoreErrorInfo CopyElementRules(ConstructionKitCopyElementRulesSettings constructionKitCopyElementRulesSettings);

        CoreErrorInfo DeleteByPrimaryKey(Guid masterStructureID);

        /// <summary>
        /// This overload adds a checkRuleHeader flag and the items already modified, next to the
        /// key.
        /// </summary>
        CoreErrorInfo DeleteByPrimaryKey(Guid primaryKeyValue, bool checkRuleHeader, IEnumerable<ConstructionKitItem> modifiedItems);

        void EliminateLockedEntries(ConstructionKitHeader constructionKitHeader, DateTime referenceDate);

        /// <summary>
        /// Returns a bool, while SetCombinationMatrixValue returns a nullable constraint and by
        /// default saves its change.
        /// </summary>
        bool FillCombinationMatrixValues(TreeStructureItem<ConstructionKitItem> item, TreeStructureItem<ConstructionKitItem> dependentItem, CombinationMatrixConstraintValue value);

        ConstructionKitHeaders GetKitHeadersWithFilter(FilterQuery filter, bool mustCheckCustomRights);

        void InitializeInsertedConstructionKitItems(ConstructionKitInitializeInsertedItemsSettings constructionKitInitializeInsertedItemsSettings);

        /// <summary>
        /// primaryKeyExclude leaves one header out of the name check.
        /// </summary>
        bool IsNameExists(string name, Guid primaryKeyExclude);

        void LoadCombinationMatrix(ConstructionKitHeader kitHeader);

        void LoadConstructionKit(ConstructionKitHeader kitHeader);

        ConstructionKitHeaders LoadKitHeaders(string language);

        ConstructionKitHeaders LoadKitHeadersByType(string language, MasterStructureType masterStructureType);

        ProductInfos LoadProductInfos(bool includeDocuments = true, bool includeImages = true);

        /// <summary>
        /// The new header comes back through the out parameter; the OperationResult tells whether
        /// it was made.
        /// </summary>
        OperationResult NewConstructionKitHeader(out ConstructionKitHeader constructionKitHeader);

        ConstructionKitItem NewConstructionKitItem();

        void NotifyConstructionKitUpdated();

        /// <summary>
        /// The header save takes options, while the item save takes only the items.
        /// </summary>
        CoreErrorInfo Save(ConstructionKitHeader kitHeader, SaveConstructionKitHeaderSettings options);

        CoreErrorInfo Save(IEnumerable<ConstructionKitItem> items);

        CombinationMatrixConstraint? SetCombinationMatrixValue(TreeStructureItem<ConstructionKitItem> item, TreeStructureItem<ConstructionKitItem> dependentItem, CombinationMatrixConstraintValue value, bool saveChanges = true);
    }
}
