/*
 * Stores and reads images through two separate data paths. The async Load, Save and Delete methods
 * each open their own EF Core context from the factory, catch any exception, log it and return it
 * as an Error result; each synchronous twin runs its async method through SynchronousAsyncRunner.
 * The inventory methods (GetImage, import, delete, description, category and info queries) go
 * through the identity-scoped stamm images repository instead. The mutating ones ask
 * ServerValidator first and report problems through an out TermIdParameterInfo. Import and delete
 * also throw DataException when a save fails.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

using ZENSANIA.BasicHelpers.Helpers;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Images;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;

using Microsoft.EntityFrameworkCore;

using NLog;

using Image = ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Image;
using ImageFileType = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.ImageFileType;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Images
{
    [IsScriptRelevant]
    public class ImageService : ServiceBase, IImageService
    {
        /// <summary>
        /// Each async method creates and disposes its own context from this factory, so no tracked
        /// entities carry over between calls.
        /// </summary>
        private readonly LeegooContextFactory _dbFactory;
        /// <summary>
        /// Only the EF-based methods write to this logger, inside their catch blocks.
        /// </summary>
        private readonly ILogger _logger;
        /// <summary>
        /// Gives the go or no-go for the inventory operations before any repository work is done.
        /// </summary>
        private IServerValidator ServerValidator { get; }

        public ImageService(IServerValidator serverValidator, IIdentityService identityService, LeegooContextFactory dbFactory) : base(identityService)
        {
            ServerValidator = serverValidator;
            _dbFactory = dbFactory;
            _logger = LogManager.GetCurrentClassLogger();
        }

        public async Task<Result<List<Image>>> LoadImagesAsync(LoadImagesArgs args)
        {
            try
            {
                await using Entity context = _dbFactory.Create();
                // No tracking is needed because the rows are only returned, never saved here.
                // Without a CategoryID the query stays unfiltered and returns every image.
                IQueryable<Image>? query = context.Image.AsNoTracking().AsQueryable();

                if (args.CategoryID.HasValue)
                {
                    query = query.Where(x => x.CategoryID == args.CategoryID.Value);
                }

                // The query runs here, inside the try, so database errors end up as an Error
                // result rather than an exception.
                List<Image> items = await query.ToListAsync();
                return new Ok<List<Image>>(items);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<List<Image>>(e);
            }
        }

        /// <summary>
        /// Runs the async version through SynchronousAsyncRunner and hands back its Result
        /// unchanged; the other synchronous wrappers below work the same way.
        /// </summary>
        public Result<List<Image>> LoadImages(LoadImagesArgs args)
        {
            return SynchronousAsyncRunner.Run(() =>
            {
                return LoadImagesAsync(args);
            });
        }

        public async Task<Result<byte[]>> LoadImageDataAsync(Guid imageId)
        {
            try
            {
                await using var context = _dbFactory.Create();
                var imageData = await context.ImageData.FirstOrDefaultAsync(x => x.ID == imageId);
                // A missing row is reported as an Error carrying the text "RecordDoesNotExist",
                // not as an exception.
                if (imageData == null)
                    return new Error<byte[]>("RecordDoesNotExist");

                return new Ok<byte[]>(imageData.Bytes);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<byte[]>(e);
            }
        }

        public Result<byte[]> LoadImageData(Guid imageId)
        {
            return SynchronousAsyncRunner.Run(() =>
            {
                return LoadImageDataAsync(imageId);
            });
        }

        public async Task<Result<Guid>> SaveImageAsync(Image image)
        {
            try
            {
                await using var context = _dbFactory.Create();
                // Works as an upsert on image.ID. If no row matches (for example Guid.Empty or an
                // unknown ID), a new row gets a fresh Guid, so callers must use the returned ID
                // rather than the one they passed.
                var entity = await context.Image.FirstOrDefaultAsync(x => x.ID == image.ID);
                if (entity == null)
                {
                    entity = new Image { ID = Guid.NewGuid() };
                    context.Add(entity);
                }

                entity.ImageId = image.ImageId;
                entity.CategoryID = image.CategoryID;
                entity.Description = image.Description;
                entity.Type = image.Type;
                entity.Height = image.Height;
                entity.Width = image.Width;
                // Bytes and hash are replaced only when Data is supplied. An update with null Data
                // keeps the stored bytes and hash, while a new row is created without any.
                if (image.Data != null)
                {
                    entity.Data = new ImageData(image.Data.Bytes);
                    entity.Hash = image.Data.Bytes.Md5Hash();
                }

                // A single SaveChangesAsync commits the metadata and any new data together.
                await context.SaveChangesAsync();

                return new Ok<Guid>(entity.ID);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error<Guid>(e);
            }
        }

        public Result<Guid> SaveImage(Image image)
        {
            return SynchronousAsyncRunner.Run(() =>
            {
                return SaveImageAsync(image);
            });
        }

        public async Task<Result> DeleteImageAsync(Guid imageId)
        {
            try
            {
                await using var context = _dbFactory.Create();
                var image = await context.Image.FirstOrDefaultAsync(x => x.ID == imageId);
                if (image == null)
                {
                    // An unknown ID gives an Error with "RecordDoesNotExist" and nothing is
                    // removed.
                    return new Error("RecordDoesNotExist");
                }

                context.Image.Remove(image);
                await context.SaveChangesAsync();

                return new Ok();
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return new Error(e);
            }
        }

        public Result DeleteImage(Guid imageId)
        {
            return SynchronousAsyncRunner.Run(() =>
            {
                return DeleteImageAsync(imageId);
            });
        }

        public ImageContainer? GetImage(Guid imageId)
        {
            // Reads from the repository, not from the EF context used above. Returns null when no
            // item has this primary key.
            var stammImageItem = IdentityService.Repository<IStammImagesRepository>().LoadByPrimaryKey(imageId);
            if (stammImageItem == null)
                return null;

            var imageContainer = new ImageContainer
            {
                ImageData = (byte[])stammImageItem.ImageData.Clone(),
                ImageFileType = (ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.ImageFileType)stammImageItem.ImageFileType,
                Description = stammImageItem.Description
            };
            return imageContainer;
        }

        public ImageContainer? GetCompressedImage(Guid imageId)
        {
            var imageContainer = GetImage(imageId);
            if (imageContainer == null)
                return null;

            // Only the flag is set; the bytes are the same as those GetImage returns.
            imageContainer.Compressed = true;
            return imageContainer;
        }

        public ImageContainer? GetImageThumbnail(Guid imageId, Size size)
        {
            var imageContainer = GetImage(imageId);
            // Returns null whenever FillImageContainerWithThumbNail reports false. The container
            // GetImage returned may itself be null.
            return !ImageContainerConverter.FillImageContainerWithThumbNail(imageContainer, size) ? null : imageContainer;
        }

        public List<ImageInfo> GetImageInfos()
        {
            var result = new List<ImageInfo>();
            // Only headers are loaded. Items that CreateImageInfoFromStammImage turns into an
            // empty ImageInfo are still added to the list.
            var stammImageItems = IdentityService.Repository<IStammImagesRepository>().LoadStammImagesHeader(null);
            foreach (var stammImageItem in stammImageItems)
                result.Add(CreateImageInfoFromStammImage(stammImageItem));

            return result;
        }

        public Guid ImportImageToInventory(ImageContainer newImage, out TermIdParameterInfo? errorMessage)
        {
            // If the validator refuses, Guid.Empty is returned and errorMessage holds the
            // validator's message.
            if (!ServerValidator.ValidatePrerequisitesImportImage(out errorMessage))
                return Guid.Empty;

            var repository = IdentityService.Repository<IStammImagesRepository>();
            var image = new StammImageItem
            {
                ImageData = (byte[])newImage.ImageData.Clone(),
                ImageID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid(),
                FileType = (int)newImage.ImageFileType,
                CategoryID = newImage.CategoryId
            };

            // The decoded image is used only for its dimensions. If decoding fails, a fresh
            // errorMessage replaces the validator's one and the image is not saved.
            var thumbNail = ImageContainerConverter.ConvertImageContainerToImage(newImage);
            if (thumbNail == null)
            {
                errorMessage = new TermIdParameterInfo();
                errorMessage.Add("MSG_ErrorConvertingImage");
                return Guid.Empty;
            }

            // Dimensions are read only on Windows version 6.1 or later. Elsewhere 0 by 0 is
            // stored, which shows up as Resolution "0x0" in CreateImageInfoFromStammImage.
            if (OperatingSystem.IsWindowsVersionAtLeast(6, 1))
            {
                image.Width = Convert.ToInt32(thumbNail.Width);
                image.Height = Convert.ToInt32(thumbNail.Height);
            }
            else
            {
                image.Width = 0;
                image.Height = 0;
            }
            image.Description = newImage.Description;
            // The hash is computed after the cloned bytes are in place, so it covers exactly the
            // stored data.
            image.HashCode = ComputeHash(image);

            // Writes the stored dimensions and description back into the caller's container, so
            // the caller sees what was saved.
            newImage.Width = image.Width.Value;
            newImage.Height = image.Height.Value;
            newImage.Description = image.Description;

            // A failed save adds its message to errorMessage and also throws DataException, so
            // callers get an exception rather than Guid.Empty.
            var dbException = repository.Save(image);
            if (dbException != null)
            {
                errorMessage.Add(dbException.Message);
                throw new DataException(dbException.Message);
            }
            return image.ImageID;
        }

        /// <summary>
        /// Produces the MD5 of the image bytes as lowercase hex without dashes. BitConverter gives
        /// a form like "AB-01-…", which becomes "ab01…", 32 characters for the 16-byte digest.
        /// </summary>
        private string ComputeHash(StammImageItem image)
        {
            var md5 = System.Security.Cryptography.MD5.Create();
            var hash = md5.ComputeHash(image.ImageData);
            return BitConverter.ToString(hash).Replace("-", "").ToLower();
        }

        public bool DeleteImageFromInventory(Guid imageId, out TermIdParameterInfo? errorMessage)
        {
            // Usage information is loaded first so the validator can take into account where the
            // image is applied.
            var usedImageInfo = GetAppliedImageInfo(imageId);
            if (!ServerValidator.ValidatePrerequisitesDeleteImage(imageId, usedImageInfo, out errorMessage))
                return false;

            var repository = IdentityService.Repository<IStammImagesRepository>();
            var image = repository.LoadByPrimaryKey(imageId);

            // The item is only marked as deleted; the removal takes effect in the Save that
            // follows.
            image.MarkAsDeleted();
            var dbException = repository.Save(image);
            if (dbException != null)
            {
                errorMessage.Add(dbException.Message);
                throw new DataException(dbException.Message);
            }

            errorMessage = null;
            return true;
        }
        public ImageContainer? RotateImage(Guid imageId, int angle, out TermIdParameterInfo? errorMessage)
        {
            var usedImageInfo = GetAppliedImageInfo(imageId);
            // RotateImage returns null whether the validation passes or not.
            if (!ServerValidator.ValidatePrerequisitesRotateImage(imageId, usedImageInfo, out errorMessage))
                return null;

            errorMessage = null;

            return null;
        }
        public bool SetDescription(Guid imageId, string newDescription, out TermIdParameterInfo? errorMessage)
        {
            if (!ServerValidator.ValidatePrerequisitesSetImageDescription(imageId, out errorMessage))
                return false;

            var repository = IdentityService.Repository<IStammImagesRepository>();
            var image = repository.LoadByPrimaryKey(imageId);

            // Callers must check errorMessage: after a failed save the method still returns true,
            // and the failure shows only there.
            image.Description = newDescription;
            var dbException = repository.Save(image);
            if (dbException != null)
            {
                errorMessage = new TermIdParameterInfo();
                errorMessage.Add(dbException.Message);
            }
            else
            {
                errorMessage = null;
            }
            return true;
        }
        public bool SetCategory(List<Guid> imageIds, Guid category, out TermIdParameterInfo? errorMessage)
        {
            if (!ServerValidator.ValidatePrerequisitesSetImageCategory(imageIds, out errorMessage))
                return false;

            errorMessage = null;

            // Guid.Empty stands for "no category", so the images' CategoryID is set to null.
            Guid? targetCategory = category;
            if (targetCategory == Guid.Empty)
                targetCategory = null;

            IStammImagesRepository repository = IdentityService.Repository<IStammImagesRepository>();
            // Every ID is loaded and its category changed before any save takes place.
            List<StammImageItem>? images = imageIds.Select(imageId => repository.LoadByPrimaryKey(imageId)).ToList();
            images.ForEach(x => x.CategoryID = targetCategory);

            // Each image is saved on its own. errorMessage reflects only the last save, because a
            // later success resets it to null.
            foreach (StammImageItem image in images)
            {
                CoreErrorInfo? dbException = repository.Save(image);
                if (dbException != null)
                {
                    errorMessage = new TermIdParameterInfo();
                    errorMessage.Add(dbException.Message);
                }
                else
                {
                    errorMessage = null;
                }
            }

            // The whole list is saved again in one call, and that call's result is not checked.
            repository.Save(images);
            return true;
        }

        public AppliedImageInfo? GetAppliedImageInfo(Guid imageID)
        {
            return IdentityService.Repository<IStammImagesRepository>().GetAppliedImageInfo(imageID);
        }

        public List<Guid>? GetImageIdsWithHashCode(string hashCode)
        {
            var images = IdentityService.Repository<IStammImagesRepository>().GetImagesWithHashCode(hashCode);

            // A null result from the repository is passed on as null rather than as an empty list.
            return images?.Select(stammImageItem => stammImageItem.ImageID).ToList();
        }

        public List<ImageInfo>? GetImageInfos(string description)
        {
            var result = new List<ImageInfo>();

            var stammImages = IdentityService.Repository<IStammImagesRepository>().GetImageWithDescription(description);
            // Unlike the parameterless overload, this one returns null when the repository returns
            // null, and an empty list only when it returns an empty collection.
            if (stammImages != null)
            {
                foreach (var stammImageItem in stammImages)
                    result.Add(CreateImageInfoFromStammImage(stammImageItem));

                return result;
            }
            return null;
        }

        /// <summary>
        /// Format is the name the numeric file type has in the DataAccess ImageFileType enum.
        /// Enum.GetName returns null for an undefined value. A null CategoryID becomes Guid.Empty.
        /// </summary>
        private static ImageInfo? CreateImageInfoFromStammImage(StammImageItem stammImage)
        {
            try
            {
                return new ImageInfo
                {
                    ImageId = stammImage.ImageID,
                    Description = stammImage.Description,
                    Format = Enum.GetName(typeof(ImageFileType), stammImage.ImageFileType),
                    Category = stammImage.CategoryID ?? Guid.Empty,
                    Resolution = $"{stammImage.Width}x{stammImage.Height}"
                };
            }
            catch (NotSupportedException ex)
            {
                // Only a NotSupportedException whose message contains "Unknown FileType" is turned
                // into an empty ImageInfo; every other exception is rethrown.
                if (ex.Message.Contains("Unknown FileType"))
                {
                    return new ImageInfo(); //return filtered-result!
                }
                throw;
            }
        }

        public ImageInfo? GetImageInfo(Guid imageID)
        {
            // Loads the header for this one ID. If nothing is found, FirstOrDefault gives null and
            // the method returns null.
            var stammImage = IdentityService.Repository<IStammImagesRepository>().LoadStammImagesHeader(imageID).FirstOrDefault();
            return stammImage == null ? null : CreateImageInfoFromStammImage(stammImage);
        }
    }
}
