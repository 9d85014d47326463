/*
 * Puts IServerValidator permission checks in front of ScriptDocumentationService. Anything that
 * changes documentation (delete, save, save data, import) needs the manage right. Anything that
 * reads it (load data, list, checking for exportable documentation, loading export files) accepts
 * either the see right or the manage right. A failed check returns an Error and the underlying
 * service is never called. Otherwise that service's result is returned unchanged. Sync and async
 * variants run the same check.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Files;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Services
{
    public class ScriptDocumentationAccessService : IScriptDocumentationService
    {
        private readonly ScriptDocumentationService _service;
        private readonly IServerValidator _validator;

        public ScriptDocumentationAccessService(ScriptDocumentationService service, IServerValidator validator)
        {
            _service = service;
            _validator = validator;
        }

        /// <summary>
        /// Returns null when the validator allows managing. Otherwise it wraps the validator's
        /// message, which becomes the error text of the result.
        /// </summary>
        private Error ManageChecks()
        {
            string err = _validator.CanManageScriptDocumentation();
            if (err != null)
                return new Error(err, null);
            return null;
        }

        /// <summary>
        /// The manage right is enough to read, so a user without the see right but with the manage
        /// right still passes. Only when both are refused is the fixed key returned. The validator
        /// messages are discarded here.
        /// </summary>
        private Error SeeChecks()
        {
            if (_validator.CanSeeScriptDocumentation() == null)
                return null;
            if (_validator.CanManageScriptDocumentation() == null)
                return null;
            return new Error("NotAllowedToSeeScriptDocumentation", null);
        }

        public Result Delete(Guid scriptDocumentationId)
        {
            Error check = ManageChecks();
            if (check != null) return check;

            // The denial check comes before this call, so without the manage right nothing is
            // deleted.
            return _service.Delete(scriptDocumentationId);
        }

        public async Task<Result> DeleteAsync(Guid scriptDocumentationId)
        {
            Error check = ManageChecks();
            if (check != null) return check;

            return await _service.DeleteAsync(scriptDocumentationId);
        }

        /// <summary>
        /// Reading raw data is keyed by the stored file ID, not by the script ID used for listing.
        /// </summary>
        public Result<byte[]> LoadData(Guid storedFileId)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return _service.LoadData(storedFileId);
        }
        public async Task<Result<byte[]>> LoadDataAsync(Guid storedFileId)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return await _service.LoadDataAsync(storedFileId);
        }

        public Result<List<ScriptDocumentation>> LoadList(Guid scriptId)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return _service.LoadList(scriptId);
        }

        public async Task<Result<List<ScriptDocumentation>>> LoadListAsync(Guid scriptId)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return await _service.LoadListAsync(scriptId);
        }

        /// <summary>
        /// This only reads, so it needs just the see-or-manage check, as exporting does.
        /// </summary>
        public Result<bool> HasExportableDocumentation(List<Guid> scriptIds)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return _service.HasExportableDocumentation(scriptIds);
        }

        public async Task<Result<bool>> HasExportableDocumentationAsync(List<Guid> scriptIds)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return await _service.HasExportableDocumentationAsync(scriptIds);
        }

        /// <summary>
        /// Import writes documentation, so it needs the manage right even though export needs only
        /// read access.
        /// </summary>
        public Result ImportFiles(ImportScriptDocumentationFilesArgs args)
        {
            Error check = ManageChecks();
            if (check != null) return check;
            return _service.ImportFiles(args);
        }

        public async Task<Result> ImportFilesAsync(ImportScriptDocumentationFilesArgs args)
        {
            Error check = ManageChecks();
            if (check != null) return check;
            return await _service.ImportFilesAsync(args);
        }

        /// <summary>
        /// Loading export files is treated as a read and uses the see-or-manage check.
        /// </summary>
        public Result<List<ScriptDocumentationExportFile>> LoadExportableFiles(List<Guid> scriptIds)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return _service.LoadExportableFiles(scriptIds);
        }

        public async Task<Result<List<ScriptDocumentationExportFile>>> LoadExportableFilesAsync(List<Guid> scriptIds)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return await _service.LoadExportableFilesAsync(scriptIds);
        }

        public Result<ScriptDocumentation> Save(ScriptDocumentation documentation)
        {
            Error check = ManageChecks();
            if (check != null) return check;

            return _service.Save(documentation);
        }

        public async Task<Result<ScriptDocumentation>> SaveAsync(ScriptDocumentation documentation)
        {
            Error check = ManageChecks();
            if (check != null) return check;

            return await _service.SaveAsync(documentation);
        }

        /// <summary>
        /// Writing data needs both the script ID and the stored file ID, and the manage right.
        /// </summary>
        public Result SaveData(Guid scriptId, Guid storedFileId, byte[] data)
        {
            Error check = ManageChecks();
            if (check != null) return check;

            return _service.SaveData(scriptId, storedFileId, data);
        }

        public async Task<Result> SaveDataAsync(Guid scriptId,Guid storedFileId,byte[] data)
        {
            Error check = ManageChecks();
            if (check != null) return check;

            return await _service.SaveDataAsync(scriptId, storedFileId, data);
        }
    }
}
