/*
 * Connects a table-type selector to six per-table SQL repositories for custom definitions:
 * components, proposals, projects, elements, construction kits and companies. Each public method
 * switches on a CustomDefinitionTableType and builds a fresh table-specific repository from the
 * stored startup info. It then translates between that repository's item type and the shared info
 * wrappers. Loading runs rows through a per-row callback into a CustomDefinitionInfos collection,
 * while creating and saving go the other way by wrapping or unwrapping the table-specific item.
 * The existence checks turn a repository count into a Boolean, and no state survives between calls
 * except the startup info given at construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomDefinitions
{
    /// <summary>
    /// Implements ICustomDefinitionsRepository purely by delegation and builds no SQL of its own,
    /// so changes to table or column handling belong in the per-table repositories it creates.
    /// </summary>
    public class SqlCustomDefinitionsRepository : ICustomDefinitionsRepository
    {
        /// <summary>
        /// Startup info passed unchanged to every per-table repository this class creates; as the
        /// only field, it gives each call the same configuration.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;
        /// <summary>
        /// Stores the startup info without checking it, so a null value only surfaces when a
        /// per-table repository uses it.
        /// </summary>
        public SqlCustomDefinitionsRepository( ICoreStartupInfo coreStartupInfo )
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// Loads all custom definitions of one table type, ordered by that table's sequential
        /// number column, and returns them wrapped in one collection. A table type that no case
        /// matches yields an empty collection, not null.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions.CustomDefinitionInfos GetCustomDefinitionsInfos(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomDefinitionTableType tableType)
        {
            // Created before the switch so that every branch, and the fall-through for unmatched
            // types, returns the same non-null collection.
            DataAccess.Core.System.CustomDefinitions.CustomDefinitionInfos res = new Core.System.CustomDefinitions.CustomDefinitionInfos();
            switch (tableType)
            {
                case CustomDefinitionTableType.Component:
                    {
                        SqlComponentCustomDefinitionsRepository rep = new SqlComponentCustomDefinitionsRepository(_CoreStartupInfo);
                        // String.Format("{0}", c) yields the column constant's text as it stands,
                        // so a constant holding "X" gives an orderby of "X". The callback runs
                        // once per delivered row, and each item is wrapped and appended at once,
                        // so the collection keeps the order in which the repository calls back.
                        rep.SelectComponentCustomDefinitions(
                            @where: null,
                            orderby: String.Format("{0}", SqlComponentCustomDefinitionsRepository.dbComponentSequentialNumber),
                            doForAll: (Core.Configuration.ComponentCustomDefinitionItem x) =>
                            {
                                // Components are the only type wrapped in
                                // ComponentBaseCustomDefinitionInfo, and all other branches use
                                // BaseCustomDefinitionInfo, so code needing component-specific
                                // data must test for the derived type.
                                Core.System.CustomDefinitions.ComponentBaseCustomDefinitionInfo info = new DataAccess.Core.System.CustomDefinitions.ComponentBaseCustomDefinitionInfo(x);
                                res.Add(info);
                            }
                            );
                    }
                    break;
                // The proposal branch and the four after it repeat the component pattern with
                // their own repository, select method and sequential number column, differing in
                // the item type the callback receives.
                case CustomDefinitionTableType.Proposal:
                    {
                        SqlProposalCustomDefinitionsRepository rep = new SqlProposalCustomDefinitionsRepository(_CoreStartupInfo);
                        rep.SelectProposalCustomDefinitions(
                            @where: null,
                            orderby: String.Format("{0}", SqlProposalCustomDefinitionsRepository.dbProposalSequentialNumber),
                            doForAll: (Core.Proposals.ProposalCustomDefinitionItem x) =>
                            {
                                // Proposal items get the plain base wrapper, so the result holds
                                // the item and its table type without any component-specific
                                // members.
                                Core.System.CustomDefinitions.BaseCustomDefinitionInfo info = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(x);
                                res.Add(info);
                            }
                            );
                    }
                    break;
                case CustomDefinitionTableType.Project:
                    {
                        SqlProjectCustomDefinitionsRepository rep = new SqlProjectCustomDefinitionsRepository(_CoreStartupInfo);
                        rep.SelectProjectCustomDefinitions(
                            @where: null,
                            orderby: String.Format("{0}", SqlProjectCustomDefinitionsRepository.dbProjectSequentialNumber),
                            doForAll: (ProjectCustomDefinitionItem x) =>
                            {
                                Core.System.CustomDefinitions.BaseCustomDefinitionInfo info = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(x);
                                res.Add(info);
                            }
                            );
                    }
                    break;
                case CustomDefinitionTableType.Element:
                    {
                        SqlElementCustomDefinitionsRepository rep = new SqlElementCustomDefinitionsRepository(_CoreStartupInfo);
                        rep.SelectElementCustomDefinitions(
                            @where: null,
                            orderby: String.Format("{0}", SqlElementCustomDefinitionsRepository.dbElementSequentialNumber),
                            doForAll: (ElementCustomDefinitionItem x) =>
                            {
                                Core.System.CustomDefinitions.BaseCustomDefinitionInfo info = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(x);
                                res.Add(info);
                            }
                            );
                    }
                    break;
                // Construction kit definitions follow the same select, wrap and append steps as
                // the other non-component tables.
                case CustomDefinitionTableType.ConstructionKit:
                    {
                        SqlConstructionKitCustomDefinitionsRepository rep = new SqlConstructionKitCustomDefinitionsRepository(_CoreStartupInfo);
                        rep.SelectConstructionKitCustomDefinitions(
                            @where: null,
                            orderby: String.Format("{0}", SqlConstructionKitCustomDefinitionsRepository.dbConstructionKitSequentialNumber),
                            doForAll: (ConstructionKitCustomDefinitionItem x) =>
                            {
                                Core.System.CustomDefinitions.BaseCustomDefinitionInfo info = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(x);
                                res.Add(info);
                            }
                            );
                    }
                    break;
                // Company definitions use the address data item type but are wrapped like the
                // other non-component tables.
                case CustomDefinitionTableType.Company:
                    {
                        SqlCompanyCustomDefinitionsRepository rep = new SqlCompanyCustomDefinitionsRepository(_CoreStartupInfo);
                        rep.SelectCompanyCustomDefinitions(
                            @where: null,
                            orderby: String.Format("{0}", SqlCompanyCustomDefinitionsRepository.dbCompanySequentialNumber),
                            doForAll: (CompanyCustomDefinitionItem x) =>
                            {
                                Core.System.CustomDefinitions.BaseCustomDefinitionInfo info = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(x);
                                res.Add(info);
                            }
                            );
                    }
                    break;
            }
            // Returned whether or not a branch matched, so callers cannot tell an unmatched table
            // type from a table with no definitions.
            return res;
        }

        /// <summary>
        /// Creates one new definition for the given table type by asking the matching repository
        /// for a fresh item and wrapping it as the load method does. The wrapped item can later be
        /// handed back to Save in a list. A table type that no case matches returns null.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo NewCustomDefinitionsInfos(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.CustomDefinitionTableType tableType)
        {
            // Stays null for a table type that no case handles, so callers must check the result
            // before use.
            Core.System.CustomDefinitions.BaseCustomDefinitionInfo res = null;
            switch (tableType)
            {
                case CustomDefinitionTableType.Component:
                    {
                        SqlComponentCustomDefinitionsRepository rep = new SqlComponentCustomDefinitionsRepository(_CoreStartupInfo);
                        // Uses the same wrapper choice as GetCustomDefinitionsInfos, so components
                        // get the component-specific info and Save sees new items in the same
                        // shape as loaded ones.
                        res = new DataAccess.Core.System.CustomDefinitions.ComponentBaseCustomDefinitionInfo(rep.NewComponentCustomDefinitionItem());
                    }
                    break;
                case CustomDefinitionTableType.Proposal:
                    {
                        SqlProposalCustomDefinitionsRepository rep = new SqlProposalCustomDefinitionsRepository(_CoreStartupInfo);
                        // The proposal branch and the four after it differ from the component case
                        // only in repository type, factory method and plain base wrapper.
                        res = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(rep.NewProposalCustomDefinitionItem());
                    }
                    break;
                case CustomDefinitionTableType.Project:
                    {
                        SqlProjectCustomDefinitionsRepository rep = new SqlProjectCustomDefinitionsRepository(_CoreStartupInfo);
                        res = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(rep.NewProjectCustomDefinitionItem());
                    }
                    break;
                case CustomDefinitionTableType.Element:
                    {
                        SqlElementCustomDefinitionsRepository rep = new SqlElementCustomDefinitionsRepository(_CoreStartupInfo);
                        res = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(rep.NewElementCustomDefinitionItem());
                    }
                    break;
                case CustomDefinitionTableType.ConstructionKit:
                    {
                        SqlConstructionKitCustomDefinitionsRepository rep = new SqlConstructionKitCustomDefinitionsRepository(_CoreStartupInfo);
                        res = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(rep.NewConstructionKitCustomDefinitionItem());
                    }
                    break;
                case CustomDefinitionTableType.Company:
                    {
                        SqlCompanyCustomDefinitionsRepository rep = new SqlCompanyCustomDefinitionsRepository(_CoreStartupInfo);
                        res = new DataAccess.Core.System.CustomDefinitions.BaseCustomDefinitionInfo(rep.NewCompanyCustomDefinitionItem());
                    }
                    break;
            }
            return res;
        }
        /// <summary>
        /// Saves a batch of definitions through one table repository, chosen from the first item's
        /// TypeInfo alone. Each wrapper's Item is cast with as, so an item whose payload is of
        /// another type enters the typed list as null. The per-table repository's error info is
        /// returned unchanged.
        /// </summary>
        public DataAccess.Core.CoreErrorInfo Save(IList<Core.System.CustomDefinitions.BaseCustomDefinitionInfo> items)
        {
            CoreErrorInfo res = null;
            // An empty list returns null here before First() is reached, since First() throws on
            // an empty sequence.
            if (items.Count == 0)
                return res;
            // Only the first item picks the target table, and a list with mixed table types is not
            // split. A type that no case matches leaves res null and saves nothing.
            switch (items.First().TypeInfo)
            {
                case Core.CustomDefinitionTableType.Component:
                    {
                        SqlComponentCustomDefinitionsRepository rep = new SqlComponentCustomDefinitionsRepository(_CoreStartupInfo);
                        List<ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ComponentCustomDefinitionItem> compList = new List<ComponentCustomDefinitionItem>();
                        // Copies each payload in list order, so the typed list matches items in
                        // count and position. Three component infos give a compList of three
                        // ComponentCustomDefinitionItem entries at indexes 0, 1 and 2.
                        items.ForEach(x =>
                        {
                            compList.Add(x.Item as ComponentCustomDefinitionItem);
                        });
                        // All component items go to the repository in one call, and whatever error
                        // info it returns, null included, becomes this method's result.
                        res = rep.Save(compList);
                    }
                    break;
                case Core.CustomDefinitionTableType.Proposal:
                    {
                        SqlProposalCustomDefinitionsRepository rep = new SqlProposalCustomDefinitionsRepository(_CoreStartupInfo);
                        // The proposal, project, element, construction kit and company branches
                        // repeat this copy-then-save pattern with their own item type and
                        // repository.
                        List<Core.Proposals.ProposalCustomDefinitionItem> propList = new List<Core.Proposals.ProposalCustomDefinitionItem>();
                        items.ForEach(x =>
                        {
                            propList.Add(x.Item as Core.Proposals.ProposalCustomDefinitionItem);
                        });
                        res = rep.Save(propList);
                    }
                    break;
                case Core.CustomDefinitionTableType.Project:
                    {
                        SqlProjectCustomDefinitionsRepository rep = new SqlProjectCustomDefinitionsRepository(_CoreStartupInfo);
                        List<Core.Projects.ProjectCustomDefinitionItem> projList = new List<Core.Projects.ProjectCustomDefinitionItem>();
                        items.ForEach(x =>
                        {
                            projList.Add(x.Item as Core.Projects.ProjectCustomDefinitionItem);
                        });
                        res = rep.Save(projList);
                    }
                    break;
                case Core.CustomDefinitionTableType.Element:
                    {
                        SqlElementCustomDefinitionsRepository rep = new SqlElementCustomDefinitionsRepository(_CoreStartupInfo);
                        List<Core.Elements.ElementCustomDefinitionItem> elemList = new List<Core.Elements.ElementCustomDefinitionItem>();
                        items.ForEach(x =>
                        {
                            elemList.Add(x.Item as Core.Elements.ElementCustomDefinitionItem);
                        });
                        res = rep.Save(elemList);
                    }
                    break;
                case Core.CustomDefinitionTableType.ConstructionKit:
                    {
                        SqlConstructionKitCustomDefinitionsRepository rep = new SqlConstructionKitCustomDefinitionsRepository(_CoreStartupInfo);
                        List<Core.Constructionkit.ConstructionKitCustomDefinitionItem> ckList = new List<Core.Constructionkit.ConstructionKitCustomDefinitionItem>();
                        items.ForEach(x =>
                        {
                            ckList.Add(x.Item as Core.Constructionkit.ConstructionKitCustomDefinitionItem);
                        });
                        res = rep.Save(ckList);
                    }
                    break;
                // Company payloads are cast to the address data item type, matching the repository
                // used for company definitions when loading.
                case Core.CustomDefinitionTableType.Company:
                    {
                        SqlCompanyCustomDefinitionsRepository rep = new SqlCompanyCustomDefinitionsRepository(_CoreStartupInfo);
                        List<Core.AddressData.CompanyCustomDefinitionItem> aList = new List<Core.AddressData.CompanyCustomDefinitionItem>();
                        items.ForEach(x =>
                        {
                            aList.Add(x.Item as Core.AddressData.CompanyCustomDefinitionItem);
                        });
                        res = rep.Save(aList);
                    }
                    break;
            }
            // Null here can mean an empty list, an unmatched type, or a null result from the
            // per-table Save.
            return res;

        }

        /// <summary>
        /// Reports whether any stored value refers to the definition with the given id, using the
        /// chosen table's value repository rather than its definitions repository. A table type
        /// that no case matches returns false.
        /// </summary>
        public Boolean CustomDefinitionValueExists(Guid id, DataAccess.Core.CustomDefinitionTableType tableType)
        {
            Boolean res = false;
            switch (tableType)
            {
                case CustomDefinitionTableType.Component:
                    {
                        SqlComponentCustomDefinitionValuesRepository rep = new SqlComponentCustomDefinitionValuesRepository(_CoreStartupInfo);
                        // The where text names the definition id column with the placeholder @p1,
                        // and the id travels separately in the object array handed over with
                        // OneParameterMapper rather than being formatted into the SQL text. A
                        // count of 1 or more gives true, and 0 gives false.
                        res = rep.CountComponentCustomDefinitionValues(
                            @where: String.Format("{0}=@p1", SqlComponentCustomDefinitionValuesRepository.dbComponentCustomDefinitionID),
                            new OneParameterMapper(),
                            new object[] { id }
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.Proposal:
                    {
                        SqlProposalCustomDefinitionValuesRepository rep = new SqlProposalCustomDefinitionValuesRepository(_CoreStartupInfo);
                        // The proposal branch and the four after it differ only in value
                        // repository type and the id column constant of their table.
                        res = rep.CountProposalCustomDefinitionValues(
                            @where: String.Format("{0}=@p1", SqlProposalCustomDefinitionValuesRepository.dbProposalCustomDefinitionID),
                            new OneParameterMapper(),
                            new object[] { id }
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.Project:
                    {
                        SqlProjectCustomDefinitionValuesRepository rep = new SqlProjectCustomDefinitionValuesRepository(_CoreStartupInfo);
                        res = rep.CountProjectCustomDefinitionValues(
                            @where: String.Format("{0}=@p1", SqlProjectCustomDefinitionValuesRepository.dbProjectCustomDefinitionID),
                            new OneParameterMapper(),
                            new object[] { id }
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.Element:
                    {
                        SqlElementCustomDefinitionValuesRepository rep = new SqlElementCustomDefinitionValuesRepository(_CoreStartupInfo);
                        res = rep.CountElementCustomDefinitionValues(
                            @where: String.Format("{0}=@p1", SqlElementCustomDefinitionValuesRepository.dbElementCustomDefinitionID),
                            new OneParameterMapper(),
                            new object[] { id }
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.ConstructionKit:
                    {
                        SqlConstructionKitCustomDefinitionValuesRepository rep = new SqlConstructionKitCustomDefinitionValuesRepository(_CoreStartupInfo);
                        res = rep.CountConstructionKitCustomDefinitionValues(
                            @where: String.Format("{0}=@p1", SqlConstructionKitCustomDefinitionValuesRepository.dbConstructionKitCustomDefinitionID),
                            new OneParameterMapper(),
                            new object[] { id }
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.Company:
                    {
                        SqlCompanyCustomDefinitionValuesRepository rep = new SqlCompanyCustomDefinitionValuesRepository(_CoreStartupInfo);
                        res = rep.CountCompanyCustomDefinitionValues(
                            @where: String.Format("{0}=@p1", SqlCompanyCustomDefinitionValuesRepository.dbCompanyCustomDefinitionID),
                            new OneParameterMapper(),
                            new object[] { id }
                            ) > 0;
                    }
                    break;

            }
            // False both for an unmatched table type and for zero matching values, so callers
            // cannot tell the two apart.
            return res;
        }
        /// <summary>
        /// Reports whether the chosen table holds at least one custom definition by counting
        /// through that table's definitions repository. It passes String.Empty as the where
        /// argument, whereas GetCustomDefinitionsInfos passes null to the select methods.
        /// </summary>
        public Boolean CustomDefinitionExists(Core.CustomDefinitionTableType tableType)
        {
            Boolean res = false;
            switch (tableType)
            {
                case CustomDefinitionTableType.Component:
                    {
                        SqlComponentCustomDefinitionsRepository rep = new SqlComponentCustomDefinitionsRepository(_CoreStartupInfo);
                        // A count above zero becomes true and a count of 0 becomes false, and the
                        // same rule holds in every branch below.
                        res = rep.CountComponentCustomDefinitions(
                            @where: String.Empty
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.Proposal:
                    {
                        SqlProposalCustomDefinitionsRepository rep = new SqlProposalCustomDefinitionsRepository(_CoreStartupInfo);
                        // Proposal, project, element, construction kit and company branches differ
                        // only in repository type and count method.
                        res = rep.CountProposalCustomDefinitions(
                            @where: String.Empty
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.Project:
                    {
                        SqlProjectCustomDefinitionsRepository rep = new SqlProjectCustomDefinitionsRepository(_CoreStartupInfo);
                        res = rep.CountProjectCustomDefinitions(
                            @where: String.Empty
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.Element:
                    {
                        SqlElementCustomDefinitionsRepository rep = new SqlElementCustomDefinitionsRepository(_CoreStartupInfo);
                        res = rep.CountElementCustomDefinitions(
                            @where: String.Empty
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.ConstructionKit:
                    {
                        SqlConstructionKitCustomDefinitionsRepository rep = new SqlConstructionKitCustomDefinitionsRepository(_CoreStartupInfo);
                        res = rep.CountConstructionKitCustomDefinitions(
                            @where: String.Empty
                            ) > 0;
                    }
                    break;
                case CustomDefinitionTableType.Company:
                    {
                        SqlCompanyCustomDefinitionsRepository rep = new SqlCompanyCustomDefinitionsRepository(_CoreStartupInfo);
                        res = rep.CountCompanyCustomDefinitions(
                            @where: String.Empty
                            ) > 0;
                    }
                    break;

            }
            // A table type not matched by any case reaches this return with false.
            return res;
        }

    }
}
