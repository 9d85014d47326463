/*
 * Decides whether client commands may run: configuring proposals, running configurator logic,
 * editing attributes, loading construction kits and using a CRM gateway. Each returns a bool and
 * sets an out error string, which is null or empty on success. Most public ValidateCanExecute
 * methods chain small predicates with short-circuiting &&, so the error string comes from the
 * first predicate in the chain that fails. Several predicates let a null configuration item pass,
 * while a null configurator, attribute or sub-configuration status fails. Permission checks go
 * through LeegooBuilderPrincipalPermission.CheckAccess against IdentityService.ClaimsPrincipal on
 * every call, and the class keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;
using LogicAttributeValueSource = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.LogicAttributeValueSource;

namespace ZENSANIA.LeegooBuilder.Common.Validation
{
    namespace Client
    {
        public partial class ClientValidator : IClientValidator
        {
            /// <summary>
            /// Gate for running structure item logic against a loaded configurator version. The
            /// proposal check applies only when an item is selected. After that come version
            /// loaded, lock or permission, zero invalid attributes, edit state, protection and
            /// editing block, in that order.
            /// </summary>
            public bool ValidateCanExecuteRunStructureItemLogic(
                Proposal proposal,
                ConfiguratorVersionItem configuratorVersionItem,
                int invalidAttributeCount,
                ConfigurationItem configurationItem,
                bool runningInTravelMode,
                out string errorMessage)
            {
                // Starts true so that, with no configuration item selected, the proposal
                // editability check is skipped and the chain below decides alone. The selection
                // check's error string is then overwritten by the next predicate that runs.
                bool result = true;
                if (IsConfigurationItemSelected(configurationItem, out errorMessage))
                {
                    // The last argument is false here, while the ConfiguratorInfo overload passes
                    // true.
                    result = IsProposalEditable(
                        proposal,
                        runningInTravelMode,
                        out errorMessage,
                        false);
                }
                // && stops at the first failing predicate, so errorMessage keeps that predicate's
                // error. If the proposal check failed, result is already false and none of these
                // run. With a null configurationItem, the edit state, protection and blocking
                // checks all pass. The lock check then depends on the Configurator.Manage right
                // instead of UseLockedConfiguratorVersion.
                result = result
                         && IsConfiguratorVersionLoaded(
                             configuratorVersionItem,
                             out errorMessage)
                         && IsAttributeEditingAllowedForConfiguratorVersion(configuratorVersionItem, configurationItem, out errorMessage)
                         && IsAttributelistValid(
                             invalidAttributeCount,
                             out errorMessage)
                         && IsConfigurationItemEditStatusNotReleasedAndNotTechnicalOk(
                             configurationItem,
                             out errorMessage)
                         && IsConfigurationItemNotProtected(
                             configurationItem,
                             out errorMessage)
                         && IsConfiguratorEditingNotBlocked(configurationItem, out errorMessage);

                return result;
            }

            /// <summary>
            /// Same gate for a ConfiguratorInfo, with two more checks: concurrent engineering and,
            /// for logic configurators, a required construction kit header. It also passes true as
            /// the proposal check's last argument.
            /// </summary>
            public bool ValidateCanExecuteRunStructureItemLogic(
                Proposal proposal,
                ConfiguratorInfo configuratorInfo,
                int invalidAttributeCount,
                ConfigurationItem configurationItem,
                bool runningInTravelMode,
                out string errorMessage)
            {
                bool result = true;
                if (IsConfigurationItemSelected(configurationItem, out errorMessage))
                {
                    result = IsProposalEditable(
                        proposal,
                        runningInTravelMode,
                        out errorMessage,
                        true);
                }
                // The concurrent engineering check sits between edit state and protection. The
                // logic configurator header check runs only after all item checks pass, so when
                // several problems exist the earliest in this order is reported.
                result = result
                         && IsConfiguratorLoaded(
                             configuratorInfo,
                             out errorMessage)
                         && IsAttributeEditingAllowedForConfigurator(configuratorInfo, configurationItem, out errorMessage)
                         && IsAttributelistValid(
                             invalidAttributeCount,
                             out errorMessage)
                         && IsConfigurationItemEditStatusNotReleasedAndNotTechnicalOk(
                             configurationItem,
                             out errorMessage)
                         && IsConfigurationItemEditableByConcurrentEngineering(
                             configurationItem,
                             out errorMessage)
                         && IsConfigurationItemNotProtected(
                             configurationItem,
                             out errorMessage)
                         && IsLogicConfiguratorItemConstructionHeaderSet(configuratorInfo, out errorMessage)
                         && IsConfiguratorEditingNotBlocked(configurationItem, out errorMessage);

                return result;
            }

            /// <summary>
            /// Unlike the run-logic gates, the proposal check runs first and unconditionally. A
            /// missing start tree item fails with NoComponentSelected instead of letting the chain
            /// continue.
            /// </summary>
            public bool ValidateCanExecuteConfigureSubConfigurations(
                Proposal proposal,
                TreeStructureItem<ConfigurationItem> startConfigurationTreeItem,
                bool runningInTravelMode,
                int invalidAttributeCount,
                out string errorMessage)
            {
                return IsProposalEditable(proposal, runningInTravelMode, out errorMessage, true) &&
                       IsConfigurationItemSelected(startConfigurationTreeItem, out errorMessage) &&
                       IsAttributelistValid(invalidAttributeCount, out errorMessage);
            }

            /// <summary>
            /// Requires both a loaded version and a non-null attribute name; an empty name passes.
            /// </summary>
            public bool ValidateCanExecuteRunConfiguratorAttributeLogic(
                ConfiguratorVersionItem configuratorVersionItem,
                string attributeName,
                out string errorMessage)
            {
                return IsConfiguratorVersionLoaded(configuratorVersionItem, out errorMessage) &&
                       IsAttributeSelected(attributeName, out errorMessage);
            }

            /// <summary>
            /// ConfiguratorInfo variant, reused by the attribute default validators below to cover
            /// the configurator and attribute name checks in one call.
            /// </summary>
            public bool ValidateCanExecuteRunConfiguratorAttributeLogic(
                ConfiguratorInfo configuratorInfo,
                string attributeName,
                out string errorMessage)
            {
                return IsConfiguratorLoaded(configuratorInfo, out errorMessage) &&
                       IsAttributeSelected(attributeName, out errorMessage);
            }

            public bool ValidateCanExecuteSetAttributeDefaultValue(
                Proposal proposal,
                ConfiguratorInfo configuratorInfo,
                ConfiguratorAttributeInfo attributeInfo,
                ConfigurationItem configurationItem,
                bool runningInTravelMode,
                out string errorMessage)
            {
                bool result = true;
                // As in the run-logic gates, proposal editability is checked only when an item is
                // selected, here with false as the last argument.
                if (IsConfigurationItemSelected(configurationItem, out errorMessage))
                {
                    result = IsProposalEditable(
                        proposal,
                        runningInTravelMode,
                        out errorMessage,
                        false);
                }

                // attributeInfo?.Name turns a null attributeInfo into a null name, so it fails
                // early with NoAttributeSelected before IsAttributeNotFixed is reached. The lock
                // check runs after the concurrent engineering check here, not right after the
                // configurator check as in the run-logic gate.
                result = result &&
                       ValidateCanExecuteRunConfiguratorAttributeLogic(configuratorInfo, attributeInfo?.Name, out errorMessage) &&
                       IsConfigurationItemEditStatusNotReleasedAndNotTechnicalOk(
                           configurationItem,
                           out errorMessage) &&
                       IsConfigurationItemEditableByConcurrentEngineering(configurationItem, out errorMessage) &&
                       IsAttributeEditingAllowedForConfigurator(configuratorInfo, configurationItem, out errorMessage) &&
                       IsAttributeNotFixed(attributeInfo, out errorMessage) &&
                       IsConfiguratorEditingNotBlocked(configurationItem, out errorMessage);

                return result;
            }

            public bool ValidateCanExecuteSetAllAttributeDefaults(
                Proposal proposal,
                ConfiguratorInfo configuratorInfo,
                ConfigurationItem configurationItem,
                bool runningInTravelMode,
                out string errorMessage)
            {
                bool result = true;
                // Same selection-dependent proposal check, with true as the last argument.
                if (IsConfigurationItemSelected(configurationItem, out errorMessage))
                {
                    result = IsProposalEditable(
                        proposal,
                        runningInTravelMode,
                        out errorMessage,
                        true);
                }
                
                // string.Empty is passed as the attribute name, and the selection check rejects
                // only null, so this call reduces to checking that configuratorInfo is loaded.
                result = result &&
                       ValidateCanExecuteRunConfiguratorAttributeLogic(configuratorInfo, string.Empty, out errorMessage) &&
                       IsConfigurationItemEditStatusNotReleasedAndNotTechnicalOk(configurationItem, out errorMessage) &&
                       IsConfigurationItemEditableByConcurrentEngineering(configurationItem, out errorMessage) &&
                       IsAttributeEditingAllowedForConfigurator(configuratorInfo, configurationItem, out errorMessage) &&
                       IsConfiguratorEditingNotBlocked(configurationItem, out errorMessage);

                return result;
            }

            public bool ValidateCanExecuteContinueSubConfigurations(
                Proposal proposal,
                TreeStructureItem<ConfigurationItem> startConfigurationTreeItem,
                SubConfigurationStatus subConfigurationStatus,
                bool runningInTravelMode,
                int invalidAttributeCount,
                out string errorMessage)
            {
                // Continuing needs everything that configuring needs, plus a sub-configuration
                // status in Questioning. A null status fails with NoSubConfigurationIsActive.
                return ValidateCanExecuteConfigureSubConfigurations(
                           proposal,
                           startConfigurationTreeItem,
                           runningInTravelMode,
                           invalidAttributeCount,
                           out errorMessage) &&
                       IsSubConfigurationPending(subConfigurationStatus, out errorMessage);
            }

            public bool ValidateCanExecuteChangeConfiguratorVersion(
                Proposal proposal,
                ConfiguratorInfo configuratorInfo,
                ConfigurationItem configurationItem,
                bool runningInTravelMode,
                out string errorMessage)
            {
                // Proposal editability is checked first and unconditionally. Invalid attributes,
                // the configurator lock and item protection take no part here.
                return IsProposalEditable(
                           proposal,
                           runningInTravelMode,
                           out errorMessage,
                           true) &&
                       IsConfiguratorLoaded(configuratorInfo, out errorMessage) &&
                       IsConfigurationItemEditStatusNotReleasedAndNotTechnicalOk(
                           configurationItem,
                           out errorMessage) &&
                       IsConfigurationItemEditableByConcurrentEngineering(configurationItem, out errorMessage) &&
                       IsConfiguratorEditingNotBlocked(configurationItem, out errorMessage);
            }

            public bool ValidateCanExecuteEditAttributeSpecialRequirement(
                ConfiguratorAttributeInfo attributeInfo,
                out string errorMessage)
            {
                // A null attributeInfo fails at the first predicate with
                // InputForSpecialRequirementDisabled, so the inheritance check only sees non-null
                // input.
                return IsAttributeSpecialRequirementEnabled(attributeInfo, out errorMessage) &&
                       IsAttributeNotInherited(attributeInfo, out errorMessage);
            }

            public bool ValidateCanSetIgnoreConfigurationOnValidConfigurators(out string errorMessage)
            {
                // The right is named through a lambda and checked on each call; nothing is cached
                // here.
                if (!LeegooBuilderPrincipalPermission.CheckAccess(
                        IdentityService.ClaimsPrincipal,
                        () => SecurityAction.Configuration.IgnoreValidConfiguratorsForSubConfiguration))
                {
                    errorMessage = "RightForIgnoringValidConfiguratorsNotSet";
                    return false;
                }

                errorMessage = null;
                return true;
            }

            protected bool IsConfiguratorVersionLoaded(
                ConfiguratorVersionItem configuratorVersionItem,
                out string errorMessage)
            {
                // Only null fails; the version's content is not inspected.
                if (configuratorVersionItem != null)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "NoConfiguratorVersionLoaded";
                return false;
            }

            protected bool IsConfiguratorLoaded(ConfiguratorInfo configuratorInfo, out string errorMessage)
            {
                if (configuratorInfo != null)
                {
                    errorMessage = null;
                    return true;
                }

                // Shares the error string of the version check, so the two cannot be told apart by
                // message.
                errorMessage = "NoConfiguratorVersionLoaded";
                return false;
            }

            private bool IsAttributelistValid(int invalidAttributeCount, out string errorMessage)
            {
                // Only exactly zero passes: a count of 3 fails, and so does a negative count such
                // as -1.
                if (invalidAttributeCount == 0)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "ExistingInvalidAttributes";
                return false;
            }

            private bool IsConstructionKitNotEmpty(
                ConfiguratorVersionItem configuratorVersionItem,
                out string errorMessage)
            {
                // Dereferences configuratorVersionItem.ConfiguratorItem without a null test, so
                // callers must pass a version whose configurator item is set; only a missing
                // ConstructionKitHeader is handled as a failure. Count() walks the whole tree
                // depth first and needs at least two items, so a single entry fails.
                if (configuratorVersionItem.ConfiguratorItem.ConstructionKitHeader != null &&
                    configuratorVersionItem.ConfiguratorItem.ConstructionKitHeader.ConstructionKit.Root.RootTreeItem
                        .DepthFirstEnumerator.Count() > 1)
                {
                    errorMessage = null;
                    return true;
                }

                // Returns a literal sentence here, unlike the identifier-style strings of most
                // other checks.
                errorMessage = "Der Baukasten besitzt keine Subkomponenten.";
                return false;
            }
            
            private static bool IsConfigurationItemEditStatusNotReleasedAndNotTechnicalOk(
                ConfigurationItem configurationItem,
                out string errorMessage)
            {
                // A null item passes. Otherwise the item passes only when
                // IsEditStateReleasedOrTechnicalOkInherited equals false.
                if (configurationItem == null || configurationItem.IsEditStateReleasedOrTechnicalOkInherited == false)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "EditStateOfConfiguratorComponentIsReleasedOrTechnicalOk";
                return false;
            }

            private static bool IsConfiguratorEditingNotBlocked(ConfigurationItem configurationItem, out string errorMessage)
            {
                // ?. combined with == true lets both a null item and a false flag pass; only a
                // flag that is true blocks.
                if (configurationItem?.IsConfiguratorEditingBlocked == true)
                {
                    errorMessage = "ConfiguratorEditingIsBlocked";
                    return false;
                }

                errorMessage = null;
                return true;
            }
            
            private bool IsConfigurationItemNotProtected(ConfigurationItem configurationItem, out string errorMessage)
            {
                // A null item passes; otherwise the item passes only when Protected equals false.
                if (configurationItem == null || configurationItem.Protected == false)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "ConfiguratorComponentIsProtected";
                return false;
            }
        
            private bool IsConfigurationItemSelected(
                TreeStructureItem<ConfigurationItem> configurationTreeItem,
                out string errorMessage)
            {
                // Tests only the tree item reference, not its Value.
                if (configurationTreeItem != null)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "NoComponentSelected";
                return false;
            }

            private bool IsLogicConfiguratorItemConstructionHeaderSet(
                ConfiguratorInfo configuratorInfo,
                out string errorMessage)
            {
                // The pattern match is false both for null and for any ConfiguratorInfo that is
                // not a LogicConfiguratorItem, so those pass. Only a logic configurator without a
                // ConstructionKitHeader fails.
                if (!(configuratorInfo is LogicConfiguratorItem logicConfigurator) ||
                    logicConfigurator.ConstructionKitHeader != null)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "LogicConfiguratorItemHasNoConstructionKitHeader";
                return false;
            }

            protected bool IsAttributeSelected(string attributeName, out string errorMessage)
            {
                // Only null fails. string.Empty passes, which
                // ValidateCanExecuteSetAllAttributeDefaults relies on.
                if (attributeName != null)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "NoAttributeSelected";
                return false;
            }

            /// <summary>
            /// Overload for a ConfiguratorAttribute object, with the same null-only rule and error
            /// string.
            /// </summary>
            protected bool IsAttributeSelected(ConfiguratorAttribute configuratorAttribute, out string errorMessage)
            {
                if (configuratorAttribute != null)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "NoAttributeSelected";
                return false;
            }

            private bool IsSubConfigurationPending(SubConfigurationStatus subConfigurationStatus, out string errorMessage)
            {
                // A null status fails, and so does any status other than Questioning.
                if (subConfigurationStatus != null &&
                    subConfigurationStatus.ConfiguratorStatusForSubConfiguration ==
                    ConfiguratorStatusForSubConfiguration.Questioning)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "NoSubConfigurationIsActive";
                return false;
            }

            private bool IsGUIConfigurator(ConfiguratorItem configuratorItem, out string errorMessage)
            {
                // Needs a non-null configurator item whose HasGUIConfigurator is true; the failure
                // text is also a literal sentence.
                if (configuratorItem != null && configuratorItem.HasGUIConfigurator)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "Der Configurator besitzt keine GUI.";
                return false;
            }

            private bool IsAttributeSpecialRequirementEnabled(ConfiguratorAttributeInfo attributeInfo, out string errorMessage)
            {
                // A null attributeInfo fails with the same message as a disabled special
                // requirement.
                if (attributeInfo != null && !attributeInfo.IsSpecialRequirementDisabled)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "InputForSpecialRequirementDisabled";
                return false;
            }

            private bool IsAttributeNotFixed(ConfiguratorAttributeInfo attributeInfo, out string errorMessage)
            {
                // A null attributeInfo fails with AttributeIsFixed, the same as a fixed attribute.
                if (attributeInfo != null && !attributeInfo.IsFixed)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "AttributeIsFixed";
                return false;
            }

            private bool IsAttributeNotInherited(ConfiguratorAttributeInfo attributeInfo, out string errorMessage)
            {
                // Null fails, and any value source other than Inheritance passes.
                // LogicAttributeValueSource is the alias from the using directive for the
                // DataAccess.Core type.
                if (attributeInfo != null && attributeInfo.ValueSource != LogicAttributeValueSource.Inheritance)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "AttributeIsInherited";
                return false;
            }

            private bool IsAttributeEditingAllowedForConfiguratorVersion(
                ConfiguratorVersionItem configuratorVersionItem,
                ConfigurationItem configurationItem,
                out string errorMessage)
            {
                // A user holding the right may edit even a locked version, so the lock test is
                // skipped and errorMessage is cleared.
                if (CanEditLockedConfiguratorVersion(configurationItem))
                {
                    errorMessage = null;
                    return true;
                }

                // Without that right, the version lock check decides and supplies the error
                // string.
                return IsConfiguratorVersionNotLocked(configuratorVersionItem, out errorMessage);
            }

            private bool IsAttributeEditingAllowedForConfigurator(
                ConfiguratorInfo configuratorInfo,
                ConfigurationItem configurationItem,
                out string errorMessage)
            {
                // Same bypass for a ConfiguratorInfo: the permission decides first, and the lock
                // state matters only without it.
                if (CanEditLockedConfiguratorVersion(configurationItem))
                {
                    errorMessage = null;
                    return true;
                }

                // A locked or null configurator fails here with
                // ConfiguratorVersionHasStatusLocked.
                return IsConfiguratorNotLocked(configuratorInfo, out errorMessage);
            }

            private bool CanEditLockedConfiguratorVersion(ConfigurationItem configurationItem)
            {
                // The required right depends on context: with a configuration item,
                // UseLockedConfiguratorVersion; without one, Configurator.Manage.
                if (configurationItem != null)
                {
                    return LeegooBuilderPrincipalPermission.CheckAccess(
                        IdentityService.ClaimsPrincipal,
                        () => SecurityAction.Configuration.UseLockedConfiguratorVersion);
                }
                else
                {
                    return LeegooBuilderPrincipalPermission.CheckAccess(
                        IdentityService.ClaimsPrincipal,
                        () => SecurityAction.Configurator.Manage);
                }
            }

            private bool IsConfiguratorNotLocked(ConfiguratorInfo configuratorInfo, out string errorMessage)
            {
                // Null also fails with the locked message. In the callers shown,
                // IsConfiguratorLoaded runs earlier in the chain, so a null configurator fails
                // there first with NoConfiguratorVersionLoaded.
                if (configuratorInfo != null && configuratorInfo.ConfiguratorReleaseStatus != ConfiguratorReleaseStatus.Locked)
                {
                    errorMessage = null;
                    return true;
                }

                errorMessage = "ConfiguratorVersionHasStatusLocked";
                return false;
            }

            public bool ValidateCanExecuteCreateConstructionKitHeader(
                ConstructionKitHeader item,
                out string errorMessage)
            {

                // Depends only on the current user's construction kit rights. On success the error
                // string is string.Empty, not null.
                if (HasAnyUserRightToLoadConstructionKit == false)
                {
                    errorMessage = "NotAllowedToCreateConstructionKitHeader";
                    return false;
                }

                errorMessage = string.Empty;
                return true;
            }

            /// <summary>
            /// Gets all LoadConstructionKitUserRightEnums values the current user has.
            /// If the user has no right to load construction kits,
            /// LoadConstructionKitUserRightEnums.NotDefined will be the single
            /// entry within the collection.
            /// </summary>
            public List<Enum> GetConstructionKitUserRights()
            {
                // Example results: with only ViewOwnBusifield the list is [FilterByUserBusifield];
                // with both rights it holds both values; with neither it is [NotDefined].
                List<Enum> result = new List<Enum>();
                if (LeegooBuilderPrincipalPermission.CheckAccess(
                    IdentityService.ClaimsPrincipal,
                    () => SecurityAction.ProductGroup.ViewOwnBusifield))
                {
                    result.Add(
                        LoadConstructionKitUserRightEnums.FilterByUserBusifield);
                }
                if (LeegooBuilderPrincipalPermission.CheckAccess(
                    IdentityService.ClaimsPrincipal,
                    () => SecurityAction.ProductGroup.ViewAll))
                {
                    result.Add(
                        LoadConstructionKitUserRightEnums.FilterByUserProductGroups);
                }
                // Both values added above are members of LoadConstructionKitUserRightEnums, so the
                // count is zero exactly when neither right was granted.
                if (result.Count(
                    x => Enum.IsDefined(
                        typeof(LoadConstructionKitUserRightEnums),
                        x)) == 0)
                {
                    result.Add(
                        LoadConstructionKitUserRightEnums.NotDefined);
                }

                return result;
            }

            public bool HasAnyUserRightToLoadConstructionKit
            {
                get
                {
                    // Rebuilds the rights list, and so repeats both permission checks, on every
                    // read. It is true when the list holds any defined value other than
                    // NotDefined, that is, when at least one of the two rights is granted.
                    return GetConstructionKitUserRights()
                        .Any(x => Enum.IsDefined(
                                      typeof(LoadConstructionKitUserRightEnums),
                                      x) &&
                                  (LoadConstructionKitUserRightEnums)x !=
                                  LoadConstructionKitUserRightEnums.NotDefined);
                }
            }

            public bool ValidateCanExecuteConnectCrmGatewayClientCommand(
                bool connecting,
                CrmGatewayLoginProperties requiredLoginCredentialProperties,
                string crmStartId,
                string crmStartObjectClassName,
                out string errorMessage)
            {
                // Checks run in a fixed order and return at the first failure: connection in
                // progress, credentials, start id, then start object class name.
                if (connecting)
                {
                    errorMessage = "CrmGatewayCurrentlyConnecting";
                    return false;
                }

                // A null credential set fails, as does any item whose Value is null or empty. A
                // non-null set with no items passes, because Any returns false.
                if (requiredLoginCredentialProperties == null ||
                    requiredLoginCredentialProperties.Items.Any(item => string.IsNullOrEmpty(item.Value)))
                {
                    errorMessage = "CrmGatewayNotAllConnectionParametersAreSet";
                    return false;
                }

                // A whitespace-only id passes, since only null or empty is rejected.
                if (String.IsNullOrEmpty(crmStartId))
                {
                    errorMessage = "CrmGatewayCrmStartIdNotSet";
                    return false;
                }

                if (String.IsNullOrEmpty(crmStartObjectClassName))
                {
                    errorMessage = "CrmGatewayCrmStartObjectClassNameNotSet";
                    return false;
                }

                errorMessage = String.Empty;
                return true;
            }

            public bool ValidateCanExecuteAssignAvailableItemCommand(
                TreeStructureItem<CrmGatewayImportDataItem> selectedCrmGatewayImportDataItem,
                TreeStructureItem<CrmGatewayLeegooBuilderDataItem> selectedLeegooBuilderDataItem, 
                out string errorMessage)
            {
                // The import item is checked fully before the LeegooBuilder item is looked at.
                // Each side must have a non-null Value, name a property through a non-empty
                // FullyQualifiedPropertyName, and not be assigned yet.
                if (selectedCrmGatewayImportDataItem?.Value == null)
                {
                    errorMessage = "CrmGatewayNoCrmGatewayImportDataItemSelected";
                    return false;
                }

                if (String.IsNullOrEmpty(selectedCrmGatewayImportDataItem.Value.FullyQualifiedPropertyName))
                {
                    errorMessage = "CrmGatewayCrmGatewayImportDataItemIsNotAProperty";
                    return false;
                }

                // Rejects an import item that already has a partner; the matching check below does
                // the same for the LeegooBuilder side.
                if (selectedCrmGatewayImportDataItem.Value.AssignedLeegooBuilderDataItem != null)
                {
                    errorMessage = "CrmGatewayCrmGatewayImportDataItemIsAlreadyAssigned";
                    return false;
                }

                if (selectedLeegooBuilderDataItem?.Value == null)
                {
                    errorMessage = "CrmGatewayNoLeegooBuilderDataItemSelected";
                    return false;
                }

                if (String.IsNullOrEmpty(selectedLeegooBuilderDataItem.Value.FullyQualifiedPropertyName))
                {
                    errorMessage = "CrmGatewayLeegooBuilderDataItemIsNotAProperty";
                    return false;
                }

                if (selectedLeegooBuilderDataItem.Value.AssignedCrmDataItem != null)
                {
                    errorMessage = "CrmGatewayLeegooBuilderDataItemIsAlreadyAssigned";
                    return false;
                }

                errorMessage = String.Empty;
                return true;
            }

            public bool ValidateCanExecuteUpdateAvailableItemsCommand(
                TreeStructure<CrmGatewayImportDataItem> availableCrmItems,
                bool isWebserviceBusy, 
                out string errorMessage)
            {
                // The busy state is checked first, so a busy web service is reported even when the
                // tree is also empty.
                if (isWebserviceBusy)
                {
                    errorMessage = "CrmGatewayUpdateCrmItemsWebserviceIsBusy";
                    return false;
                }

                // Both a null tree and a tree with Count zero fail, since there is nothing to
                // refresh.
                if (availableCrmItems == null || availableCrmItems.Count == 0)
                {
                    errorMessage = "CrmGatewayUpdateCrmItemsNoDataToRefresh";
                    return false;
                }

                errorMessage = String.Empty;
                return true;
            }

            public bool ValidateCanExecuteUnAssignAvailableItemCommand(
                CrmGatewayAssignedDataItem selectedAssignedDataItem, 
                out string errorMessage)
            {
                // Only a non-null selection is needed; the item's content is not inspected.
                if (selectedAssignedDataItem == null)
                {
                    errorMessage = "CrmGatewayNoAssignedDataItemSelected";
                    return false;
                }

                errorMessage = String.Empty;
                return true;
            }

            public bool ValidateCanExecuteCrmGatewayTestAddOrImportDataCommand(
                IEnumerable<CrmGatewayAssignedDataItem> assignedItems,
                out string errorMessage)
            {
                // ?.Any(...) != true folds a null sequence (null result) and no matching item
                // (false) into one failure. At least one item assigned toward the CRM or in both
                // directions is required.
                if (assignedItems?.Any(
                        item => 
                            item.AssignmentDirection == AssignmentDirection.AssignToCrm ||
                            item.AssignmentDirection == AssignmentDirection.AssignTwoWay) != true)
                {
                    errorMessage = "CrmGatewayNoAssignedDataItemsForExportDefined";
                    return false;
                }

                errorMessage = String.Empty;
                return true;
            }

            public bool ValidateCanExecuteCrmGatewayTestExportDataCommand(
                IEnumerable<CrmGatewayAssignedDataItem> assignedItems,
                out string errorMessage)
            {
                // Counterpart of the previous check: needs at least one item assigned from the CRM
                // or in both directions, and a null sequence fails the same way.
                if (assignedItems?.Any(
                        item => 
                            item.AssignmentDirection == AssignmentDirection.AssignFromCrm ||
                            item.AssignmentDirection == AssignmentDirection.AssignTwoWay) != true)
                {
                    errorMessage = "CrmGatewayNoAssignedDataItemsForImportDefined";
                    return false;
                }

                errorMessage = String.Empty;
                return true;
            }
            
            public bool ValidateCanExecuteExportCrmGatewayCommand(
                CrmSystem? selectedCrmSystem, 
                out string errorMessage)
            {
                // Both a null selection and CrmSystem.Unknown fail. Success sets string.Empty.
                if (selectedCrmSystem == null || selectedCrmSystem == CrmSystem.Unknown)
                {
                    errorMessage = "CrmGatewayNoCrmSystemSelected";
                    return false;
                }

                errorMessage = String.Empty;
                return true;
            }
            
            public bool ValidateCanExecuteImportCrmGatewayCommand(
                CrmSystem? selectedCrmSystem, 
                out string errorMessage)
            {
                // Same rule and error string as the export check above.
                if (selectedCrmSystem == null || selectedCrmSystem == CrmSystem.Unknown)
                {
                    errorMessage = "CrmGatewayNoCrmSystemSelected";
                    return false;
                }

                errorMessage = String.Empty;
                return true;
            }
        }
    }
}
