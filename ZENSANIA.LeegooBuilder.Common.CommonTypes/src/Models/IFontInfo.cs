/*
 * Font settings a caller can read and change: name, colors, styles, size, script position and
 * underline.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public interface IFontInfo
    {
        string Name { get; set; }
        System.Drawing.Color Color { get; set; }
        System.Drawing.Color BackGroundColor { get; set; }
        bool Bold { get; set; }
        bool Italic { get; set; }
        bool StrikeThrough { get; set; }
        /// <summary>
        /// FontFamily is held as an int.
        /// </summary>
        int FontFamily { get; set; }
        double Size { get; set; }
        /// <summary>
        /// Script and Underline take the ScriptType and UnderlineType enums from this namespace.
        /// </summary>
        ScriptType Script { get; set; }
        UnderlineType Underline { get; set; }
        bool ThemeColor { get; set; }
    }

}
