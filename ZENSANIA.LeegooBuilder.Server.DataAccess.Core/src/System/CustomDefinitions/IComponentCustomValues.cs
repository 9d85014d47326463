/*
 * Gives string-keyed access to a component's custom values, records where each property value came
 * from, and can initialize values from an Element.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions
{
    public interface IComponentCustomValues
    {
        CustomValueType this[string propertyName] { get; set; }
        Dictionary<string, PropertyValueSource> PropertyValueSources { get; }
        string AssignValue(string propertyName, string value, PropertyValueSource? propertyValueSource);
        bool InitializeFromElementCustomDefinitionValue(Element element, string propertyName = null);
    }
}
