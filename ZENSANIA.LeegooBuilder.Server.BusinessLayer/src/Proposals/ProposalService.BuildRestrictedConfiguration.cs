/*
 * Builds the configuration tree a user may see and edit under concurrent engineering, decides
 * whether concurrent engineering applies to a proposal, and handles a currency-change exchange
 * rate and role-based permission setup. BuildRestrictedConfiguration loads the proposal's config
 * entries checked out for editing and matches them to configuration items by ComponentID. It then
 * either returns the full tree with read-only flags set, or builds a reduced tree holding only the
 * checked-out items and their ancestor chains. SetReadonlyOnRestrictedConfigurationItem then walks
 * that tree from its root and sets the flags.
 */
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using ConfigEntry = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigEntry;
using Configuration = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration;
using ConfigurationItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem;
using TreeStructureItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.TreeStructureItem<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigurationItem>;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

public partial class ProposalService : ServiceBase, IProposalService
{
    #region BuildRestrictedConfiguration

    private Configuration BuildRestrictedConfiguration(Proposal proposal, Configuration fullConfiguration)
    {
        var restrictedConfiguration = new Configuration();
        Guid loginUserID = IdentityService.LoginUserID ?? Guid.Empty;

        //first get all ConfigEntries with a CheckOutStatus for editing
        List<ConfigEntry> allCheckedOutConfigEntries = IdentityService.Repository<IConfigEntriesRepository>().LoadByProposal(proposal.InternalProposalID).Where(gdm => gdm.IsCheckedOutForEditing).ToList();

        //then get all components which have an entry
        List<ConfigurationItem> allCheckedOutConfigurationItems = fullConfiguration.InDepth.Where(gdn => allCheckedOutConfigEntries.Any(gd => gd.IsCheckedOut && gdn.ComponentID == gd.ComponentID)).ToList();

        // No configuration item matches a checked-out entry, so the full tree is kept and only its
        // read-only flags may change.
        if (!allCheckedOutConfigurationItems.Any())
        {
            //if there are no checked out items and the users has access to all, leave. Otherwise set all IsReadOnlyByConcurrentEngineering to true.
            if (proposal.IsProposalViewOnlyByUser)
            {
                // View-only proposals are returned as they are, with no read-only flags touched.
                return fullConfiguration;
            }

            // Every item the configuration enumerates is locked, because nothing is checked out
            // for editing.
            foreach (ConfigurationItem configurationItem in fullConfiguration.ToList())
            {
                configurationItem.IsReadOnlyByConcurrentEngineering = true;
            }

            return fullConfiguration;
        }

        // A checked-out root needs the whole tree, so the full configuration is kept and only the
        // flags are set on it.
        if (allCheckedOutConfigurationItems.Any(item => item.IsRoot))
        {
            SetReadonlyOnRestrictedConfigurationItem(fullConfiguration, allCheckedOutConfigEntries);
            return fullConfiguration;
        }

        // The restricted tree is built between BeginInit and EndInit.
        restrictedConfiguration.BeginInit();

        foreach (ConfigurationItem entry in allCheckedOutConfigurationItems)
        {
            // ParentList is reversed so ancestors are added from the top down. Each FindInDepth
            // lookup by ParentID needs the parent already added earlier in this loop.
            foreach (TreeStructureItem parentTreeItem in entry.TreeItem.ParentList().Reverse())
            {
                // An ancestor with no ParentID hangs directly under the restricted tree's root
                // tree item.
                TreeStructureItem parent = !parentTreeItem.Value.ParentID.HasValue ? restrictedConfiguration.Root.RootTreeItem : restrictedConfiguration.FindInDepth(item => item.Value.ComponentID == parentTreeItem.Value.ParentID);
                // Ancestors are added with false and the checked-out item itself with true.
                CreateAndAddRestrictedConfigurationItem(parentTreeItem.Value, parent, false);
            }

            // The entry's parent exists at this point because its ancestor chain was added just
            // above.
            TreeStructureItem target = restrictedConfiguration.FindInDepth(item => item.Value.ComponentID == entry.ParentID);
            CreateAndAddRestrictedConfigurationItem(entry, target, true);
        }

        SetReadonlyOnRestrictedConfigurationItem(restrictedConfiguration, allCheckedOutConfigEntries);

        restrictedConfiguration.EndInit();

        return restrictedConfiguration;
    }

