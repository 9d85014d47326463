using System;
using System.Runtime.CompilerServices;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums
{
    /// <summary>
    /// Helper class providing functions for converting file extensions to the right enum.
    /// </summary>
    public static class ImageFileTypeHelpers
    {
        /// <summary>
        /// Determine which enum value to be applied from extension.
        /// </summary>
        /// <param name="extension">
        /// String that should represent the file extension including the leading dot '.'.
        /// </param>
        public static ImageFileType GetImageFileTypeFromExtension(string extension)
        {
            // Lower-casing makes ".PNG" and ".png" map alike; a null extension passes through as
            // null and reaches the Jpeg default.
            switch (extension?.ToLower())
            {
                case ".bmp":
                    return ImageFileType.Bitmap;

                case ".jpg":
                case ".jpeg":
                    return ImageFileType.Jpeg;

                case ".gif":
                    return ImageFileType.Gif;

                case ".ico":
                    return ImageFileType.Icon;

                // Both Windows metafile formats share one Metafile value.
                case ".wmf":
                case ".emf":
                    return ImageFileType.Metafile;

                case ".png":
                    return ImageFileType.Png;

                case ".tiff":
                case ".tif":
                    return ImageFileType.Tiff;

                case ".svg":
                    return ImageFileType.Svg;

                // The 3D model formats come back as image types, so callers switch on them
                // alongside pictures.
                case ".3ds":
                    return ImageFileType.Model3d_3ds;

                case ".obj":
                    return ImageFileType.Model3d_obj;

                default:
                    // Any extension not listed, including one given without the leading dot such
                    // as "png", falls back to Jpeg rather than failing.
                    return ImageFileType.Jpeg;
            }
        }
    }
}
