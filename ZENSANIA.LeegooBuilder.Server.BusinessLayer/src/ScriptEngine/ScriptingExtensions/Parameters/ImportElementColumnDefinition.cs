/*
 * Pairs a property name with a column number; there is no parameterless constructor, so both
 * values are given at creation, though either can be reset later.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions.Parameters;

[IsScriptRelevant]
public class ImportElementColumnDefinition
{
    public string PropertyName { get; set; }
    public int    ColumnNumber { get; set; }

    public ImportElementColumnDefinition(string propertyName, int columnNumber)
    {
        this.PropertyName = propertyName;
        this.ColumnNumber = columnNumber;
    }
}