    /// <summary>
    /// Walks down from ROOT. An item that is not checked out becomes read-only and its children are
    /// visited. A checked-out item becomes editable, and its subtree keeps whatever flags it
    /// already had. For example, if only child X of the root is checked out, the root and X's
    /// siblings become read-only, X becomes editable and X's descendants are not visited.
    /// </summary>
    private void SetReadonlyOnRestrictedConfigurationItem(Configuration restrictedConfiguration, List<ConfigEntry> allCheckedOutConfigEntries)
    {
        //initialize the list of checked out component id's for the entries which can be edited
        IEnumerable<Guid?> checkedOutComponentIdsForEditing = allCheckedOutConfigEntries.Where(x => x.IsCheckedOut).Select(x => x.ComponentID);

        ConfigurationItem root = restrictedConfiguration.ROOT;
        SetReadonly(root);

        //recursive method to set IsReadOnlyByConcurrentEngineering
        void SetReadonly(ConfigurationItem configurationItem)
        {
            //check status
            bool isCheckedOut = checkedOutComponentIdsForEditing.Contains(configurationItem.ComponentID);
            configurationItem.IsReadOnlyByConcurrentEngineering = !isCheckedOut;

            if (isCheckedOut)
            {
                return;
            }

            //go recursive
            foreach (ConfigurationItem child in configurationItem.Children)
            {
                SetReadonly(child);
            }
        }
    }

    /// <summary>
    /// When concurrent engineering does not apply, the proposal is accepted with a null error
    /// message.
    /// </summary>
    private bool CheckUseProposalBasedOnCheckoutStatus(Proposal proposal, out string errorMessage)
    {
        if (UseConcurrentEngineering(proposal))
        {
            return ServerValidator.ValidatePrerequisitesUseProposalBasedOnCheckoutStatus(proposal, out errorMessage);
        }

        errorMessage = null;
        return true;
    }

    private bool UseConcurrentEngineering(Proposal proposal)
    {
        // The feature must be available. If the per-proposal setting is enabled, the proposal must
        // also have concurrent engineering, and a null proposal counts as not having it.
        var useConcurrentEngineering = _sysSettingsService.HasConcurrentEngineering()
                                   && (!_sysSettingsService.IsSystemSettingEnabled(SysSettingsParameter.ConcurrentEngineeringDependingOnProposal) || (proposal?.ProposalHasConcurrentEngineering ?? false));
        if (useConcurrentEngineering)
        {
            // An active travel mode turns concurrent engineering off even when the settings allow
            // it.
            TravelModeService.IsTravelModeInUse(DataRepository.Provider, out var travelModeIsInUse);
            if (travelModeIsInUse)
            {
                return false;
            }
        }

        return useConcurrentEngineering;
    }
    #endregion

    private void OnTargetCurrencyChangedEvent(string targetCurrency, out double? newExchangeRate)
    {
        // The rate is looked up from CurrentProposal's basic and target currencies at its
        // reference date, and may be null.
        newExchangeRate = _currencyService.GetExchangeRateValue(CurrentProposal.BasicCurrency, CurrentProposal.TargetCurrency, CurrentProposal.ReferenceDate);
    }

    private void InitializeProposalRoleBasedAccessHelper(Proposal proposal)
    {
        //Only continue if role based access is activated
        if (!_sysSettingsService.IsSystemSettingEnabled(SysSettingsParameter.RoleBasedAccessForProjectsAndProposals))
        {
            // Without role-based access enabled, no permission info is filled.
            return;
        }

        // The helper uses the server validator and LoadProposalPermissions to fill the permission
        // info for the proposal's internal ID.
        new ProposalRoleBasedUserAccessHelper(ServerValidator, LoadProposalPermissions).FillProposalRolePermissionInfo(proposal.InternalProposalID);
    }
}
