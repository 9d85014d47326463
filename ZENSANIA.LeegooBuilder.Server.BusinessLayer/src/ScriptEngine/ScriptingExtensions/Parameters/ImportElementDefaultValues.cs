/*
 * Holds the default field values for imported elements; the parameterless constructor fills every
 * property, so a new instance never carries a null string.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions.Parameters;

[IsScriptRelevant]
public class ImportElementDefaultValues
{
    public string GroupCharacteristics { get; set; }
    public int    IsExternalSupply     { get; set; }
    public int    IsLongLeadItem       { get; set; }
    public int    IsSumItem            { get; set; }
    public int    IsFreeItem           { get; set; }
    public string ElementType          { get; set; }
    public string Flags                { get; set; }

    public int IsFixed { get; set; }

    /// <summary>
    /// Numeric switches start at 0, ElementType at "0", Flags at twelve '0' characters and
    /// GroupCharacteristics at six spaces.
    /// </summary>
    public ImportElementDefaultValues()
    {
        this.IsFixed              = 0;
        this.Flags                = "000000000000";
        this.ElementType          = "0";
        this.IsFreeItem           = 0;
        this.IsSumItem            = 0;
        this.IsLongLeadItem       = 0;
        this.IsExternalSupply     = 0;
        this.GroupCharacteristics = "      ";
    }
}
