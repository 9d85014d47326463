/*
 * Describes an export: source database and server, time, the exporting user, and the projects and
 * proposals it contained. Both lists start empty rather than null, so a new instance can be added
 * to directly.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.ImportExport;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ImportExport
{
	[Serializable]
	public class ExportInformation
	{
		public string ExportDatabase { get; set; }
		public string ExportDatabaseServer { get; set; }
		public DateTime ExportTime { get; set; }
		public Guid? ExportUserID { get; set; }
		public string ExportUserFullName { get; set; }
		public string ExportUserName { get; set; }
		public List<ExportedProjectInfo> ExportedProjects { get; set; } = new List<ExportedProjectInfo>();
		public List<ExportedProposalInfo> ExportedProposals { get; set; } = new List<ExportedProposalInfo>();

	}
}
