/*
 * Adds a CustomTable row for every base table in the dbo schema whose name starts with Z and that
 * has no row yet. Each new row is credited to the fallback user. Then every custom table is marked
 * as dynamic-entity relevant and everything is saved in one bulk save.
 */
using System;
using System.Linq;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Entities.Helpers;
using ZENSANIA.LeegooBuilder.Server.StartupScripts.Interface;

namespace ZENSANIA.LeegooBuilder.Server.StartupScripts.Scripts
{
  public class Scrtipt_015_InitializeCustomTableIsDynamicEntitiesRelevant : IStartupScript
  {
    public OperationResult Migrate(Entity context)
    {
      try
      {
        var databaseTableNames = context.RawSqlQuery(
          @"select TABLE_NAME from INFORMATION_SCHEMA.TABLES where TABLE_TYPE = 'BASE TABLE' and TABLE_SCHEMA = 'dbo' and TABLE_NAME like 'Z%' order by TABLE_NAME",
          reader => reader.GetString(0));

        var tableNames = context.CustomTable.Select(x => x.TableName).ToList();

        // Except is a set difference: names must match exactly to count as registered, and
        // duplicate names are collapsed.
        databaseTableNames.Except(tableNames).ForEach(item =>
        {
          context.CustomTable.Add(new CustomTable()
          {
            IsDynamicEntityRelevant = true,
            TableName = item,
            CreateDate = DateTime.Now,
            CreatorID = context.GetFallbackUser()
          });
        });

        // The rows added above are not saved yet, but they already carry true.
        context.CustomTable?.ForEach(table => { table.IsDynamicEntityRelevant = true; });

        context.BulkSaveChanges();

        return new Ok();
      }
      catch (Exception e)
      {
        return new Error(e);
      }
    }
  }
}
