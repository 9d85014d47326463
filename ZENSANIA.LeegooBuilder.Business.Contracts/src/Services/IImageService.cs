/*
 * Declares the WCF contract for an image inventory. It fetches images in full, compressed or as
 * thumbnails of a requested size, and it lists image infos. It imports, deletes, rotates and
 * describes images, and it looks images up by hash code.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Drawing;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    [ServiceContract]
    public interface IImageService
    {
        [OperationContract]
        ImageContainer GetImage(Guid imageId);

        [OperationContract]
        ImageContainer GetCompressedImage(Guid imageId);

        [OperationContract]
        ImageContainer GetImageThumbnail(Guid imageId, Size size);

        [OperationContract]
        List<ImageInfo> GetImageInfos();

        /// <summary>
        /// The changing calls report problems through an out TermIdParameterInfo, not a string. WCF
        /// returns it in the same reply as the result.
        /// </summary>
        [OperationContract]
        Guid ImportImageToInventory(ImageContainer newImage, out TermIdParameterInfo errorMessage);

        [OperationContract]
        bool DeleteImageFromInventory(Guid imageId, out TermIdParameterInfo errorMessage);

        [OperationContract]
        ImageContainer RotateImage(Guid imageId, int angle, out TermIdParameterInfo errorMessage);

        [OperationContract]
        bool SetDescription(Guid imageId, string newDescription, out TermIdParameterInfo errorMessage);

        /// <summary>
        /// One call moves a whole list of image ids into a single category.
        /// </summary>
        [OperationContract]
        bool SetCategory(List<Guid> imageIds, Guid category, out TermIdParameterInfo errorMessage);

        /// <summary>
        /// Returns a list, so more than one image may match one hash code.
        /// </summary>
        [OperationContract]
        List<Guid> GetImageIdsWithHashCode(string hashCode);

    }
}
