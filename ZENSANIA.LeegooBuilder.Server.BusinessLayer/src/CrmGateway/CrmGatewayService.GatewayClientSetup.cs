/*
 * Selects and loads the CRM gateway client for a CRM system, keeps per-user login values, runs
 * automatic exports on triggers, and fills project and proposal data trees with current values.
 * SetCrmGatewayClient is the central step. It loads configurations on demand, picks or registers
 * the CrmConfiguration for a system, and loads its settings on first use. After a license check,
 * it creates the client from the assembly path built by GetCorrespondingAssemblyName.
 * InitializeGateway and ProcessAutoExportToCrm both switch the shared CurrentConfiguration through
 * it, and the export path restores the previous configuration afterwards. GetRelatedCompany maps a
 * person property path to its company and resolves that company through the company's ExternalId
 * assignment.
 */
using System.Collections;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Reflection;
using ZENSANIA.BasicHelpers.Extensions;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataTransfer.DTO.License;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.LeegooBuilder.Server.Security.TokenService;
using Microsoft.EntityFrameworkCore;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.CrmGateway;
/// <summary>
/// Handles anything related to CRM-integration.
/// </summary>
public partial class CrmGatewayService : ServiceBase, ICrmGatewayService
{
    /// <summary>
    /// Runs only when the settings enable per-user authentication. It copies the values of the
    /// current client's per-user login properties from settings.LoginCredentials into the current
    /// user's stored external credentials and saves the user. Nothing is saved when the client
    /// reports no per-user properties.
    /// </summary>
    private void SavePerUserSettings(CrmGatewaySettings settings)
    {
        if (settings.Options?.UsePerUserAuthentication == true)
        {
            var user = _lbUsersService.GetCurrentLBUser();
            var externalSystem = CurrentClient.CrmSystem;

            // The entry for the current CRM system is found by casting CrmSystem to
            // ExternalSystemTypes, so both enums must use the same numeric values for a system. A
            // missing entry is created and added to the user's list.
            var userExternalCredentials = UserSpecificExternalCredentials.Read(user.ExternalCredentials);
            var externalCredentials = userExternalCredentials.ExternalSystems.SingleOrDefault(item => item.ExternalSystemTypes == (ExternalSystemTypes)externalSystem);
            if (externalCredentials == null)
            {
                externalCredentials = new ExternalSystem((ExternalSystemTypes)externalSystem);
                userExternalCredentials.ExternalSystems.Add(externalCredentials);
            }

            // If the client returns no property list, the null-conditional chain yields null and
            // the save below is skipped.
            var perUserSettings = CurrentClient.GetRequiredCredentialPropertiesForLogin()?.Items
                ?.Where(item => item.IsPerUserSetting).ToList();
            
            if (perUserSettings != null && perUserSettings.HasItems())
            {
                // Only the first login credentials entry for the current CRM system is used. If
                // there is none, loginCredentials stays null and every per-user value below is set
                // to null.
                var loginCredentials = settings.LoginCredentials
                    ?.FirstOrDefault(item => item.CrmSystem == CurrentClient.CrmSystem)?.CrmGatewayLoginProperties;
            
                perUserSettings.ForEach(item =>
                {
                    // Property names are matched case-insensitively on both sides, so "Password"
                    // in the settings updates a stored "password" credential.
                    var loginCredential = loginCredentials?.Items.FirstOrDefault(x => x.Name.Equals(item.Name, StringComparison.InvariantCultureIgnoreCase));
                    var credential = externalCredentials.ExternalCredentials.FirstOrDefault(x => x.Name.Equals(item.Name, StringComparison.InvariantCultureIgnoreCase));

                    // A missing stored credential is created, so every per-user property ends up
                    // with an entry in the user's credentials.
                    if (credential == null && item.IsPerUserSetting)
                    {
                        credential = new ExternalCredential(item.Name, null);
                        externalCredentials.ExternalCredentials.Add(credential);
                    }

                    if (credential != null)
                    {
                        // The stored value is overwritten even when the settings carry no value,
                        // which clears any previously stored value for that name.
                        credential.Value = loginCredential?.Value;
                    }
                });

                // The credentials are serialized back onto the user before saving; otherwise the
                // in-memory changes would not reach the saved user record.
                user.ExternalCredentials = userExternalCredentials.Write();

                _lbUsersService.SaveLBUser(user);
            }
        }
    }

