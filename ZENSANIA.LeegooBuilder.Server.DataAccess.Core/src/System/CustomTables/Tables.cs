/*
 * A plain list of tables whose constructors pass an existing list or sequence to the base
 * container.
 */
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
   public class Tables : LeegooBuilderContainer<Table>
    {
       public Tables()
       {}

        public Tables(List<Table> list)
            : base(list)
        {}

        public Tables(IEnumerable<Table> collection)
            : base(collection)
        {}
    }
}
