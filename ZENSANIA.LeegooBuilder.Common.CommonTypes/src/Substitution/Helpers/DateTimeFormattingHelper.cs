namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution.Helpers
{
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
    using System;
    using System.Globalization;

    public static class DateTimeFormattingHelper
    {
        /// <summary>
        /// Any input that is not a DateTime yields an empty string, including null.
        /// </summary>
        public static string FormatDateTime(object input, Enum longSpellMode, LanguageOptions langs)
        {
            DateTime dateTime;
            if (input is DateTime dt)
            {
                dateTime = dt;
            }
            else
            {
                return string.Empty;
            }
            
            // Determine culture from language options: langs.Culture -> langs.First -> CurrentCulture default
            string targetCulture = langs?.Culture ?? CultureInfo.CurrentCulture.IetfLanguageTag;
            // Culture decides the date patterns and translationCulture the month and day names; a
            // null langs falls back to the current culture for both.
            string translationCulture = langs?.First ?? CultureInfo.CurrentCulture.IetfLanguageTag;
            
            // Get translated culture with translated month/day names
            var translatedCulture = DateTimeExtensions.GetTranslatedDateTimeFormatInfo(targetCulture, translationCulture);
            
            // Choose format based on long/short mode using translated culture's patterns
            string format = (SysCodesSubstituteModeEnums.SubstituteMode)longSpellMode == SysCodesSubstituteModeEnums.SubstituteMode.ToLongText ? translatedCulture.LongDatePattern : translatedCulture.ShortDatePattern;
            
            // Format with translated culture info (includes translated month/day names)
            return dateTime.ToString(format, translatedCulture);
        }
    }
}
