/*
 * Numbers image file formats: the image formats run from 0 to 7, while the two 3D model formats
 * sit apart at 100 and 101.
 */
using System.Linq.Expressions;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
    #region Enums

    public enum ImageFileType
    {
        Bitmap = 0,
        Jpeg = 1,
        Gif = 2,
        Icon = 3,
        Metafile = 4,
        Png = 5,
        Tiff = 6,
        Svg = 7,
        Model3d_3ds = 100,
        Model3d_obj = 101,
    }
    #endregion
}
