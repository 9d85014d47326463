/*
 * Turns numeric system codes of one data group into display text in the logged-in user's language.
 */
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper
{
    public class SysCodesHelper
    {
        private readonly IIdentityService _identityService;
        private readonly ISysCodesService _sysCodesService;

        public SysCodesHelper(IIdentityService identityService, ISysCodesService sysCodesService)
        {
            _identityService = identityService;
            _sysCodesService = sysCodesService;
        }

        public System.Func<int?, string> GetCodeToTextConverter(string dataGroup)
        {
            // The codes and the language are read once, when the converter is created, and later
            // calls reuse that list.
            var codes = _sysCodesService.GetSysCodes(dataGroup, _identityService.LoginLanguage);

            // A null or unknown code yields null. If a code appears twice, the first entry's text
            // wins.
            return code => codes.FirstOrDefault(x => x.Code == code)?.Text;
        }
    }
}
