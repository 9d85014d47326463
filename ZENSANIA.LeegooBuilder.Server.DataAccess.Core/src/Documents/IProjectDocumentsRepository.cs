/*
 * Contract for project documents per project and language, with a headers-only load,
 * single-document delete and save, saving a whole ProjectDocumentsTree, and generic single-entry
 * lookup and saving.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface IProjectDocumentsRepository : IBaseRepository
    {
        ProjectDocuments Load(Guid InternalProjectID, string Language);
        ProjectDocuments LoadHeaders(Guid InternalProjectID, string Language);

        CoreErrorInfo DeleteProjectDocument(ProjectDocument projectDocument);
        CoreErrorInfo SaveProjectDocument(ProjectDocument projectDocument);

        /// <summary>
        /// Saves a whole document tree in one call, alongside the per-document save methods.
        /// </summary>
        CoreErrorInfo Save(ProjectDocumentsTree pdTree);

		ProjectDocument LoadByPrimaryKey(Guid primaryKey);
		ProjectDocument LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ProjectDocument projectDocument);
		CoreErrorInfo Save(IList<ProjectDocument> projectDocument);
	}
}
