/*
 * Business-layer exception with the same three forwarding constructors as the table-structure
 * variant; catching BusinessLayerException also catches this one.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DAC;

public class RunSqlScriptsException : BusinessLayerException
{
    public RunSqlScriptsException(string message) : base(message)
    {

    }
    public RunSqlScriptsException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public RunSqlScriptsException() : base()
    {
    }
}
