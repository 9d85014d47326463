/*
 * Reads and writes custom-table records and the per-user rights attached to them, through a
 * context created from the injected factory on each call and disposed when that call ends. Reads
 * use no-tracking queries and project rows into info objects; writes load tracked entities, change
 * them and commit with a single SaveChanges. Exceptions raised inside each method are caught and
 * returned as Error results, so callers check the Result rather than catching. No state other than
 * the factory is shared between calls, and no call order is required.
 */
using System;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
// using ZENSANIA.DataTransfer.DTO.Common.Service;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using Error = ZENSANIA.DataTransfer.DTO.Common.Error;
using Ok = ZENSANIA.DataTransfer.DTO.Common.Ok;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomTables
{
    public class CustomTableRepository
    {
        private readonly LeegooContextFactory _dbFactory;

        public CustomTableRepository(LeegooContextFactory dbFactory)
        {
            _dbFactory = dbFactory;
        }

        /// <summary>
        /// Returns one info per stored right row whose table ID matches; an unknown ID gives an
        /// empty collection, not an Error.
        /// </summary>
        public Result<CustomTableRightInfos> GetCustomTableRights(Guid customTableID)
        {
            try
            {
                using var db = _dbFactory.Create();
                return new Ok<CustomTableRightInfos>(new CustomTableRightInfos(db.CustomTableRight
                    .AsNoTracking()
                    .Where(x => x.CustomTableID == customTableID)
                    .Select(x => new CustomTableRightInfo(x.CustomTableID, x.UserID))));
            }
            catch (Exception ex)
            {
                return new Error<CustomTableRightInfos>(ex);
            }
        }

        /// <summary>
        /// Same projection as GetCustomTableRights, filtered by user instead of table.
        /// </summary>
        public Result<CustomTableRightInfos> GetCustomTableRightsForUser(Guid userId)
        {
            try
            {
                using var db = _dbFactory.Create();
                return new Ok<CustomTableRightInfos>(new CustomTableRightInfos(db.CustomTableRight
                    .AsNoTracking()
                    .Where(x => x.UserID == userId)
                    .Select(x => new CustomTableRightInfo(x.CustomTableID, x.UserID))));
            }
            catch (Exception ex)
            {
                return new Error<CustomTableRightInfos>(ex);
            }
        }

        /// <summary>
        /// Syncs rights in one SaveChanges. With a table ID, stored rows for that table absent from
        /// the input are deleted, and matching input entries are removed from the caller's
        /// collection so they are not inserted twice. Whatever is left in the input is then added.
        /// Example: stored users A and B for table T, input A and C; B is removed, A is dropped
        /// from the input, and only C is added. With null, nothing is deleted and every input entry
        /// is added.
        /// </summary>
        public Result SaveCustomTableRights(CustomTableRightInfos customTableRightInfos, Guid? customTableIdForEntriesToRemove)
        {
            try
            {
                using var db = _dbFactory.Create();

                if (customTableIdForEntriesToRemove != null)
                {
                    // ToList materialises the rows first, so removing from the input collection
                    // inside the loop does not disturb this enumeration.
                    foreach (var customTableRight in db.CustomTableRight.Where(x => x.CustomTableID == customTableIdForEntriesToRemove.Value).ToList())
                    {
                        // A match needs both table ID and user ID equal; input entries for a
                        // different table never match here and fall through to the insert loop.
                        var customTableRightInfo = customTableRightInfos.FirstOrDefault(x => x.CustomTableId == customTableRight.CustomTableID && x.UserId == customTableRight.UserID);
                        if (customTableRightInfo == null)
                            db.CustomTableRight.Remove(customTableRight);
                        else
                            customTableRightInfos.Remove(customTableRightInfo);
                    }
                }

                foreach (var customTableRightInfo in customTableRightInfos)
                {
                    var customTableRight = new Common.DataTransferObjects.Entity.CustomTableRight
                    {
                        CustomTableID = customTableRightInfo.CustomTableId,
                        UserID = customTableRightInfo.UserId
                    };
                    db.CustomTableRight.Add(customTableRight);
                }

                // Deletions and insertions are committed together; if saving throws, the Error is
                // returned and the input collection has still been changed by the loop above.
                db.SaveChanges();
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        /// <summary>
        /// Lists every custom table, copying description, relevant type, dynamic-entity flag and
        /// category into each info.
        /// </summary>
        public Result<CustomTableInfos> LoadCustomTableList()
        {
            try
            {
                using var db = _dbFactory.Create();
                return new Ok<CustomTableInfos>(new CustomTableInfos(
                    db.CustomTable
                    .AsNoTracking()
                    .Select(x => new CustomTableInfo(x.ID, x.TableName, x.CreatorID) { Description = x.Description, RelevantType = x.RelevantType, IsDynamicEntityRelevant = x.IsDynamicEntityRelevant, Category = x.Category })));
            }
            catch (Exception ex)
            {
                return new Error<CustomTableInfos>(ex);
            }
        }

        /// <summary>
        /// Only the name and the dynamic-entity flag are set; the other columns keep their
        /// defaults.
        /// </summary>
        public Result<CustomTableInfo> CreateCustomTableInList(string tableName, bool setIsDynamicEntityRelevant)
        {
            try
            {
                using var db = _dbFactory.Create();
                var customTable = new CustomTable()
                {
                    TableName = tableName,
                    IsDynamicEntityRelevant = setIsDynamicEntityRelevant
                };

                db.CustomTable.Add(customTable);
                db.SaveChanges();

                // The info is built from the entity after SaveChanges, so it carries the ID and
                // CreatorID as they stand after the save; description, type and category are not
                // filled in.
                return new Ok<CustomTableInfo>(new CustomTableInfo(customTable.ID, customTable.TableName, customTable.CreatorID) { IsDynamicEntityRelevant = setIsDynamicEntityRelevant });
            }
            catch (Exception ex)
            {
                return new Error<CustomTableInfo>(ex);
            }
        }

        public Result DeleteCustomTableFromList(string customTableName)
        {
            try
            {
                using var db = _dbFactory.Create();
                // Lookup is by name and takes the first match, so only one table is deleted even
                // if several share the name.
                var customTable = db.CustomTable.FirstOrDefault(x => x.TableName == customTableName);
                if (customTable == null)
                {
                    // A missing name is reported as an Error without an exception being thrown.
                    return new Error($"Customer table with Name '{customTableName}' not found.");
                }

                db.CustomTable.Remove(customTable);
                db.SaveChanges();
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }

        public Result SaveCustomTableInfo(CustomTableInfo customTableInfo)
        {
            try
            {
                using var db = _dbFactory.Create();
                // The entity is loaded with tracking so that the property assignments below are
                // written by SaveChanges.
                var customTable = db.CustomTable.FirstOrDefault(x => x.ID == customTableInfo.TableId);
                if (customTable == null)
                {
                    return new Error($"Customer table with ID '{customTableInfo.TableId}' not found.");
                }

                // Only these four fields are copied; TableName and CreatorID in the input are
                // ignored.
                customTable.Description = customTableInfo.Description;
                customTable.RelevantType = customTableInfo.RelevantType;
                customTable.IsDynamicEntityRelevant = customTableInfo.IsDynamicEntityRelevant;
                customTable.Category = customTableInfo.Category;

                db.SaveChanges();
                return new Ok();
            }
            catch (Exception ex)
            {
                return new Error(ex);
            }
        }
    }
}
