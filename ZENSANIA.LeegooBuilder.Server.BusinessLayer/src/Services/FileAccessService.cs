/*
 * Puts IServerValidator permission checks in front of FileService. Deletes and saves need the
 * right to manage all documentation files, and loads accept either the right to see them or the
 * right to manage them. Each method runs its check first; on failure it returns an Error in place
 * of the result and FileService is never called, otherwise FileService's result passes through
 * unchanged. Sync and async variants apply the same checks.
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
    public class FileAccessService : IFileService
    {
        private readonly FileService _service;
        private readonly IServerValidator _validator;

        public FileAccessService(FileService service,IServerValidator validator)
        {
            _service = service;
            _validator = validator;
        }
        /// <summary>
        /// The validator signals permission with null, and otherwise gives a message that becomes
        /// the error text. The method returns null when the call is allowed.
        /// </summary>
        private Error ManageChecks()
        {
            string err = _validator.CanManageAllDocumentationFiles();
            if (err != null)
                return new Error(err, null);
            return null;
        }

        /// <summary>
        /// Manage implies see, so the second check lets users with only the manage right load
        /// files. If both checks fail, a fixed error key is returned, not either validator message.
        /// </summary>
        private Error SeeChecks()
        {
            if (_validator.CanSeeAllDocumentationFiles() == null)
                return null;
            if (_validator.CanManageAllDocumentationFiles() == null)
                return null;
            return new Error("NotAllowedToSeeAllDocumentationFiles", null);
        }


        public Result Delete(Guid fileId)
        {
            Error check = ManageChecks();
            // An Error converts implicitly to Result, so a denial comes back as a failed result
            // and is not thrown.
            if (check != null) return check;

            return _service.Delete(fileId);
        }

        public async Task<Result> DeleteAsync(Guid fileId)
        {
            Error check = ManageChecks();
            if (check != null) return check;

            return await _service.DeleteAsync(fileId);
        }

        public Result<StoredFile> Load(LoadFileArgs args)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return _service.Load(args);
        }

        public async Task<Result<StoredFile>> LoadAsync(LoadFileArgs args)
        {
            // The check runs synchronously, before FileService is awaited.
            Error check = SeeChecks();
            if (check != null) return check;
            return await _service.LoadAsync(args);
        }

        public Result<byte[]> LoadData(Guid fileId)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return _service.LoadData(fileId);
        }

        public async Task<Result<byte[]>> LoadDataAsync(Guid fileId)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return await _service.LoadDataAsync(fileId);
        }

        public Result<List<StoredFile>> LoadList(LoadFileListArgs args)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return _service.LoadList(args);
        }

        public async Task<Result<List<StoredFile>>> LoadListAsync(LoadFileListArgs args)
        {
            Error check = SeeChecks();
            if (check != null) return check;
            return await _service.LoadListAsync(args);
        }

        public Result<Guid> Save(StoredFile file)
        {
            Error check = ManageChecks();
            if (check != null) return check;

            return _service.Save(file);
        }

        public async Task<Result<Guid>> SaveAsync(StoredFile file)
        {
            Error check = ManageChecks();
            if (check != null) return check;

            return await _service.SaveAsync(file);
        }
    }
}
