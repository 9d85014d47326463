/*
 * Contract every CRM gateway client implements: it names its CrmSystem, reports which credential
 * properties it needs, logs in, and then reads, adds, updates and deletes objects and documents.
 * Each call returns its own result type instead of throwing, and most of those derive from
 * CrmGatewayResultBase, so callers test HasErrors and read ErrorMessage the same way everywhere.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.DataExchangeClasses;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses;

namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces
{
    /// <summary>
    /// A client that connects the gateway to one external CRM system. Clients live in their own
    /// assemblies and are loaded by <see cref="CrmGatewayClientBase.CreateClient"/>.
    /// </summary>
    public interface ICrmGatewayClient
    {
        CrmSystem CrmSystem { get; }

        CrmGatewayLoginProperties GetRequiredCredentialPropertiesForLogin();

        /// <summary>
        /// The callback receives credential properties, so the client can request credentials it is
        /// missing during login.
        /// </summary>
        LoginResult Login(CrmGatewayLoginProperties loginCredentialProperties, Action<CrmGatewayLoginProperties> askForCredentials);

        GetSupportedObjectsResult GetSupportedObjects();

        GetDataModelResult GetDataModel(string className, string id);

        GetChildRelationshipsResult GetChildRelationships(string className, string childClassName, string id);

        /// <summary>
        /// The filter is passed as object properties, not as query text.
        /// </summary>
        GetObjectsResult GetObjects(string objectClassName, CrmObjectProperties whereClause);

        AddObjectsResults AddObjects(List<CrmObject> objectsToBeAdded);

        UpdateObjectsResults UpdateObjects(List<CrmObject> objectsToBeUpdated);

        DeleteObjectsResult DeleteObjects(List<CrmObject> objectsToBeDeleted);

        /// <summary>
        /// When false, document metadata can be fetched without file contents.
        /// </summary>
        GetDocumentsResult GetDocuments(string objectClassName, string id, CrmObjectProperties whereClause, bool includeBinaryData);

        AddDocumentsResults AddDocuments(List<CrmDocument> documentsToBeAdded);

        UpdateDocumentsResults UpdateDocuments(List<CrmDocument> documentsToBeUpdated);

        /// <summary>
        /// Unlike AddDocuments and UpdateDocuments, one list may hold both new and existing
        /// documents.
        /// </summary>
        UpsertDocumentsResults UpsertDocuments(List<CrmDocument> documentsToBeUpserted);

        DeleteDocumentsResult DeleteDocuments(List<CrmDocument> documentsToBeDeleted);

        /// <summary>
        /// Sends properties, components and documents of one export in a single call.
        /// </summary>
        ProcessChangesResult ProcessChanges(ProcessChangesParameters parameters);
    }
}
