/*
 * Holds the state shared by one logic execution run: the start item, the attributes, the
 * configurator item with its lookups and formulas indexed by name, the current proposal and its
 * project, two trace trees, the expression substituter and a map of structure items by id. Setting
 * LogicConfiguratorItem rebuilds Lookups and Formulas at once, so tables assigned directly are
 * replaced by the next configurator item assignment. Setting CurrentProposal clears the cached
 * project, so the next read of ProjectOfCurrentProposal loads the project that belongs to the new
 * proposal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ExpressionEvaluation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic
{
	public class LogicExecuterSettings
	{
		private LogicConfiguratorItem _logicConfiguratorItem;

		public ConfigurationItem StartConfigurationItem { get; set; }
		public LogicAttributes LogicAttributes { get; set; }

		public LogicConfiguratorItem LogicConfiguratorItem
		{
			get => _logicConfiguratorItem;
			// Assigning a configurator item also rebuilds both name tables. Assigning null keeps
			// the previous tables, because FillLookupsAndFormulas returns early.
			set
			{
				_logicConfiguratorItem = value;
				FillLookupsAndFormulas();
			}
		}

		public Hashtable Lookups { get; set; }
		public Hashtable Formulas { get; set; }

		private Proposal _currentProposal;

		public Proposal CurrentProposal
		{
			get => _currentProposal;
			set
			{
				_currentProposal = value;
				// Drops the project cached for the previous proposal, so it is not returned for
				// the new one.
				ProjectOfCurrentProposal = null;
			}
		}

		private Project _projectOfCurrentProposal;

		public Project ProjectOfCurrentProposal
		{
			get
			{
				// Loads from the repository only when nothing is cached and the proposal has a
				// project id. With no proposal or no id, this returns whatever was set last, which
				// may be null.
				if (_projectOfCurrentProposal == null && CurrentProposal?.InternalProjectID != null)
				{
					_projectOfCurrentProposal = DataRepository
						.Repository<IProjectsRepository>(SqlCoreStartupInfo.Empty)
						.LoadByPrimaryKey(CurrentProposal.InternalProjectID.Value);
				}
				return _projectOfCurrentProposal;
			}

			set => _projectOfCurrentProposal = value;
		}

		private TreeStructure<LogicTraceInfo> _attributeLogicTraceInfos;

		public TreeStructure<LogicTraceInfo> AttributeLogicTraceInfos
		{
			// Created on first read, so this getter does not return null, even after null was
			// assigned.
			get => _attributeLogicTraceInfos ?? (_attributeLogicTraceInfos = new TreeStructure<LogicTraceInfo>());
			set => _attributeLogicTraceInfos = value;
		}

		private TreeStructure<LogicTraceInfo> _structureItemLogicTraceInfos;

		public TreeStructure<LogicTraceInfo> StructureItemLogicTraceInfos
		{
			get => _structureItemLogicTraceInfos ?? (_structureItemLogicTraceInfos = new TreeStructure<LogicTraceInfo>());
			set => _structureItemLogicTraceInfos = value;
		}

		public ExpressionSubstituter Substituter { get; set; }

		public Dictionary<Guid, LogicStructureItem> DictionaryLogicStructureItems { get; set; }

		private void FillLookupsAndFormulas()
		{
			if (LogicConfiguratorItem == null)
			{
				return;
			}

			// Keys are the upper-cased names, so callers must upper-case a name before looking it
			// up. Lookups with a null or empty name are skipped. With duplicates the first entry
			// wins: "Price" followed by "PRICE" keeps only the first lookup.
			Lookups = new Hashtable();
			foreach (ConfiguratorLookup lookup in LogicConfiguratorItem.ConfiguratorLookups)
			{
				if (string.IsNullOrEmpty(lookup.Name) == false)
				{
					string key = lookup.Name?.ToUpper();

					if (key != null && Lookups.Contains(key) == false)
					{
						Lookups.Add(key, lookup);
					}
				}
			}

			Formulas = new Hashtable();
			foreach (ConfiguratorFormula formula in LogicConfiguratorItem.ConfiguratorFormulas)
			{
				// Only null names are skipped here. As with lookups, the key is upper-cased and
				// the first formula with a given key wins.
				string key = formula.Name?.ToUpper();
				if (key != null && Formulas.ContainsKey(key) == false)
				{
					Formulas.Add(key, formula);
				}
			}
		}
	}
}
