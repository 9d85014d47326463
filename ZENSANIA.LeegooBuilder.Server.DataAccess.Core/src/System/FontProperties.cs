/*
 * Holds bold, italic and underline flags for a font, serialized to JSON under lowercase names and
 * marked required for data-annotation validation. The three static defaults are all false, the
 * same as the properties' own initial values.
 */
#region Using Directives

using System;
using System.Text.Json.Serialization;

using ComponentModelRequired = System.ComponentModel.DataAnnotations.RequiredAttribute;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [Serializable]
    public class FontProperties 
    {
        #region Fields

        public static readonly bool DefaultBold = false;
        public static readonly bool DefaultItalic = false;
        public static readonly bool DefaultUnderline = false;

        #endregion

        #region Properties

        [ComponentModelRequired()]
        [JsonPropertyName("bold")]
        public bool Bold { get; set; }

        [ComponentModelRequired()]
        [JsonPropertyName("italic")]
        public bool Italic { get; set; }

        [ComponentModelRequired()]
        [JsonPropertyName("underline")]
        public bool Underline { get; set; }
        
        #endregion
    }
}
