using System;
using System.Globalization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants.PropertyExtensions
{
    /// <summary>
    /// Reads the user defined font of a view column (FONT_ATTRIBUTES) into its font properties.
    /// </summary>
    public static class FontPropertiesHelper
    {
        /// <summary>
        /// The attributes are words separated by ';', ',' or blanks: "bold", "italic", "underline" set the flags, a number
        /// sets the font size. Unknown words are skipped; without attributes the font properties stay as they are.
        /// </summary>
        public static void ParseFontAttributes(this IViewColumnDefinition viewColumnDefinition)
        {
            if (string.IsNullOrWhiteSpace(viewColumnDefinition?.FontAttributes))
            {
                return;
            }

            foreach (var part in viewColumnDefinition.FontAttributes.Split(new[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out var size))
                {
                    viewColumnDefinition.FontSize = size;
                }
                else if (part.Equals("bold", StringComparison.OrdinalIgnoreCase))
                {
                    viewColumnDefinition.IsFontBold = true;
                }
                else if (part.Equals("italic", StringComparison.OrdinalIgnoreCase))
                {
                    viewColumnDefinition.IsFontItalic = true;
                }
                else if (part.Equals("underline", StringComparison.OrdinalIgnoreCase))
                {
                    viewColumnDefinition.IsFontUnderline = true;
                }
            }
        }
    }
}
