/*
 * Decides on the server whether a requested command may run. The commands cover configurations,
 * configurator definitions, proposal documents, text modules, elements, images, projects,
 * proposals and custom scripts. Most public methods first run the matching inherited
 * ValidateCanExecute check and stop at its message. They then add checks that need repositories
 * from IdentityService, a data context from LeegooContextFactory, the project service or a program
 * event. Answers come back as a bool plus an out message key, as a message string, or as a Result.
 * Every service is pulled lazily from the Autofac component context given to the constructor, and
 * the class keeps no other state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Definitions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.SecurityActions;
using ZENSANIA.LeegooBuilder.Common.Validation.Client;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Autofac;
using ZENSANIA.DataTransfer.DTO.Common;
using OperationResult = ZENSANIA.DataTransfer.DTO.Common.OperationResult;
using TemplateSetEntry = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents.TemplateSetEntry;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.CustomTools;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.BasicHelpers.CollectionHelpers;
using ZENSANIA.LeegooBuilder.Common.Validation.Server;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Server
{
    /// <summary>
    /// Exported under the IServerValidator contract, so callers reach it through that interface. It
    /// extends ClientValidator, whose ValidateCanExecute checks it calls before adding its own
    /// server-side lookups.
    /// </summary>
    [Export(typeof(IServerValidator))]
    public class ServerValidator : ClientValidator, IServerValidator
    {
        /// <summary>
        /// Autofac context handed in by the constructor. Every service below is resolved from it on
        /// demand rather than injected directly, so building the validator resolves nothing.
        /// </summary>
        private readonly IComponentContext _componentContext;
        /// <summary>
        /// Backing fields for the lazily resolved services. Each one stays null until its property
        /// is first read and then keeps the resolved instance for the life of this validator.
        /// </summary>
        private IIdentityService _identityService;
        private IProgramEventService _programEventService;
        private LeegooContextFactory _leegooContextFactory;
        private IProjectService _projectService;

        /// <summary>
        /// Overrides the base property so that the inherited checks and the code below share one
        /// server-side identity service. It supplies the repositories, the login user ID and the
        /// claims principal used in permission checks.
        /// </summary>
        public override IIdentityService IdentityService
        {
            // The null-coalescing assignment resolves the service only on the first read and
            // returns the cached instance on every later read.
            get { return _identityService ?? (_identityService = _componentContext.Resolve<IIdentityService>()); }
        }

        /// <summary>
        /// Raises program events whose scripted handlers can veto inserts, moves and configurator
        /// creation. It is resolved on first use like the other services.
        /// </summary>
        private IProgramEventService ProgramEventService
        {
            get { return _programEventService ?? (_programEventService = _componentContext.Resolve<IProgramEventService>()); }
        }  

        /// <summary>
        /// Factory for the data contexts used where a query runs directly against tables, as in the
        /// proposal export check and the script usage searches. Each caller disposes the context it
        /// creates.
        /// </summary>
        private LeegooContextFactory LeegooContextFactory
        {
            get { return _leegooContextFactory ?? (_leegooContextFactory = _componentContext.Resolve<LeegooContextFactory>()); }
        }

        /// <summary>
        /// Project service used only by the Ef variants of the project delete and unlock checks,
        /// which load the project through the service instead of the repository.
        /// </summary>
        private IProjectService ProjectService
        {
            get { return _projectService ?? (_projectService = _componentContext.Resolve<IProjectService>()); }
        }

        /// <summary>
        /// Stores the context only. Resolution is deferred to the properties, so a service that
        /// cannot be resolved fails on the first call that needs it, not at construction.
        /// </summary>
        public ServerValidator(IComponentContext componentContext)
        {
            _componentContext = componentContext;
        }
        #region Configuration

        /// <summary>
        /// Allows a component to be checked out only if no checked-out entry of the proposal is the
        /// component itself, one of its ancestors or one of its descendants. A blocked ancestor or
        /// descendant would mean nested checkouts of the same subtree.
        /// </summary>
        public bool ValidatePrerequisitesCheckoutComponent(Guid internalProposalID, Guid componentID, 
                                                           out string errorMessage)
        {
            // Only entries flagged IsCheckedOut count here, so view-only checkouts never block a
            // full checkout.
            var checkedOutConfigEntries =
                IdentityService.Repository<IConfigEntriesRepository>().LoadByProposal(internalProposalID).Where(
                    item => item.IsCheckedOut).ToList();
            // The && chain stops at the first failing check, so errorMessage holds that check's
            // key. When all three pass, the last check sets it to null.
            return IsComponentNotCheckedOut(checkedOutConfigEntries, componentID, out errorMessage) &&
                   IsParentComponentNotCheckedOut(checkedOutConfigEntries, componentID, out errorMessage) &&
                   IsSubComponentNotCheckedOut(checkedOutConfigEntries, componentID, out errorMessage);
        }

        /// <summary>
        /// Returns the config entry to check in, or an Error with a message key. The login user ID
        /// is required because ownership of the checkout is compared against it.
        /// </summary>
        public Result<ConfigEntry> ValidatePrerequisitesCheckinComponent(Guid internalProposalID, Guid componentID, Guid? loginUserID)
        {
            // Without a user ID no ownership comparison is possible, so the call fails before any
            // repository access.
            if (!loginUserID.HasValue)
            {
                return new Error<ConfigEntry>("LoginUserNotSpecified");
            }
            // Unlike the checkout checks, view-only checkouts are included, so a view-only entry
            // can be checked in as well.
            var checkedOutConfigEntries =
                        IdentityService.Repository<IConfigEntriesRepository>().LoadByProposal(internalProposalID).Where(
                            item => item.IsCheckedOut || item.IsCheckedOutViewOnly).ToList();

            // The normal case: the login user's own entry for this component.
            var result = IsComponentCheckedOutByLoginUser(checkedOutConfigEntries, componentID, loginUserID.Value);

            // Only when the user has no own entry and holds the permission to check in another
            // user's entry point is an entry owned by someone else accepted. Without the
            // permission the first error is returned unchanged.
            if (!result.Successful && LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal,
                () => SecurityAction.ConcurrentEngineering.CheckinEntrypointOfOtherUser))
            {
                result = IsComponentCheckedOutByOtherUser(checkedOutConfigEntries, componentID, loginUserID.Value);
            }
            return result;
        }

        /// <summary>
        /// Same three-stage test as a full checkout, but only view-only entries held by the login
        /// user are considered. Other users' checkouts and the user's own full checkouts do not
        /// block a view-only checkout.
        /// </summary>
        public bool ValidatePrerequisitesCheckoutComponentViewOnly(Guid internalProposalID, Guid componentID,
                                                                    out string errorMessage)
        {
            // IdentityService.LoginUserID is read inside the predicate, once for each entry, while
            // filtering.
            var checkedOutConfigEntries =
                IdentityService.Repository<IConfigEntriesRepository>().LoadByProposal(internalProposalID).Where(
                    item => item.IsCheckedOutViewOnly && item.CheckoutUserID == IdentityService.LoginUserID).ToList();
            return IsComponentNotCheckedOut(checkedOutConfigEntries, componentID, out errorMessage) &&
                   IsParentComponentNotCheckedOut(checkedOutConfigEntries, componentID, out errorMessage) &&
                   IsSubComponentNotCheckedOut(checkedOutConfigEntries, componentID, out errorMessage);
        }

        /// <summary>
        /// Succeeds when no entry in the list refers to the component itself. It is reused for
        /// ancestors, where the caller replaces the message key.
        /// </summary>
        private bool IsComponentNotCheckedOut(List<ConfigEntry> checkedOutConfigEntries, Guid componentID,
                                                               out string errorMessage)
        {
            if (checkedOutConfigEntries.Any(item => item.ComponentID == componentID))
            {
                errorMessage = "ComponentIsAlreadyCheckedout";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Walks up the parent chain recursively. Example: C has parent B, B has parent A, and A is
        /// checked out. The call for C tests B (free) and recurses with B, which tests A and fails
        /// with ParentComponentIsAlreadyCheckedout.
        /// </summary>
        private bool IsParentComponentNotCheckedOut(List<ConfigEntry> checkedOutConfigEntries, Guid componentID,
            out string errorMessage)
        {
            // A component the repository cannot find, or a root without ParentID, ends the walk
            // with success.
            var component = IdentityService.Repository<IConfigurationRepository>().LoadByPrimaryKey(componentID);
            if (component != null && component.ParentID.HasValue)
            {
                // The direct parent's own test runs first, and its generic key is overwritten with
                // the parent-specific one.
                if (!IsComponentNotCheckedOut(checkedOutConfigEntries, component.ParentID.Value, out errorMessage))
                {
                    errorMessage = "ParentComponentIsAlreadyCheckedout";
                    return false;
                }
                // Recurses with the parent ID so that the grandparent and every higher ancestor
                // are tested too.
                return IsParentComponentNotCheckedOut(checkedOutConfigEntries, component.ParentID.Value, out errorMessage);
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Finds checked-out descendants by walking from each checked-out entry up to the root and
        /// looking for componentID on the way. Example: D is checked out with parents C, then B;
        /// asking for B visits C, then B, and fails.
        /// </summary>
        private bool IsSubComponentNotCheckedOut(List<ConfigEntry> checkedOutConfigEntries, Guid componentID,
                                                               out string errorMessage)
        {
            foreach (var confEntry in checkedOutConfigEntries)
            {
                // Entries without a component are not part of the tree and are skipped.
                if (!confEntry.ComponentID.HasValue) continue;
                // The parent of the checked-out component is where the upward walk starts; the
                // component itself is covered by IsComponentNotCheckedOut.
                Guid? parentID = IdentityService.Repository<IConfigurationRepository>().LoadByPrimaryKey(confEntry.ComponentID.Value).ParentID;
                // The loop ends at a root, where ParentID is null, or when a parent cannot be
                // loaded, because the null-conditional then yields null.
                while (parentID.HasValue)
                {
                    if (parentID.Value == componentID)
                    {
                        errorMessage = "AtLeastOneChildComponentIsAlreadyCheckedOut";
                        return false;
                    }
                    var parent = IdentityService.Repository<IConfigurationRepository>().LoadByPrimaryKey(parentID.Value);
                    parentID = parent?.ParentID;
                }
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Looks for an entry of this component checked out by exactly the given user and wraps it
        /// in Ok. Otherwise it returns the key ComponentNotCheckedoutByLoginUser.
        /// </summary>
        private Result<ConfigEntry> IsComponentCheckedOutByLoginUser(List<ConfigEntry> checkedOutConfigEntries, Guid componentID,
                                                                                    Guid loginUserID)
        {
            var confEntry =
                checkedOutConfigEntries.FirstOrDefault(
                    item => item.ComponentID == componentID && item.CheckoutUserID == loginUserID);

            if (confEntry == null)
            {
                return new Error<ConfigEntry>("ComponentNotCheckedoutByLoginUser");
            }

            return new Ok<ConfigEntry>(confEntry);
        }


        /// <summary>
        /// Fallback for users allowed to check in entry points of others: matches an entry of this
        /// component whose checkout user is set and differs from the login user.
        /// </summary>
        private Result<ConfigEntry> IsComponentCheckedOutByOtherUser(List<ConfigEntry> configEntries, Guid componentID,
                                                                        Guid loginUserID)
        {
            // The explicit null test excludes entries with no checkout user, so an unowned entry
            // never counts as "checked out by another user".
            var confEntry = configEntries.FirstOrDefault(
                item => item.ComponentID == componentID && (item.CheckoutUserID != null && item.CheckoutUserID != loginUserID));

            if (confEntry == null)
            {
                return new Error<ConfigEntry>("ComponentNotCheckedout");
            }

            return new Ok<ConfigEntry>(confEntry);
        }

        /// <summary>
        /// Insert checks follow one pattern: the inherited structural check for the insert
        /// position, then the InsertComponentCheck program event with the matching
        /// TreeStructureItemInsertMode. The event runs only when the structural check passes.
        /// </summary>
        public bool ValidatePrerequisitesInsertConfigurationItemAfter(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
                                                                      TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage)
        {
            // The trailing null is passed as the inherited check's extra argument for this caller.
            if (!ValidateCanExecuteInsertConfigurationItemAfter(proposal, referenceConfigurationItem, itemToBeInserted, runningInTravelMode, null, out errorMessage)) 
                return false;
            // A scripted handler can still veto an insert that is structurally valid. Its reason
            // text becomes the message.
            if (!FireOnInsertComponentCheckProgramEvent(proposal, itemToBeInserted, referenceConfigurationItem,
                                                   TreeStructureItemInsertMode.After, out errorMessage))
                return false;
            // FireOnInsertComponentCheckProgramEvent reports success with string.Empty; this line
            // turns it into null, which the callers expect for success.
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Before-variant of the insert check. It differs only in the inherited check and in
        /// passing TreeStructureItemInsertMode.Before to the event.
        /// </summary>
        public bool ValidatePrerequisitesInsertConfigurationItemBefore(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
                                                                       TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage)
        {
            if (! ValidateCanExecuteInsertConfigurationItemBefore(proposal, referenceConfigurationItem, itemToBeInserted, runningInTravelMode, null, out errorMessage))
                return false;
            if (!FireOnInsertComponentCheckProgramEvent(proposal, itemToBeInserted, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.Before, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }
        
        /// <summary>
        /// Inserts as the last sibling; the event receives TreeStructureItemInsertMode.Last.
        /// </summary>
        public bool ValidatePrerequisitesInsertConfigurationItemLast(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
                                                                     TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage)
        {
            if (! ValidateCanExecuteInsertConfigurationItemLast(proposal, referenceConfigurationItem, itemToBeInserted, runningInTravelMode, null, out errorMessage))
                return false;
            if (!FireOnInsertComponentCheckProgramEvent(proposal, itemToBeInserted, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.Last, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Inserts as the first child of the reference item; the event receives
        /// TreeStructureItemInsertMode.AddFirstChild.
        /// </summary>
        public bool ValidatePrerequisitesInsertConfigurationItemFirstChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
                                                                           TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage)
        {
            if (! ValidateCanExecuteInsertConfigurationItemFirstChild(proposal, referenceConfigurationItem, itemToBeInserted, runningInTravelMode, null, out errorMessage))
                return false;
            if (!FireOnInsertComponentCheckProgramEvent(proposal, itemToBeInserted, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.AddFirstChild, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Inserts as the last child of the reference item; the event receives
        /// TreeStructureItemInsertMode.AddChild.
        /// </summary>
        public bool ValidatePrerequisitesInsertConfigurationItemLastChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
                                                                          TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage)
        {
            if (! ValidateCanExecuteInsertConfigurationItemLastChild(proposal, referenceConfigurationItem, itemToBeInserted, runningInTravelMode, null, out errorMessage))
                return false;
            if (!FireOnInsertComponentCheckProgramEvent(proposal, itemToBeInserted, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.AddChild, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// The inherited replace check accepts several replacements, so the single item is wrapped
        /// in a one-element list. The event sees it with TreeStructureItemInsertMode.Replace.
        /// </summary>
        public bool ValidatePrerequisitesReplaceConfigurationItem(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem,
                                                                  TreeStructureItem<ConfigurationItem> itemToBeInserted, bool runningInTravelMode, out string errorMessage)
        {
            if (!ValidateCanExecuteReplaceConfigurationItem(proposal, referenceConfigurationItem, new List<TreeStructureItem<ConfigurationItem>> { itemToBeInserted }, runningInTravelMode, null, out errorMessage)) 
                return false;
            if (!FireOnInsertComponentCheckProgramEvent(proposal, itemToBeInserted, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.Replace, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Move checks reuse the insert-position checks for the target place, since a moved item
        /// must fit where it lands. They then raise MoveComponentCheck instead of
        /// InsertComponentCheck so that handlers can tell the two apart.
        /// </summary>
        public bool ValidatePrerequisitesMoveConfigurationItemAfter(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage)
        {
            if (!ValidateCanExecuteInsertConfigurationItemAfter(proposal, referenceConfigurationItem, itemToBeMoved, runningInTravelMode, null, out errorMessage))
                return false;
            if (!FireOnMoveComponentCheckProgramEvent(proposal, itemToBeMoved, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.After, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Moves the item before the reference item; structure check and event mode mirror the
        /// insert-before case.
        /// </summary>
        public bool ValidatePrerequisitesMoveConfigurationItemBefore(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage)
        {
            if (!ValidateCanExecuteInsertConfigurationItemBefore(proposal, referenceConfigurationItem, itemToBeMoved, runningInTravelMode, null, out errorMessage))
                return false;
            if (!FireOnMoveComponentCheckProgramEvent(proposal, itemToBeMoved, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.Before, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Moves the item to the last sibling position, using TreeStructureItemInsertMode.Last.
        /// </summary>
        public bool ValidatePrerequisitesMoveConfigurationItemLast(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage)
        {
            if (!ValidateCanExecuteInsertConfigurationItemLast(proposal, referenceConfigurationItem, itemToBeMoved, runningInTravelMode, null, out errorMessage))
                return false;
            if (!FireOnMoveComponentCheckProgramEvent(proposal, itemToBeMoved, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.Last, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Moves the item to the first child of the reference item, using
        /// TreeStructureItemInsertMode.AddFirstChild.
        /// </summary>
        public bool ValidatePrerequisitesMoveConfigurationItemFirstChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage)
        {
            if (!ValidateCanExecuteInsertConfigurationItemFirstChild(proposal, referenceConfigurationItem, itemToBeMoved, runningInTravelMode, null, out errorMessage))
                return false;
            if (!FireOnMoveComponentCheckProgramEvent(proposal, itemToBeMoved, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.AddFirstChild, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Moves the item to the last child of the reference item, using
        /// TreeStructureItemInsertMode.AddChild.
        /// </summary>
        public bool ValidatePrerequisitesMoveConfigurationItemLastChild(Proposal proposal, TreeStructureItem<ConfigurationItem> referenceConfigurationItem, TreeStructureItem<ConfigurationItem> itemToBeMoved, bool runningInTravelMode, out string errorMessage)
        {
            if (!ValidateCanExecuteInsertConfigurationItemLastChild(proposal, referenceConfigurationItem, itemToBeMoved, runningInTravelMode, null, out errorMessage))
                return false;
            if (!FireOnMoveComponentCheckProgramEvent(proposal, itemToBeMoved, referenceConfigurationItem,
                                           TreeStructureItemInsertMode.AddChild, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Packs the proposal, new item, reference item and mode into InsertComponentCheckArgs and
        /// raises the event. It returns true when the handler allows the insert, and false with a
        /// reason or a call error otherwise.
        /// </summary>
        private bool FireOnInsertComponentCheckProgramEvent(Proposal proposal, 
                                                    TreeStructureItem<ConfigurationItem> newComponent,
                                                    TreeStructureItem<ConfigurationItem> referenceComponent,
                                                    TreeStructureItemInsertMode insertMode,
                                                    out string errorMessage)
        {
            var args = new InsertComponentCheckArgs
                {
                    CurrentProposal = proposal,
                    NewComponent = newComponent,
                    ReferenceComponent = referenceComponent,
                    InsertMode = insertMode
                };
            // HasErrors covers failures of the event call itself. In that case no return values
            // are read.
            var result = ProgramEventService.InsertComponentCheck(proposal, args);
            // The call error is prefixed so that it can be told apart from a veto reason written
            // by a script.
            if (result.HasErrors)
            {
                errorMessage = "Unable to call program event InsertComponentCheck(): " + result.ErrorMessage;
                return false;
            }
            // The handler returns a positional array: index 0 is the allow flag and index 1 the
            // reason text. Both casts assume exactly these types.
            var canInsert = (bool) result.ReturnValues[0];
            var reason = (string) result.ReturnValues[1];

            if (canInsert)
            {
                // Success yields string.Empty, not null; the public wrappers set it to null
                // afterwards.
                errorMessage = string.Empty;
                return true;
            }
            errorMessage = reason;
            return false;
        }

        /// <summary>
        /// Counterpart of the insert event helper for moves. It builds MoveComponentCheckArgs,
        /// raises MoveComponentCheck and reads the same positional return values.
        /// </summary>
        private bool FireOnMoveComponentCheckProgramEvent(Proposal proposal,
                                                 TreeStructureItem<ConfigurationItem> newComponent,
                                                 TreeStructureItem<ConfigurationItem> referenceComponent,
                                                 TreeStructureItemInsertMode insertMode,
                                                 out string errorMessage)
        {
            var args = new MoveComponentCheckArgs()
            {
                CurrentProposal = proposal,
                NewComponent = newComponent,
                ReferenceComponent = referenceComponent,
                InsertMode = insertMode
            };
            var result = ProgramEventService.MoveComponentCheck(proposal, args);
            if (result.HasErrors)
            {
                errorMessage = "Unable to call program event MoveComponentCheck(): " + result.ErrorMessage;
                return false;
            }
            // As with the insert event, index 0 is the allow flag and index 1 the reason returned
            // to the caller on a veto.
            var canMove = (bool) result.ReturnValues[0];
            var reason = (string) result.ReturnValues[1];

            if (canMove)
            {
                errorMessage = string.Empty;
                return true;
            }
            errorMessage = reason;
            return false;
        }

        /// <summary>
        /// Runs the inherited delete check on the selection, then refuses when the selection is or
        /// contains the product selection entry point.
        /// </summary>
        public bool ValidatePrerequisitesDeleteConfigurationItem(Proposal proposal, List<TreeStructureItem<ConfigurationItem>> selectedItems, 
                                                                 bool runningInTravelMode, string productSelectionEntryPointElementID, List<Guid> sourceConfigurationIds, out string errorMessage)
        {
            if (!ValidateCanExecuteDeleteConfigurationItem(proposal, selectedItems, runningInTravelMode, sourceConfigurationIds, out errorMessage))
                return false;
            return IsNotProductSelectionEntryPoint(selectedItems, productSelectionEntryPointElementID, out errorMessage);
        }

        /// <summary>
        /// Refuses when any non-null selected item is the entry point element or has it anywhere
        /// below it. Example: deleting a group whose grandchild has the entry point's ElementID
        /// fails with MSG_ProductFinderEntryPointCannotBeDeleted.
        /// </summary>
        private bool IsNotProductSelectionEntryPoint(List<TreeStructureItem<ConfigurationItem>> selectedItems, string productSelectionEntryPointElementID, out string errorMessage)
        {
            // With no entry point configured, a null or empty ID, nothing is protected and the
            // check passes.
            if (!string.IsNullOrEmpty(productSelectionEntryPointElementID))
            {
                // Items without a value are skipped, so a selection of only null entries passes.
                foreach (var selectedItem in selectedItems.Where(item => item?.Value != null))
                {
                    // The own ID is compared first. FindInDepth searches the subtree only when the
                    // item itself is not the entry point, and the null-conditionals tolerate empty
                    // nodes while searching.
                    if ((selectedItem.Value.ElementID != productSelectionEntryPointElementID) &&
                       (selectedItem.FindInDepth(item => item?.Value?.ElementID == productSelectionEntryPointElementID) == null))
                    {
                        continue;
                    }
                    errorMessage = "MSG_ProductFinderEntryPointCannotBeDeleted";
                    return false;
                }
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Returns null when a rule header may be created or changed, otherwise the message text.
        /// It needs a loaded configurator; when the attribute is not found in it, both
        /// attribute-specific checks are skipped.
        /// </summary>
        public string ValidatePrerequisitesCreateAttributeRuleHeader(ConfiguratorItem configuratorItem, 
                                                                     Guid configuratorAttributeID, string startVersion)
        {
            string validationErrorInCaseOfFailure;
            // The configurator check's message is returned as it is.
            if (!IsConfiguratorLoaded(configuratorItem, out validationErrorInCaseOfFailure))
            {
                return validationErrorInCaseOfFailure;
            }

            var configuratorAttribute = configuratorItem.ConfiguratorAttributes.FirstOrDefault(
                item => item.ConfiguratorAttributeID == configuratorAttributeID);
            // The basic creation check on the attribute runs whether or not a start version is
            // given.
            if (configuratorAttribute != null)
            {
                var checkResult = ValidateCanExecuteCreateAttributeRuleHeader(configuratorAttribute);
                if (checkResult != null)
                {
                    return checkResult;
                }
            }

            // Checking on modification of existing attribute rule header (i.e. startVersion is not null)
            if (!string.IsNullOrEmpty(startVersion))
            {
                // Lazy query over the rule headers of this attribute. It is only enumerated if the
                // inherited version check reads it.
                var existingRuleHeadersOfAttribute = configuratorItem.RuleHeaders.Where(header => header.ConfiguratorAttributeID == configuratorAttributeID);
                if (configuratorAttribute != null)
                {
                    var checkResult = ValidateCanExecuteCreateAttributeRuleHeader(configuratorAttribute, existingRuleHeadersOfAttribute, startVersion);
                    if (checkResult != null)
                    {
                        return checkResult;
                    }
                }
            }

            return null; // No errors occurred, return with no error message
        }

        /// <summary>
        /// Looks the header up by LogicID in the loaded configurator. A missing header is passed on
        /// as null and judged by the inherited delete check.
        /// </summary>
        public bool ValidatePrerequisitesDeleteRuleHeader(ConfiguratorItem configuratorItem, 
                                                          Guid ruleHeaderID, out string errorMessage)
        {
            if (!IsConfiguratorLoaded(configuratorItem, out errorMessage))
                return false;
            var ruleHeader = configuratorItem.RuleHeaders.FirstOrDefault(item => item.LogicID == ruleHeaderID);
            if (!ValidateCanExecuteDeleteRuleHeader(ruleHeader, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// For structure item rule headers with a start version, refuses a second header with the
        /// same ValidFrom and any version not clearly newer than the latest existing one. Without a
        /// start version only the loaded-configurator check applies.
        /// </summary>
        public bool ValidatePrerequisitesCreateStructureItemRuleHeader(ConfiguratorItem configuratorItem, TreeStructureItem<ConstructionKitItem> constructionKitTreeItem, string startVersion, out string errorMessage)
        {
            if (!IsConfiguratorLoaded(configuratorItem, out errorMessage))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(startVersion))
            {
                // Headers are matched through the construction kit item's MasterStructureItemID
                // and materialised once, because the list is filtered twice below.
                var existingRuleHeadersOfStructureItem = configuratorItem.RuleHeaders
                                                        .Where(header => header.MasterStructureItemID
                                                                         == constructionKitTreeItem.Value.MasterStructureItemID).ToList();
                // The duplicate test compares ValidFrom as text with ordinal comparison, so "2.0"
                // and "2.00" count as different here. Numerically they are still caught by the
                // version test below.
                if (existingRuleHeadersOfStructureItem.Any(
                    header => header.RuleHeaderLogicType == RuleHeaderLogicType.StructureItemRuleHeader
                              && string.Equals(header.ValidFrom, startVersion, StringComparison.Ordinal)))
                {
                    errorMessage = "MSG_RecordAlreadyExists";
                    return false;
                }

                // "Latest" means the highest SequentialNumber, not the highest ValidFrom. With no
                // matching header this is null and the version test is skipped.
                var latestExistingRuleHeaderOfStructureItem =
                    existingRuleHeadersOfStructureItem
                        .Where(header => header.RuleHeaderLogicType == RuleHeaderLogicType.StructureItemRuleHeader)
                        .OrderByDescending(header => header.SequentialNumber).FirstOrDefault();
                // Both versions are converted to nullable doubles; text the converter cannot read
                // yields null and disables the comparison.
                double? startVersionAsNumber = AttributeValueConverter.ConvertTextToNumberUSFormat(startVersion);
                double? latestValidFromOfExistingStructureItemAsNumber =
                    AttributeValueConverter.ConvertTextToNumberUSFormat(
                        latestExistingRuleHeaderOfStructureItem?.ValidFrom);

                // The new version must be above the latest by roughly 0.01. With latest 2.0, "2.1"
                // passes (2.09 ≥ 2.0), while "2.005" fails (1.995 < 2.0) and "1.5" fails as well.
                if (startVersionAsNumber.HasValue && latestValidFromOfExistingStructureItemAsNumber.HasValue &&
                    startVersionAsNumber.Value - 0.01 <
                    latestValidFromOfExistingStructureItemAsNumber.Value)
                {
                    errorMessage = "MSG_InaccessableRuleHeaderExists";
                    return false;
                }
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// After the inherited check, refuses a version number already present in the configurator.
        /// The values are compared with ==.
        /// </summary>
        public bool ValidatePrerequisitesCreateConfiguratorVersion(ConfiguratorItem configuratorItem, ConfiguratorVersionItemSettings configuratorVersionItemSettings, 
                                                                   out string errorMessage)
        {
            if (!ValidateCanExecuteCreateConfiguratorVersion(configuratorItem, out errorMessage))
                return false;
            if (configuratorItem.ConfiguratorVersions.Any(item => item.Version == configuratorVersionItemSettings.Version))
            {
                errorMessage = "MSG_ConfiguratorVersionAlreadyExists";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// A version may only be deleted if it exists in the loaded configurator, may be modified,
        /// and is not the configurator's only stored version.
        /// </summary>
        public bool ValidatePrerequisitesDeleteConfiguratorVersion(ConfiguratorItem configuratorItem,
                                                                   Guid configuratorVersionID, out string errorMessage)
        {
            if (!IsConfiguratorLoaded(configuratorItem, out errorMessage))
                return false;
            ConfiguratorVersionItem configuratorVersionItem = configuratorItem.ConfiguratorVersions.FirstOrDefault(item => item.ConfiguratorVersionID == configuratorVersionID);
            if (!ValidateCanExecuteModifyConfiguratorVersion(configuratorVersionItem, out errorMessage))
                return false;
            // The count comes from the repository, not from the in-memory ConfiguratorVersions, so
            // versions unknown to the loaded item also count. A count of exactly one is refused.
            if (IdentityService.Repository<IConfiguratorVersionsRepository>().Load(configuratorItem.ConfiguratorID).Count == 1)
            {
                errorMessage = "LastVersionOfConfiguratorCantBeDeleted";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Checks a new or copied configurator definition in order: required fields, name format,
        /// name uniqueness, construction kit reuse, and finally a veto from the
        /// CreateNewConfigurator program event.
        /// </summary>
        public bool ValidatePrerequisitesCreateConfiguratorDefinition(ConfiguratorItem configuratorItem, bool isCopyOfExistingDefinition,
                                                                      out string errorMessage)
        {
            // Name and attribute definition are always required. A master structure (construction
            // kit) is required only for a new definition, not for a copy.
            if (string.IsNullOrEmpty(configuratorItem.Name) || !configuratorItem.AttributeDefinitionID.HasValue ||
                (!isCopyOfExistingDefinition && !configuratorItem.MasterStructureID.HasValue))
            {
                errorMessage = "MSG_MissingInput";
                return false;
            }
            double ignore;
            // Names that parse as a double, such as "12" or "1.5", are rejected. TryParse uses the
            // current culture here.
            if (double.TryParse(configuratorItem.Name, out ignore))
            {
                errorMessage = "MSG_NumberNotAllowedAsName";
                return false;
            }
            // All configurators are loaded once and reused for both uniqueness tests. Name
            // comparison uses ==, so it is case-sensitive.
            var allConfigurators = IdentityService.Repository<IConfiguratorRepository>().Load();
            if (allConfigurators.Any(item => item.Name == configuratorItem.Name))
            {
                errorMessage = "MSG_NameAlreadyExists";
                return false;
            }
            // A new definition may not share a construction kit with an existing configurator.
            // Copies are exempt.
            if (!isCopyOfExistingDefinition && allConfigurators.Any(item => item.MasterStructureID == configuratorItem.MasterStructureID))
            {
                errorMessage = "MSG_ConstructionKitAlreadyUsed";
                return false;
            }

            // The program event runs only after all local checks pass. Its returnArgs decide
            // through CanCreate, and ErrorMessage carries the handler's reason.
            var result = ProgramEventService.CreateNewConfigurator(new CreateNewConfiguratorArgs(configuratorItem), out CreateNewConfiguratorReturnArgs returnArgs );
            if (result.HasErrors)
            {
                errorMessage = result.ErrorMessage;
                return false;
            }
            // A successful event call can still refuse; the handler's own message is returned.
            if (!returnArgs.CanCreate)
            {
                errorMessage = returnArgs.ErrorMessage;
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Beyond the inherited check, the copy must not collide with existing names, and a
        /// construction kit copy needs a usable new root element.
        /// </summary>
        public bool ValidatePrerequisitesCopyConfiguratorDefinition(CopyConfiguratorDefinitionSettings copyConfiguratorDefinitionSettings, out string errorMessage)
        {
            if (!ValidateCanExecuteCopyConfiguratorDefinition(copyConfiguratorDefinitionSettings, out errorMessage))
                return false;
            // The new attribute definition name is tested only when the attribute definition is
            // copied too.
            if (copyConfiguratorDefinitionSettings.MustCopyAttributeDefinition &&
                IdentityService.Repository<IConfiguratorRepository>().Load(copyConfiguratorDefinitionSettings.NewAttributeDefinitionName) != null)
            {
                errorMessage = "MSG_AttributeDefinitionNameAlreadyExists";
                return false;
            }
            if (copyConfiguratorDefinitionSettings.MustCopyConstructionKit)
            {
                // The root element is looked up by its user-facing element ID, not by its internal
                // key.
                Element newRootElement =
                    IdentityService.Repository<IElementsRepository>().LoadByElementID(
                        copyConfiguratorDefinitionSettings.NewRootElementID);
                // Both a missing element and an element without an internal ID count as not found.
                if (newRootElement?.InternalElementID == null)
                {
                    errorMessage = "MSG_RootElementNotFound";
                    return false;
                }
                // A priced root element is accepted only if it already has a master structure.
                if (newRootElement.IsPriced)
                {
                    if (!newRootElement.MasterStructureID.HasValue)
                    {
                        errorMessage = "MSG_PricedRootElementNotAllowed";
                        return false;
                    }
                }
                // An element that is already the root of another configurator's construction kit
                // cannot become a root again.
                var rootInternalElementIDsAssignedToConfigurators =
                    IdentityService.Repository<IConfiguratorMaintenanceRepository>().LoadRootInternalElementIDsForConfigurators();
                if (rootInternalElementIDsAssignedToConfigurators.Any(item => item.Value == newRootElement.InternalElementID))
                {
                    errorMessage = "MSG_ElementIsAlreadyUsedAsRootOfOtherConstructionKit";
                    return false;
                }
                // The construction kit name is checked against the new configurator name, because
                // the copied kit takes that name.
                if (IdentityService.Repository<IConstructionKitHeadersRepository>().IsNameExists(
                    copyConfiguratorDefinitionSettings.NewConfiguratorName, Guid.Empty))
                {
                    errorMessage = "MSG_NameOfConstructionKitAlreadyExists";
                    return false;
                }
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// After the inherited check, refuses deletion while other configurators depend on this
        /// one.
        /// </summary>
        public bool ValidatePrerequisitesDeleteConfiguratorDefinition(ConfiguratorItem configuratorItem, out string errorMessage)
        {
            if (!ValidateCanExecuteDeleteConfiguratorDefinition(configuratorItem, out errorMessage))
                return false;
            if (IdentityService.Repository<IConfiguratorMaintenanceRepository>().LoadDependendConfiguratorIDs(
                    configuratorItem.ConfiguratorID).Any())
            {
                errorMessage = "MSG_DependendConfiguratorExists";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// The group is located by a breadth-first search of the group tree. The inherited check
        /// also receives the attributes so that it can judge groups that still hold attributes.
        /// </summary>
        public bool ValidatePrerequisitesDeleteConfiguratorAttributeGroup(ConfiguratorItem configuratorItem, Guid attributeGroupID,
                                                                          out string errorMessage)
        {
            if (!IsConfiguratorLoaded(configuratorItem, out errorMessage))
                return false;
            TreeStructureItem<ConfiguratorAttributeGroup> attributeGroupItem = configuratorItem.ConfiguratorAttributeGroups.FindInBreadth(item => item.Value.AttributeGroupID == attributeGroupID);
            if (!ValidateCanExecuteDeleteConfiguratorAttributeGroup(attributeGroupItem, configuratorItem.ConfiguratorAttributes, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }


        /// <summary>
        /// Runs four gates: loaded configurator, inherited delete check on the attribute, no rule
        /// logic for it, and no use of its name in any expression, as reported by the caller's
        /// callback.
        /// </summary>
        public bool ValidatePrerequisitesDeleteConfiguratorAttribute(ConfiguratorItem configuratorItem,
                                                                        Guid configuratorAttributeID, Func<string, bool, bool> isExpressionUsed,
                                                                        out string errorMessage)
        {
            if (!IsConfiguratorLoaded(configuratorItem, out errorMessage))
                return false;
            // A missing attribute is passed on as null, so the inherited check decides that case.
            if (!ValidateCanExecuteDeleteConfiguratorAttribute(configuratorItem.ConfiguratorAttributes
                                                                            .FirstOrDefault(
                                                                                item =>
                                                                                item.ConfiguratorAttributeID ==
                                                                                configuratorAttributeID), out errorMessage))
                return false;
            // Rule headers attached to the attribute block deletion before the more costly
            // expression search runs.
            if (!HasNoAttributeLogic(configuratorAttributeID, configuratorItem.RuleHeaders, out errorMessage))
                return false;
            ConfiguratorAttribute confAttribute = configuratorItem.ConfiguratorAttributes
                                                                .FirstOrDefault(
                                                                    item =>
                                                                    item.ConfiguratorAttributeID ==
                                                                    configuratorAttributeID);
            if (confAttribute != null)
            {
                // The callback decides what "used" means. It gets the attribute name and true as
                // its second argument.
                if (isExpressionUsed(confAttribute.Name, true))
                {
                    errorMessage = "MSG_AttributeIsUsedInLogicOrFormulaOrQuery";
                    return false;
                }
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Finds the attribute that owns the value and refuses if no attribute owns it, if the
        /// inherited check fails, or if the caller's callback reports the value in use.
        /// </summary>
        public bool ValidatePrerequisitesDeleteConfiguratorAttributeValue(ConfiguratorItem configuratorItem,
                                                                            Guid configuratorAttributeValueID, Func<Guid, string, bool> isExpressionUsed,
                                                                            out string errorMessage)
        {
            if (!IsConfiguratorLoaded(configuratorItem, out errorMessage))
                return false;
            // The owning attribute is found by searching every attribute's value list for the
            // value ID.
            var attribute = configuratorItem.ConfiguratorAttributes.FirstOrDefault(
                    item => item.ConfiguratorAttributeValues.Any(val => val.AttributeValueID == configuratorAttributeValueID));
            // A value that belongs to no attribute stops the check here with the selection
            // message.
            if (!IsAttributeSelected(attribute, out errorMessage))
                return false;
            var attributeValue = (attribute != null)
                ? attribute.ConfiguratorAttributeValues.FirstOrDefault(
                    val => val.AttributeValueID == configuratorAttributeValueID)
                : null;
            if (!ValidateCanExecuteDeleteConfiguratorAttributeValue(attributeValue, out errorMessage))
                return false;
            if (attributeValue != null && attribute != null)
            {
                // The callback gets the attribute ID and the value text, so the usage test is
                // scoped to that attribute.
                if (isExpressionUsed(attribute.ConfiguratorAttributeID, attributeValue.AttributeValue))
                {
                    errorMessage = "MSG_AttributeValueIsUsedInLogic";
                    return false;
                }
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Refuses deletion when the caller's callback finds the query name used in configurator
        /// logic.
        /// </summary>
        public bool ValidatePrerequisitesDeleteConfiguratorQuery(ConfiguratorItem configuratorItem,
                                                                   Guid lookupID, Func<string, bool> isExpressionUsed, out string errorMessage)
        {
            var configuratorLookup = configuratorItem.ConfiguratorLookups.FirstOrDefault(item => item.LookupID == lookupID);
            if (!ValidateCanExecuteDeleteConfiguratorQuery(configuratorLookup, out errorMessage))
                return false;
            if (configuratorLookup != null && isExpressionUsed(configuratorLookup.Name))
            {
                // Unlike most results, this message is a literal German sentence rather than a
                // message key.
                errorMessage = "Abfrage wird in der Konfiguratorlogik verwendet";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Refuses deletion when the caller's callback finds the formula name used in configurator
        /// logic. As with queries, the refusal text is a literal German sentence, not a key.
        /// </summary>
        public bool ValidatePrerequisitesDeleteConfiguratorFormula(ConfiguratorItem configuratorItem, 
                                                                    Guid formulaID, Func<string, bool> isExpressionUsed, out string errorMessage)
        {
            var configuratorFormula = configuratorItem.ConfiguratorFormulas.FirstOrDefault(item => item.FormulaID == formulaID);
            if (!ValidateCanExecuteDeleteConfiguratorFormula(configuratorFormula, out errorMessage))
                return false;
            if (configuratorFormula != null && isExpressionUsed(configuratorFormula.Name))
            {
                errorMessage = "Formel wird in der Konfiguratorlogik verwendet";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Checks the settings for a new attribute definition: they must be present, named, not
        /// numeric and not already taken.
        /// </summary>
        public bool ValidatePrerequisitesCreateAttributeDefinition(
            AttributeDefinitionCreationSettings attributeDefinitionCreationSettings, out string errorMessage)
        {
            if (attributeDefinitionCreationSettings == null)
            {
                errorMessage = "Keine Settings für Merkmalsdefinition angegeben";
                return false;
            }
            if (string.IsNullOrEmpty(attributeDefinitionCreationSettings.Name))
            {
                errorMessage = "MSG_NameForAttributeDefinitionNotSet";
                return false;
            }
            double ignore;
            // A name that parses as a number in the current culture is rejected, as for
            // configurator names.
            if (double.TryParse(attributeDefinitionCreationSettings.Name, out ignore))
            {
                errorMessage = "MSG_NumberNotAllowedAsName";
                return false;
            }
            // Uniqueness is checked by loading by name; any hit counts as a duplicate.
            if (IdentityService.Repository<IConfiguratorRepository>().Load(attributeDefinitionCreationSettings.Name) != null)
            {
                errorMessage = "MSG_NameAlreadyExists";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Only checks that the definition exists, looked up by primary key through the
        /// configurator repository.
        /// </summary>
        public bool ValidatePrerequisitesUpdateAttributeDefinitionChangesInConfigurators(Guid attributeDefinitionID,
                                                                                         out string errorMessage)
        {
            if (IdentityService.Repository<IConfiguratorRepository>().LoadByPrimaryKey(attributeDefinitionID) == null)
            {
                errorMessage = "Merkmalsdefinition existiert nicht";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Server wrapper over the inherited check alone; the message is reset to null on success.
        /// </summary>
        public bool ValidatePrerequisitesCreateAndSaveConfiguratorAttribute(
            ConfiguratorAttributeCreationSettings configuratorAttributeCreationSettings, out string errorMessage)
        {
            if (!ValidateCanExecuteCreateAndSaveConfiguratorAttribute(configuratorAttributeCreationSettings, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Delegates to the inherited structure item logic check. invalidAttributeCount is passed
        /// through for it to judge.
        /// </summary>
        public bool ValidatePrerequisitesRunStructureItemLogic(Proposal proposal, ConfiguratorVersionItem configuratorVersionItem,
                                                                int invalidAttributeCount, ConfigurationItem configurationItem,
                                                                bool runningInTravelMode, out string errorMessage)
        {
            if (!ValidateCanExecuteRunStructureItemLogic(proposal, configuratorVersionItem, invalidAttributeCount, configurationItem, runningInTravelMode, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Overload that takes a ConfiguratorInfo instead of a version item. It delegates to the
        /// matching inherited overload.
        /// </summary>
        public bool ValidatePrerequisitesRunStructureItemLogic(Proposal proposal, ConfiguratorInfo configuratorInfo,
                                                                int invalidAttributeCount, ConfigurationItem configurationItem,
                                                                bool runningInTravelMode, out string errorMessage)
        {
            if (!ValidateCanExecuteRunStructureItemLogic(proposal, configuratorInfo, invalidAttributeCount, configurationItem, runningInTravelMode, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// The constant 0 is passed to the inherited check as its numeric argument.
        /// </summary>
        public bool ValidatePrerequisitesConfigureSubConfigurations(Proposal proposal, TreeStructureItem<ConfigurationItem> startConfigurationTreeItem,
                                                                      bool runningInTravelMode, out string errorMessage)
        {
            if (!ValidateCanExecuteConfigureSubConfigurations(proposal, startConfigurationTreeItem, runningInTravelMode, 0, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Delegates the attribute logic check for a configurator version item to the inherited
        /// check.
        /// </summary>
        public bool ValidatePrerequisitesRunConfiguratorAttributeLogic(ConfiguratorVersionItem configuratorVersionItem,
                                                                        string attributeName, out string errorMessage)
        {
            if (!ValidateCanExecuteRunConfiguratorAttributeLogic(configuratorVersionItem, attributeName, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// ConfiguratorInfo overload of the attribute logic check, delegated in the same way.
        /// </summary>
        public bool ValidatePrerequisitesRunConfiguratorAttributeLogic(ConfiguratorInfo configuratorInfo, string attributeName,
                                                                        out string errorMessage)
        {
            if (!ValidateCanExecuteRunConfiguratorAttributeLogic(configuratorInfo, attributeName, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        #endregion

        #region Documents

        /// <summary>
        /// The document checks in this region are thin server wrappers. Each delegates to one
        /// inherited check and returns its message, or null on success.
        /// </summary>
        public bool ValidatePrerequisitesExecuteDeleteProposalDocument(Proposal proposal, ProposalDocument proposalDocument,
                                                                       out string errorMessage)
        {
            if (!ValidateCanExecuteDeleteProposalDocument(proposal, proposalDocument, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesExecuteModifyProposalDocument(Proposal proposal, ProposalDocument proposalDocument,
                                                                       out string errorMessage)
        {
            if (!ValidateCanExecuteModifyProposalDocument(proposal, proposalDocument, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesExecuteCreateProposalDocument(Proposal proposal, out string errorMessage)
        {
            if (!ValidateCanExecuteCreateProposalDocument(proposal, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// IsSubsequent is passed through to the generation check.
        /// </summary>
        public bool ValidatePrerequisitesExecuteGenerateProposalDocument(Proposal proposal, bool IsSubsequent, out string errorMessage)
        {
            if (!ValidateCanExecuteGenerateProposalDocument(proposal, IsSubsequent, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesExecuteSaveProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
        {
            if (!ValidateCanExecuteSaveProposalDocument(proposal, proposalDocument, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Export and export to Word share the inherited import/export check, so both are allowed
        /// or refused together.
        /// </summary>
        public bool ValidatePrerequisitesExecuteExportProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
        {
            if (!ValidateCanExecuteImportExportProposalDocument(proposal, proposalDocument, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }
        public bool ValidatePrerequisitesExecuteExportToWordProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
        {
            if (!ValidateCanExecuteImportExportProposalDocument(proposal, proposalDocument, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// PDF export has its own inherited check, unlike the other export variants.
        /// </summary>
        public bool ValidatePrerequisitesExecuteExportToPDFProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
        {
            if (!ValidateCanExecuteExportToPDFProposalDocument(proposal, proposalDocument, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesExecuteImportProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
        {
            if (!ValidateCanExecuteImportProposalDocument(proposal, proposalDocument, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Passes when CanSpecializeGeneratedDocument returns null. The message is always null
        /// here, so a refusal carries no reason text.
        /// </summary>
        public bool ValidatePrerequisitesExecuteSpecializedLongtextProposalDocument(Proposal proposal, ProposalDocument proposalDocument, out string errorMessage)
        {
            errorMessage = null;
            return CanSpecializeGeneratedDocument(proposal) == null;
        }

        /// <summary>
        /// After the inherited delete check, refuses a text module still used in a template set.
        /// The message lists the set names, for example "TemplateExistsInTemplateDocument\n»A, B«".
        /// </summary>
        public bool ValidatePrerequisitesExecuteDeleteTextModulItem(TextModulItemInfo textModulItem, out string errorMessage)
        {
            if (ValidateCanExecuteDeleteTemplateDocument(textModulItem, out errorMessage))
            {
                // The out call replaces this list with the names of the template sets that use the
                // module.
                List<string> documentSetsList = new List<string>();
                if (ExistsTextModuleInDGTemplate(textModulItem.TextModuleID, out documentSetsList))
                {
                    string templates = string.Empty;
                    foreach (var item in documentSetsList)
                    {
                        templates = templates + item + ", ";
                    }
                    if (!string.IsNullOrEmpty(templates))
                    {
                        // Removes the trailing ", " left by the loop, turning "A, B, " into "A,
                        // B".
                        templates = templates.Substring(0, templates.Length - 2);
                    }
                    errorMessage = "TemplateExistsInTemplateDocument" + "\n»" + templates + "«";
                    return false;
                }
            }
            else
            {
                return false;
            }
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesExecuteModifyTextModulItem(TextModulItemInfo textModulItem, out string errorMessage)
        {
            if (!ValidateCanExecuteModifyTemplateDocument(textModulItem, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesExecuteCreateTextModulItem(out string errorMessage)
        {
            if (!ValidateCanExecuteCreateTextModulItem(out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Delete uses the same inherited check as modify, so anything that may be modified may
        /// also be deleted.
        /// </summary>
        public bool ValidatePrerequisitesExecuteDeleteRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage)
        {
            if (!ValidateCanExecuteModifyRepetitionArea(textRepetitionAreaItem , out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesExecuteModifyRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem, out string errorMessage)
        {
            if (!ValidateCanExecuteModifyRepetitionArea(textRepetitionAreaItem, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesExecuteCreateRepetitionAreaItem(out string errorMessage)
        {
            if (!ValidateCanExecuteCreateRepetitionAreaItem(out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Editing set definitions is governed by the same inherited check as creating a repetition
        /// area item.
        /// </summary>
        public bool ValidatePrerequisitesExecuteEditSetDefinitions(out string errorMessage)
        {
            if (!ValidateCanExecuteCreateRepetitionAreaItem(out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Returns whether the text module appears in any template set entry. It also lists the
        /// names of the template set headers of those entries.
        /// </summary>
        public bool ExistsTextModuleInDGTemplate(Guid textModulItemID, out List<string> documentSetsList)
        {
            TemplateSetEntries templateSetEntries = this.IdentityService.Repository<ITemplateSetEntriesRepository>().ExistsStamm_DGTextModule_IDInDGTemplate(textModulItemID);

            var templateSetHeaders = new List<string>();
            // Entries without a header ID, or whose header cannot be loaded, add no name but still
            // count towards the result.
            foreach (TemplateSetEntry entry in templateSetEntries)
            {
                if (entry.TemplateHeaderID.HasValue)
                {
                    TemplateSetHeaderItem item = this.IdentityService.Repository<ITemplateSetHeadersRepository>().LoadByPrimaryKey(entry.TemplateHeaderID.Value);
                    if (item != null)
                        templateSetHeaders.Add(item.Name);
                }
            }
            documentSetsList = templateSetHeaders;

            // The result depends on the entry count, not on the list of names, so it can be true
            // with an empty name list.
            return templateSetEntries != null && templateSetEntries.Count != 0;
        }
        
        #endregion

        #region Attribute Definitions

        /// <summary>
        /// After the inherited check, asks the repository which uses of the local attribute exist
        /// and passes its first two results to IsExists, which fills the structured message on
        /// failure.
        /// </summary>
        public bool ValidatePrerequisitesDeleteAttributeDefinitionItem(
            AttributeDefinitionItem item, out CoreTermIdParameterInfo errorMessage)
        {
            if (!ValidateCanExecuteDeleteAttributeDefinitionItem(item, out errorMessage))
                return false;
            var exists = IdentityService.Repository<IAttributeDefinitionsRepository>().GetExists(item.LocalAttributeID);
            if (!IsExists(exists[0], exists[1], errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        #endregion

        #region Element Classes

        /// <summary>
        /// Loads the class and runs the inherited check. It then refuses when other classes in use
        /// are reported, grouping them by elements, local attributes and attribute definition
        /// values.
        /// </summary>
        public bool ValidatePrerequisitesDeleteElementClassItem(Guid classificationID, out CoreTermIdParameterInfo errorMessage)
        {
            var elementClassItem = IdentityService.Repository<IElementClassesRepository>().LoadByPrimaryKey(classificationID);
            if (!ValidateCanExecuteDeleteElementClassItem(elementClassItem, out errorMessage))
                return false;
            // The class being deleted is filtered out, so only other classes in use block
            // deletion.
            var highlightedClasses = IdentityService.Repository<IElementClassesRepository>()
                                                    .GetElementClassesInUse(classificationID, null)
                                                    .Where(x => x.InternalClassificationID != classificationID).ToList();
            if (highlightedClasses.Count > 0)
            {
                errorMessage.Add("TheClassCanNotBeDelete");

                string msgAssignedToElement = string.Empty;
                string msgAssignedToLocalAttribute = string.Empty;
                string msgAssignedToAttributeDefinitionValue = string.Empty;

                // One class can appear in several groups. Each appearance adds a newline followed
                // by its description.
                foreach (var x in highlightedClasses)
                {
                    if (x.IsUsedByElements)
                        msgAssignedToElement += string.Format("\n{0}", x.DescriptionElementClass);

                    if (x.IsUsedByLocalAttributes)
                        msgAssignedToLocalAttribute += string.Format("\n{0}", x.DescriptionElementClass);

                    if (x.IsUsedByAttributeDefinitionValue)
                        msgAssignedToAttributeDefinitionValue += string.Format("\n{0}", x.DescriptionElementClass);
                }
                // Each non-empty group becomes one entry with a bold heading and its list as the
                // format argument. Empty groups are left out.
                if (!string.IsNullOrEmpty(msgAssignedToElement))
                    errorMessage.Add(@"<Bold>ClassesInElements</Bold>{0}", msgAssignedToElement);
                if (!string.IsNullOrEmpty(msgAssignedToLocalAttribute))
                    errorMessage.Add(@"<Bold>ClassesInAttributes</Bold>{0}", msgAssignedToLocalAttribute);
                if (!string.IsNullOrEmpty(msgAssignedToAttributeDefinitionValue))
                    errorMessage.Add(@"<Bold>ClassesInAttributeDefinitionValues</Bold>{0}", msgAssignedToAttributeDefinitionValue);

                return false;
            }
            errorMessage = null;
            return true;
        }

        #endregion

        #region Elements

        /// <summary>
        /// The inherited copy check is called without an item. The server part enforces unique
        /// attribute names within the classification.
        /// </summary>
        public bool ValidatePrerequisitesCopyAttributeDefinition(
            string attributeName, Guid internalClassificationID, out string errorMessage)
        {
            if (!ValidateCanExecuteCopyAttributeDefinition(null, out errorMessage))
                return false;

            if(IdentityService.Repository<IAttributeDefinitionsRepository>().AttributeNameExists(attributeName, internalClassificationID))
            {
                errorMessage = "AttributeNameNotUnique";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Loads the source element by internal key for the inherited copy check. elementIDExists
        /// comes from the caller, so the uniqueness lookup happens before this call.
        /// </summary>
        public bool ValidatePrerequisitesCopyElement(Guid copyFromInternalElementID, string newElementID, bool elementIDExists, out string errorMessage)
        {
            Element element = IdentityService.Repository<IElementsRepository>().LoadByPrimaryKey(copyFromInternalElementID);
            if (! ValidateCanExecuteCopyElement(element, out errorMessage))
                return false;
            // ElementIDExists returns true on a collision, the reverse sense of the other helpers,
            // hence the missing negation.
            if (ElementIDExists(elementIDExists, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Same pattern as copy: the inherited create check, then the caller-supplied existence
        /// flag.
        /// </summary>
        public bool ValidatePrerequisitesCreateElement(Element element, bool elementIDExists, out string errorMessage)
        {
            if (!ValidateCanExecuteCreateElement(element, out errorMessage))
                return false;

            if (ElementIDExists(elementIDExists, out errorMessage))
                return false;
            
            errorMessage = null;
            return true;
        }
        
        /// <summary>
        /// After the inherited check, refuses when the cross-reference info shows use in
        /// configurations or construction kits, and when a master element still has alternatives.
        /// </summary>
        public bool ValidatePrerequisitesDeleteElement(Element element, CrossReferenceInfo crossInfo, out string errorMessage)
        {
            if (!ValidateCanExecuteDeleteElement(element, out errorMessage))
                return false;
            // IsElementInUse returns true on use, so a true result means refusal.
            if (IsElementInUse(crossInfo, out errorMessage))
                return false;

            // Only master elements are tested for alternatives. Deleting a master that still has
            // alternatives is refused.
            if (element.IsMasterElement && HasAlternativeElements(element.InternalElementID))
            {
                errorMessage = "DeleteCancelled_ElementHasAlternativeElements";
                return false;
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Guards one change: an element that was its own master must not drop that role while
        /// alternatives still point to it. Example: original MasterElementID equals
        /// InternalElementID, the new value is null and alternatives exist, so the edit is refused.
        /// </summary>
        public bool ValidatePrerequisitesModifyElement(Element element, out string errorMessage)
        {
            object originalMasterElementID;
            // The original value comes from the element's change tracking. Without a tracked
            // value, or when it was null, nothing is checked.
            if (element.GetOriginalValue("MasterElementID", out originalMasterElementID)
                    && originalMasterElementID != null 
                    && element.InternalElementID == (Guid)originalMasterElementID)
            {
                // A master reassigned to another ID is not blocked here; only clearing it is.
                if(!element.MasterElementID.HasValue && HasAlternativeElements((Guid)originalMasterElementID))
                {
                    errorMessage = "EditCancelled_ElementHasAlternativeElements";
                    return false;
                }
            }

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Runs the inherited lock check, then, unless the client ignores locks of the same user on
        /// other hosts, tests whether this user already holds the lock from another machine or
        /// process.
        /// </summary>
        public bool ValidatePrerequisitesLockElement(Element element, LBUser user, List<Guid> associateIds, ClientDetails currentClientDetails, 
                                        out string errorMessage, out string additionalInformation)
        {
            if (!ValidateCanExecuteLockElement(element, user, associateIds, out errorMessage))
            {
                additionalInformation = string.Empty;
                return false;
            }
            // With the ignore flag set, the host and process checks are skipped entirely and the
            // lock is allowed.
            if (!currentClientDetails.IgnoreLockForSameUserOnDifferentHost)
                return IsElementAlreadyLockedByCurrentUserOnDifferentMachineOrAnotherLocalInstance(element, user, currentClientDetails, out errorMessage, out additionalInformation);
            additionalInformation = null;
            return true;
        }

        public bool ValidatePrerequisitesRemoveLockOnElement(Element element, LBUser user, List<Guid> associateIds, out string errorMessage)
        {
            if (!ValidateCanExecuteRemoveLockOnElement(element, user, associateIds, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Uses the LockElement system event log entry that this user wrote for this element to
        /// tell where the existing lock came from. It is only relevant when the element is already
        /// locked by the same user.
        /// </summary>
        protected bool IsElementAlreadyLockedByCurrentUserOnDifferentMachineOrAnotherLocalInstance(Element element, LBUser user, ClientDetails currentClientDetails, out string errorMessage, out string additionalInformation)
        {
            // Locks held by other users are left to the inherited check; this method only tells
            // apart the same user's sessions.
            if (element.LockedByUserID == user.UserID)
            {
                // The log is matched by creator and by the element's internal ID in text form in
                // Data1.
                SystemEventLog sysLog = IdentityService.Repository<ISystemEventLogsRepository>().LoadByEventName(LockSectionType.LockElement.ToString()).FirstOrDefault(item => item.Creator == user.UserID && item.Data1 == element.InternalElementID.ToString());
                if (sysLog != null)
                {
                    // Data2 holds "processId|hostName". Example: "1234|HOSTA" gives process 1234
                    // and host HOSTA.
                    var serverDetailsDestructured = sysLog.Data2.Split('|');
                    var pid = serverDetailsDestructured.Any() ? serverDetailsDestructured.First() : null;
                    var processId = pid != null ? Convert.ToInt32(pid) : -1;
                    var hostName = serverDetailsDestructured.Length > 1 ? serverDetailsDestructured[1] : null;

                    // The host comparison ignores case. A different host yields the other-machine
                    // message with that host as the extra information.
                    if (!hostName.Equals(currentClientDetails.HostName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        errorMessage = "ElementIsLockedByCurrentUserOnAnotherMachine";
                        additionalInformation = hostName;
                        return false;
                    }
                    // Same host but a different process ID means another instance on this machine.
                    // The stored process ID is returned as extra information.
                    if (processId != currentClientDetails.ProcessId)
                    {
                        errorMessage = "ElementIsLockedByCurrentUserOnAnotherLocalInstance";
                        additionalInformation = processId.ToString();
                        return false;
                    }
                }
            }
            errorMessage = null;
            additionalInformation = string.Empty;
            return true;
        }

        /// <summary>
        /// Returns true with a message key when the element is used. Configurations are reported
        /// before construction kits when both apply.
        /// </summary>
        private bool IsElementInUse(CrossReferenceInfo crossInfo, out string errorMessage)
        {
            if (crossInfo.ListOfConfigurations.Count > 0)
            {
                errorMessage = "ElementInUseByConfiguration";
            }
            else if (crossInfo.ListOfConstructionKitHeader.Count > 0)
            {
                errorMessage = "ElementInUseByConstructionKit";
            }
            else
                errorMessage = null;
            return errorMessage != null;
        }

        /// <summary>
        /// Turns the caller's flag into a message. True means the ID is taken and the operation
        /// must stop.
        /// </summary>
        private bool ElementIDExists(bool elementIDExists, out string errorMessage)
        {
            if (elementIDExists)
            {
                errorMessage = "ElementIDAlreadyExists";
                return true;
            }
            errorMessage = null;
            return false;
        }

        /// <summary>
        /// Counts elements whose master is the given ID. A null ID means no master and so no
        /// alternatives.
        /// </summary>
        private bool HasAlternativeElements(Guid? elementMasterID)
        {
            if (! elementMasterID.HasValue)
                return false;
            var elementsRepository = IdentityService.Repository<IElementsRepository>();
            var filter = new FilterElementInfoWhereMasterElements { ElementMasterID = elementMasterID };
            return elementsRepository.GetElementsCount(filter) > 0;
        }

        #endregion Elements

        #region Images

        /// <summary>
        /// Importing an image depends only on the inherited open-image check.
        /// </summary>
        public bool ValidatePrerequisitesImportImage(out TermIdParameterInfo errorMessage)
        {
            if (!ValidateCanExecuteOpenImage(out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Usage is checked first, so a used image is refused with its full usage list before the
        /// inherited delete check runs.
        /// </summary>
        public bool ValidatePrerequisitesDeleteImage(Guid imageId, AppliedImageInfo appliedImageInfo, 
                                                        out TermIdParameterInfo errorMessage)
        {
            if (IsImageInUse(appliedImageInfo, out errorMessage))
                return false;
            if (!ValidateCanExecuteDeleteImage(imageId, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Rotation is blocked by the same usage rule as deletion, since used images would change
        /// everywhere they appear.
        /// </summary>
        public bool ValidatePrerequisitesRotateImage(Guid imageId, AppliedImageInfo appliedImageInfo, 
                                                out TermIdParameterInfo errorMessage)
        {
            if (IsImageInUse(appliedImageInfo, out errorMessage))
                return false;
            if (!ValidateCanExecuteRotateImage(imageId, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesSetImageDescription(Guid imageId, out TermIdParameterInfo errorMessage)
        {
            if (!ValidateCanExecuteEditDescription(imageId, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Every image must pass the category check. The first refusal ends the loop with its
        /// message, and an empty list passes.
        /// </summary>
        public bool ValidatePrerequisitesSetImageCategory(List<Guid> imageIds, out TermIdParameterInfo errorMessage)
        {
            foreach (var imageId in imageIds)
            {
                if (!ValidateCanExecuteEditCategory(imageId, out errorMessage))
                    return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Builds a structured message that lists every place the image is used and returns true
        /// when any exists. A fresh object is created even when the image is unused.
        /// </summary>
        private bool IsImageInUse(AppliedImageInfo appliedImageInfo, out TermIdParameterInfo errorMessage)
        {
            errorMessage = new TermIdParameterInfo();
            // When at least one use exists, a heading entry and an empty entry come first,
            // followed by one entry per use.
            if (appliedImageInfo.ListOfAttributeDefinitions.Count + appliedImageInfo.ListOfAttributeValues.Count +
                appliedImageInfo.ListOfGUIDefinitions.Count +
                appliedImageInfo.ListOfCustomTools.Count > 0)
            {
                errorMessage.Add("ImageCantBeDeleted");
                errorMessage.Add(string.Empty);
            }
            foreach (AppliedImageAttrDef item in appliedImageInfo.ListOfAttributeDefinitions)
            {
                errorMessage.Add("ImageIsInUseByAttribute", item.ConfiguratorDescription, item.ConfiguratorName,
                                 item.Name);
            }
            foreach (AppliedImageAttrVal item in appliedImageInfo.ListOfAttributeValues)
            {
                errorMessage.Add("ImageIsInUseByAttributeValue", item.ConfiguratorDescription, item.ConfiguratorName,
                                 item.Name, item.AttributeValue);
            }
            foreach (AppliedImageGuiDef item in appliedImageInfo.ListOfGUIDefinitions)
            {
                errorMessage.Add("ImageIsInUseByGUI", item.ConfiguratorDescription, item.ConfiguratorName, item.Version);
            }
            foreach (AppliedImageGuiDef item in appliedImageInfo.ListOfCustomTools)
            {
                errorMessage.Add("ImageIsInUseByCustomTool", item.ObjectName);
            }
            // Any entry, including the heading, makes the count positive, so Count > 0 means "in
            // use".
            return errorMessage.Count > 0;
        }

        #endregion Images
        
        #region Projects
        
        /// <summary>
        /// Export needs the export permission, a proposal that exists, and a proposal not locked by
        /// another user. The proposal is read directly through a data context.
        /// </summary>
        public bool ValidateCanExportProposal(Guid proposalId, Guid loginUserID, out string errorMessage)
        {
            errorMessage = null;            
            if (!LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Proposal.Export)) 
            {
                errorMessage = "MSG_NotAllowedToExportProposal";
                return false;
            }
            // The context is disposed when the block ends. Only the lock state is read from it.
            using (var ec = LeegooContextFactory.Create())
            {
                var proposal = ec.Proposal.SingleOrDefault(x => x.InternalProposalID == proposalId);
                if (proposal == null)
                {
                    errorMessage = "MSG_ProposalNotFound";
                    return false;
                }
                // StatusLK holds the locking user's ID. An unlocked proposal (null) or one locked
                // by the caller may be exported.
                if (proposal.StatusLK != null && proposal.StatusLK != loginUserID)
                {
                    errorMessage = "MSG_ProposalLocked";
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Either of the two replication permissions is enough. The message is set only when both
        /// are missing.
        /// </summary>
        public bool ValidataCanExportDatabase(out string errorMessage)
        {
            errorMessage = null;            
            if (!LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Replication.ExportDatabase) &&
                !LeegooBuilderPrincipalPermission.CheckAccess(IdentityService.ClaimsPrincipal, () => SecurityAction.Replication.ExportTestDatabase)) 
            {
                errorMessage = "NotAllowedToExportDatabase";
            }
            return errorMessage == null;
        }
        
        /// <summary>
        /// Delegates to the inherited new-project check, which includes a CRM check.
        /// </summary>
        public bool ValidatePrerequisitesNewProject(out string errorMessage)
        {
            if (!ValidateCanExecuteNewProjectIncludeCrmCheck(out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Loads the project, wraps it in ProjectInfo for the inherited check, then refuses while
        /// sub-projects exist.
        /// </summary>
        public bool ValidatePrerequisitesDeleteProject(Guid internalProjectID, LBUser user, List<Guid> associateIds, out string errorMessage)
        {
            var project = IdentityService.Repository<IProjectsRepository>().LoadByPrimaryKey(internalProjectID);
            if (project == null)
            {
                errorMessage = "MSG_ProjectDoesNotExist";
                return false;
            }
            var projectInfo = new ProjectInfo(project);
            if (!ValidateCanExecuteDeleteProject(projectInfo, user, associateIds, out errorMessage))
                return false;

            // Sub-projects are those whose ParentID is this project. Any match blocks deletion.
            var filter = new FilterProject
            {
                ParentID = internalProjectID
            };
            if (IdentityService.Repository<IProjectsRepository>().GetProjectsWithFilter(filter).Any())
            {
                errorMessage = "MSG_ProjectHasSubProjects";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Before the inherited unlock check, replaces the lock owner with the creator of the
        /// project's LockProject system event log entry, when one exists.
        /// </summary>
        public bool ValidatePrerequisitesRemoveLockProject(Guid internalProjectID, out string errorMessage)
        {
            var project = IdentityService.Repository<IProjectsRepository>().LoadByPrimaryKey(internalProjectID);
            if (project == null)
            {
                errorMessage = "MSG_ProjectDoesNotExist";
                return false;
            }
            var projectInfo = new ProjectInfo(project);
			// Data1 of the log entry holds the project's internal ID in text form. The first match
			// is used.
			SystemEventLog sysLog = IdentityService.Repository<ISystemEventLogsRepository>().LoadByEventName(LockSectionType.LockProject.ToString()).FirstOrDefault(item => item.Data1 == internalProjectID.ToString());
            if (sysLog != null)
            {
                // The log creator overrides the lock user in the wrapper, so the inherited check
                // judges against whoever wrote the lock entry.
                projectInfo.LockUserID = sysLog.Creator;
            }
            if (!ValidateCanExecuteRemoveLockOnProject(projectInfo, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }
        /// <summary>
        /// Variant that judges the project entity returned by the project service. A failed service
        /// call yields MSG_ProjectCouldNotBeLoaded.
        /// </summary>
        public bool ValidatePrerequisitesDeleteProjectEf(Guid internalProjectID, LBUser user, List<Guid> associateIds, out string errorMessage)
        {
            var project = IdentityService.Repository<IProjectsRepository>().LoadByPrimaryKey(internalProjectID);

            // Holen des Projekts via Service API
            var result = ProjectService.GetProject(new GetProjectArgs { InternalProjectID = internalProjectID });
            if (result.Successful)
            {
                var projectEntity = result.Value;

                // The repository load must also have found the project, even though the entity
                // from the service is what gets validated.
                if (project == null)
                {
                    errorMessage = "MSG_ProjectDoesNotExist";
                    return false;
                }

                if (!ValidateCanExecuteDeleteProjectEf(projectEntity, user, associateIds, out errorMessage))
                    return false;

                var filter = new FilterProject { ParentID = internalProjectID };
                if (IdentityService.Repository<IProjectsRepository>().GetProjectsWithFilter(filter).Any())
                {
                    errorMessage = "MSG_ProjectHasSubProjects";
                    return false;
                }

                errorMessage = null;
                return true;
            }
            errorMessage = "MSG_ProjectCouldNotBeLoaded";
            return false;
        }

        /// <summary>
        /// Service-based unlock check. The lock owner is taken from the system event log as in the
        /// repository variant, but is written onto the service entity.
        /// </summary>
        public bool ValidatePrerequisitesRemoveLockProjectEf(Guid internalProjectID, out string errorMessage)
        {
            // Holen des Projekts via Service APi
            var result = ProjectService.GetProject(new GetProjectArgs { InternalProjectID = internalProjectID });
            if (result.Successful)
            {
                var projectEntity = result.Value;
                
                if (projectEntity == null)
                {
                    errorMessage = "MSG_ProjectDoesNotExist";
                    return false;
                }
                // Same lookup as the repository variant: the LockProject entries, matched on the
                // project's internal ID in text form.
                SystemEventLog sysLog = IdentityService.Repository<ISystemEventLogsRepository>().LoadByEventName(LockSectionType.LockProject.ToString()).FirstOrDefault(item => item.Data1 == internalProjectID.ToString());
                if (sysLog != null)
                {
                    projectEntity.LockUserID = sysLog.Creator;
                }
                if (!ValidateCanExecuteRemoveLockOnProjectEf(projectEntity, out errorMessage))
                    return false;
                errorMessage = null;
                return true;
            }

            errorMessage = "MSG_ProjectCouldNotBeLoaded";
            return false;
        }
        #endregion

        #region Proposals

        /// <summary>
        /// Returns the inherited check's message string. The proposal is reloaded from the
        /// repository so the stored state is judged, and a null proposal reaches the check as null.
        /// </summary>
        public string ValidatePrerequisitesDeleteProposal(Proposal proposal, List<Guid> memberIDsOfOwnUserGroups,
                                            Guid? supplierIdOfCurrentUser, LBUser user, List<Guid> associateIds, bool runningInTravelMode,
                                            string containerProposalID)
        {
            Proposal foundProposal = null;
            if (proposal != null)
            {
                foundProposal = IdentityService.Repository<IProposalsRepository>().LoadByPrimaryKey(proposal.InternalProposalID);
            }
            return ValidateCanExecuteDeleteProposal(foundProposal, user, associateIds, runningInTravelMode, containerProposalID);
        }

        /// <summary>
        /// Delegates to the inherited new-proposal check for the project, which includes a CRM
        /// check.
        /// </summary>
        public bool ValidatePrerequisitesNewProposal(Guid internalProjectId, out string errorMessage)
        {
            if (!ValidateCanExecuteNewProposalIncludeCrmCheck(internalProjectId, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Runs the inherited lock check, then always runs the same-user host and process test,
        /// which handles the ignore flag itself.
        /// </summary>
        public bool ValidatePrerequisitesLockProposal(Proposal proposal, LBUser user, List<Guid> associateIds, ClientDetails currentClientDetails, 
                                        out string errorMessage, out string additionalInformation)
        {
            if (!ValidateCanExecuteLockProposal(proposal, user, associateIds, out errorMessage))
            {
                additionalInformation = string.Empty;
                return false;
            }
            return IsProposalAlreadyLockedByCurrentUserOnDifferentMachineOrAnotherLocalInstance(proposal, user, currentClientDetails, out errorMessage, out additionalInformation);
        }

        public bool ValidatePrerequisitesRemoveLockOnProposal(Proposal proposal, LBUser user, List<Guid> associateIds, out string errorMessage)
        {
            if (!ValidateCanExecuteRemoveLockOnProposal(proposal, user, associateIds, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesExportCurrentProposal(Proposal proposal, LBUser user, List<Guid> associateIds, bool runningInTravelMode,
                                                                out string errorMessage)
        {
            if (!ValidateCanExecuteExportCurrentProposal(proposal, user, associateIds, runningInTravelMode, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        public bool ValidatePrerequisitesDeleteProtocolEntries(Proposal proposal, bool runningInTravelMode,
                                                               IEnumerable<ConfigurationProtocolInfo> protocolInfos, out string errorMessage)
        {
            if (!ValidateCanExecuteDeleteProtocolEntries(proposal, runningInTravelMode, protocolInfos, out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// The selection check runs first, so the proposal's ID is read only for a selected
        /// proposal. Any full checkout then blocks use.
        /// </summary>
        public bool ValidatePrerequisitesUseProposalBasedOnCheckoutStatus(Proposal proposal, out string errorMessage)
        {
            return IsProposalSelected(proposal, out errorMessage) &&
                   IsNotAnyComponentCheckedOutForConcurrentEngineering(proposal.InternalProposalID,
                                                          out errorMessage);
        }

        /// <summary>
        /// Picks checks by the target status. Released runs the release check and, when requested,
        /// the checkout check; Unused runs the cancel-release check. Any other status passes.
        /// </summary>
        public bool ValidatePrerequisitesSetProposalReleaseStatus(Proposal proposal, ProposalStatusFixedEnum proposalStatusFixedEnum,
                                                                    LBUser user, List<Guid> associateIds,
                                                                    bool checkConcurrentEngineering, out string errorMessage)
        {
            if (proposalStatusFixedEnum == ProposalStatusFixedEnum.Released)
            {
                var validationResult = ValidateCanExecuteSetProposalToReleased(proposal, user, associateIds, out errorMessage);

                if (!validationResult)
                    return false;
            }
            if (proposalStatusFixedEnum == ProposalStatusFixedEnum.Unused)
            {
                if (!ValidateCanExecuteCancelReleaseOfProposal(proposal, user, associateIds, out errorMessage))
                    return false;
            }
            // The concurrent engineering test comes after the release permission check, so a
            // refused release never queries checkouts.
            if (proposalStatusFixedEnum == ProposalStatusFixedEnum.Released && checkConcurrentEngineering)
            {
                if (!ValidatePrerequisitesUseProposalBasedOnCheckoutStatus(proposal, out errorMessage))
                    return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Allows a proposal without a first owner. Otherwise the owner must be among the given
        /// group member IDs.
        /// </summary>
        private bool IsProposalOfOwnUsergroup(Proposal proposal, List<Guid> memberIDsOfOwnUsergroups, out string errorMessage)
        {
            if (proposal.Owner1ID.HasValue)
            {
                if (!memberIDsOfOwnUsergroups.Contains(proposal.Owner1ID.Value))
                {
                    errorMessage = "EditorIsNotMemberOfOwnUsergroup";
                    return false;
                }
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// When the user has a supplier, the proposal's Company1ID must equal it; users without a
        /// supplier pass.
        /// </summary>
        private bool IsProposalOfOwnSupplier(Proposal proposal, Guid? supplierIdOfCurrentUser, out string errorMessage)
        {
            if (supplierIdOfCurrentUser != null)
            {
                if (proposal.Company1ID != supplierIdOfCurrentUser)
                {
                    errorMessage = "ProposalSupplierIsNotUserGivenSupplier";
                    return false;
                }
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Proposal counterpart of the element test, based on the LockProposal log entry this user
        /// wrote for this proposal. Here the ignore flag skips only the host comparison; the
        /// process ID comparison still runs.
        /// </summary>
        protected bool IsProposalAlreadyLockedByCurrentUserOnDifferentMachineOrAnotherLocalInstance(Proposal proposal, 
                                                                                     LBUser user, 
                                                                                     ClientDetails currentClientDetails, 
                                                                                     out string errorMessage,
                                                                                     out string additionalInformation)
        {
            var sysLog = IdentityService.Repository<ISystemEventLogsRepository>().LoadByEventName(
                LockSectionType.LockProposal.ToString()).FirstOrDefault(
                item => item.Creator == user.UserID && item.Data1 == proposal.InternalProposalID.ToString());

            if (sysLog != null)
            {
                var serverDetailsDestructured = sysLog.Data2.Split('|');
                var pid = serverDetailsDestructured.Any() ? serverDetailsDestructured.First() : null;
                var processId = pid != null ? Convert.ToInt32(pid) : -1;
                var hostName = serverDetailsDestructured.Length > 1 ? serverDetailsDestructured[1] : null;

                // The ignore flag is evaluated first, so with it set the host is never compared.
                if (!currentClientDetails.IgnoreLockForSameUserOnDifferentHost &&
                    !hostName.Equals(currentClientDetails.HostName, StringComparison.InvariantCultureIgnoreCase))
                {
                    errorMessage = "ProposalIsLockedByCurrentUserOnAnotherMachine";
                    additionalInformation = hostName;
                    return false;
                }
                if (processId != currentClientDetails.ProcessId)
                {
                    errorMessage = "ProposalIsLockedByCurrentUserOnAnotherLocalInstance";
                    additionalInformation = processId.ToString();
                    return false;
                }
            }
            errorMessage = null; 
            additionalInformation = string.Empty; 
            return true;
        }

        /// <summary>
        /// Blocks when any component of the proposal has a full checkout. View-only checkouts are
        /// not counted.
        /// </summary>
        private bool IsNotAnyComponentCheckedOutForConcurrentEngineering(Guid sourceInternalProposalID, 
                                                                        out string errorMessage)
        {
            var checkedOutConfigEntries =
                IdentityService.Repository<IConfigEntriesRepository>().LoadByProposal(sourceInternalProposalID).Where(
                    item => item.IsCheckedOut).ToList();

            if (checkedOutConfigEntries.Any())
            {
                errorMessage = "SelectedProposalHasCheckedoutComponents";
                return false;
            }
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Runs the version-level check. For user scripts it then always checks the tools menu,
        /// which the version check does only for version 1 or lower.
        /// </summary>
        public bool ValidatePrerequisitesDeleteCustomScript(CustomScriptDto customScript, string language, out string errorMessage, out string usedByList)
        {
            // check version
            var result = ValidatePrerequisitesDeleteCustomScriptVersion(customScript, language, out errorMessage, out usedByList);
            
            // The tools menu search replaces usedByList with the tools found.
            if (result && customScript.Type == CustomScriptType.UserScript)
            {
                result = !IsScriptUsedByAnyToolsMenuItem(customScript, language, out usedByList);
            }

            return result;
        }

        /// <summary>
        /// Decides by script type whether the script version is referenced, then runs the inherited
        /// delete check. A type not listed in the switch keeps isNotUsed false and is refused.
        /// </summary>
        public bool ValidatePrerequisitesDeleteCustomScriptVersion(CustomScriptDto customScript, string language, out string errorMessage, out string usedByList)
        {
            var usedByListPartial = "";
            bool isNotUsed = false;

            switch (customScript.Type)
            {
                // Unknown types are always refused, with an empty usage list.
                case CustomScriptType.Unknown:
                    isNotUsed = false; 
                    break;
                case CustomScriptType.Configurator:
                    isNotUsed = !IsScriptUsedByAnyConfigurator(customScript, out usedByListPartial);
                    break;
                case CustomScriptType.Element:
                    isNotUsed = !IsScriptUsedByAnyElement(customScript, out usedByListPartial);
                    break;
                case CustomScriptType.UserScript:
                    isNotUsed = true;
                    // Only the first version (1 or lower) is checked against the tools menu here.
                    if (customScript.Version <= 1)
                    {
                        isNotUsed = !IsScriptUsedByAnyToolsMenuItem(customScript, language, out usedByListPartial);
                    }
                    break;
                // Program event scripts can never be deleted. The usage list carries a message key
                // instead of names.
                case CustomScriptType.ProgramEvent:
                    isNotUsed = false;
                    usedByListPartial = "NotAllowedToDeleteProgramEvent";
                    break;
                case CustomScriptType.Snippet:
                    isNotUsed = !IsSnippetUsedByAnyOtherUserScript(customScript, out usedByListPartial);
                    break;
                case CustomScriptType.ScriptHelper:
                    isNotUsed = !IsScriptHelperUsedByAnyOtherUserScript(customScript, out usedByListPartial);
                    break;
            }

            // Every refusal uses the same key. The reason is in usedByList: names of users of the
            // script, or a key for program events.
            if (!isNotUsed)
            {
                errorMessage = "CannotDeleteScriptDueItIsInUse";
                usedByList = usedByListPartial;
                return false;
            }

            usedByList = string.Empty;

            // false is passed as the inherited check's flag for this call.
            if (! ValidateCanExecuteDeleteCustomScript(customScript, false, out errorMessage))
                return false;

            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Lists configurator and attribute pairs that reference the script by name. Returns true
        /// with one line per pair when any exist.
        /// </summary>
        private bool IsScriptUsedByAnyConfigurator(CustomScriptDto customScript, out string errorMessage)
        {
            List<KeyValuePair<string, string>> configuratorsAndAttributesUsingScript =
                IdentityService.Repository<IConfiguratorMaintenanceRepository>().LoadConfiguratorsAndAttributesUsingScript(
                    customScript.Name);

            if (configuratorsAndAttributesUsingScript.Any())
            {
                var sb = new System.Text.StringBuilder();
                foreach (var item in configuratorsAndAttributesUsingScript)
                {
                    // Each use becomes a line such as "Configurator K1, Attribute Color".
                    sb.AppendLine(string.Format("Configurator {0}, Attribute {1}", item.Key, item.Value));
                }
                errorMessage = sb.ToString();
                return true;
            }
            errorMessage = null;
            return false;
        }

        /// <summary>
        /// Scans every element that has a script and matches its ScriptID against either the script
        /// version ID or the script's KP ID. Each match becomes one line.
        /// </summary>
        private bool IsScriptUsedByAnyElement(CustomScriptDto customScript, out string errorMessage)
        {
            // All elements that have a script are fetched, so every use is seen.
            var maxAmountOfElementsToFetch = int.MaxValue;
            var elements = IdentityService.Repository<IElementsRepository>().GetElementsWithFilter(
                new FilterElement
                    {
                        MaxRowNumber = maxAmountOfElementsToFetch,
                        HasScriptId = true
                });
            var sb = new System.Text.StringBuilder();
            if (elements.ObjectData != null)
            {
                if (elements.ObjectData != null)
                {
                    foreach (var x in elements.ObjectData)
                    {
                        // Either ID counts, so the version check also catches elements bound to
                        // the script as a whole.
                        if (customScript.ScriptVersionId.Equals(x.ScriptID) || customScript.ScriptsKpId.Equals(x.ScriptID))
                        {
                            sb.AppendLine($"Element script '{x}'");
                        }
                    }
                }
            }
            if (sb.Length > 0)
            {
                errorMessage = sb.ToString();
                return true;
            }
            errorMessage = null;
            return false;
        }

        /// <summary>
        /// Walks the whole custom tools tree and reports each script tool whose command parameters
        /// contain the script's KP ID, labelled with its description in the requested language.
        /// </summary>
        private bool IsScriptUsedByAnyToolsMenuItem(CustomScriptDto customScript, string language , out string errorMessage)
        {
            var tools = IdentityService.Repository<ICustomToolsRepository>().LoadCustomTools();
            var dict = IdentityService.Repository<ICustomToolsDictionaryRepository>().LoadDictionary();
            var sb = new System.Text.StringBuilder();
            // The depth-first enumeration is skipped by one so that the root node is left out. The
            // list is materialised before the loop.
            foreach (TreeStructureItem<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTool> ctListItem in tools.Root.RootTreeItem.DepthFirstTreeItemEnumerator.Skip(1).ToList())
            {
                CustomTool tool = ctListItem.Value;
                if (tool != null)
                {
                    // Only tools of the script command type are examined. The enum value is
                    // converted to Int16 to match the stored type.
                    if (tool.CommandType == Convert.ToInt16(ToolCommandType.Script))
                    {
                        if (tool.CommandParameters != null)
                        {
                            // match ScriptKP because tool stores KP id
                            if (tool.CommandParameters.ToUpper().Contains(customScript.ScriptsKpId.ToString().ToUpper()))
                            {
                                // Only dictionary entries of this tool are passed in, so the label
                                // comes from this tool's own descriptions.
                                var customToolUsageLabel = ResolveCustomToolUsageLabel(
                                    dict.Where(x => x.ToolID == tool.ToolID),
                                    tool.ToolID,
                                    language);
                                sb.AppendLine($"CustomTool '{customToolUsageLabel}'");
                            }
                        }
                    }
                }
            }
            if (sb.Length > 0)
            {
                errorMessage = sb.ToString();
                return true;
            }
            errorMessage = null;
            return false;
        }

        /// <summary>
        /// Picks a readable tool label. Example with German "Export" and an empty English
        /// description: language "EN" matches English case-insensitively, finds it empty and falls
        /// back to "Export". With no descriptions at all it returns the tool ID, or "n/a" when that
        /// is null.
        /// </summary>
        internal static string ResolveCustomToolUsageLabel(
            IEnumerable<CustomToolsDictionaryEntry> dictionaryEntries,
            Guid? toolId,
            string language)
        {
            // A null sequence counts as empty, so the method ends at the ID fallback instead of
            // throwing.
            var entries = dictionaryEntries?.ToList() ?? new List<CustomToolsDictionaryEntry>();

            if (!string.IsNullOrEmpty(language))
            {
                // Only the first entry for the language is tried. If its description is empty, the
                // search moves on to any language.
                var languageEntry = entries.FirstOrDefault(entry =>
                    string.Equals(entry.Language, language, StringComparison.OrdinalIgnoreCase));

                if (!string.IsNullOrEmpty(languageEntry?.Description))
                {
                    return languageEntry.Description;
                }
            }

            var fallbackDescription = entries.FirstOrDefault(entry =>
                !string.IsNullOrEmpty(entry.Description))?.Description;

            if (!string.IsNullOrEmpty(fallbackDescription))
            {
                return fallbackDescription;
            }

            return toolId?.ToString() ?? "n/a";
        }

        /// <summary>
        /// Finds script versions that include the snippet through an #include line with the
        /// snippet's name and returns their names joined by commas.
        /// </summary>
        private bool IsSnippetUsedByAnyOtherUserScript(CustomScriptDto customScript, out string errorMessage)
        {
            using (var ec = LeegooContextFactory.Create())
            {
                // Pattern and script text are both uppercased, so "#Include foo" matches a snippet
                // named FOO.
                var pattern = $"#include {customScript.Name}".ToUpper();

                // Every script version is searched. A script with several matching versions
                // appears once for each version.
                var scriptsUsingASnippet =
                    ec.SYS_SCRIPTSVERSIONS
                        .Where(item => item.SCRIPT.ToUpper().Contains(pattern))
                        .Select(script => script.SYS_SCRIPTSKP.NAME);

                if (scriptsUsingASnippet.Any())
                {
                    errorMessage = string.Join(",", scriptsUsingASnippet);
                    return true;
                }
            }
            errorMessage = null;
            return false;
        }

        /// <summary>
        /// Treats a script helper as used when a released or locked version of another script
        /// mentions one of the classes it declares as a whole word.
        /// </summary>
        private bool IsScriptHelperUsedByAnyOtherUserScript(CustomScriptDto customScript, out string errorMessage)
        {
            var classNames = GetClassNamesFromSourceCode(customScript.SourceCode);
            // A helper declaring no classes cannot be referenced and counts as unused.
            if (!classNames.Any())
            {
                errorMessage = null;
                return false;
            }

            var usageRegex = CreateClassUsageRegex(classNames);

            using (var ec = LeegooContextFactory.Create())
            {
                // Filters in two stages. A plain substring test narrows the rows at the source,
                // then the word-boundary regex runs in memory after AsEnumerable. Versions of the
                // helper itself, empty scripts and statuses other than Release or Locked are
                // excluded.
                var scriptsUsingScriptHelper = ec.SYS_SCRIPTSVERSIONS
                    .Where(item => item.SYS_SCRIPTSKP_ID != customScript.ScriptsKpId
                                   && item.SCRIPT != null
                                   && (item.STATUS == CustomScriptStatus.Release
                                       || item.STATUS == CustomScriptStatus.Locked)
                                   && classNames.Any(className => item.SCRIPT.Contains(className)))
                    .Select(script => new
                    {
                        NAME = script.SYS_SCRIPTSKP.NAME,
                        SCRIPT = script.SCRIPT
                    })
                    .AsEnumerable()
                    .Where(script => usageRegex.IsMatch(script.SCRIPT))
                    .Select(script => script.NAME)
                    .Distinct()
                    .ToList();

                // Distinct leaves each using script once, even when several of its versions match.
                if (scriptsUsingScriptHelper.Any())
                {
                    errorMessage = string.Join(",", scriptsUsingScriptHelper);
                    return true;
                }
            }

            errorMessage = null;
            return false;
        }

        /// <summary>
        /// Delegates to ScriptSourceCodeAnalyzer, which determines the class names declared in the
        /// source.
        /// </summary>
        private static List<string> GetClassNamesFromSourceCode(string sourceCode)
        {
            return ScriptSourceCodeAnalyzer.GetClassNamesFromSourceCode(sourceCode);
        }

        /// <summary>
        /// Builds one regex that matches any of the class names as a whole word. For "Helper" it
        /// finds "new Helper()" but not "MyHelper".
        /// </summary>
        private static Regex CreateClassUsageRegex(IEnumerable<string> classNames)
        {
            // Names are escaped so that regex characters match literally. Example: ["A", "B.C"]
            // gives \b(?:A|B\.C)\b.
            var alternation = string.Join("|", classNames.Select(Regex.Escape));
            return new Regex("\\b(?:" + alternation + ")\\b");
        }
        #endregion

        #region Text modules

        /// <summary>
        /// Template import depends only on the inherited import check.
        /// </summary>
        public bool ValidatePrerequisitesImportTemplate(out string errorMessage)
        {
            if (!ValidateCanExecuteImportTemplate(out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Template deletion uses the inherited delete check, which takes no template, so
        /// templateId plays no part in the decision.
        /// </summary>
        public bool ValidatePrerequisitesDeleteTemplate(Guid templateId, out string errorMessage)
        {
            if (!ValidateCanExecuteDeleteTemplate(out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        /// <summary>
        /// Editing a template description also depends only on the inherited check, without the
        /// template ID.
        /// </summary>
        public bool ValidatePrerequisitesSetTemplateDescription(Guid templateId, out string errorMessage)
        {
            if (!ValidateCanExecuteEditTemplateDescription(out errorMessage))
                return false;
            errorMessage = null;
            return true;
        }

        #endregion
    }

}
