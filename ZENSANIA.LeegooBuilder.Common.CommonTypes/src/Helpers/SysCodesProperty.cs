/*
 * Holds one system-code property entry: its category, field name, data group, a short-form flag
 * and how its data is mapped.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public class SysCodesProperty
{
    public SysCodePropertyCategory Category { get; set; }

    public string FieldName { get; set; }

    /// <summary>Same as <see cref="FieldName"/>.</summary>
    public string PropertyName => FieldName;

    public string DataGrp { get; set; }

    public bool UseShortForm { get; set; }

    public PropertyDataMapping DataMapping { get; set; }

    /// <summary>
    /// Stores the arguments as given without checks; omitted arguments give no short form and
    /// PropertyDataMapping.Code.
    /// </summary>
    public SysCodesProperty(SysCodePropertyCategory category, string fieldName, string dataGrp, bool useShortForm = false, PropertyDataMapping dataMapping = PropertyDataMapping.Code)
    {
        Category = category;
        FieldName = fieldName;
        DataGrp = dataGrp;
        UseShortForm = useShortForm;
        DataMapping = dataMapping;
    }
}