    /// <summary>
    /// Gets the CrmSystem of the first stored CRM gateway setting.
    /// </summary>
    public CrmSystem GetFirstUsedCrmSystem()
    {
        // Takes the first SYS_SETTINGS parameter that starts with "CrmGateway[" in the database's
        // text ordering and returns only its name.
        using var dbContext = _dbFactory.Create();
        var dbCrmGatewaySetting = dbContext.SYS_SETTINGS.Where(item => item.PARAMETER.StartsWith("CrmGateway[")).OrderBy(item => item.PARAMETER).FirstOrDefault()?.PARAMETER;

        // With no such row the result is Unknown. Otherwise the regex match is parsed as an
        // integer and cast to CrmSystem, so a matching parameter must contain that number or
        // int.Parse throws a FormatException.
        return string.IsNullOrEmpty(dbCrmGatewaySetting) ? CrmSystem.Unknown : (CrmSystem)int.Parse(SettingsCrmSystemAsIntegerRegex().Match(dbCrmGatewaySetting).Value);
    }

    /// <summary>
    /// Gets the names of all acceptable client assemblies.
    /// </summary>
    public GetPossibleCrmGatewayClientAssemblyFileNamesReturnParameter GetPossibleCrmGatewayClientAssemblyFileNames()
    {
        // Pairs every CrmSystem value except Unknown and CustomCrm with its full assembly path. An
        // enum value with no case in GetCorrespondingAssemblyName makes this throw
        // NotSupportedException.
        var returnParameter = new GetPossibleCrmGatewayClientAssemblyFileNamesReturnParameter();
        (Enum.GetValues(typeof(CrmSystem)).ToList<CrmSystem>()).Where(item => item != CrmSystem.Unknown && item != CrmSystem.CustomCrm)
            .ForEach(item => returnParameter.AddItem(item, GetCorrespondingAssemblyName(item)));
        return returnParameter;
    }

    /// <summary>
    /// Initializes the gateway for a given CRM system.
    /// </summary>
    /// <param name="crmSystem">The CRM system</param>
    /// <returns>An operation result.</returns>
    public OperationResult InitializeGateway(CrmSystem crmSystem)
    {
        // Switches and logs in only when no client is loaded or the loaded client belongs to
        // another system. Repeating the call with the same system returns success without logging
        // in again.
        if (CurrentConfiguration?.Client == null || CurrentConfiguration?.Client.CrmSystem != crmSystem)
        {
            var setClient = SetCrmGatewayClient(crmSystem);

            if (!setClient.Successful)
            {
                return setClient;
            }

            // Login reports failure only through errorMessage, and a null or empty message counts
            // as success. The new client stays set even when login fails.
            Login(GetRequiredLoginCredentialProperties(), out var errorMessage);

            if (!string.IsNullOrEmpty(errorMessage))
            {
                return new OperationResult(false, errorMessage);
            }
        }

        return new OperationResult();
    }

