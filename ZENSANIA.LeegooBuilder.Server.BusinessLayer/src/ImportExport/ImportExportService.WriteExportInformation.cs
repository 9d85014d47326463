/*
 * Records who ran an export, from which database and server, when, and which proposals and
 * projects succeeded, as one JSON entry in the export zip. It reads the logged-in user's names,
 * builds an ExportInformation from the per-item results already gathered in the ExportResult,
 * serializes it and writes the bytes into a new archive entry. Only results present at call time
 * are listed. A serialization failure returns an Error carrying the serializer's messages;
 * otherwise Ok is returned.
 */
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ImportExport;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck;
using ZENSANIA.LeegooBuilder.Server.Entities;
using ZENSANIA.SerializeHelper.Serializers;
using Microsoft.EntityFrameworkCore;
using System.IO.Compression;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport;

public partial class ImportExportService : ServiceBase, IImportExportService
{
	async Task<Result> WriteExportInformation(ExportResult exportResult, Entity context, ZipArchive archive)
	{
		exportResult.Log("Exporting ExportInformation.json", LogEntry.LogType.Console);
		// Projects just the three user columns and reads them without change tracking, since the
		// row is only read.
		var exportUser = await context.LBUser.AsQueryable().AsNoTracking()
			.Select(x => new { x.LoginName, x.FullName, x.UserID })
			.FirstOrDefaultAsync(x => x.UserID == IdentityService.LoginUserID);

		var exportInformation = new ExportInformation
		{
			ExportUserID = IdentityService.LoginUserID,
			ExportUserName = exportUser!.LoginName,
			ExportUserFullName = exportUser.FullName,
			ExportDatabase = context.Database.GetDbConnection().Database,
			ExportDatabaseServer = context.Database.GetDbConnection().DataSource,
			ExportTime = DateTime.UtcNow,
			ExportedProposals = exportResult.ProposalExportResults
				.Where(i => i.Result.Successful)
				.Select(i => new ExportedProposalInfo
				{
					ProposalID = i.ProposalId,
					InternalProposalID = i.ProposalInfo.InternalProposalID,
					ProposalNumber = i.ProposalNumber,
					CustomerName = i.CustomerName,
					Description = i.Description
				}).ToList(),
			ExportedProjects = exportResult.ProjectExportResults
				.Where(i => i.Result.Successful)
				.Select(i => new ExportedProjectInfo
				{
					ProjectId = i.ProjectId,
					InternalProjectID = i.ProjectInfo.InternalProjectID,
					ProjectNumber = i.ProjectNumber,
					CustomerName = i.CustomerName,
					Description = i.Description
				}).ToList()
		};

		var zipEntry = archive.CreateEntry("ExportInformation.json");
		await using var stream = zipEntry.Open();
		{
			var serializationResult = await JsonSerializer.SerializeToBytesAsync(exportInformation);
			if (!serializationResult.Successful)
			{
				// On failure the entry stays in the archive with nothing written to it.
				await stream.FlushAsync();
				return new Error(serializationResult.ShortMessage, serializationResult.DetailedMessage);
			}

			stream.Write(serializationResult.Value);
			await stream.FlushAsync();

			return new Ok();
		}
	}
}
