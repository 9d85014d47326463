/*
 * Loads and saves the material list attached to one element calculation data record, plus
 * free-form extra columns kept in the STAMM_MATERIALDATA table. Reading first loads the typed rows
 * ordered by SequentialNumber. It then runs a raw query whose rows are reduced by
 * MapAdditionalFields to name/value collections and attached to items by matching LFD to
 * SequentialNumber. Saving syncs the typed rows (delete, update, insert) inside one transaction,
 * calls SaveChanges, then writes each extra field back with a raw UPDATE keyed on the same
 * calculation ID and sequential number. Failures are returned as Error results rather than thrown.
 */
using System.Data.Common;

using ZENSANIA.DataTransfer.DTO.Common;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;

using Microsoft.EntityFrameworkCore;

using Entity = ZENSANIA.LeegooBuilder.Server.Entities.Entity;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CalculationData
{
    public class MaterialListRepository : IMaterialListRepository
    {
        /// <summary>
        /// Each public method creates and disposes its own context from this factory, so no context
        /// or tracked entity is shared between calls.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;

        public MaterialListRepository(LeegooContextFactory dbFactory)
        {
            _dbFactory = dbFactory;
        }

        public Result<List<MaterialItemInfo>> LoadMaterialItemInfosForElementCalculationData(
            Guid elementCalculationDataID)
        {
            try
            {
                using (var dbcontext = _dbFactory.Create())
                {
                    // AsNoTracking because the rows are only copied into MaterialItemInfo objects;
                    // the ordering fixes the order of the returned list.
                    var dbMaterialItemInfos =
                        dbcontext.ElementCalculationMaterialData.AsNoTracking().Where(x =>
                            x.ElementCalculationDataID == elementCalculationDataID).OrderBy(y => y.SequentialNumber).ToList();

                    var materialItemInfos = new List<MaterialItemInfo>();

                    foreach (var dbMaterialItemInfo in dbMaterialItemInfos)
                    {
                        var materialItemInfo = new MaterialItemInfo(dbMaterialItemInfo);
                        materialItemInfos.Add(materialItemInfo);
                    }

                    // Each row of the raw result is passed through MapAdditionalFields, giving one
                    // field-value collection per STAMM_MATERIALDATA row of this calculation data.
                    var additionalFields = dbcontext.RawSqlQuery(
                        $"SELECT * FROM STAMM_MATERIALDATA WHERE STAMM_CALCULATIONDATA_ID = '{elementCalculationDataID}'",
                        MapAdditionalFields);

                    foreach (var additionalField in additionalFields)
                    {
                        // Rows whose LFD value is not a boxed int, such as a DBNull or another
                        // numeric type, are ignored and attach nothing.
                        if (additionalField["LFD"] is int stammMaterialDataLfd)
                        {
                            // Matching uses SequentialNumber; if two items share a number, only
                            // the first one receives the fields.
                            var materialItemInfo =
                                materialItemInfos.FirstOrDefault(x => x.SequentialNumber == stammMaterialDataLfd);

                            if (materialItemInfo != null)
                            {
                                // LFD is dropped before attaching, so that the save path, which
                                // writes every key back as a column, does not write LFD as an
                                // ordinary field.
                                additionalField.Remove("LFD");
                                materialItemInfo.MaterialDataFieldValues = additionalField;
                            }
                        }
                    }

                    return new Ok<List<MaterialItemInfo>>(materialItemInfos);
                }
            }
            catch (Exception e)
            {
                return new Error<List<MaterialItemInfo>>(e);
            }
        }

        private MaterialDataFieldValues MapAdditionalFields(DbDataReader dataReader)
        {
            var materialDataFieldValues = new MaterialDataFieldValues();

            // The loop starts at ordinal 1, so the first column of the result is never read.
            for (int i = 1; i < dataReader.FieldCount; i++)
            {
                string fieldName = dataReader.GetName(i);

                // Skip standard fields
                if (fieldName.EqualsAny("STAMM_BASE_ID", "STAMM_CALCULATIONDATA_ID",
                        "ID", "BEMERKUNG",
                        "BENENNUNG", "MENGE",
                        "CHG_DATE", "REC_DATE",
                        "REC_USER", "CHG_USER"))
                {
                    continue;
                }

                object fieldValue = dataReader.GetValue(i);
                // Null columns are left out, so an item only carries fields that hold a value; a
                // later save never writes nulls for them.
                if (fieldValue != DBNull.Value)
                {
                    materialDataFieldValues.Add(fieldName, fieldValue);
                }
            }

            return materialDataFieldValues;
        }

        private void Assign(ElementCalculationMaterialData elementCalculationMaterialData, MaterialItemInfo materialItemInfo,
            Guid? elementCalculationDataID)
        {
            // A null ID keeps the record's current calculation ID; both calls in this class pass a
            // value.
            if (elementCalculationDataID != null)
                elementCalculationMaterialData.ElementCalculationDataID = elementCalculationDataID.Value;

            elementCalculationMaterialData.SequentialNumber = materialItemInfo.SequentialNumber;
            elementCalculationMaterialData.ID = materialItemInfo.MaterialDataID;
            elementCalculationMaterialData.Description = materialItemInfo.Description;
            elementCalculationMaterialData.Remark = materialItemInfo.Remark;
            elementCalculationMaterialData.Quantity = materialItemInfo.Quantity;
        }

        public Result SaveMaterialItemInfosForElementCalculationData(Guid elementCalculationDataID,
            List<MaterialItemInfo> materialItemInfos)
        {
            using (var dbcontext = _dbFactory.Create())
            {
                try
                {
                    // Deletes, updates, inserts and the raw column updates all run in this one
                    // transaction, so a failure in any of them is rolled back in the catch block.
                    dbcontext.Database.BeginTransaction();
                    {
                        // This is a query, not a list: it is run again by the foreach below and by
                        // each All call further down.
                        var dbMaterialItemInfos =
                            dbcontext.ElementCalculationMaterialData.Where(x =>
                                x.ElementCalculationDataID == elementCalculationDataID);
                        //delete missing material item data objects
                        foreach (var currentMaterialItem in dbMaterialItemInfos)
                        {
                            // For example, stored rows 1, 2, 3 with incoming items 1, 3, 4: row 2
                            // is removed, rows 1 and 3 are updated in place, and item 4 is
                            // inserted by the next loop.
                            var materialItemInfo = materialItemInfos.FirstOrDefault(x =>
                                x.SequentialNumber ==
                                currentMaterialItem.SequentialNumber);
                            if (materialItemInfo == null)
                            {
                                dbcontext.ElementCalculationMaterialData.Remove(currentMaterialItem);
                                continue;
                            }

                            Assign(currentMaterialItem, materialItemInfo, elementCalculationDataID);
                        }

                        foreach (var materialItemInfo in materialItemInfos)
                        {
                            // This re-queries the database, and SaveChanges has not run yet, so
                            // deleted rows still count as present and only numbers absent from the
                            // stored rows are inserted.
                            if (dbMaterialItemInfos.All(item =>
                                    item.SequentialNumber != materialItemInfo.SequentialNumber))
                            {
                                var dbMaterialItemInfo = new ElementCalculationMaterialData();
                                Assign(dbMaterialItemInfo, materialItemInfo, elementCalculationDataID);
                                dbcontext.ElementCalculationMaterialData.Add(dbMaterialItemInfo);
                            }
                        }

                        // New rows must be written before the raw updates below, since those
                        // UPDATE statements only affect rows that already exist.
                        dbcontext.SaveChanges();

                        foreach (var materialItemInfo in materialItemInfos)
                        {
                            // Items whose row cannot be found are skipped, so their extra fields
                            // are not saved.
                            var dbMaterialItemInfo = dbcontext.ElementCalculationMaterialData.FirstOrDefault(x =>
                                x.ElementCalculationDataID == elementCalculationDataID &&
                                x.SequentialNumber == materialItemInfo.SequentialNumber);
                            if (dbMaterialItemInfo != null)
                            {
                                var materialDataFieldValues = materialItemInfo.MaterialDataFieldValues;
                                if (materialDataFieldValues != null)
                                {
                                    foreach (var kvp in materialDataFieldValues)
                                    {
                                        // The column name is bracket-quoted with any ] doubled, so
                                        // a key A]B becomes [A]]B]; the {0}, {1}, {2} placeholders
                                        // are sent by ExecuteSqlRaw as parameters, not pasted into
                                        // the text.
                                        string sqlUpdateQueryString =
                                            "UPDATE STAMM_MATERIALDATA SET [" + kvp.Key.Replace("]", "]]") + "] = {0} WHERE STAMM_CALCULATIONDATA_ID = {1} AND LFD = {2}";

                                        dbcontext.Database.ExecuteSqlRaw(
                                            sqlUpdateQueryString,
                                            kvp.Value, elementCalculationDataID,
                                            materialItemInfo.SequentialNumber);
                                    }
                                }
                            }
                        }

                        dbcontext.Database.CommitTransaction();
                    }
                }
                catch (Exception e)
                {
                    dbcontext.Database.RollbackTransaction();
                    return new Error(e);
                }

                return new Ok();
            }
        }

        public Result<bool> HasElementAnyMaterialList(Guid internalElementID)
        {
            using (var dbcontext = _dbFactory.Create())
            {
                try
                {
                    // The navigation to ElementCalculationData is translated into a join, so the
                    // result is true if any calculation data of this element has at least one
                    // material row.
                    return new Ok<bool>(dbcontext.ElementCalculationMaterialData.AsNoTracking().Any(item =>
                        item.ElementCalculationData.InternalElementID == internalElementID));
                }
                catch (Exception e)
                {
                    return new Error<bool>(e);
                }
            }
        }
    }
}
