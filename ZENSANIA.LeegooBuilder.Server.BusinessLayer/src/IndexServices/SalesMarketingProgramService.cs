/*
 * Declares SalesMarketingProgramService, implementing ISalesMarketingProgramService, with no
 * members of its own.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.IndexServices
{
    public class SalesMarketingProgramService : ISalesMarketingProgramService
    {
    }
}
