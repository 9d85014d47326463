/*
 * A typed collection of DatabasePermission entities built on LeegooBuilderContainer. Its three
 * constructors create an empty collection or hand an existing list or sequence to the matching
 * base constructor.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;

    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

    public class DatabasePermissions : LeegooBuilderContainer<DatabasePermission>
    {
        public DatabasePermissions()
        {
        }

        public DatabasePermissions(List<DatabasePermission> list) : base(list)
        {
        }

        public DatabasePermissions(IEnumerable<DatabasePermission> collection) : base(collection)
        {
        }
    }
}
