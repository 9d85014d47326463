/*
 * Holds ConstructionKitHeader objects in a LeegooBuilderContainer; each of the three constructors
 * hands its argument (none, a list, or any sequence) straight to the matching base constructor.
 */
using System.Collections.Generic;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    public class ConstructionKitHeaders : LeegooBuilderContainer<ConstructionKitHeader>
    {
        #region Constructors
        public ConstructionKitHeaders() : base() { }
        public ConstructionKitHeaders(List<ConstructionKitHeader> list) : base(list) { }
        public ConstructionKitHeaders(IEnumerable<ConstructionKitHeader> collection) : base(collection) { }
        #endregion
    }
}