    /// <summary>
    /// Processes an export to CRM if a trigger is defined in the CRM gateway settings.
    /// </summary>
    /// <param name="exportTrigger">The export trigger.</param>
    /// <param name="proposal">The proposal that will be exported.</param>
    /// <returns>The export result.</returns>
    public ExportCrmDataResultParameters? ProcessAutoExportToCrm(CrmExportTrigger exportTrigger, Proposal? proposal)
    {
        _logger.Debug($"{nameof(ProcessAutoExportToCrm)} was called with {nameof(exportTrigger)} {exportTrigger}.");

        ExportCrmDataResultParameters? exportDataResult = null;

        // A null proposal yields an empty result stamped with the current time, while a proposal
        // that was not imported (below) yields null, so callers see two different "no export"
        // results.
        if (proposal == null)
        {
            _logger.Debug($"{nameof(ProcessAutoExportToCrm)} was called with {nameof(exportTrigger)} {exportTrigger}, but {nameof(proposal)} was null. No export will be processed.");

            return new ExportCrmDataResultParameters(DateTime.Now);
        }

        // For every trigger except AfterSave, only the proposal whose InternalProposalID matches
        // LatestImportedProposal is exported.
        if (exportTrigger != CrmExportTrigger.AfterSave)
        {
            if (proposal.InternalProposalID != LatestImportedProposal?.InternalProposalID)
            {
                _logger.Debug($"{nameof(ProcessAutoExportToCrm)} was called with {nameof(exportTrigger)} {exportTrigger} and {nameof(proposal)} {proposal}, but the {nameof(proposal)} was not imported from CRM. No export will be processed.");

                return null;
            }
        }

        // Saved because SetCrmGatewayClient replaces CurrentConfiguration for each matching
        // system. It is restored afterwards so the caller's active CRM stays the same.
        var originalConfiguration = CurrentConfiguration;

        var configurationFound = false;

        // Every enabled configuration whose ExportTrigger equals the given trigger switches the
        // client and exports. When several match, each export runs, but only the last result is
        // kept in exportDataResult.
        Configurations?.Where(item => item.Value.Enabled &&
                                    item.Value.Settings != null &&
                                    item.Value.Settings.Options != null &&
                                    item.Value.Settings.Options.ExportTrigger == exportTrigger)
            .ForEach(item =>
        {
            configurationFound = true;
            _logger.Debug($"Exporting using CRM {item.Key}.");
            var setClient = SetCrmGatewayClient(item.Key);
            exportDataResult = ExportCrmData(proposal, new ExportCrmDataOptions());
        });

        if (!configurationFound)
        {
            _logger.Debug($"{nameof(ProcessAutoExportToCrm)} was called with {nameof(exportTrigger)} {exportTrigger} and {nameof(proposal)} {proposal}, but no configuration with the given {nameof(exportTrigger)} was found. No export will be processed.");
        }

        CurrentConfiguration = originalConfiguration;

        // When no configuration matched, or the export returned null, an empty result stamped with
        // the current time is returned.
        return exportDataResult ?? new ExportCrmDataResultParameters(DateTime.Now);
    }

