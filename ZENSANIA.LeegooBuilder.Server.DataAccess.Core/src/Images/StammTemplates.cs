/*
 * A typed collection of StammTemplate records built on LeegooBuilderContainer. Its three
 * constructors pass nothing, a List or any IEnumerable to the matching base constructor and add no
 * behaviour of their own.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
    using global::System.Collections.Generic;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
  
    public class StammTemplates : LeegooBuilderContainer<StammTemplate>
    {
        public StammTemplates()
        {
        }
        
        public StammTemplates(global::System.Collections.Generic.List<StammTemplate> list)
            : base(list)
        {
        }
        public StammTemplates(global::System.Collections.Generic.IEnumerable<StammTemplate> collection)
            : base(collection)
        {
        }
    }
}
