/*
 * Loads the country system codes in one language on a thread-pool task and maps each item to a
 * Country.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Support
{
    /// <summary>
    /// The countries, which are the system codes of data group LAND.
    /// </summary>
    public class CountryStore
    {
        private const string CountryDataGroup = "LAND";

        public Task<List<Country>> FindByLanguage(string language)
        {
            // Code becomes ID, short text becomes ISO2 and text becomes FriendlyName; ToList runs
            // the query inside the task, so the repository is read off the caller's thread.
            return Task.Run(() => DataRepository.Repository<ISysCodesRepository>().LoadSysCodes(CountryDataGroup, language)
                .Select(x => new Country { ID = x.Code, ISO2 = x.ShortText, FriendlyName = x.Text })
                .ToList());
        }
    }
}
