/*
 * Declares operations on complement tables. Some follow the lifecycle of proposals, projects and
 * configuration items: copying, deleting, exporting and importing them, and creating an appendix.
 * Others manage the tables themselves: metadata, primary keys, reloading, and saving or deleting
 * entries. Two methods take the same TypeOfCollectedStatements kind, one to test whether bulk copy
 * applies and one to run the collected statements.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ComplementTables;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public interface IComplementTableService
    {
        bool HasComplementTablesToConfigurationItem();
        void ExecuteCollectedSqlStatements(TypeOfCollectedStatements typeOfCollectedStatements);
        /// <summary>
        /// This takes the same TypeOfCollectedStatements argument as ExecuteCollectedSqlStatements,
        /// so a caller can query it for a given kind before executing that kind.
        /// </summary>
        bool CanUseBulkCopy(TypeOfCollectedStatements typeOfCollectedStatements);
        void CreateAppendix(Proposal sourceProposal, Proposal destinationProposal);
        void CopyProposal(Proposal sourceProposal, Proposal destinationProposal);
        /// <summary>
        /// Unlike the other delete methods, this one also receives an IProposalService from the
        /// caller.
        /// </summary>
        void DeleteProposal(IProposalService proposalService, Proposal proposal);
        void ExportProposal(Proposal proposal);
        void ImportProposal(Proposal proposal);
        void DeleteProject(Project project);
        void ExportProject(Project project);
        void ImportProject(Project project);
        void CopyConfigurationItem(ConfigurationItem sourceConfigurationItem, ConfigurationItem destinationConfigurationItem);
        /// <summary>
        /// Deletion takes a TreeStructureItem wrapper, whereas copying takes plain
        /// ConfigurationItem objects.
        /// </summary>
        void DeleteConfigurationItem(TreeStructureItem<ConfigurationItem> configurationItem);
        /// <summary>
        /// konfigBaseChanges maps Guids to Guids and is passed alongside the source proposal's
        /// internal ID.
        /// </summary>
        void CopyConfigurationData(System.Guid sourceInternalProposalID, Dictionary<System.Guid, System.Guid> konfigBaseChanges);
        void ReloadData();
        List<ComplementTableItem> GetAllComplementTables();
        List<TableInfoItem> GetTableMetaData();
        List<KeyValuePair<string, string>> GetPrimaryKeys();
        void DeleteItem(ComplementTableItem complementTableItem);
        void SaveEntry(ComplementTableItem complementTableItem);
    }
}
