/*
 * A serializable list of indexes whose Clone gives a deep copy, with each index cloned along with
 * its own columns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    /// <summary>
    /// The collection of index items
    /// </summary>
    [DataContract]
    public class Indexes : LeegooBuilderContainer<Index>, ICloneable
    {
        public Indexes()
        {}

        public Indexes(List<Index> list)
            : base(list)
        { }

        public Indexes(IEnumerable<Index> collection)
            : base(collection)
        { }

        public object Clone()
        {
            Indexes clone = new Indexes();
            // Each entry is cloned through Index.Clone; a null entry throws
            // NullReferenceException.
            this.ForEach(x => clone.Add((Index)x.Clone()));
            return clone;
        }
    }
}
