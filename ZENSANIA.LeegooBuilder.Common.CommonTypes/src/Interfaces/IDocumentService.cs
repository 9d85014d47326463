using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

/// <summary>
/// Service for querying and saving documents.
/// </summary>
public interface IDocumentService
{
    /// <summary>
    /// Loads document headers for project documents.
    /// </summary>
    /// <param name="args">What to load.</param>
    /// <returns>A list of document headers for project documents.</returns>
    Result<List<ProjectDocument>> LoadProjectDocuments(GetProjectDocumentArgs args);

    /// <summary>
    /// Asynchronously loads document headers for project documents.
    /// </summary>
    /// <param name="args">What to load.</param>
    /// <returns>A list of document headers for project documents.</returns>
    Task<Result<List<ProjectDocument>>> LoadProjectDocumentsAsync(GetProjectDocumentArgs args);

    /// <summary>
    /// Loads document headers for proposal documents.
    /// </summary>
    /// <param name="args">What to load.</param>
    /// <returns>A list of document headers for proposal documents.</returns>
    Result<List<ProposalDocument>> LoadProposalDocuments(LoadProposalDocumentArgs args);

    /// <summary>
    /// Asynchronously loads document headers for proposal documents.
    /// </summary>
    /// <param name="args">What to load.</param>
    /// <returns>A list of document headers for proposal documents.</returns>
    Task<Result<List<ProposalDocument>>> LoadProposalDocumentsAsync(LoadProposalDocumentArgs args);

    /// <summary>
    /// Exports the given proposal document as PDF.
    /// </summary>
    /// <param name="args">What to export.</param>
    /// <returns>The exported PDF</returns>
    Result<ExportDocumentResult> ExportProposalDocument(ExportDocumentArgs args);

    /// <summary>
    /// Asynchronously exports the given proposal document as PDF.
    /// </summary>
    /// <param name="args">What to export.</param>
    /// <returns>The exported PDF</returns>
    Task<Result<ExportDocumentResult>> ExportProposalDocumentAsync(ExportDocumentArgs args);

    /// <summary>
    /// Saves the given project document.
    /// </summary>
    /// <param name="document">The document to save.</param>
    /// <returns>The save result.</returns>
    Result<Guid> SaveProjectDocument(ProjectDocument document);

    /// <summary>
    /// Asynchronously saves the given project document.
    /// </summary>
    /// <param name="document">The document to save.</param>
    /// <returns>The save result.</returns>
    Task<Result<Guid>> SaveProjectDocumentAsync(ProjectDocument document);

    /// <summary>
    /// Saves the given proposal document.
    /// </summary>
    /// <param name="document">The document to save.</param>
    /// <returns>The save result.</returns>
    Result<Guid> SaveProposalDocument(ProposalDocument document);

    /// <summary>
    /// Asynchronously saves the given proposal document.
    /// </summary>
    /// <param name="document">The document to save.</param>
    /// <returns>The save result.</returns>
    Task<Result<Guid>> SaveProposalDocumentAsync(ProposalDocument document);

    /// <summary>
    /// Deletes the given proposal document.
    /// </summary>
    /// <param name="documentId">The ID of the document to delete.</param>
    /// <returns>The deletion result.</returns>
    Result DeleteProposalDocument(Guid documentId);

    /// <summary>
    /// Asynchronously deletes the given proposal document.
    /// </summary>
    /// <param name="documentId">The ID of the document to delete.</param>
    /// <returns>The deletion result.</returns>
    Task<Result> DeleteProposalDocumentAsync(Guid documentId);

    /// <summary>
    /// Deletes the given project document.
    /// </summary>
    /// <param name="documentId">The ID of the document to delete.</param>
    /// <returns>The deletion result.</returns>
    Result DeleteProjectDocument(Guid documentId);

    /// <summary>
    /// Asynchronously deletes the given project document.
    /// </summary>
    /// <param name="documentId">The ID of the document to delete.</param>
    /// <returns>The deletion result.</returns>
    Task<Result> DeleteProjectDocumentAsync(Guid documentId);

    /// <summary>
    /// Loads a CrmGateway document.
    /// </summary>
    /// <param name="objectName">Target object name.</param>
    /// <param name="objectId">Id of target object</param>
    /// <param name="documentID">Id of the document</param>
    /// <param name="format">Requested Document format</param>
    /// <returns>Base64 encoded CrmGateway document.</returns>
    Result<CrmDocument> ToCrmGatewayDocument(string objectName, string objectId, Guid documentID, CrmDocumentFormat format);

    /// <summary>
    /// Asynchronously loads a CrmGateway document.
    /// </summary>
    /// <param name="objectName">Target object name.</param>
    /// <param name="objectId">Id of target object</param>
    /// <param name="documentID">Id of the document</param>
    /// <param name="format">Requested Document format</param>
    /// <returns>Base64 encoded CrmGateway document.</returns>
    Task<Result<CrmDocument>> ToCrmGatewayDocumentAsync(string objectName, string objectId, Guid documentID, CrmDocumentFormat format);

    /// <summary>
    /// Loads or generates a valid document name.
    /// </summary>
    /// <param name="args">Arguments for the load.</param>
    /// <returns>A valid document name.</returns>
    Result<string> GenerateDocumentName(GenerateDocumentNameArgs args);

    /// <summary>
    /// Asynchronously loads or generates a valid document name.
    /// </summary>
    /// <param name="args">Arguments for the load.</param>
    /// <returns>A valid document name.</returns>
    Task<Result<string>> GenerateDocumentNameAsync(GenerateDocumentNameArgs args);

    /// <summary>
    /// Merges all proposal documents of a given proposal id
    /// </summary>
    /// <param name="args">The proposal id and the merge type: global or appendix</param>
    /// <returns>The target document</returns>
    Result<MergeProposalDocumentsResult> MergeProposalDocuments(MergeProposalDocumentsArgs args);

    /// <summary>
    /// Asynchronously merges all proposal documents of a given proposal id
    /// </summary>
    /// <param name="args">The proposal id and the merge type: global or appendix</param>
    /// <returns>The target document</returns>
    Task<Result<MergeProposalDocumentsResult>> MergeProposalDocumentsAsync(MergeProposalDocumentsArgs args);
}
