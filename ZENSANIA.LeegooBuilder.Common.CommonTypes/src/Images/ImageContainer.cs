/*
 * Carries image bytes with size, category and file type as a data-contract object. Compressed is
 * more than a marker: assigning it gzips or un-gzips ImageData at that moment, so the bytes
 * present when the flag is set decide what gets stored. ContentType derives the MIME string from
 * ImageFileType.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using System;
using System.Runtime.Serialization;




namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Images
{
    [DataContract]
    public class ImageContainer
    {
        [DataMember]
        public byte[] ImageData { get; set; }
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public Guid? CategoryId { get; set; }
        [DataMember]
        public int Width { get; set; }
        [DataMember]
        public int Height { get; set; }
        private bool _compressed = false;
        [DataMember]
        public bool Compressed
        {
            get { return _compressed; }
            // The setter does not compare with the current flag. Every true assignment gzips the
            // current bytes and every false one un-gzips them, so ImageData must hold plain bytes
            // before true and gzip bytes before false. With ImageData null, only the flag changes.
            set
            {
                if (value)
                {
                    if (ImageData != null)
                    {
                        ImageData = BytearrayCompressor.Compress(ImageData);
                    }

                    _compressed = true;
                }
                else
                {
                    if (ImageData != null)
                    {
                        ImageData = BytearrayCompressor.Decompress(ImageData);
                    }

                    _compressed = false;
                }
            }
        }
        [DataMember]
        public ImageFileType ImageFileType { get; set; }


        /// <summary>
        /// Returns the MimeTypes constant for each listed type; any other value, such as the 3D
        /// model types, gives null.
        /// </summary>
        public string ContentType
        {
            get
            {
                switch (ImageFileType)
                {
                    case ImageFileType.Bitmap:
                        return MimeTypes.Bitmap;
                    case ImageFileType.Gif:
                        return MimeTypes.Gif;
                    case ImageFileType.Icon:
                        return MimeTypes.Icon;
                    case ImageFileType.Jpg:
                        return MimeTypes.Jpg;
                    case ImageFileType.Metafile:
                        return MimeTypes.Metafile;
                    case ImageFileType.Png:
                        return MimeTypes.Png;
                    case ImageFileType.Tiff:
                        return MimeTypes.Tiff;
                    case ImageFileType.Svg:
                        return MimeTypes.Svg;
                    default:
                        return null;
                }
            }
        }
    }
}
