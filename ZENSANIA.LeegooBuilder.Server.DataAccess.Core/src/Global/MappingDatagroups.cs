/*
 * Typed collection of MappingDatagroup rows; its constructors only forward to the
 * LeegooBuilderContainer base, starting empty, from a list, or from any enumerable.
 */
using System.Collections.Generic;
using ZENSANIA.DataTransfer;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    public class MappingDatagroups : LeegooBuilderContainer<MappingDatagroup>
    {

        public MappingDatagroups()
        { 
        }

        public MappingDatagroups(List<MappingDatagroup> list) : base(list)
        {

        }

        public MappingDatagroups(IEnumerable<MappingDatagroup> collection) : base(collection)
        {

        }
    }

}
