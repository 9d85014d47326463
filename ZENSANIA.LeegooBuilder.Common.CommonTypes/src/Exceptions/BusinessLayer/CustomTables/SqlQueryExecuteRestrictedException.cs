/*
 * Business-layer exception for custom tables that takes only a message, without an inner
 * exception.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.CustomTables;

public class SqlQueryExecuteRestrictedException : BusinessLayerException
{
    public SqlQueryExecuteRestrictedException(string message) : base(message)
    {

    }
}
