/*
 * Manages the active CRM configuration: it forwards document and relationship calls to
 * CurrentClient, keeps the stored links between CRM fields and internal fields, and imports and
 * exports the settings as XML. Each stored link in Settings.AssignedDataItems is identified by the
 * pair of its external and internal fully qualified property names. AssignCrmItem replaces the
 * entry for a pair, UnAssignCrmItem removes it and UpdateAssignment edits it in place, and each
 * one then calls Settings.Save. ImportSettings replaces the settings, can pick a client from the
 * imported XML, and fills in per-user credentials through LoadPerUserSettings before saving.
 * LoadConfigurations builds one configuration for each CrmSystem value.
 */
using System.Xml.Linq;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway
{
    public partial class CrmGatewayService : ServiceBase, ICrmGatewayService
    {

        #region public Methods


        /// <summary>
        /// Passes the list unchanged to CurrentClient and returns its result. GetDocuments,
        /// UpdateDocuments, UpsertDocuments and GetChildRelationships pass their arguments through
        /// in the same way.
        /// </summary>
        public DeleteDocumentsResult DeleteDocuments(List<CrmDocument> documentsToBeDeleted)
        {
            return CurrentClient.DeleteDocuments(documentsToBeDeleted);
        }

        public GetDocumentsResult GetDocuments(string objectClassName, string id, CrmObjectProperties? whereClause = null, bool includeBinaryData = true)
        {
            return CurrentClient.GetDocuments(objectClassName, id, whereClause, includeBinaryData);
        }

        public UpdateDocumentsResults UpdateDocuments(List<CrmDocument> documentsToBeUpdated)
        {
            return CurrentClient.UpdateDocuments(documentsToBeUpdated);
        }

        public UpsertDocumentsResults UpsertDocuments(List<CrmDocument> documentsToBeUpserted)
        {
            return CurrentClient.UpsertDocuments(documentsToBeUpserted);
        }

        /// <summary>
        /// Links both sides to each other and marks both Assigned, then stores the new link.
        /// Assigning the same pair twice leaves one stored entry that holds the latest direction,
        /// converter and key flag.
        /// </summary>
        public AssignDataItemResult AssignCrmItem(CrmGatewayImportDataItem crmGatewayAssignedDataItem, ICrmDataValueConverter converter,
            CrmGatewayLeegooBuilderDataItem selectedLeegooBuilderDataItem, AssignmentDirection selectedAssignmentDirection, bool? isKeyItem = default)
        {
            // The result holds the caller's own import item, so the lines below change the
            // caller's object as well.
            var result = new AssignDataItemResult
            {
                AssignedDataItem = new CrmGatewayAssignedDataItem(crmGatewayAssignedDataItem, converter, selectedLeegooBuilderDataItem, isKeyItem)
                {
                    AssignmentDirection = selectedAssignmentDirection
                },
                CrmGatewayImportDataItem = crmGatewayAssignedDataItem
            };
            result.CrmGatewayImportDataItem.AssignedLeegooBuilderDataItem = selectedLeegooBuilderDataItem;
            result.CrmGatewayImportDataItem.Status = AssignStatus.Assigned;
            result.LeegooBuilderDataItem = selectedLeegooBuilderDataItem;
            result.LeegooBuilderDataItem.AssignedCrmDataItem = crmGatewayAssignedDataItem;
            result.LeegooBuilderDataItem.Status = AssignStatus.Assigned;
            // Removing before adding keeps at most one entry per name pair, compared with ordinal
            // string Equals. If Settings or its list is null, nothing is stored or saved, but the
            // links set above still stay on the items.
            CurrentConfiguration?.Settings?.AssignedDataItems?.RemoveWhere(item => item.ExternalItemFullyQualifiedPropertyName.Equals(result.AssignedDataItem.ExternalItemFullyQualifiedPropertyName)
                                                                                   && item.InternalItemFullyQualifiedPropertyName.Equals(result.AssignedDataItem.InternalItemFullyQualifiedPropertyName));
            CurrentConfiguration?.Settings?.AssignedDataItems?.Add(result.AssignedDataItem);
            CurrentConfiguration?.Settings?.Save();
            return result;
        }

        /// <summary>
        /// Returns null when no configuration or settings exist. When credentials are excluded, the
        /// exported XML is parsed again and edited before it is returned.
        /// </summary>
        public string ExportSettings(bool addLoginCredentials)
        {
            var result = CurrentConfiguration?.Settings?.Export();
            if (!string.IsNullOrEmpty(result) && !addLoginCredentials)
            {
                var xDoc = XDocument.Parse(result);
                // Removes every element named LoginCredentials at any depth, together with its
                // contents.
                xDoc.Descendants("LoginCredentials")?.Remove();
                xDoc.Declaration = new XDeclaration("1.0", "utf-8", null);
                result = xDoc.ToString();
            }
            return result;
        }

        /// <summary>
        /// Returns null without a configuration. Otherwise it returns the live list, so a caller's
        /// changes to it reach the stored settings.
        /// </summary>
        public List<CrmGatewayAssignedDataItem> GetAssignedDataItems()
        {
            if (CurrentConfiguration == null)
                return null;
            // The test is true when Settings is null, when the list is null, or when the list is
            // empty: a null chain makes the negation null, and the ?? turns that into true. The
            // settings or list created here are not saved.
            if (!CurrentConfiguration.Settings?.AssignedDataItems?.HasItems() ?? true)
            {
                (CurrentConfiguration.Settings ?? (CurrentConfiguration.Settings = new CrmGatewaySettings())).AssignedDataItems =
                    CurrentConfiguration.Settings.AssignedDataItems = new List<CrmGatewayAssignedDataItem>();
            }
            CurrentConfiguration.Settings.AssignedDataItems.ForEach(item => CheckMissingInformationForAssignedDataItem(item));
            return CurrentConfiguration.Settings.AssignedDataItems;

        }

        public GetChildRelationshipsResult GetChildRelationships(string className, string childClassName, string id)
        {
            return CurrentClient.GetChildRelationships(className, childClassName, id);
        }

        /// <summary>
        /// Both values are null when there is no configuration or no settings.
        /// </summary>
        public void GetCrmTestStartId(out string startId, out string startObjectClassName)
        {
            startId = CurrentConfiguration?.Settings?.StartId;
            startObjectClassName = CurrentConfiguration?.Settings?.StartObjectClassName;
        }

        /// <summary>
        /// Without a client, it returns a new empty set of properties. Otherwise it starts from the
        /// properties the client requires and copies in the stored values for the client's
        /// CrmSystem, matched by ordinal Name. Stored names the client does not require are
        /// ignored, and required names with no stored value keep what the client supplied.
        /// </summary>
        public CrmGatewayLoginProperties GetRequiredLoginCredentialProperties()
        {
            if (CurrentConfiguration?.Client == null)
                return new();
            var loginCredentialProperties = CurrentConfiguration.Client.GetRequiredCredentialPropertiesForLogin();
            var credentialProperties = CurrentConfiguration?.Settings?.LoginCredentials?.FirstOrDefault(item => item.CrmSystem == CurrentConfiguration.Client.CrmSystem)?.CrmGatewayLoginProperties;
            credentialProperties?.Items.ForEach(item =>
            {
                var loginCredentialProperty = loginCredentialProperties.Items.FirstOrDefault(x => x.Name.Equals(item.Name));
                if (loginCredentialProperty != null)
                    loginCredentialProperty.Value = item.Value;
            });
            return loginCredentialProperties;
        }

        /// <summary>
        /// Returns true only when the imported XML held LoginCredentials and a client and settings
        /// are available at the end. XDocument.Parse throws on malformed XML before any state
        /// changes.
        /// </summary>
        public bool ImportSettings(string settings)
        {
            var xDoc = XDocument.Parse(settings);
            var loginCredentialsIncluded = xDoc.Descendants("LoginCredentials").ToList().HasItems();
            // Captured before the settings are replaced, so it can be put back below.
            var loginCredentials = CurrentConfiguration?.Settings?.LoginCredentials;
            CurrentConfiguration = CurrentConfiguration ?? new CrmConfiguration(_cachingService);
            CurrentConfiguration.Settings = CrmGatewaySettings.Import(settings);
            // When the imported XML has no credentials, the previous ones carry over, which is
            // null if there were none.
            if (!loginCredentialsIncluded && CurrentConfiguration.Settings != null)
                CurrentConfiguration.Settings.LoginCredentials = loginCredentials;
            // When no client is selected yet, it tries the CrmSystem text of the first
            // LoginCredentials element, parsed as an enum name without regard to case. If parsing
            // fails, no client is set and the method returns false. By then the imported settings
            // are already in place but not saved.
            if (CurrentConfiguration?.Client == null)
            {
                var crmSystemString = xDoc.Descendants("LoginCredentials").FirstOrDefault()?.Descendants("CrmSystem").FirstOrDefault()?.Value;
                if (Enum.TryParse<CrmSystem>(crmSystemString, true, out var crmSystem))
                    SetCrmGatewayClient(crmSystem);
            }
            if (CurrentConfiguration != null && CurrentConfiguration.Client != null && CurrentConfiguration.Settings != null)
            {
                // Per-user values are filled in before Save, so the saved settings include them.
                LoadPerUserSettings(CurrentConfiguration.Client.CrmSystem, CurrentConfiguration.Settings);
                // Ensures a credentials list with one entry for the current client's system; that
                // entry has only CrmSystem set.
                if (CurrentConfiguration?.Settings?.LoginCredentials == null)
                {
                    CurrentConfiguration.Settings.LoginCredentials = [];
                    var newLoginCredentials = new LoginCredential()
                    {
                        CrmSystem = CurrentClient.CrmSystem
                    };
                    CurrentConfiguration.Settings.LoginCredentials.Add(newLoginCredentials);
                }
                CurrentConfiguration.Settings.Save();
                SavePerUserSettings(CurrentConfiguration.Settings);
                return loginCredentialsIncluded;
            }
            return false;
        }

        /// <summary>
        /// Replaces the options as a whole and saves them. Nothing happens when there are no
        /// settings.
        /// </summary>
        public void SetCrmGatewayOptions(CrmGatewayOptions options)
        {
            if (CurrentConfiguration?.Settings != null)
            {
                CurrentConfiguration.Settings.Options = options;
                CurrentConfiguration.Settings.Save();
            }
        }

        public TestExportCrmDataResultParameters TestExportData(TestExportCrmDataParameters inputParameters)
        {
            // Taken before the export runs and handed to the result, so the result knows when the
            // call started.
            var startTime = DateTime.Now;
            ExportCrmDataParameters exportCrmDataParameters = new ExportCrmDataParameters(inputParameters.CrmData, inputParameters.ExportTrigger,
                inputParameters.Proposal);
            var result = ExportData(exportCrmDataParameters);
            return new TestExportCrmDataResultParameters(startTime)
            {
                OperationResult = result.OperationResult,
                Proposal = result.Proposal,
                Changes = result.Changes,
                Protocol = result.Protocol
            };
        }

        /// <summary>
        /// Runs the import with the given assignments, which need not match the stored ones, and
        /// returns only OperationResult and Changes.
        /// </summary>
        public TestImportCrmDataResultParameters TestImportData(TestImportCrmDataParameters testImportCrmDataParameters, IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems)
        {
            var result = ImportCrmData(testImportCrmDataParameters, assignedDataItems);
            return new TestImportCrmDataResultParameters()
            {
                OperationResult = result.OperationResult,
                Changes = result.Changes
            };
        }

        /// <summary>
        /// Clears the back-links on whichever sides are present and returns both sides. It then
        /// removes the stored entry using the same name-pair match as AssignCrmItem, and saves.
        /// </summary>
        public UnAssignDataItemResult UnAssignCrmItem(CrmGatewayAssignedDataItem crmGatewayAssignedDataItem)
        {
            var result = new UnAssignDataItemResult();
            if (crmGatewayAssignedDataItem.ExternalItem != null)
            {
                crmGatewayAssignedDataItem.ExternalItem.AssignedLeegooBuilderDataItem = null;
                crmGatewayAssignedDataItem.ExternalItem.Status = AssignStatus.NotAssigned;
            }
            if (crmGatewayAssignedDataItem.InternalItem != null)
            {
                crmGatewayAssignedDataItem.InternalItem.AssignedCrmDataItem = null;
                crmGatewayAssignedDataItem.InternalItem.Status = AssignStatus.NotAssigned;
            }
            result.CrmGatewayImportDataItem = crmGatewayAssignedDataItem.ExternalItem;
            result.LeegooBuilderDataItem = crmGatewayAssignedDataItem.InternalItem;
            CurrentConfiguration?.Settings?.AssignedDataItems.RemoveWhere(item => item.ExternalItemFullyQualifiedPropertyName.Equals(crmGatewayAssignedDataItem.ExternalItemFullyQualifiedPropertyName)
                                                                                   && item.InternalItemFullyQualifiedPropertyName.Equals(crmGatewayAssignedDataItem.InternalItemFullyQualifiedPropertyName));
            CurrentConfiguration?.Settings?.Save();
            return result;
        }

        /// <summary>
        /// Finds the stored entry through the import item's and the internal item's
        /// FullyQualifiedPropertyName. If no entry matches, nothing changes and nothing is saved.
        /// The links on the items are not touched here.
        /// </summary>
        public void UpdateAssignment(CrmGatewayImportDataItem crmGatewayAssignedDataItem, ICrmDataValueConverter converter, CrmGatewayLeegooBuilderDataItem selectedLeegooBuilderDataItem, AssignmentDirection selectedAssignmentDirection, bool? isKeyItem = default)
        {
            var currentAssignedCrmGatewayAssignedDataItem = CurrentConfiguration?.Settings?.AssignedDataItems?.FirstOrDefault(item => item.ExternalItemFullyQualifiedPropertyName.Equals(crmGatewayAssignedDataItem.FullyQualifiedPropertyName)
                                                                                   && item.InternalItemFullyQualifiedPropertyName.Equals(selectedLeegooBuilderDataItem.FullyQualifiedPropertyName));
            if (currentAssignedCrmGatewayAssignedDataItem != null)
            {
                currentAssignedCrmGatewayAssignedDataItem.AssignmentDirection = selectedAssignmentDirection;
                currentAssignedCrmGatewayAssignedDataItem.ValueConverter = converter;
                // A null key flag is stored as false.
                currentAssignedCrmGatewayAssignedDataItem.IsKeyItem = isKeyItem ?? false;
                CurrentConfiguration?.Settings?.Save();
            }
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Replaces Configurations with a new collection holding one entry per CrmSystem value.
        /// Each entry gets the settings loaded for that system.
        /// </summary>
        private void LoadConfigurations()
        {
            Configurations = new CrmGatewayClientConfigurations();
            Enum.GetValues<CrmSystem>().ToList().ForEach(crmSystem =>
            {
                var config = new CrmConfiguration(_cachingService)
                {
                    Settings = CrmGatewaySettings.Load(crmSystem)
                }; 
                Configurations.Add(crmSystem, config);
            });
        }

        /// <summary>
        /// Acts only when the options turn on per-user authentication. It copies the current user's
        /// stored external credential values into the matching login properties of settings.
        /// Properties without a matching user value keep what they had.
        /// </summary>
        private void LoadPerUserSettings(CrmSystem crmSystem, CrmGatewaySettings settings)
        {
            if (settings.Options?.UsePerUserAuthentication ?? false)
            {
                var lbuser = _lbUsersService.GetCurrentLBUser();
                var extCreds = UserSpecificExternalCredentials.Read(lbuser.ExternalCredentials);
                // The cast compares the two enums by their numeric values, so each CrmSystem value
                // must match the ExternalSystemTypes value with the same number. SingleOrDefault
                // throws if more than one entry matches.
                var externalcredential = extCreds.ExternalSystems?.SingleOrDefault(lbe => lbe.ExternalSystemTypes == (ExternalSystemTypes)crmSystem);
                var loginCredentials = settings.LoginCredentials?.FirstOrDefault(lbd => lbd.CrmSystem == crmSystem)?.CrmGatewayLoginProperties;
                // When the user has no credentials for this system, the stored values stay as they
                // are.
                if (externalcredential == null)
                    return;
                externalcredential.ExternalCredentials?.ForEach(lbf => {
                    // Names are matched without regard to case, unlike the ordinal Name match in
                    // GetRequiredLoginCredentialProperties.
                    var loginCredential = loginCredentials?.Items.FirstOrDefault(x => x.Name.Equals(lbf.Name, StringComparison.InvariantCultureIgnoreCase));
                    if (loginCredential != null)
                    {
                        loginCredential.Value = lbf.Value;
                    }
                });
            }
        }
        #endregion
        }
    }
