/*
 * Returns a list of element class items through CoreResponse, plus an untyped OperationResult that
 * has no DataMember attribute.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses
{
    [DataContract]
    public class ElementClassItemResponse : CoreResponse<IList<ElementClassItem>>
    {
        public object OperationResult { get; set; }
    }
}
