namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

/// <summary>
/// Markers in template text field names: a field whose name contains "$" and the marker's number
/// belongs to a document module, a repetition area, a table cell or a global attribute.
/// </summary>
public enum EnumTemplateMarker
{
    TemplateMarkerDocBaustein = 1,
    TemplateMarkerRepBereich = 2,
    TemplateMarkerTblCell = 3,
    TemplateMarkerAttrGlobal = 4
}
