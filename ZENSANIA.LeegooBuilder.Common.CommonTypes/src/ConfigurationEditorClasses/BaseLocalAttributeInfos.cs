/*
 * A list of BaseLocalAttributeInfo entries that adds no members to List<T>.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses
{
    public class BaseLocalAttributeInfos : List<BaseLocalAttributeInfo>
    {
    }
}
