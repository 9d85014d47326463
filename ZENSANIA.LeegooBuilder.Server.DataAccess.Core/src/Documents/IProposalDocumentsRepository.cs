/*
 * Same shape as the project document contract, but for proposals: full or header-only load per
 * proposal and language, per-document delete and save, saving a ProposalDocumentsTree, and generic
 * lookup and saving.
 */
using System;
using System.Collections.Generic;
using DT=ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using REA=ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public interface IProposalDocumentsRepository : IBaseRepository
    {
        ProposalDocuments Load(Guid InternalProposalID, string Language);
        //nur die Stamm_Proposal_Documentsatze holen => keine Daten
        ProposalDocuments LoadHeaders(Guid InternalProposalID, string Language);

        CoreErrorInfo DeleteProposalDocument(ProposalDocument proposalDocument);
        CoreErrorInfo SaveProposalDocument(ProposalDocument proposalDocument);

        /// <summary>
        /// Only overload that takes a ProposalDocumentsTree; the other saves handle single
        /// documents or lists.
        /// </summary>
        CoreErrorInfo Save(ProposalDocumentsTree pdTree);

		ProposalDocument LoadByPrimaryKey(Guid primaryKey);
		ProposalDocument LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

		CoreErrorInfo Save(ProposalDocument proposalDocument);
		CoreErrorInfo Save(IList<ProposalDocument> proposalDocument);
	}
}
