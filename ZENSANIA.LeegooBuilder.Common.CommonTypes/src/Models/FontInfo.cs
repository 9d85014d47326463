/*
 * Holds font settings as nullable values so that any setting may be left unset, and exposes them
 * two ways: through the nullable public properties and through the explicit IFontInfo members,
 * which unwrap them. Colors are kept as System.Drawing.Color values but travel through
 * DataContractSerializer as HTML color strings via ColorHtml and BackGroundColorHtml.
 * SerializeToString and DeserializeFromString turn a font into UTF-8 XML text and back, and
 * CopyFrom copies every setting from another instance.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class FontInfo : IFontInfo
    {
        #region Ctor
        public FontInfo()
        {
        }

        /// <summary>
        /// A null font leaves every setting null, since CopyFrom returns early.
        /// </summary>
        public FontInfo(FontInfo font)
        {
            CopyFrom(font);
        }
        #endregion

        #region ApplyDefaultFont
        /// <summary>
        /// Sets the style values to a fixed baseline but leaves Color and FontFamily untouched, so
        /// they keep earlier values or stay null.
        /// </summary>
        public void ApplyDefaultFont()
        {
            Name = "Segoe UI";
            Size = 10;
            Italic = false;
            Bold = false;
            Underline = UnderlineType.None;
            StrikeThrough = false;
            Script = ScriptType.Baseline;
            BackGroundColor = global::System.Drawing.Color.Transparent;
            ThemeColor = false;
        }

        #endregion

        #region DataMember
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Not serialized directly; ColorHtml carries this value in the data contract, and
        /// BackGroundColorHtml does the same for BackGroundColor.
        /// </summary>
        [IgnoreDataMember]
        public Color? Color { get; set; }

        [IgnoreDataMember]
        public Color? BackGroundColor { get; set; }

        [DataMember]
        public String ColorHtml
        {
            // Returns null when no color is set, so an unset color is written as a null member.
            get
            {
                if (Color.HasValue)
                    return ColorTranslator.ToHtml(Color.Value);
                return null;
            }
            set
            {
                Color = ColorTranslator.FromHtml(value);
            }
        }

        [DataMember]
        public String BackGroundColorHtml
        {
            get
            {
                if (BackGroundColor.HasValue)
                    return ColorTranslator.ToHtml(BackGroundColor.Value);
                return null;
            }
            set
            {
                BackGroundColor = ColorTranslator.FromHtml(value);
            }
        }

        [DataMember]
        public Boolean? Bold { get; set; }

        [DataMember]
        public Boolean? Italic { get; set; }

        [DataMember]
        public Boolean? StrikeThrough { get; set; }

        [DataMember]
        public int? FontFamily { get; set; }

        [DataMember]
        public Double? Size { get; set; }

        [DataMember]
        public UnderlineType? Underline { get; set; }

        [DataMember]
        public ScriptType? Script { get; set; }

        [DataMember]
        public Boolean? ThemeColor { get; set; }
        #endregion

        #region Explicit
        /// <summary>
        /// Each explicit interface getter reads the nullable property's Value, so reading it while
        /// that property is null throws InvalidOperationException; each setter stores a non-null
        /// value.
        /// </summary>
        [IgnoreDataMember]
        Color IFontInfo.Color
        {
            get { return Color.Value; }
            set { Color = value; }
        }

        [IgnoreDataMember]
        Color IFontInfo.BackGroundColor
        {
            get { return BackGroundColor.Value; }
            set { BackGroundColor = value; }
        }

        [IgnoreDataMember]
        Boolean IFontInfo.Bold
        {
            get { return Bold.Value; }
            set { Bold = value; }
        }

        [IgnoreDataMember]
        Boolean IFontInfo.Italic
        {
            get { return Italic.Value; }
            set { Italic = value; }
        }

        [IgnoreDataMember]
        Boolean IFontInfo.StrikeThrough
        {
            get { return StrikeThrough.Value; }
            set { StrikeThrough = value; }
        }

        [IgnoreDataMember]
        int IFontInfo.FontFamily
        {
            get { return FontFamily.Value; }
            set { FontFamily = value; }
        }

        [IgnoreDataMember]
        Double IFontInfo.Size
        {
            get { return Size.Value; }
            set { Size = value; }
        }

        [IgnoreDataMember]
        ScriptType IFontInfo.Script
        {
            get { return Script.Value; }
            set { Script = value; }
        }

        [IgnoreDataMember]
        UnderlineType IFontInfo.Underline
        {
            get { return Underline.Value; }
            set { Underline = value; }
        }

        [IgnoreDataMember]
        Boolean IFontInfo.ThemeColor
        {
            get { return ThemeColor.Value; }
            set { ThemeColor = value; }
        }
        #endregion

        #region CopyFrom
        /// <summary>
        /// Copies each setting, nulls included, so the target ends up matching the source; a null
        /// source leaves the target unchanged.
        /// </summary>
        public void CopyFrom(FontInfo owner)
        {
            if (owner == null)
                return;

            Name = owner.Name;
            Color = owner.Color;
            BackGroundColor = owner.BackGroundColor;
            Bold = owner.Bold;
            Italic = owner.Italic;
            StrikeThrough = owner.StrikeThrough;
            FontFamily = owner.FontFamily;
            Size = owner.Size;
            Script = owner.Script;
            Underline = owner.Underline;
            ThemeColor = owner.ThemeColor;
        }
        #endregion

        /// <summary>
        /// Writes only the data members as XML with DataContractSerializer and decodes the bytes as
        /// UTF-8; a null input gives null.
        /// </summary>
        public static String SerializeToString(FontInfo input)
        {
            if (input == null) { return null; }
            using (MemoryStream stream = new MemoryStream())
            {
                var binaryFormatter = new DataContractSerializer(typeof(FontInfo));
                binaryFormatter.WriteObject(stream, input);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Reverses SerializeToString by encoding the text to UTF-8 bytes and reading them back;
        /// null or empty text gives null without any parsing.
        /// </summary>
        public static FontInfo DeserializeFromString(String input)
        {
            if (String.IsNullOrEmpty(input)) { return null; }
            using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(input.ToCharArray())))
            {
                var binaryFormatter = new DataContractSerializer(typeof(FontInfo));
                return binaryFormatter.ReadObject(stream) as FontInfo;
            }
        }

        public override string ToString()
        {
            // Prints Name after the FontFamily label; Color is ColorHtml, so it appears empty when
            // no color is set.
            return String.Format("FontFamily: {0}; Size: {1}; Color: {2}", Name, Size, ColorHtml);
        }
    }
}
