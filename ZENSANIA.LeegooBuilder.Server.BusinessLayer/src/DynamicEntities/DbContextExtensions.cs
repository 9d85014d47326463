/*
 * Runs one raw SQL text command on the connection behind an Entity Framework context and discards
 * its result.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Query;
using System.Data;
using System.Data.Common;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DynamicEntities;

public static class DbContextExtensions
{
    public static void ExecuteSqlCommand(this DatabaseFacade database, string sql)
    {
        using (DbCommand command = database.GetDbConnection().CreateCommand())
        {
            command.CommandText = sql;
            command.CommandType = CommandType.Text;

            // Opens through the facade so the context tracks the open connection; nothing here
            // closes it afterward.
            database.OpenConnection();

            command.ExecuteNonQuery();
        }
    }
}
