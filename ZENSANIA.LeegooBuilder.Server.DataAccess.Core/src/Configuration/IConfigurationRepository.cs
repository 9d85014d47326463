/*
 * Declares the contract for reading and writing a proposal's configuration: a component tree with
 * attributes, documents, custom definition values and calculation data, plus calculation grid
 * views built from that tree and saving edited cells back. Several members are overloads that
 * narrow the same load by language, document type, tree branch or proposal ID.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using global::System.Collections.Concurrent;
using global::System.Collections.Generic;
using global::System.Collections;
using global::System.ComponentModel;
using global::System.Configuration;
using global::System.Data.Common;
using global::System.Data;
using global::System.Linq;
using global::System.Reflection;
using global::System.Xml.XPath;
using global::System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
	/// <summary>
	/// The repository that SqlConfigurationRepository implements.
	/// </summary>
	public interface IConfigurationRepository : IBaseRepository
	{
		/// <summary>
		/// The SQL implementation passes the item and fallback language straight to the global
		/// attributes repository; null is the default.
		/// </summary>
		void LoadGlobalAttributes(ConfigurationItem confItem, string fallbackLanguage = null);
		void LoadLocalAttributes(ConfigurationItem confItem);
		void LoadConfigurationToProposal(Proposal proposal);
		/// <summary>
		/// With no proposal, the tree nodes get a null Proposal and master calculation data is
		/// filtered by the current date.
		/// </summary>
		Core.Configuration.Configuration LoadConfiguration(Guid internalProposalId);
		/// <summary>
		/// When a proposal is given, it is set on every node, and its ReferenceDate selects which
		/// master calculation data rows are valid.
		/// </summary>
		Core.Configuration.Configuration LoadConfiguration(Guid internalProposalId, Proposal proposal);
		IList<string> GetCalculationViewNames(Guid userId);
		IList<ViewColumnDefinition> GetCalculationColumnDefinitions(string viewName, string language, Guid userId);
		CalculationData GetCalculationDataForBranch(TreeStructureItem<ConfigurationItem> treeItem, string viewName, string language, Guid userId);
		CalculationData GetCalculationDataForBranch(Guid internalProposalId, string viewName, string language, Guid userId);
		/// <summary>
		/// The SQL implementation skips the root node, and a null tree yields the column
		/// definitions with no rows.
		/// </summary>
		CalculationData GetCalculationDataForBranch(Core.Configuration.Configuration treeConf, string viewName, string language, Guid userId);
		/// <summary>
		/// Edits are applied to conf in memory, then saved with the calculation data in one
		/// transaction; any failure returns ResultType.Error.
		/// </summary>
		ResultType SaveCalculationInputData(Core.Configuration.Configuration conf, IEnumerable<CellDataObjectUpdateInfo> data, Guid userId);
		ConfigurationItem LoadByPrimaryKey(Guid primaryKeyValue);
		ConfigurationItem LoadByPrimaryKey(Guid primaryKeyValue, bool isQueryControlFields);
		CoreErrorInfo Save(ConfigurationItem configurationItem);
		CoreErrorInfo Save(Core.Configuration.Configuration configuration);
		void Save(TransactionManager trm, Core.Configuration.Configuration configuration);
		void LoadCustomDefinitionValues(ConfigurationItem confItem);
		void LoadElementsDocuments(Core.Configuration.Configuration conf);
		void LoadElementsDocuments(Core.Configuration.Configuration conf, int documentType);
		void LoadElementsDocuments(Core.Configuration.Configuration conf, string language);
		void LoadElementsDocuments(Core.Configuration.Configuration conf, string language, int documentType);
		void LoadComponentsDocuments(Core.Configuration.Configuration conf);
		void LoadComponentsDocuments(Core.Configuration.Configuration conf, int documentType);
		void LoadComponentsDocuments(Core.Configuration.Configuration conf, string language);
		void LoadComponentsDocuments(Core.Configuration.Configuration conf, string language, int documentType);
		CoreErrorInfo Save(IEnumerable<ConfigurationItem> items);
	}
}
