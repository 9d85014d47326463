using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Service for file related functions.
/// </summary>
public interface IFileService
{
    /// <summary>
    /// Loads a list of files using the given filters.
    /// </summary>
    /// <param name="args">The filtering</param>
    /// <returns>A list of matching files as headers.</returns>
    Result<List<StoredFile>> LoadList(LoadFileListArgs args);

    /// <summary>
    /// Asynchronously loads a list of files using the given filters.
    /// </summary>
    /// <param name="args">The filtering</param>
    /// <returns>A list of matching files as headers.</returns>
    Task<Result<List<StoredFile>>> LoadListAsync(LoadFileListArgs args);

    /// <summary>
    /// Loads a file and its data.
    /// </summary>
    /// <param name="args">What to load.</param>
    /// <returns>The file with the requested ID.</returns>
    Result<StoredFile> Load(LoadFileArgs args);


    /// <summary>
    /// Asynchronously loads a file and its data.
    /// </summary>
    /// <param name="args">What to load.</param>
    /// <returns>The file with the requested ID.</returns>
    Task<Result<StoredFile>> LoadAsync(LoadFileArgs args);

    /// <summary>
    /// Loads the binary data of a file.
    /// </summary>
    /// <param name="fileId">The file to load.</param>
    /// <returns>The binary data of the given file.</returns>
    Result<byte[]> LoadData(Guid fileId);

    /// <summary>
    /// Asynchronously loads the binary data of a file.
    /// </summary>
    /// <param name="fileId">The file to load.</param>
    /// <returns>The binary data of the given file.</returns>
    Task<Result<byte[]>> LoadDataAsync(Guid fileId);

    /// <summary>
    /// Saves a file.
    /// </summary>
    /// <param name="file">The file to save.</param>
    /// <returns>The save result.</returns>
    Result<Guid> Save(StoredFile file);

    /// <summary>
    /// Asynchronously saves a file.
    /// </summary>
    /// <param name="file">The file to save.</param>
    /// <returns>The save result.</returns>
    Task<Result<Guid>> SaveAsync(StoredFile file);

    /// <summary>
    /// Deletes a file.
    /// </summary>
    /// <param name="fileId">The file to delete.</param>
    /// <returns>The deletion result.</returns>
    Result Delete(Guid fileId);

    /// <summary>
    /// Asynchronously deletes a file.
    /// </summary>
    /// <param name="fileId">The file to delete.</param>
    /// <returns>The deletion result.</returns>
    Task<Result> DeleteAsync(Guid fileId);
}
