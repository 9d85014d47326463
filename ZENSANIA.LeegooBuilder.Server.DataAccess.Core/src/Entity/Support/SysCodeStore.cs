using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Support
{
    /// <summary>
    /// Reads system codes through the current data repository.
    /// </summary>
    public class SysCodeStore
    {
        /// <summary>
        /// All items of the data group, in every language.
        /// </summary>
        public Task<List<SysCodeItem>> GetSysCodeItemList(string dataGroup)
        {
            return Task.Run(() => DataRepository.Repository<ISysCodesRepository>().LoadSysCodes(dataGroup, null).ToList());
        }
    }
}
