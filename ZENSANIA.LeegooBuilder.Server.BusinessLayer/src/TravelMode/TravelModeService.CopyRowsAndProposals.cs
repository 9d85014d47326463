/*
 * Copies rows of base and user data tables into the server database one table per call, keeps each
 * table's inserted, updated and deleted counts in a shared summary, and marks proposals as checked
 * out for travel mode. Each copy method finds its table's progress node and runs the processor's
 * row copy with the service's change tracking versions. It then refreshes the table's group node
 * and the overall relevant-tables node. Proposal export is handed straight to the import/export
 * service. The lock state given to a proposal depends on which candidate list holds it.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.TravelMode;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using static ZENSANIA.LeegooBuilder.Common.CommonTypes.Settings.StaticData;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.TravelMode;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SqlDataStructureHelper;
using ZENSANIA.SqlServerAndDatabaseHelper;
using ZENSANIA.SqlServerAndDatabaseHelper.Tsql;
using NLog;


namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.TravelMode
{
	public partial class TravelModeService : ServiceBase, ITravelModeService
	{
		#region Schritt 7: Daten von der Base-Datenbank in die Server-Datenbank kopiert

		/// <summary>
		/// Copies the base data table rows.
		/// </summary>
		/// <param name="table">The table.</param>
		private void CopyBaseDataTableRows(string table)
		{
			// The subtask is matched to the table name ignoring case. It is null when the group
			// node is missing or has no child for this table, and that null is passed on to every
			// later call that takes the subtask.
			var subTask = copyBaseDataTablesRowsProgressDetailItemInfo?.Children.FirstOrDefault(item => item.Value.SubItemId.Equals(table, StringComparison.InvariantCultureIgnoreCase));
			travelModeProcessor.SetCountOfSteps(subTask, 8);
			travelModeProcessor.SetProgress(subTask, "TravelModeProcessStepCopyingDataTableRows");

			TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CopyBaseDataTableRows, $"CopyBaseDataTableRows({table},...)");
			// Both change tracking versions, the server data structure and the per-thread memory
			// budget are read from service fields, so they must be set before this runs; the
			// returned details carry the counts logged below.
			var copyRowsDetails =  travelModeProcessor.CopyBaseTableRows(subTask, table, localChangeTrackingVersion, currentChangeTrackingVersion, serverDataStructure, availableMemoryInKiBPerThread);
			
			// The summary is only added to under the processor's lock, so calls for different
			// tables on other threads do not interleave their additions.
			using (travelModeProcessor._lockCopyRowSummary.EnterScope())
			{
				copyRowSummary.Add(copyRowsDetails);
			}

			var infoString = $"{copyRowsDetails.InsertedRowsCount} rows inserted, {copyRowsDetails.UpdatedRowsCount} rows updated, {copyRowsDetails.DeletedRowsCount} rows deleted";
			TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CopyBaseDataTableRows, $"CopyBaseDataTableRows({table},...) -> finished, {infoString}");
			travelModeProcessor.SetProgressFinished(subTask, "TravelModeProcessStepCopyingDataTableRowsDone");
			// Once the subtask is finished, the group node and then the overall node are refreshed
			// so the parent levels follow the child.
			travelModeProcessor.SetProgress(copyBaseDataTablesRowsProgressDetailItemInfo, null);
			travelModeProcessor.SetProgress(copyRelevantTableRowsProgressDetailItemInfo, null);
		}

		/// <summary>
		/// Copies the user data table rows.
		/// </summary>
		/// <param name="table">The table.</param>
		private void CopyUserDataTableRows(string table)
		{
			var subTask = copyUserDataTablesRowsProgressDetailItemInfo?.Children.FirstOrDefault(item => item.Value.SubItemId.Equals(table, StringComparison.InvariantCultureIgnoreCase));
			travelModeProcessor.SetCountOfSteps(subTask, 8);
			travelModeProcessor.SetProgress(subTask, "TravelModeProcessStepCopyingDataTableRows");

			TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CopyUserDataTableRows, $"CopyUserDataTableRows({table},...)");
			// This is the same processor copy as for base tables; only the log task id, the
			// messages and the progress group differ.
			var copyRowsDetails = travelModeProcessor.CopyBaseTableRows(subTask, table, localChangeTrackingVersion, currentChangeTrackingVersion, serverDataStructure, availableMemoryInKiBPerThread);
			
			using (travelModeProcessor._lockCopyRowSummary.EnterScope())
			{
				copyRowSummary.Add(copyRowsDetails);
			}
			
			var infoString = $"{copyRowsDetails.InsertedRowsCount} rows inserted, {copyRowsDetails.UpdatedRowsCount} rows updated, {copyRowsDetails.DeletedRowsCount} rows deleted";
			TravelModeLogger.SingletonInstance.Write(TravelModeLogEvent.Information, TaskId.CopyUserDataTableRows, $"CopyUserDataTableRows({table},...) -> finished, {infoString}");
			travelModeProcessor.SetProgressFinished(subTask, "TravelModeProcessStepCopyingUserDataTableRowsDone");
			travelModeProcessor.SetProgress(copyUserDataTablesRowsProgressDetailItemInfo, null);
			travelModeProcessor.SetProgress(copyRelevantTableRowsProgressDetailItemInfo, null);
		}
		#endregion

		#region Schritt 8: Kalkulations exportiert und in die neue Datenbank geschrieben

		/// <summary>
		/// Refreshes the progress of a proposal export.
		/// </summary>
		/// <param name="exportProposalProgressDetailItemInfo">The progress item of the exported proposal.</param>
		private void UpdateExportProposalProgress(TreeStructureItem<TravelModeProgressDetailItemInfo> exportProposalProgressDetailItemInfo)
		{
			// The proposal's own node is refreshed first, then the copy-proposals parent node,
			// both with a null second argument.
			travelModeProcessor.SetProgress(exportProposalProgressDetailItemInfo, null);
			travelModeProcessor.SetProgress(copyProposalsProgressDetailItemInfo, null);
		}

		/// <summary>
		/// Exports a proposal.
		/// </summary>
		/// <param name="exportParameters">The export parameters.</param>
		private async Task<Result<ExportResult>> ExportProposalAsync(ExportProposalParameters exportParameters)
		{
			// The service's Result is returned unchanged, so failures reported in it reach the
			// caller as they are.
			return await travelModeProcessor._importExportService.ExportProposalAsync(exportParameters);
		}

		/// <summary>
		/// Sets the travel mode lock of a proposal.
		/// </summary>
		/// <param name="proposalEntity">The proposal.</param>
		/// <returns><c>true</c> if the proposal was changed and must be saved.</returns>
		private bool SetTravelModeLock(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Proposal proposalEntity)
		{
			// Both lists are searched by InternalProposalId, so one proposal can be found in both.
			var hasFullAccess = proposalCandidates.FullAccess.Any(item => item.InternalProposalId == proposalEntity.InternalProposalID);
			var isViewOnly = proposalCandidates.ViewOnly.Any(item => item.InternalProposalId == proposalEntity.InternalProposalID);

			// A proposal in neither list is left untouched, and false tells the caller there is
			// nothing to save.
			if (!hasFullAccess && !isViewOnly)
			{
				return false;
			}

			// The lock id is the current user's id, or null when there is no current user; the
			// proposal still counts as changed.
			proposalEntity.TravelModeLockID = travelModeProcessor.CurrentLBUser?.UserID;

			if (hasFullAccess)
			{
				proposalEntity.TravelModeLockState = TravelModeLockState.CheckedOutForTravelingWithFullAccess;
			}

			// View-only is checked last, so a proposal in both lists first gets the full-access
			// state and then ends up CheckedOutForTravelingWithViewOnly.
			if (isViewOnly)
			{
				proposalEntity.TravelModeLockState = TravelModeLockState.CheckedOutForTravelingWithViewOnly;
			}

			return true;
		}
		#endregion
	}
}