    /// <summary>
    /// Sets the gateway's CRM system.
    /// </summary>
    /// <param name="crmSystem">The CRM system.</param>
    /// <param name="pathToGatewayAssembly">Path to the gateway asssembly.</param>
    /// <returns>An operation result.</returns>
    public OperationResult SetCrmGatewayClient(CrmSystem crmSystem, string? pathToGatewayAssembly = null)
    {
        #region Check input

        if (crmSystem == CrmSystem.Unknown)
        {
            return new Error("CrmSystem is unknown!");
        }

        // Loads configurations only when the dictionary exists but is empty. A null dictionary
        // gives null, not false, so it is not loaded and the check below returns an error.
        if (Configurations?.HasItems() == false)
        {
            LoadConfigurations();
        }

        if (Configurations == null)
        {
            return new Error("Configurations are null!");
        }

        #endregion
       
        // A system without a stored configuration gets a new CrmConfiguration, which is registered
        // so later calls reuse the same instance.
        var configurationFound = Configurations.TryGetValue(crmSystem, out var possibleCurrentConfiguration);

        CurrentConfiguration = possibleCurrentConfiguration ?? new CrmConfiguration(_cachingService);

        if (!configurationFound)
        {
            Configurations.Add(crmSystem, CurrentConfiguration);
        }

        // Settings and per-user settings are loaded once per configuration; later calls keep
        // whatever is already in memory.
        if (CurrentConfiguration.Settings == null)
        {
            CurrentConfiguration.Settings = CrmGatewaySettings.Load(crmSystem);
            LoadPerUserSettings(crmSystem, CurrentConfiguration.Settings);
        }
        
        // An existing client returns Ok before the license check and assembly load, so
        // pathToGatewayAssembly has no effect once a client is attached.
        if (CurrentConfiguration?.Client != null)
        {
            return new Ok();
        }

        // An explicit path takes precedence over the default path for the system.
        var assemblyName = pathToGatewayAssembly ?? GetCorrespondingAssemblyName(crmSystem);

        if (!_securityService.IsFeatureLicensed(LicenseType.CrmGatewayClient))
        {
            return new Error("CrmGatewayClient feature is not licenced!");
        }


        // On success the created client is attached to the current configuration. On failure the
        // configuration keeps its settings but no client, so the next call tries again.
        var result = CrmGatewayClientBase.CreateClient(assemblyName);

        if (!result.HasErrors)
        {
            (CurrentConfiguration ??= new CrmConfiguration(_cachingService)).Client = result.Client;

            return new Ok();
        }

        return new Error(result.ErrorMessage);
    }

    private string GetCorrespondingAssemblyName(CrmSystem crmSystem)
    {
        // Client assemblies are looked up in the folder of the executing assembly.
        var targetFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        // CustomCrm uses the file name from AppSettings when it is non-empty and falls back to the
        // default custom client otherwise. Unknown and any unlisted value throw
        // NotSupportedException.
        string assemblyName = crmSystem switch
        {
            CrmSystem.Salesforce => "ZENSANIA.LeegooBuilder.Server.CrmGateway.SalesforceGatewayClient.dll",
            CrmSystem.SapC4C => "ZENSANIA.LeegooBuilder.Server.CrmGateway.SapC4CGatewayClient.dll",
            CrmSystem.MicrosoftDynamics365 => "ZENSANIA.LeegooBuilder.Server.CrmGateway.MicrosoftDataverseGatewayClient.dll",
            CrmSystem.MicrosoftGraph => "ZENSANIA.LeegooBuilder.Server.CrmGateway.MicrosoftGraphGatewayClient.dll",
            CrmSystem.CustomCrm => string.IsNullOrEmpty(AppSettings.CustomCrmGatewayClientAssemblyName)
                ? "ZENSANIA.LeegooBuilder.Server.CrmGateway.CustomGatewayClient.dll"
                : AppSettings.CustomCrmGatewayClientAssemblyName,
            _ => throw new NotSupportedException($"Unknown {nameof(crmSystem)} {crmSystem}")
        };

        // Path.Combine returns the second part unchanged when it is rooted, so an absolute
        // CustomCrm path from the settings bypasses the target folder.
        return Path.Combine(targetFolder!, assemblyName);
    }

    private void GetProjectValues(TreeStructureItem<CrmGatewayLeegooBuilderDataItem> projectNode, Guid internalProjectId)
    {
        // The project node itself receives the project's text, and its child nodes receive
        // individual field values.
        var project = _projectService.GetProject(internalProjectId)!;
        projectNode.Value.DataValue = project.ToString();

        LoadAdditionalData(project);

        //we basically ignore the project base
        const int childOffset = 2;

        // The first two entries returned by Branch are skipped and keep their DataValue unchanged.
        var childNodes = projectNode.Branch().ToList().Skip(childOffset);

        childNodes.ForEach(item =>
        {
            // Each remaining node is resolved by its PropertyName through the project substitution
            // logic and stored as text.
            var substituteResult = SubstituteProject.GetProjectField(IdentityService, item.PropertyName!, project!);
            item.DataValue = substituteResult.ToString();
        });
    }

