using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ComplementTables
{
	/// <summary>
	/// Collected statements for complement table data.
	/// </summary>
	/// <remarks>
	/// Provides separate statement lists per target entity:
	/// Project, Proposal and ConfigurationItem.
	/// </remarks>
	internal class ComplementTablesCollectedStatements
	{
		#region internal fields

		/// <summary>
		/// All three lists are created empty by the constructor, so a target with nothing to run
		/// yields an empty list rather than null.
		/// </summary>
		internal List<string> CollectedProjectStatements;
		internal List<string> CollectedProposalStatements;
		internal List<string> CollectedConfigurationItemStatements;
		#endregion

		#region ctor
		/// <summary>
		/// Constructor.
		/// </summary>
		public ComplementTablesCollectedStatements()
        {
			// There is no user table list here, unlike the settings, which also hold entries for
			// user tables.
			CollectedProjectStatements = new List<string>();
			CollectedProposalStatements = new List<string>();
			CollectedConfigurationItemStatements = new List<string>();
		}
		#endregion
	}
}
