/*
 * Converts values among a sys-code item's numeric code, its ShortText and its Text within one data
 * group, optionally narrowed to one language. Each method loads the group's items and takes the
 * first match; a null sysCodes or no match returns the input unchanged, or 0 for the integer
 * lookups.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;

public static class SubstituteFromSysCodes
{
    /// <summary>
    /// A null useShortText skips the lookup and returns the number as text; true picks ShortText
    /// and false picks Text. E.g. code 3 with ShortText "A" and Text "Alpha" gives "A", "Alpha" or
    /// "3".
    /// </summary>
    public static string SubstituteCodeFromSysCodes(int value, SysCodes sysCodes, string dataGroup,
        bool? useShortText = false, string language = null)
    {
        if (useShortText == null)
        {
            return value.ToString();
        }

        var items = sysCodes?.GetSysCodeItemsForDataGroup(dataGroup);
        // A null or empty language matches any language and takes the first item in list order;
        // otherwise languages compare case-insensitively in the current culture.
        var sysCode = string.IsNullOrEmpty(language)
            ? items?.FirstOrDefault(item => item.Code == value)
            : items?.FirstOrDefault(item => item.Code == value && item.Language.Equals(language, StringComparison.CurrentCultureIgnoreCase));

        if (sysCode is not null)
        {
            return useShortText.GetValueOrDefault() ? sysCode.ShortText : sysCode.Text;
        }

        return value.ToString();
    }

    /// <summary>
    /// Maps a short text back to its code, ignoring language, then formats that code through
    /// SubstituteCodeFromSysCodes, where only the second lookup uses language.
    /// </summary>
    public static string SubstituteShortTextFromSysCodes(string value, SysCodes sysCodes, string dataGroup,
        bool? bShortText, string language = null)
    {
        var items = sysCodes?.GetSysCodeItemsForDataGroup(dataGroup);
        var code = items?.FirstOrDefault(item => item.ShortText == value)?.Code;
        if (code is not null)
        {
            return SubstituteCodeFromSysCodes(code.Value, sysCodes, dataGroup, bShortText, language);
        }

        return value;

    }

    /// <summary>
    /// Returns the Text of the first item whose ShortText equals value exactly and
    /// case-sensitively, or value unchanged when none matches.
    /// </summary>
    public static string SubstituteDevsToDevalFromSysCodes(string value, SysCodes sysCodes, string dataGroup, string language = null)
    {
        var items = sysCodes?.GetSysCodeItemsForDataGroup(dataGroup);
        var code = string.IsNullOrEmpty(language)
            ? items?.FirstOrDefault(item => item.ShortText == value)
            : items?.FirstOrDefault(item => item.ShortText == value && item.Language.Equals(language, StringComparison.CurrentCultureIgnoreCase));
        if (code is null)
        {
            return value;
        }

        return code.Text;
    }

    /// <summary>
    /// Unlike the other lookups, ShortText compares case-insensitively in the invariant culture; no
    /// match, or a match without a code, returns 0, the same as an item whose code is 0.
    /// </summary>
    public static int SubstituteDevsToLfdnrFromSysCodes(string value, SysCodes sysCodes, string dataGroup, string language = null)
    {
        var lfdnr = 0;
        var items = sysCodes?.GetSysCodeItemsForDataGroup(dataGroup);
        var code = string.IsNullOrEmpty(language)
            ? items?.FirstOrDefault(item => item.ShortText.Equals(value, StringComparison.InvariantCultureIgnoreCase))
            : items?.FirstOrDefault(item => item.ShortText.Equals(value, StringComparison.InvariantCultureIgnoreCase) && item.Language.Equals(language, StringComparison.CurrentCultureIgnoreCase));
        if (code is not null)
        {
            if (code.Code.HasValue)
            {
                lfdnr = code.Code.Value;
            }
        }


        return lfdnr;
    }


    /// <summary>
    /// Works like the ShortText-to-code lookup but matches Text case-sensitively, returning 0 when
    /// no match or no code is found.
    /// </summary>
    public static int SubstituteDevalToLfdnrFromSysCodes(string value, SysCodes sysCodes, string dataGroup, string language = null)
    {
        var lfdnr = 0;
        var items = sysCodes?.GetSysCodeItemsForDataGroup(dataGroup);
        var code = string.IsNullOrEmpty(language)
            ? items?.FirstOrDefault(item => item.Text == value)
            : items?.FirstOrDefault(item => item.Text == value && item.Language.Equals(language, StringComparison.CurrentCultureIgnoreCase));
        if (code is not null)
        {
            if (code.Code.HasValue)
            {
                lfdnr = code.Code.Value;
            }
        }


        return lfdnr;
    }
    /// <summary>
    /// Inverse of SubstituteDevsToDevalFromSysCodes: it finds an item by exact Text and returns its
    /// ShortText, or value unchanged.
    /// </summary>
    public static string SubstituteDevalToDevsFromSysCodes(string value, SysCodes sysCodes, string dataGroup, string language = null)
    {
        var items = sysCodes?.GetSysCodeItemsForDataGroup(dataGroup);
        var code = string.IsNullOrEmpty(language)
            ? items?.FirstOrDefault(item => item.Text == value)
            : items?.FirstOrDefault(item => item.Text == value && item.Language.Equals(language, StringComparison.CurrentCultureIgnoreCase));
        if (code is null)
        {
            return value;
        }

        return code.ShortText;
    }

}
