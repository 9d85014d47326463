/*
 * Translates between system codes, their texts and their short texts within one data group. Each
 * method loads the group's codes for the given language, or for the login language when none is
 * given, takes the first entry whose field matches, and returns the wanted field. When nothing
 * matches, or the returned text is null, the text lookups fall back to the input (a code as its
 * decimal string), while lookups that yield a code fall back to 0.
 */
using System.Linq;
using ZENSANIA.LeegooBuilder.Business.Contracts.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions;

[IsScriptRelevant]
public class SysCodesHelper : HelperBase, ISysCodesHelper
{
    public string CodeToText(int code, string dataGroup, string language = null)
    {
        // Example: code 7 missing from the group gives "7"; with duplicate codes, the first in the
        // order GetSysCodes returns wins.
        return this.Context.SysCodesService
               .GetSysCodes(dataGroup, language ?? this.Context.IdentityService.LoginLanguage)
               .FirstOrDefault(x => x.Code == code)?.Text ?? code.ToString();
    }

    public string CodeToShortText(int code, string dataGroup, string language = null)
    {
        return this.Context.SysCodesService
               .GetSysCodes(dataGroup, language ?? this.Context.IdentityService.LoginLanguage)
               .FirstOrDefault(x => x.Code == code)?.ShortText ?? code.ToString();
    }


    public int TextToCode(string text, string dataGroup, string language = null)
    {
        // A result of 0 cannot be told apart from an entry whose code really is 0.
        return this.Context.SysCodesService
                   .GetSysCodes(dataGroup, language ?? this.Context.IdentityService.LoginLanguage)
                   .FirstOrDefault(x => x.Text == text)?.Code ??
               0;
    }

    public int ShortTextToCode(string shortText, string dataGroup, string language = null)
    {
        return this.Context.SysCodesService
                   .GetSysCodes(dataGroup, language ?? this.Context.IdentityService.LoginLanguage)
                   .FirstOrDefault(x => x.ShortText == shortText)?.Code ??
               0;
    }

    public string TextToShortText(string text, string dataGroup, string language = null)
    {
        return this.Context.SysCodesService
               .GetSysCodes(dataGroup, language ?? this.Context.IdentityService.LoginLanguage)
               .FirstOrDefault(x => x.Text == text)?.ShortText ?? text;
    }

    public string ShortTextToText(string shortText, string dataGroup, string language = null)
    {
        return this.Context.SysCodesService
               .GetSysCodes(dataGroup, language ?? this.Context.IdentityService.LoginLanguage)
               .FirstOrDefault(x => x.ShortText == shortText)?.Text ?? shortText;
    }

    public SysCodesHelper(ScriptContext context, CustomScriptArgs args = null) : base(context, args)
    {
    }
}
