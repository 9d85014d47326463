/*
 * Returns the text for the placeholders CURRENTDATE, CURRENTDATE.TOLONGSPELL and CURRENTTIME,
 * matched ignoring case, and an empty string for any other field.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    public static class SubstituteGeneralFields
    {
        public static string SubstituteGeneralField(string field, string profile, string language)
        {
            string tempValue = string.Empty;
            if (field.ToUpper() == "CURRENTDATE")
            {
                // Dates use the short or long pattern of the format info translated for profile
                // and language, while the time uses the current culture's short time pattern.
                var formatInfo = DateTimeExtensions.GetTranslatedDateTimeFormatInfo(profile, language);
                tempValue = DateTime.Now.ToString(formatInfo.ShortDatePattern, formatInfo);
            }
            else if (field.ToUpper() == "CURRENTDATE.TOLONGSPELL")
            {
                var formatInfo = DateTimeExtensions.GetTranslatedDateTimeFormatInfo(profile, language);
                tempValue = DateTime.Now.ToString(formatInfo.LongDatePattern, formatInfo);
            }
            else if (field.ToUpper() == "CURRENTTIME")
                tempValue = DateTime.Now.ToShortTimeString();
            return tempValue;
        }
    }
}
