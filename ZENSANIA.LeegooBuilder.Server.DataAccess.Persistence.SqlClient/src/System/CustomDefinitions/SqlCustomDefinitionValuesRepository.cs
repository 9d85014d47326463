/*
 * Loads and saves custom definition values for six kinds of owning entity: components, proposals,
 * projects, elements, construction kits and companies. A load takes a table type, the owning
 * entity's id and a language, and returns the matching rows wrapped in one shared collection. A
 * save reads the table type from the wrapper, unwraps its inner item to the matching concrete
 * class and hands it to that table's repository. The only state kept is the startup info given to
 * the constructor, so once built, loads and saves can be called in any order.
 */
using System;
using Z.ExtensionMethods;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomDefinitions
{
    /// <summary>
    /// Routes load and save of extra field values to the per-table repository chosen by
    /// CustomDefinitionTableType. Each call builds a fresh table repository from the same startup
    /// info, so no repository state is shared between calls.
    /// </summary>
    internal class SqlCustomDefinitionValuesRepository : ICustomDefinitionValuesRepository
    {
        /// <summary>
        /// Set only in the constructor and passed unchanged to every table repository built by the
        /// two methods below.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        /// <summary>
        /// The value is stored without a null check, so a null here is only handed on to the table
        /// repositories on the first load or save.
        /// </summary>
        public SqlCustomDefinitionValuesRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// The id names the owning entity, not a value row, and both id and language are passed
        /// straight to the table's LoadBy method. For example, Proposal with an id that has three
        /// stored values calls LoadByProposalID once and returns a collection of three wrappers.
        /// </summary>
        public CustomDefinitionValueInfos GetCustomDefinitionValuesInfos(CustomDefinitionTableType tableType, Guid id, string language)
        {
            // Created before the switch so every branch, including default, returns a non-null
            // collection.
            CustomDefinitionValueInfos res = new CustomDefinitionValueInfos();
            // An unlisted table type falls through to default and returns an empty collection
            // rather than throwing, so callers cannot tell an unknown type from an entity with no
            // values.
            switch (tableType)
            {
                case CustomDefinitionTableType.Component:
                    // A new repository is built on every call and dropped when the case ends, so
                    // nothing is cached between calls.
                    SqlComponentCustomDefinitionValuesRepository componentCustomDefinitionValuesRepository = new SqlComponentCustomDefinitionValuesRepository(_CoreStartupInfo);
                    // Each loaded item is wrapped in BaseCustomDefinitionValueInfo so all six
                    // tables come back in one common collection type.
                    componentCustomDefinitionValuesRepository.LoadByComponentID(id, language).ForEach(x => res.Add(new BaseCustomDefinitionValueInfo(x)));
                    break;
                // The remaining cases repeat the Component pattern; only the repository class and
                // its LoadBy method change with the table type.
                case CustomDefinitionTableType.Proposal:
                    SqlProposalCustomDefinitionValuesRepository proposalCustomDefinitionValuesRepository = new SqlProposalCustomDefinitionValuesRepository(_CoreStartupInfo);
                    proposalCustomDefinitionValuesRepository.LoadByProposalID(id, language).ForEach(x => res.Add(new BaseCustomDefinitionValueInfo(x)));
                    break;
                case CustomDefinitionTableType.Project:
                    SqlProjectCustomDefinitionValuesRepository projectCustomDefinitionValuesRepository = new SqlProjectCustomDefinitionValuesRepository(_CoreStartupInfo);
                    projectCustomDefinitionValuesRepository.LoadByProjectID(id, language).ForEach(x => res.Add(new BaseCustomDefinitionValueInfo(x)));
                    break;
                case CustomDefinitionTableType.Element:
                    SqlElementCustomDefinitionValuesRepository elementCustomDefinitionValuesRepository = new SqlElementCustomDefinitionValuesRepository(_CoreStartupInfo);
                    elementCustomDefinitionValuesRepository.LoadByElementID(id, language).ForEach(x => res.Add(new BaseCustomDefinitionValueInfo(x)));
                    break;
                case CustomDefinitionTableType.ConstructionKit:
                    SqlConstructionKitCustomDefinitionValuesRepository constructionKitCustomDefinitionValuesRepository = new SqlConstructionKitCustomDefinitionValuesRepository(_CoreStartupInfo);
                    constructionKitCustomDefinitionValuesRepository.LoadByConstructionKitID(id, language).ForEach(x => res.Add(new BaseCustomDefinitionValueInfo(x)));
                    break;
                case CustomDefinitionTableType.Company:
                    SqlCompanyCustomDefinitionValuesRepository companyCustomDefinitionValuesRepository = new SqlCompanyCustomDefinitionValuesRepository(_CoreStartupInfo);
                    companyCustomDefinitionValuesRepository.LoadByCompanyID(id, language).ForEach(x => res.Add(new BaseCustomDefinitionValueInfo(x)));
                    break;
                default:
                    break;
            }
            // The collection holds items in the order the table repository returned them, since
            // ForEach adds each one as it is visited.
            return res;
        }

        /// <summary>
        /// Returns null when TypeInfo matches no case, which is the same value a table repository
        /// may return, so null alone does not prove anything was written.
        /// </summary>
        public CoreErrorInfo Save(BaseCustomDefinitionValueInfo item)
        {
            // Starts as null so the default branch and any unmatched TypeInfo return null without
            // calling any repository.
            CoreErrorInfo res = null;
            // Reading TypeInfo dereferences item, so a null item throws a NullReferenceException
            // before any repository is built.
            switch (item.TypeInfo)
            {
                case CustomDefinitionTableType.Component:
                    SqlComponentCustomDefinitionValuesRepository componentCustomDefinitionValuesRepository = new SqlComponentCustomDefinitionValuesRepository(_CoreStartupInfo);
                    // The "as" cast yields null when Item is not the class matching TypeInfo, so
                    // TypeInfo and the runtime type of Item must agree for the save to receive the
                    // item.
                    res = componentCustomDefinitionValuesRepository.Save(item.Item as ComponentCustomDefinitionValueItem);
                    break;
                // Each remaining case pairs one TypeInfo value with one item class, so adding a
                // table type needs a new case here and in GetCustomDefinitionValuesInfos.
                case CustomDefinitionTableType.Proposal:
                    SqlProposalCustomDefinitionValuesRepository proposalCustomDefinitionValuesRepository = new SqlProposalCustomDefinitionValuesRepository(_CoreStartupInfo);
                    res = proposalCustomDefinitionValuesRepository.Save(item.Item as ProposalCustomDefinitionValueItem);
                    break;
                case CustomDefinitionTableType.Project:
                    SqlProjectCustomDefinitionValuesRepository projectCustomDefinitionValuesRepository = new SqlProjectCustomDefinitionValuesRepository(_CoreStartupInfo);
                    res = projectCustomDefinitionValuesRepository.Save(item.Item as ProjectCustomDefinitionValueItem);
                    break;
                // As in the other cases, a wrapper whose Item is another class reaches Save as
                // null rather than failing at the cast.
                case CustomDefinitionTableType.Element:
                    SqlElementCustomDefinitionValuesRepository elementCustomDefinitionValuesRepository = new SqlElementCustomDefinitionValuesRepository(_CoreStartupInfo);
                    res = elementCustomDefinitionValuesRepository.Save(item.Item as ElementCustomDefinitionValueItem);
                    break;
                case CustomDefinitionTableType.ConstructionKit:
                    SqlConstructionKitCustomDefinitionValuesRepository constructionKitCustomDefinitionValuesRepository = new SqlConstructionKitCustomDefinitionValuesRepository(_CoreStartupInfo);
                    res = constructionKitCustomDefinitionValuesRepository.Save(item.Item as ConstructionKitCustomDefinitionValueItem);
                    break;
                case CustomDefinitionTableType.Company:
                    SqlCompanyCustomDefinitionValuesRepository companyCustomDefinitionValuesRepository = new SqlCompanyCustomDefinitionValuesRepository(_CoreStartupInfo);
                    res = companyCustomDefinitionValuesRepository.Save(item.Item as CompanyCustomDefinitionValueItem);
                    break;
                default:
                    break;
            }
            // The result is whatever the chosen table repository returned; no error info is
            // created or changed in this class.
            return res;
        }
    }
}
