/*
 * Constant MIME strings from which ImageContainer.ContentType picks by ImageFileType. As const
 * fields, they are compiled into each assembly that reads them.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Images
{
    public class MimeTypes
    {
        public const string Bitmap = "image/x-xbitmap";
        public const string Jpg = "image/jpeg";
        public const string Gif = "image/gif";
        public const string Icon = "image/x-icon";
        public const string Metafile = "image/x-metafile";
        public const string Png = "image/png";
        public const string Tiff = "image/tiff";
        public const string Svg = "image/Svg";
    }
}