    private void GetProposalValues(TreeStructureItem<CrmGatewayLeegooBuilderDataItem> proposalNode, Guid internalProposalId)
    {
        var proposal = _proposalService.GetProposal(internalProposalId)!;
        proposalNode.Value.DataValue = proposal.ToString();

        // Additional data is loaded before the child values are read, so the values resolved below
        // can use it.
        LoadAdditionalData(proposal);
        
        //we basically ignore the proposal base
        const int childOffset = 2;

        var childNodes = proposalNode.Branch().ToList().Skip(childOffset);

        childNodes.ForEach(item =>
        {
            // Each node's fully qualified property name is walked on the proposal by
            // ReadDeeperValue with the same offset. A null result leaves DataValue null.
            var callResult = ReadDeeperValue(proposal, item.FullyQualifiedPropertyName!, childOffset);

            item.DataValue = callResult?.ToString();
        });
    }
    
    /// <summary>
    /// Depending on the property the export data refers to, gets the related company from known "related" cru models.
    /// </summary>
    /// <param name="assignedDataItems">All data items that are assigned.</param>
    /// <param name="assignedDataItem">The data item whos target should be created/updated.</param>
    /// <exception cref="NotImplementedException"></exception>
    private CompanyItem? GetRelatedCompany(IEnumerable<CrmGatewayAssignedDataItem> assignedDataItems, CrmGatewayAssignedDataItem assignedDataItem)
    {
        // The data item's property path selects the company path. Person, owner and signature
        // paths map to a fixed company; for example,
        // "LeegooBuilderDataModel.Proposal.Person3.Name" maps to
        // "LeegooBuilderDataModel.Proposal.Company3".
        string pathToCompanyItem;

        if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Project.Company1.RepresentativePerson.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Project.Company1";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Project.Owner.Person.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Project.Company1";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Company1.RepresentativePerson.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company1";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Company2.RepresentativePerson.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company2";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Company3.RepresentativePerson.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company3";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Company4.RepresentativePerson.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company4";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Owner1.Person.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company1";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Owner2.Person.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company1";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Owner3.Person.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company1";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Person1.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company1";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Person2.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company2";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Person3.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company3";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.Person4.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company4";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.PersonSignature1.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company1";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.PersonSignature2.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company1";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.RepresentativeCompany.RepresentativePerson.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.RepresentativeCompany";
        }
        else if (assignedDataItem.InternalItemFullyQualifiedPropertyName!.StartsWith("LeegooBuilderDataModel.Proposal.RepresentativePerson.", StringComparison.InvariantCultureIgnoreCase))
        {
            pathToCompanyItem = "LeegooBuilderDataModel.Proposal.Company1";
        }
        else
        {
            // Any property path outside the listed prefixes throws, so callers must only pass
            // person-related items.
            throw new NotImplementedException("Could not determine related company.");
        }

        // The items are materialized once because they are searched here and passed on for further
        // lookups.
        var assignedDataItemsList = assignedDataItems.ToList();

        // Looks for the assignment whose internal item is the company's ExternalId, for example
        // "LeegooBuilderDataModel.Proposal.Company3.ExternalId". Its external value serves as the
        // CRM key for the company.
        var dataItemForLookup = assignedDataItemsList.FirstOrDefault(item =>
            item.InternalItem!.FullyQualifiedPropertyName!.Equals($"{pathToCompanyItem}.ExternalId",
                StringComparison.InvariantCultureIgnoreCase));

        // If the company's ExternalId is not assigned, no related company can be found and null is
        // returned.
        if (dataItemForLookup == null)
        {
            return null;
        }
        
        // The 'as' cast yields null whenever the returned object is not a CompanyItem.
        return GetRelatedObjectOrCreateIt(assignedDataItemsList, typeof(CompanyItem), dataItemForLookup.ExternalItem!.DataValue!) as CompanyItem;
    }
}
