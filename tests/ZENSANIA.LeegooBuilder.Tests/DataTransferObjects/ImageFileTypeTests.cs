/*
 * ImageFileTypeHelpers maps an extension to its image type regardless of case, .emf to Metafile,
 * and gives Jpeg when the extension is null.
 */
using Xunit;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Tests.DataTransferObjects;

public class ImageFileTypeTests
{
    [Fact]
    public void Extension_maps_case_insensitively_and_unknown_falls_back_to_jpeg()
    {
        Assert.Equal(ImageFileType.Png, ImageFileTypeHelpers.GetImageFileTypeFromExtension(".PNG"));
        Assert.Equal(ImageFileType.Metafile, ImageFileTypeHelpers.GetImageFileTypeFromExtension(".emf"));
        Assert.Equal(ImageFileType.Jpeg, ImageFileTypeHelpers.GetImageFileTypeFromExtension(null));
    }
}
