/*
 * Declares the contract the business layer uses to drive a CRM gateway. It covers selecting and
 * initializing a gateway client for a CrmSystem, logging in, and reading the CRM and local data
 * models as trees. It also covers batch reads and writes of CRM objects and documents, managing
 * value converters and assignments between CRM and local items, and moving settings in and out as
 * a string. Import and export runs are included as well. Most operations return a dedicated result
 * object, while Login, GetCrmTestStartId and GetCrmRelatedProjectAndProposal hand back values
 * through out parameters.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.TravelMode;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface ICrmGatewayService
    {
        /// <summary>
        /// Runs an export for one proposal on behalf of a CrmExportTrigger and returns the same
        /// result type as ExportData.
        /// </summary>
        ExportCrmDataResultParameters ProcessAutoExportToCrm(CrmExportTrigger exportTrigger, Proposal proposal);
        /// <summary>
        /// pathToGatewayAssembly is optional and defaults to null, so a caller can pass only the
        /// CRM system; the outcome comes back as an OperationResult.
        /// </summary>
        OperationResult SetCrmGatewayClient(CrmSystem crmSystem, string pathToGatewayAssembly = null);
        CrmGatewayLoginProperties GetRequiredLoginCredentialProperties();
        List<CrmGatewayClassDefinition> GetSupportedObjects();
        /// <summary>
        /// internalProposalId is nullable, so a caller may pass a project id without a proposal id.
        /// </summary>
        TreeStructure<CrmGatewayLeegooBuilderDataItem> GetCrmGatewayLocalDataModel(Guid internalProjectId, Guid? internalProposalId);
        /// <summary>
        /// startId is optional and defaults to null, so only the start class name is required.
        /// </summary>
        TreeStructure<CrmGatewayImportDataItem> GetCrmGatewayCrmDataModel(string startObjectClassName, string startId = null);
        /// <summary>
        /// Both values come back through out parameters whose names match the two parameters of
        /// GetCrmGatewayCrmDataModel.
        /// </summary>
        void GetCrmTestStartId(out string startId, out string startObjectClassName);
        GetDataModelResult ResolveCrmGatewayStructureItem(string id, string className, string parentFullyQualifiedPropertyName);
        /// <summary>
        /// whereClause defaults to null, so the filter is optional.
        /// </summary>
        GetObjectsResult GetObjects(string objectClassName, CrmObjectProperties whereClause = null);
        /// <summary>
        /// Each batch operation in this group takes a list of CrmObject and returns its own result
        /// type.
        /// </summary>
        DeleteObjectsResult DeleteObjects(List<CrmObject> objectsToBeDeleted);
        AddObjectsResults AddObjects(List<CrmObject> objectsToBeAdded);
        UpdateObjectsResults UpdateObjects(List<CrmObject> objectsToBeUpdated);
        /// <summary>
        /// whereClause defaults to null and includeBinaryData defaults to true, so binary data is
        /// requested unless the caller passes false.
        /// </summary>
        GetDocumentsResult GetDocuments(string objectClassName, string id, CrmObjectProperties whereClause = null, bool includeBinaryData = true);
        DeleteDocumentsResult DeleteDocuments(List<CrmDocument> documentsToBeDeleted);
        AddDocumentsResults AddDocuments(List<CrmDocument> documentsToBeAdded);
        UpdateDocumentsResults UpdateDocuments(List<CrmDocument> documentsToBeUpdated);
        /// <summary>
        /// Upsert sits beside the separate add and update operations for documents, with its own
        /// result type.
        /// </summary>
        UpsertDocumentsResults UpsertDocuments(List<CrmDocument> documentsToBeUpserted);
        GetChildRelationshipsResult GetChildRelationships(string className, string childClassName, string id);
        CrmDataValueConverters GetCrmDataValueConverters();
        CrmGatewayOptions GetCrmGatewayOptions();
        void SetCrmGatewayOptions(CrmGatewayOptions options);
        List<CrmGatewayAssignedDataItem> GetAssignedDataItems();
        /// <summary>
        /// Saving takes a ValueConverterBase while deleting takes the ICrmDataValueConverter
        /// interface; both report only a bool.
        /// </summary>
        bool SaveCrmDataValueConverter(ValueConverterBase dataValueConverter);
        bool DeleteCrmDataValueConverter(ICrmDataValueConverter dataValueConverter);
        IEnumerable<string> GetFieldNames(UserTableInfo userTableInfo);
        IEnumerable<CrmValuePair> GetCrmValueConverterUserTableDictionary(UserTableInfo userTableInfo, string externalFieldName, string internalFieldName);
        /// <summary>
        /// Success is reported as a bool and any error text through the errorResult out parameter.
        /// </summary>
        bool Login(CrmGatewayLoginProperties loginCredentialProperties, out string errorResult);
        /// <summary>
        /// AssignCrmItem and UpdateAssignment take the same parameters, and isKeyItem is nullable
        /// with a default of null; only AssignCrmItem returns a result.
        /// </summary>
        AssignDataItemResult AssignCrmItem(CrmGatewayImportDataItem crmGatewayAssignedDataItem, ICrmDataValueConverter converter, CrmGatewayLeegooBuilderDataItem selectedLeegooBuilderDataItem, AssignmentDirection selectedAssignmentDirection, bool? isKeyItem = null);
        void UpdateAssignment(CrmGatewayImportDataItem crmGatewayAssignedDataItem, ICrmDataValueConverter converter, CrmGatewayLeegooBuilderDataItem selectedLeegooBuilderDataItem, AssignmentDirection selectedAssignmentDirection, bool? isKeyItem = null);
        UnAssignDataItemResult UnAssignCrmItem(CrmGatewayAssignedDataItem crmGatewayAssignedDataItem);
        /// <summary>
        /// Has the same signature and result type as ConvertCrmDataGatewayValue; useReverseMode
        /// selects the direction of conversion.
        /// </summary>
        TestCrmDataValueConverterResult TestCrmDataValueConverter(ICrmDataValueConverter valueConverter, string inputValue, bool useReverseMode);
        TestCrmDataValueConverterResult ConvertCrmDataGatewayValue(ICrmDataValueConverter valueConverter, string inputValue, bool useReverseMode);
        CompileCustomScriptOneToOneValueConverterResult CompileCustomScriptOneToOneValueConverter(CustomScriptOneToOneValueConverter customScriptOneToOneValueConverter);
        string GetCrmCustomScriptDataValueConverterDefaultSourceCode();
        /// <summary>
        /// addLoginCredentials decides whether the login credentials go into the exported string;
        /// ImportSettings takes such a string and reports a bool.
        /// </summary>
        string ExportSettings(bool addLoginCredentials);
        bool ImportSettings(string settings);
        /// <summary>
        /// assignedDataItems is optional and defaults to null, as in ImportCrmData.
        /// </summary>
        TestImportCrmDataResultParameters TestImportData(TestImportCrmDataParameters testImportCrmDataParameters, IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems = null);
        TestExportCrmDataResultParameters TestExportData(TestExportCrmDataParameters testExportCrmDataParameters);
        GetPossibleCrmGatewayClientAssemblyFileNamesReturnParameter GetPossibleCrmGatewayClientAssemblyFileNames();

        /// <summary>
        /// Both related ids come back as nullable Guids through out parameters.
        /// </summary>
        void GetCrmRelatedProjectAndProposal(string startId, out Guid? relatedProjectId, out Guid? relatedProposalId);

        OperationResult InitializeGateway(CrmSystem crmSystem);

        ProcessCrmDataImportResultParameters ProcessCrmDataImport(ProcessCrmDataImportParameters inputParameters);

        ImportCrmDataResultParameters ImportCrmData(ImportCrmDataParameters inputParameters, IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems = null);

        ExportCrmDataResultParameters ExportData(ExportCrmDataParameters inputParameters);

        /// <summary>
        /// Returns a single CrmSystem, not a list.
        /// </summary>
        CrmSystem GetFirstUsedCrmSystem();
    }
}
