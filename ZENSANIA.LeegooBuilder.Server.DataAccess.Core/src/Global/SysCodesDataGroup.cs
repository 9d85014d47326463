/*
 * Container of SysCodeItemDataGroup objects that reports whether the rows within any group carry
 * differing sequence numbers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    [IsScriptRelevant]
    public class SysCodesDataGroup : LeegooBuilderContainer<SysCodeItemDataGroup>
    {
        #region Constructors
        /// <summary>
        /// Constructs a new EntityCollection to hold SysCodeItemDataGroup items
        /// </summary>
        public SysCodesDataGroup() : base() { }
        public SysCodesDataGroup(List<SysCodeItemDataGroup> list) : base(list) { }

        public SysCodesDataGroup(IEnumerable<SysCodeItemDataGroup> collection) : base(collection) { }
        #endregion

        public bool HasSeparateOrder
        {
            get 
            {
                foreach (var dataGroup in this)
                {
                    // A group counts as separately ordered when its rows do not share exactly one
                    // distinct SequentialNumber: 1 and 1 give false, 1 and 2 give true, and a
                    // group with no rows also gives true because its count is 0. An empty
                    // container returns false.
                    if (dataGroup.DicOfSysCodes.Values.Select(x => x.SequentialNumber).Distinct().Count() != 1)
                        return true;
                }

                return false;
            }
        }
    }
}
