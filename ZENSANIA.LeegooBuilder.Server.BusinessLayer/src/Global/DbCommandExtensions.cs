/*
 * Creates a provider-specific parameter through the command, sets its name and value, attaches it,
 * and returns it for further adjustment.
 */
using System.Data.Common;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Global;

internal static class DbCommandExtensions
{
    internal static DbParameter AddParameter(this DbCommand cmd, string name, object value)
    {
        var parameter = cmd.CreateParameter();
        parameter.ParameterName = name;
        parameter.Value = value;
        cmd.Parameters.Add(parameter);
        return parameter;
    }
}
