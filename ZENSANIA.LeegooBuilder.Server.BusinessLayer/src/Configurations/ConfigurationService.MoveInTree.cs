/*
 * Moves a chosen set of configuration items within a proposal's configuration tree, relative to a
 * reference item and an insert mode. It loads the proposal and finds the reference node and each
 * item to move by breadth-first search on ComponentID. It then sorts the items into tree order and
 * places the first one at the reference. The rest are chained after that first item, with change
 * notifications suspended and the tree held between BeginInit and EndInit. Every failure, thrown
 * or detected, comes back as an Error result rather than an exception.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Loader;
using System.Runtime.Versioning;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using Aspose.Words;
using Autofac;
using ClosedXML;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.Licensing;
using ZENSANIA.LicensingHelper;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.DataProviders.Security;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Common.Security.Constants;
using ZENSANIA.SqlServerAndDatabaseHelper;
using Microsoft.Data.SqlClient;
using ZENSANIA.DataTransfer;
using ZENSANIA.SerializeHelper;
using System.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

public partial class ConfigurationService : ServiceBase, IConfigurationService
{
    internal async Task<Result<MoveConfigurationItemsReturnParameters>> MoveConfigurationItemsInTree(MoveConfigurationItemsParameters args)
    {
        try
        {
            // A null proposal or null configuration makes the null-conditional Count test false,
            // so both fall through to the "empty or not loaded" error.
            var proposal = ProposalService.GetProposal(args.InternalProposalId);
            if (proposal?.Configuration?.Count > 0)
            {
                var configuration = proposal.Configuration;
                // Outside AddChild mode, the reference cannot be the first item being moved, since
                // placing a node before or after itself is excluded; in AddChild mode any matching
                // node may serve.
                var referenceTreeNode = configuration.FindInBreadth(x => args.ReferenceItemId == x.Value.ComponentID && (args.InsertMode == TreeStructureItemInsertMode.AddChild || args.ConfigurationItemIds?.FirstOrDefault() != x.Value.ComponentID));
                if (referenceTreeNode != null)
                {
                    var itemsToMove = new List<TreeStructureItem<ConfigurationItem>>();
                    args.ConfigurationItemIds?.ForEach(itemId =>
                    {
                        // Ids with no matching node are skipped silently, so the result can list
                        // fewer items than were requested.
                        var itemToMove = configuration.FindInBreadth(x => itemId == x.Value.ComponentID);
                        if (itemToMove != null)
                            itemsToMove.Add(itemToMove);
                    });
                    // Sorting by AbsoluteIndex puts the topmost item first, and the chaining below
                    // keeps this order in the moved block.
                    itemsToMove.Sort((x, y) => x.Value.AbsoluteIndex.CompareTo(y.Value.AbsoluteIndex));

                    var validatorMessages = new StringBuilder();
                    itemsToMove.ForEach(itemToMove =>
                    {
                    });
                    if (validatorMessages.Length > 0)
                        return new Error($"Items cannot be moved:\n{validatorMessages}");

                    // Notifications stay suspended until every move is done, so no item reports
                    // changes while the tree is in an intermediate state.
                    itemsToMove.ForEach(itemToMove => itemToMove.Value.SetSuspendingPropertyChanged(true));
                    configuration.BeginInit();
                    try
                    {
                        // If none of the ids matched, First throws, and the outer catch turns that
                        // into an Error.
                        var firstItem = itemsToMove.First();
                        ReorderNode(firstItem, referenceTreeNode, args.InsertMode);
                        // The remaining items are inserted one by one directly after the first
                        // item, so they go in reverse. For sorted items A, B, C: A goes to the
                        // reference, then C after A gives A, C, then B after A gives A, B, C.
                        itemsToMove.Skip(1).Reverse().ForEach(itemToMove =>
                        {
                            ReorderNode(itemToMove, itemsToMove[0]);
                        });
                    }
                    catch
                    {
                        // The tree and the items are restored to their normal state before the
                        // exception is rethrown to the outer catch.
                        configuration.EndInit();
                        itemsToMove.ForEach(itemToMove => itemToMove.Value.SetSuspendingPropertyChanged(false));
                        throw;
                    }
                    configuration.EndInit();

                    itemsToMove.ForEach(itemToMove =>
                    {
                        itemToMove.Value.SetSuspendingPropertyChanged(false);
                        // Each moved item is flagged as modified only after notifications resume.
                        itemToMove.Value.MarkAsModified();
                    });

                    return new MoveConfigurationItemsReturnParameters
                    {
                        MovedConfigurationItems = itemsToMove.Select(item => item.Value.ComponentID).ToList()
                    };
                }

                return new Error($"Reference item with ID {args.ReferenceItemId} not found in configuration.");
            }

            return new Error("Configuration is empty or not loaded.");
        }
        catch (Exception e)
        {
            return new Error(e);
        }
    }

    private MoveConfigurationItemsAlgorithmCollectionFactory _moveConfigurationItemsAlgorithmCollectionFactory;

    private MoveConfigurationItemsAlgorithmCollectionFactory MoveConfigurationItemsAlgorithmCollectionFactory =>
        _moveConfigurationItemsAlgorithmCollectionFactory ??= new MoveConfigurationItemsAlgorithmCollectionFactory(this);

    /// <summary>
    /// Moves the node to the reference node as the insert mode says; without a mode it follows the reference.
    /// </summary>
    private static void ReorderNode(TreeStructureItem<ConfigurationItem> node, TreeStructureItem<ConfigurationItem> referenceNode, TreeStructureItemInsertMode insertMode = TreeStructureItemInsertMode.After)
    {
        // The move is made through the reference node's Owner, so the node lands in the
        // reference's own tree.
        referenceNode.Owner.MoveTo(node, referenceNode, insertMode);
    }
}
