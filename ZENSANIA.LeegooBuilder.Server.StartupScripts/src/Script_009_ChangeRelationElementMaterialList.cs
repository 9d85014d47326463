/*
 * Copies each element's material rows that have no calculation link so that every calculation data
 * record of that element gets its own copy, then deletes the unlinked originals. The column list
 * is read from the table itself, which keeps the copy SQL in step with the schema. All per-element
 * work runs inside one transaction: it is committed at the end and rolled back if any step throws.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;
using Microsoft.EntityFrameworkCore;

// ReSharper disable CheckNamespace

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts;

public class Script_009_ChangeRelationElementMaterialList : IStartupScript
{
    public OperationResult Migrate(Entity context)
    {
        // TOP 1 reads a single row just to learn the column names through MapColumn. An empty
        // table yields no row, and the method returns Ok. An exception here is not caught by this
        // method.
        var properties = context.RawSqlQuery("SELECT TOP 1 * FROM STAMM_MATERIALDATA", MapColumn)
                                .FirstOrDefault();

        if (properties is null || !properties.Any())
        {
            // in this environment nothing to do
            return new Ok();
        }

        // The primary key and the two link columns are left out. With extra columns A and B, cols
        // is "A,B", and the insert becomes "insert into STAMM_MATERIALDATA
        // (STAMM_CALCULATIONDATA_ID, A,B) select {0}, A,B ...".
        var cols = string.Join(',', properties
                                    .Except(new List<string>
                                            {
                                                    "STAMM_MATERIALDATA_ID",
                                                    "STAMM_BASE_ID",
                                                    "STAMM_CALCULATIONDATA_ID"
                                            }));

        try
        {
            context.Database.BeginTransaction();

            // ToList loads all element IDs before the loop, so no reader on this query is still
            // open while the loop runs SaveChanges and raw commands.
            foreach (var internalElementId in context.ElementCalculationMaterialData.AsNoTracking().Select(item => item.InternalElementID).Distinct().ToList())
            {
                var calcDataIds =
                        context.ElementCalculationData
                               .AsNoTracking()
                               .Where(item => item.InternalElementID == internalElementId)
                               .Select(item => item.ElementCalculationDataID)
                               .ToList();

                // An element with no calculation data gets one, valid from today with no end date,
                // so its material rows still have a record to attach to.
                if (!calcDataIds.Any())
                {
                    var newCalcData = new ElementCalculationData
                                      {
                                              InternalElementID = internalElementId,
                                              ValidFrom = DateTime.Today,
                                              ValidTo = DateTime.MaxValue
                                      };
                    var result = context.ElementCalculationData.Add(newCalcData);
                    context.SaveChanges();
                    // The ID is read after SaveChanges, so it is the database value.
                    calcDataIds.Add(result.Entity.ElementCalculationDataID);
                }

                // Each calculation record gets a full copy of the unlinked rows. For example, 3
                // calculation records and 2 unlinked rows produce 6 inserted rows before the
                // delete.
                foreach (var newCalcDataId in calcDataIds)
                {
                    var updateCmd = "insert into STAMM_MATERIALDATA (STAMM_CALCULATIONDATA_ID, " + cols +
                                    ") select {0}, " + cols +
                                    " from STAMM_MATERIALDATA where STAMM_BASE_ID = {1} and STAMM_CALCULATIONDATA_ID is NULL";

                    // ExecuteSqlRaw passes the {0} and {1} values as parameters. The column list
                    // is joined into the SQL text directly.
                    context.Database.ExecuteSqlRaw(updateCmd, newCalcDataId, internalElementId);
                }

                // Deletes the element's rows that had no calculation link; rows already linked
                // before this run are kept.
                var deleteCmd = @"delete from STAMM_MATERIALDATA where STAMM_BASE_ID = {0} and STAMM_CALCULATIONDATA_ID is NULL";
                context.Database.ExecuteSqlRaw(deleteCmd, internalElementId);
            }

            context.Database.CommitTransaction();
            return new Ok();
        }
        catch (Exception ex)
        {
            context.Database.RollbackTransaction();
            return new Error(ex, false);
        }
    }

    /// <summary>
    /// Returns the column names in ordinal order and ignores the row's values.
    /// </summary>
    private List<string> MapColumn(System.Data.Common.DbDataReader arg)
    {
        var result = new List<string>();
        for (var index = 0; index < arg.FieldCount; index++)
        {
            result.Add(arg.GetName(index));
        }

        return result;
    }
}
