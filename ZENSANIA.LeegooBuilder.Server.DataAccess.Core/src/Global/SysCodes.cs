/*
 * Container of SYS_CODES rows that adds a lazily filled per-data-group cache on top of
 * LeegooBuilderContainer. GetSysCodeItemsForDataGroup filters the container on the first request
 * for a group and stores the resulting list.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Interfaces;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    [IsScriptRelevant]
    public partial class SysCodes : LeegooBuilderContainer<SysCodeItem>
    {
        private ConcurrentDictionary<string, List<SysCodeItem>> _sysCodeItemsByDataGroup;

        public IEnumerable<SysCodeItem> GetSysCodeItemsForDataGroup(string dataGroup)
        {
            if (_sysCodeItemsByDataGroup == null)
                _sysCodeItemsByDataGroup = new ConcurrentDictionary<string, List<SysCodeItem>>();

            // Built once per group from the container's contents at that moment; later calls
            // return that stored list as it was built.
            if (!_sysCodeItemsByDataGroup.ContainsKey(dataGroup))
            {
                _sysCodeItemsByDataGroup.AddOrUpdate(dataGroup, this.Where(item => item.DataGroup == dataGroup).ToList());
            }

            return _sysCodeItemsByDataGroup[dataGroup];
        }

        #region Constructors
        /// <summary>
        /// Constructs a new EntityCollection to hold SysCodeItem items
        /// </summary>
        public SysCodes() : base() { }

        public SysCodes(List<SysCodeItem> list) : base(list) { }

        public SysCodes(IEnumerable<SysCodeItem> collection) : base(collection) { }
        #endregion
    }
}
