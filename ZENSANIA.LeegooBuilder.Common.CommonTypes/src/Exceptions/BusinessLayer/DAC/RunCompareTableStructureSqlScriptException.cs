/*
 * Business-layer exception in the DAC area with message, message-plus-inner and parameterless
 * constructors, all forwarded to BusinessLayerException without extra state.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.DAC;

public class RunCompareTableStructureSqlScriptException : BusinessLayerException
{
    public RunCompareTableStructureSqlScriptException(string message) : base(message)
    {

    }
    public RunCompareTableStructureSqlScriptException(string message, Exception innerException) : base(message, innerException)
    {

    }

    public RunCompareTableStructureSqlScriptException() : base()
    {
    }
}
