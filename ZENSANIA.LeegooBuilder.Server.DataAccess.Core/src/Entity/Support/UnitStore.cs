using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Support
{
    /// <summary>
    /// The quantity units, which are the system codes of data group MENGENEINHEIT.
    /// </summary>
    public class UnitStore
    {
        private const string UnitDataGroup = "MENGENEINHEIT";

        public async Task<List<Unit>> FindAll()
        {
            var items = await new SysCodeStore().GetSysCodeItemList(UnitDataGroup);
            return items.Select(x => new Unit { Code = x.ShortText, Description1 = x.Text }).ToList();
        }
    }
}
