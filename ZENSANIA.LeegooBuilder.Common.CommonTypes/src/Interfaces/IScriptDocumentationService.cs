/*
 * Declares storage operations for documentation attached to scripts: listing entries per script,
 * reading and writing file bytes by stored-file id, checking for and loading exportable files
 * across several scripts, importing files, and saving or deleting entries. Each operation comes in
 * a synchronous form and an async form that returns the same Result type.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

public interface IScriptDocumentationService
{
    Result<List<ScriptDocumentation>> LoadList(Guid scriptId);

    Task<Result<List<ScriptDocumentation>>> LoadListAsync(Guid scriptId);

    Result<byte[]> LoadData(Guid storedFileId);

    Task<Result<byte[]>> LoadDataAsync(Guid storedFileId);

    Result<bool> HasExportableDocumentation(List<Guid> scriptIds);

    Task<Result<bool>> HasExportableDocumentationAsync(List<Guid> scriptIds);

    Result<List<ScriptDocumentationExportFile>> LoadExportableFiles(List<Guid> scriptIds);

    Task<Result<List<ScriptDocumentationExportFile>>> LoadExportableFilesAsync(List<Guid> scriptIds);

    Result ImportFiles(ImportScriptDocumentationFilesArgs args);

    Task<Result> ImportFilesAsync(ImportScriptDocumentationFilesArgs args);

    Result<ScriptDocumentation> Save(ScriptDocumentation documentation);

    Task<Result<ScriptDocumentation>> SaveAsync(ScriptDocumentation documentation);

    /// <summary>
    /// Takes both the script id and the stored-file id, while LoadData needs only the stored-file
    /// id to read the bytes back.
    /// </summary>
    Result SaveData(Guid scriptId, Guid storedFileId, byte[] data);

    Task<Result> SaveDataAsync(Guid scriptId, Guid storedFileId, byte[] data);

    Result Delete(Guid scriptDocumentationId);

    Task<Result> DeleteAsync(Guid scriptDocumentationId);
}
