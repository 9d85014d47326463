using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using Image = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Defines a contract for managing image data in a persistent storage system.
/// Encapsulates common image operations like loading, saving, retrieving info, and deleting image entities.
/// </summary>
public interface IImageService
{
    /// <summary>
    /// Loads one or more images based on the specified arguments.
    /// </summary>
    /// <param name="args">Arguments containing filtering and paging options for image retrieval.</param>
    /// <returns>A result containing a list of images or an error if loading fails.</returns>
    Task<Result<List<Image>>> LoadImagesAsync(LoadImagesArgs args);

    /// <summary>
    /// Synchronously loads one or more images based on the specified arguments.
    /// </summary>
    /// <param name="args">Arguments containing filtering and paging options for image retrieval.</param>
    /// <returns>A result containing a list of images or an error if loading fails.</returns>
    Result<List<Image>> LoadImages(LoadImagesArgs args);

    /// <summary>
    /// Loads the full image data (e.g., binary content and metadata) for a specific image by its ID.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image to load.</param>
    /// <returns>A result containing the image data or an error if loading fails.</returns>
    Task<Result<byte[]>> LoadImageDataAsync(Guid imageId);

    /// <summary>
    /// Synchronously loads the full image data (e.g., binary content and metadata) for a specific image by its ID.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image to load.</param>
    /// <returns>A result containing the image data or an error if loading fails.</returns>
    Result<byte[]> LoadImageData(Guid imageId);

    /// <summary>
    /// Saves the provided image to the underlying storage system.
    /// </summary>
    /// <param name="image">The image object to be saved.</param>
    /// <returns>A result containing the new GUID of the saved image or an error if the operation fails.</returns>
    Task<Result<Guid>> SaveImageAsync(Image image);

    /// <summary>
    /// Synchronously saves the provided image to the underlying storage system.
    /// </summary>
    /// <param name="image">The image object to be saved.</param>
    /// <returns>A result containing the new GUID of the saved image or an error if the operation fails.</returns>
    Result<Guid> SaveImage(Image image);

    /// <summary>
    /// Deletes the specified image from storage.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image to be deleted.</param>
    /// <returns>A result indicating whether the deletion succeeded or failed.</returns>
    Task<Result> DeleteImageAsync(Guid imageId);

    /// <summary>
    /// Synchronously deletes the specified image from storage.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image to be deleted.</param>
    /// <returns>A result indicating whether the deletion succeeded or failed.</returns>
    Result DeleteImage(Guid imageId);

    /// <summary>
    /// Retrieves an image container by its unique identifier.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image.</param>
    /// <returns>An <see cref="ImageContainer"/> containing the image data.</returns>
    ImageContainer GetImage(Guid imageId);

    /// <summary>
    /// Retrieves a compressed version of an image container by its unique identifier.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image.</param>
    /// <returns>A compressed <see cref="ImageContainer"/> containing the image data.</returns>
    ImageContainer GetCompressedImage(Guid imageId);

    /// <summary>
    /// Retrieves a thumbnail version of an image container by its unique identifier.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image.</param>
    /// <param name="size">The desired size of the thumbnail.</param>
    /// <returns>A thumbnail <see cref="ImageContainer"/> containing the image data.</returns>
    ImageContainer GetImageThumbnail(Guid imageId, Size size);

    /// <summary>
    /// Retrieves a list of information about images.
    /// </summary>
    /// <returns>A list of <see cref="ImageInfo"/> object for the images.</returns>
    List<ImageInfo> GetImageInfos();

    /// <summary>
    /// Imports a new image to the inventory.
    /// </summary>
    /// <param name="newImage">The new image container to be imported.</param>
    /// <param name="errorMessage">Outputs an error message if the operation fails.</param>
    /// <returns>The unique identifier of the imported image, or an empty GUID if an error occurs.</returns>
    Guid ImportImageToInventory(ImageContainer newImage, out TermIdParameterInfo? errorMessage);

    /// <summary>
    /// Deletes an image from the inventory.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image to be deleted.</param>
    /// <param name="errorMessage">Outputs an error message if the operation fails.</param>
    /// <returns>True if the image was successfully deleted, otherwise false.</returns>
    bool DeleteImageFromInventory(Guid imageId, out TermIdParameterInfo? errorMessage);

    /// <summary>
    /// Rotates an image by a specified angle.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image to be rotated.</param>
    /// <param name="angle">The rotation angle in degrees.</param>
    /// <param name="errorMessage">Outputs an error message if the operation fails.</param>
    /// <returns>The rotated image container, or <c>null</c> if an error occurs.</returns>
    ImageContainer? RotateImage(Guid imageId, int angle, out TermIdParameterInfo? errorMessage);

    /// <summary>
    /// Updates the description of a specified image.
    /// </summary>
    /// <param name="imageId">The unique identifier of the image.</param>
    /// <param name="newDescription">The new description to set.</param>
    /// <param name="errorMessage">Outputs an error message if the operation fails.</param>
    /// <returns>True if the description was successfully updated, otherwise false.</returns>
    bool SetDescription(Guid imageId, string newDescription, out TermIdParameterInfo? errorMessage);

    /// <summary>
    /// Updates the category of multiple images.
    /// </summary>
    /// <param name="imageIds">The list of image unique identifiers to be updated.</param>
    /// <param name="category">The new category unique identifier to set for the specified images.</param>
    /// <param name="errorMessage">Outputs an error message if the operation fails.</param>
    /// <returns>True if the category was successfully updated for all images, otherwise false.</returns>
    bool SetCategory(List<Guid> imageIds, Guid category, out TermIdParameterInfo? errorMessage);

    /// <summary>
    /// Retrieves a list of image unique identifiers that match a specific hash code.
    /// </summary>
    /// <param name="hashCode">The hash code to search for.</param>
    /// <returns>A list of image unique identifiers matching the hash code.</returns>
    List<Guid> GetImageIdsWithHashCode(string hashCode);

    /// <summary>
    /// Retrieves a list of information about images filtered by their description.
    /// </summary>
    /// <param name="description">The description to filter the images by.</param>
    /// <returns>A list of <see cref="ImageInfo"/> object for the images.</returns>
    List<ImageInfo> GetImageInfos(string description);

    /// <summary>
    /// Retrieves information about a specific image.
    /// </summary>
    /// <param name="imageID">The unique identifier of the image.</param>
    /// <returns>An <see cref="ImageInfo"/> object containing the information about the image.</returns>
    ImageInfo GetImageInfo(Guid imageID);
}
