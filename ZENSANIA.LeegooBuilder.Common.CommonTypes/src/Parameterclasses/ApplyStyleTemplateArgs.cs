using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// A document (Data) to apply the style template to, what to apply (Settings) and the format
    /// of the returned document.
    /// </summary>
    public class ApplyStyleTemplateArgs
    {
        public byte[] Data { get; set; }

        public StyleTemplateSettings Settings { get; set; }

        public SaveFormat Format { get; set; }
    }
}
