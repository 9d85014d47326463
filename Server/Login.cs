using System.Globalization;
using System.Security.Claims;
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Server.Start;

/// <summary>
/// The host's part of a call: the business layer runs for the principal of the caller's token, in the login language
/// and culture. The language is the user's own (SYS_BENUTZER.SPRACHE, which ILBUsersService.SetLoginLanguageForCurrentUser
/// stores), else the system's default language, else its region culture; the culture is that language's.
/// </summary>
public static class Login
{
    public static Result Begin(IComponentContext context, ClaimsPrincipal principal)
    {
        var identity = context.Resolve<IIdentityService>();
        var result = identity.SetCurrentUser(principal);
        if (!result.Successful)
        {
            return result;
        }

        var settings = context.Resolve<ISysSettingsService>();
        var language = context.Resolve<ILBUsersService>().GetLBUserForUserID(identity.LoginUserID.Value)?.Language;
        if (string.IsNullOrEmpty(language))
        {
            language = settings.GetDefaultLanguage() ?? settings.GetParameterValue(SysSettingsParameter.REGIONCULTURE);
        }

        identity.LoginLanguage = language;
        identity.LoginCulture = CultureInfo.GetCultureInfo(language);
        return result;
    }
}
