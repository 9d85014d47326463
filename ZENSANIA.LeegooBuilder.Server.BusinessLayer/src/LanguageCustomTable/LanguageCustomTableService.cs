/*
 * Forwards each request about language custom table headers and entries to the matching
 * repository, which it fetches from the identity service on every call and returns unchanged. The
 * class holds no state of its own; it relies on the identity service given to the base class.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.LanguageCustomTable
{
    public class LanguageCustomTableService : ServiceBase
    {
        /// <summary>
        /// The identity service goes to the base class and is read back through IdentityService for
        /// every repository lookup.
        /// </summary>
        public LanguageCustomTableService(IIdentityService identityService) : base(identityService)
        {
        }

        internal LanguageCustomTableHeaderItem GetLanguageCustomTableHeader(string termID)
        {
            return IdentityService.Repository<ILanguageCustomTableHeadersRepository>().GetByTermID(termID);
        }

        internal LanguageCustomTableHeaderItem NewLanguageCustomTableHeader()
        {
            return IdentityService.Repository<ILanguageCustomTableHeadersRepository>().NewLanguageCustomTableHeader();
        }

        internal LanguageCustomTableEntry NewLanguageCustomTableEntry(Guid headerID)
        {
            return IdentityService.Repository<ILanguageCustomTableEntriesRepository>().NewLanguageCustomTableEntry(headerID);
        }

        internal LanguageCustomTableEntry GetEntry(string termID, string language)
        {
            return IdentityService.Repository<ILanguageCustomTableEntriesRepository>().GetEntry(termID, language);
        }

        /// <summary>
        /// Only headers can be saved through this class; the repository's CoreErrorInfo is the
        /// whole result of the save.
        /// </summary>
        internal CoreErrorInfo SaveLanguageCustomTableHeaderItem(LanguageCustomTableHeaderItem item)
        {
            return IdentityService.Repository<ILanguageCustomTableHeadersRepository>().Save(item);
        }


    }
}
