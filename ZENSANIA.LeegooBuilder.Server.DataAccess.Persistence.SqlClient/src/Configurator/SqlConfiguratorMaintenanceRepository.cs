/*
 * Reads and updates configurator data in a SQL Server database through Enterprise Library's
 * SqlDatabase, which each method fetches from DataRepository.Provider.CurrentDatabase. Most
 * methods follow one pattern: build a parameterized SQL text command, bind GUID or string
 * parameters, stream rows from a data reader into a list or dictionary, close the reader and
 * return. The three queries that take lists of attribute names share two helpers, one writing
 * IN-clause placeholders and one binding the matching parameters, so both must be given the same
 * list in the same order. The only instance state is the startup info from the constructor, which
 * only SaveConfiguratorObjects uses; that method writes mixed objects in one transaction and
 * reports failure as an error object instead of throwing.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator
{
    /// <summary>
    /// Maintenance tasks for configurators.
    /// </summary>
    public class SqlConfiguratorMaintenanceRepository : IConfiguratorMaintenanceRepository
    {
        /// <summary>
        /// Passed to every DataHelper.Save call in SaveConfiguratorObjects; no other method reads
        /// it.
        /// </summary>
        private ICoreStartupInfo _CoreStartupInfo;

        public SqlConfiguratorMaintenanceRepository(ICoreStartupInfo coreStartupInfo)
        {
            // Stored as given with no null check, so a null value only matters once
            // SaveConfiguratorObjects hands it on.
            _CoreStartupInfo = coreStartupInfo;
        }

        /// <summary>
        /// Loads the IDs of all configurtors which have an attribute with a given ID assigned.
        /// </summary>
        public List<Guid> LoadDependendConfiguratorIDs(Guid attributeDefinitionID)
        {
            // Returns an empty list, never null, when no configurator row has this TOPFID; with no
            // ORDER BY, the server decides the row order.
            List<Guid> configuratorIDs = new List<Guid>();
            // The cast throws InvalidCastException if the provider's current database is not a
            // SqlDatabase; every method in this class relies on the same cast.
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select FO_CONFIGURATORKP_ID from FO_CONFIGURATORKP where TOPFID= @TOPF_ID"))
            {
                database.AddInParameter(dbCommand, "@TOPF_ID", DbType.Guid, attributeDefinitionID);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    configuratorIDs.Add((Guid)dataReader[0]); // No ReadGuid because there is no guarantee for type.
                }
                dataReader.Close();
            }
            return configuratorIDs;
        }

        /// <summary>
        /// Loads the names of all attributes NOT belonging to the given configurator and which have the given configurator as type definition.
        /// </summary>
        public List<KeyValuePair<string, Guid>> LoadDependendAttributeNamesFromOtherDefinition(Guid attributeDefinitionID,List<Guid> configuratorIDsToExclude)
        {
            List<KeyValuePair<string, Guid>> attributeNames = new List<KeyValuePair<string, Guid>>();
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Sorting by NAME on the server means the filtered result stays in name order, since
            // the loop only drops rows and never reorders them.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select NAME, FO_CONFIGURATORKP_ID from FO_MERKMALDEF where FREMDTOPFID= @TOPF_ID order by NAME"))
            {
                database.AddInParameter(dbCommand, "@TOPF_ID", DbType.Guid, attributeDefinitionID);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    // The exclusion is done in C# after reading, not in SQL: a null exclusion list
                    // keeps every row, and List.Contains scans linearly for each row. Example:
                    // rows (A, c1) and (B, c2) with exclusions [c2] give [(A, c1)].
                    if (configuratorIDsToExclude == null || !configuratorIDsToExclude.Contains(dataReader.GetGuid(1)))
                    {   
                        // The key is the definition NAME and the value is the configurator that
                        // owns the definition; a NULL in either column makes the typed Get call
                        // throw.
                        KeyValuePair<string, Guid> newConfVal = new KeyValuePair<string, Guid>(dataReader.GetString(0), dataReader.GetGuid(1));
                        attributeNames.Add(newConfVal);
                        
                    }
                }
                dataReader.Close();
            }
            return attributeNames;
        }
        /// <summary>
        /// Loads the  attributes with values existing only in configurators (because values were changed).
        /// </summary>
        public List<KeyValuePair<string, string>> LoadAttributesWithValuesOnlyInConfigurators(Guid attributeDefinitionID)
        {
            List<KeyValuePair<string, string>> attributeNames = new List<KeyValuePair<string, string>>();

            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Candidate definitions (defC) are those in configurators whose TOPFID is the given
            // ID, with FREMDTOPFID null or equal to it, plus definitions in other configurators
            // whose FREMDTOPFID is the given ID. A defC value is kept only when no value of a
            // same-named definition owned directly by the given ID matches it under case-sensitive
            // collation. Example: the given ID's "Color" has Red, and a dependent's "Color" has
            // Red and red, so ("Color", "red") is returned. If the given ID has no same-named
            // definition, every value of defC is returned.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select distinct defC.NAME, FO_MERKMALVAL.MWERT " +
                                                                "from FO_MERKMALVAL, FO_MERKMALDEF defC " +
                                                                "where FO_MERKMALVAL.FO_MERKMALDEF_ID= defC.FO_MERKMALDEF_ID " +
                                                                        "and ((defC.FO_CONFIGURATORKP_ID in (Select FO_CONFIGURATORKP_ID from FO_CONFIGURATORKP where TOPFID=@TOPF_ID) and (defC.FREMDTOPFID is null or defC.FREMDTOPFID = @TOPF_ID)) or (not defC.FO_CONFIGURATORKP_ID in (Select FO_CONFIGURATORKP_ID from FO_CONFIGURATORKP where TOPFID=@TOPF_ID) and defC.FREMDTOPFID = @TOPF_ID))" +
                                                                        "and not FO_MERKMALVAL.MWERT COLLATE SQL_Latin1_General_CP1_CS_AS in (select MWERT COLLATE SQL_Latin1_General_CP1_CS_AS from FO_MERKMALVAL where FO_MERKMALDEF_ID in (" +
                                                                                "select FO_MERKMALDEF_ID from fo_merkmaldef defA where FO_CONFIGURATORKP_ID=@TOPF_ID and defA.NAME=defC.NAME))" +
                                                                "order by 1,2"))
            {
                // One parameter serves all four places the query uses it, compared both with
                // FO_CONFIGURATORKP_ID and with TOPFID/FREMDTOPFID, so one GUID acts as both a
                // configurator key and a reference target.
                database.AddInParameter(dbCommand, "@TOPF_ID", DbType.Guid, attributeDefinitionID);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    KeyValuePair<string, string> newConfVal = new KeyValuePair<string, string>(dataReader.GetString(0), dataReader.GetString(1));
                    attributeNames.Add(newConfVal);
                }
                dataReader.Close();
            }

            return attributeNames;
        }
        /// <summary>
        /// Loads the configurator attributes with values existing only in the attribute definition (because values were changed).
        /// </summary>
        public List<KeyValuePair<string, string>> LoadAttributesWithValuesOnlyInAttributeDefinition(Guid attributeDefinitionID)
        {
            List<KeyValuePair<string, string>> attributeNames = new List<KeyValuePair<string, string>>();
           
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // This is the mirror of the previous query. It takes values of definitions owned
            // directly by the given ID (defA) and keeps each one that no same-named definition
            // matches under case-sensitive comparison, where that definition is in a configurator
            // with this TOPFID or has this FREMDTOPFID. Here dependent configurators' definitions
            // count whatever their FREMDTOPFID. Example: defA "Color" has Red and Blue, and
            // dependents hold only Red, so ("Color", "Blue") is returned.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select distinct defA.NAME, FO_MERKMALVAL.MWERT " +
                                                                "from FO_MERKMALVAL, FO_MERKMALDEF defA " +
                                                                "where FO_MERKMALVAL.FO_MERKMALDEF_ID = defA.FO_MERKMALDEF_ID " +
                                                                        "and defA.FO_CONFIGURATORKP_ID=@TOPF_ID " +
                                                                        "and not FO_MERKMALVAL.MWERT COLLATE SQL_Latin1_General_CP1_CS_AS in (select MWERT COLLATE SQL_Latin1_General_CP1_CS_AS from FO_MERKMALVAL where FO_MERKMALDEF_ID in (" +
                                                                                "select FO_MERKMALDEF_ID from FO_MERKMALDEF defC where defA.NAME=defC.NAME and (FO_CONFIGURATORKP_ID in (select FO_CONFIGURATORKP_ID from FO_CONFIGURATORKP where TOPFID=@TOPF_ID) or defC.FREMDTOPFID = @TOPF_ID)))" +
                                                                "order by 1,2"))
            {
                database.AddInParameter(dbCommand, "@TOPF_ID", DbType.Guid, attributeDefinitionID);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    // Both columns are read as strings, so a NULL NAME or MWERT in a result row
                    // makes GetString throw.
                    KeyValuePair<string, string> newConfVal = new KeyValuePair<string, string>(dataReader.GetString(0), dataReader.GetString(1));
                    attributeNames.Add(newConfVal);
                }
                dataReader.Close();
            }
            return attributeNames;
        }

        /// <summary>
        /// Loads the IDs of all rule conditions of a given configurator where the attribute value changed.
        /// </summary>
        public List<KeyValuePair<string, Guid>> LoadConditionIDsWithChangedAttributeValues(Guid configuratorID, IEnumerable<string> attributeNames)
        {
            List<KeyValuePair<string, Guid>> logicBlockIDs = new List<KeyValuePair<string, Guid>>();
            // The names are materialized once so that the placeholder text and the bound
            // parameters come from the same snapshot. Enumerable.ToList throws
            // ArgumentNullException if attributeNames is null.
            List<string> attributeNameList = attributeNames.ToList();
           
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Condition rows (bt) are joined to their name rows (bm) on both FO_MERKMALLOGKP_ID
            // and CONDNR, and limited to logic headers of this configurator. With names ["A",
            // "B"], the IN list becomes (@ATTRIBUTENAME0,@ATTRIBUTENAME1). An empty list becomes
            // (NULL), which matches nothing, so the method returns an empty list without a SQL
            // error.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select bm.NAME, bt.FO_MERKMALLOGBT_ID from FO_MERKMALLOGBT bt, FO_MERKMALLOGBM bm " +
                                                                "where bt.FO_MERKMALLOGKP_ID=bm.FO_MERKMALLOGKP_ID and bt.CONDNR=bm.CONDNR " +
                                                                    "and bt.FO_MERKMALLOGKP_ID in (select FO_MERKMALLOGKP_ID from FO_MERKMALLOGKP where FO_CONFIGURATORKP_ID=@CONFIGURATOR_ID) " +
                                                                    "and bm.NAME in (" + GetAttributeNamesForSelect(attributeNameList) + ")"))
            {
                database.AddInParameter(dbCommand, "@CONFIGURATOR_ID", DbType.Guid, configuratorID);
                // The parameters must match the placeholders already written into the command
                // text; both come from attributeNameList, so their count and order agree.
                AddAttributeNameParameters(database, dbCommand, attributeNameList);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    // Each pair holds the matched NAME and a FO_MERKMALLOGBT_ID; the same ID can
                    // appear once per matching name row.
                    KeyValuePair<string, Guid> newConfVal = new KeyValuePair<string, Guid>(dataReader.GetString(0), dataReader.GetGuid(1));
                    logicBlockIDs.Add(newConfVal);
                }
                dataReader.Close();
            }
             
            return logicBlockIDs;
        }

        /// <summary>
        /// Only placeholder names go into the SQL text, never the attribute names themselves, so
        /// the values reach the server as parameters. An empty list returns "NULL" because T-SQL
        /// rejects an empty IN (), while IN (NULL) is valid and never true.
        /// </summary>
        private static string GetAttributeNamesForSelect(IList<string> attributeNames)
        {
            if (attributeNames.Count == 0)
            {
                return "NULL";
            }
            // The Select index numbers placeholders from 0 in list order. Example: three names
            // give "@ATTRIBUTENAME0,@ATTRIBUTENAME1,@ATTRIBUTENAME2", the same names
            // AddAttributeNameParameters binds.
            return string.Join(",", attributeNames.Select((attributeName, index) => "@ATTRIBUTENAME" + index));
        }

        private static void AddAttributeNameParameters(SqlDatabase database, DbCommand dbCommand, IList<string> attributeNames)
        {
            for (int index = 0; index < attributeNames.Count; index++)
            {
                // A null entry is sent as an empty string, so it can match only an empty NAME and
                // cannot become a SQL NULL.
                database.AddInParameter(dbCommand, "@ATTRIBUTENAME" + index, DbType.String, attributeNames[index] ?? string.Empty);
            }
        }

        /// <summary>
        /// Loads the IDs of all rule assignments of a given configurator where the attribute value changed.
        /// </summary>
        public List<KeyValuePair<string, Guid>> LoadRuleAssignmentIDsWithChangedAttributeValues(Guid configuratorID, IEnumerable<string> attributeNames)
        {
            List<KeyValuePair<string, Guid>> attributeIDs = new List<KeyValuePair<string, Guid>>();
            List<string> attributeNameList = attributeNames.ToList();
            
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Joins rule assignments through their logic header to the attribute definition.
            // Unlike the condition query, the configurator filter is on the definition's
            // FO_CONFIGURATORKP_ID, not on the logic header. Each result pairs the definition NAME
            // with a FO_MERKMALLOGAT_ID.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select def.NAME, at.FO_MERKMALLOGAT_ID from FO_MERKMALLOGAT at, FO_MERKMALLOGKP kp, FO_MERKMALDEF def " +
                                                                "where at.FO_MERKMALLOGKP_ID = kp.FO_MERKMALLOGKP_ID and kp.FO_MERKMALDEF_ID = def.FO_MERKMALDEF_ID and def.NAME in (" + GetAttributeNamesForSelect(attributeNameList) + ") and def.FO_CONFIGURATORKP_ID=@CONFIGURATOR_ID "))
            {
                database.AddInParameter(dbCommand, "@CONFIGURATOR_ID", DbType.Guid, configuratorID);
                AddAttributeNameParameters(database, dbCommand, attributeNameList);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    KeyValuePair<string, Guid> newConfVal = new KeyValuePair<string, Guid>(dataReader.GetString(0), dataReader.GetGuid(1));
                    attributeIDs.Add(newConfVal);
                }
                dataReader.Close();
            }
            return attributeIDs;
        }

        /// <summary>
        /// Loads the IDs of all GUI definitons of a given configurator where the attribute value changed.
        /// </summary>
        public List<KeyValuePair<string, Guid>> LoadGlobalAttributeIDsWithChangedAttributeValues(Guid configuratorID, IEnumerable<string> attributeNames)
        {
            List<KeyValuePair<string, Guid>> attributeIDs = new List<KeyValuePair<string, Guid>>();
            List<string> attributeNameList = attributeNames.ToList();
           
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Takes KONFIG_DATAGLOBAL rows that point at this configurator's named definitions,
            // but only when their KONFIG_BASE row references one of the FO_CONFIGURATOR rows under
            // this FO_CONFIGURATORKP_ID. Rows cut loose by ClearConfiguratorAssignmentsInProposals
            // no longer match.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select def.NAME, kd.KONFIG_DATAGLOBAL_ID from FO_MERKMALDEF def, KONFIG_DATAGLOBAL kd " +
                                                                "where kd.FO_MERKMALDEF_ID = def.FO_MERKMALDEF_ID and def.FO_CONFIGURATORKP_ID=@CONFIGURATOR_ID " +
                                                                    "and kd.KONFIG_BASE_ID in (select KONFIG_BASE_ID from KONFIG_BASE where FO_CONFIGURATOR_ID in (select FO_CONFIGURATOR_ID from FO_CONFIGURATOR where FO_CONFIGURATORKP_ID=@CONFIGURATOR_ID)) " +
                                                                     "and def.NAME in (" + GetAttributeNamesForSelect(attributeNameList) + ")"))
            {
                // Only this query and
                // LoadConfiguratorAttributeIDsOnlyExistingInAttributeDefinition set the provider's
                // default timeout; the other commands keep the timeout the command was created
                // with.
                dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                database.AddInParameter(dbCommand, "@CONFIGURATOR_ID", DbType.Guid, configuratorID);
                AddAttributeNameParameters(database, dbCommand, attributeNameList);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    KeyValuePair<string, Guid> newConfVal = new KeyValuePair<string, Guid>(dataReader.GetString(0), dataReader.GetGuid(1));
                    attributeIDs.Add(newConfVal);
                }
                dataReader.Close();
            }
            
            return attributeIDs;
        }

        /// <summary>
        /// Returns all configurators with a merkmalgruppe.
        /// </summary>
        public IEnumerable<string> GetDependendConfiguratorsWithAttributeGroup(Guid attributeDefinitionID, string groupName)
        {
            List<string> names = new List<string>();
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Returns the KFCODE of each configurator with TOPFKZ equal to the bound 0 and TOPFID
            // equal to the given ID that owns an FO_MERKMALGRP row with the given NAME. Each
            // configurator row appears at most once because the group test is an IN subquery, not
            // a join.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select KFCODE from FO_CONFIGURATORKP where TOPFKZ=@TOPFKZ and TOPFID=@TOPFID and FO_CONFIGURATORKP_ID in (select FO_CONFIGURATORKP_ID from FO_MERKMALGRP where NAME=@GROUPNAME)"))
            {
                database.AddInParameter(dbCommand, "@TOPFKZ", DbType.Int64, 0);
                database.AddInParameter(dbCommand, "@TOPFID", DbType.Guid, attributeDefinitionID);
                database.AddInParameter(dbCommand, "@GROUPNAME", DbType.String, groupName);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    names.Add(dataReader.GetString(0));
                }
                dataReader.Close();
            }
            return names;
        }

        /// <summary>
        /// Returns all dependent configurators with an attribute.
        /// </summary>
        public IEnumerable<string> GetDependendConfiguratorsWithAttribute(Guid attributeDefinitionID, string attributeName)
        {
            List<string> names = new List<string>();
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // The first query finds configurators with this TOPFID that own a definition with the
            // given name.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select KFCODE from FO_CONFIGURATORKP where TOPFKZ=@TOPFKZ and TOPFID=@TOPFID and FO_CONFIGURATORKP_ID in (select FO_CONFIGURATORKP_ID from FO_MERKMALDEF where NAME=@ATTRIBUTENAME)"))
            {
                database.AddInParameter(dbCommand, "@TOPFKZ", DbType.Int64, 0);
                database.AddInParameter(dbCommand, "@TOPFID", DbType.Guid, attributeDefinitionID);
                database.AddInParameter(dbCommand, "@ATTRIBUTENAME", DbType.String, attributeName);
                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    names.Add(dataReader.GetString(0));
                }
                dataReader.Close();
            }
            // The second query finds configurators with a different TOPFID whose same-named
            // definition has FREMDTOPFID equal to the given ID. The TOPFID tests exclude each
            // other, so one configurator row cannot come from both queries. Rows whose TOPFID is
            // NULL match neither, because SQL comparisons with NULL are not true.
            using (DbCommand dbCommand2 = database.GetSqlStringCommand(@"select KFCODE from FO_CONFIGURATORKP where TOPFKZ=@TOPFKZ and not TOPFID=@TOPFID and FO_CONFIGURATORKP_ID in (select FO_CONFIGURATORKP_ID from FO_MERKMALDEF where NAME=@ATTRIBUTENAME and FREMDTOPFID=@TOPFID)"))
            {
                // Parameters belong to each command, so the second command binds the same names
                // and values again.
                database.AddInParameter(dbCommand2, "@TOPFKZ", DbType.Int64, 0);
                database.AddInParameter(dbCommand2, "@TOPFID", DbType.Guid, attributeDefinitionID);
                database.AddInParameter(dbCommand2, "@ATTRIBUTENAME", DbType.String, attributeName);
                IDataReader dataReader = database.ExecuteReader(dbCommand2);
                while (dataReader.Read())
                {
                    names.Add(dataReader.GetString(0));
                }
                dataReader.Close();
            }
            // Results of the first query come before those of the second; within each query the
            // server decides the order.
            return names;
        }


        /// <summary>
        /// Returns all dependent configurators with an attribute having the given value.
        /// </summary>
        public IEnumerable<string> GetDependendConfiguratorsWithAttributeValues(Guid attributeDefinitionID, string attributeName, string attributeValue)
        {
            List<string> names = new List<string>();
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Like the attribute-only variant, but a definition must also have a FO_MERKMALVAL row
            // whose MWERT equals the given value. This equality has no COLLATE clause, so the
            // column's own collation decides case sensitivity, unlike the case-sensitive
            // comparisons in the Load...ValuesOnly... queries.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select KFCODE from FO_CONFIGURATORKP where TOPFKZ=@TOPFKZ and TOPFID=@TOPFID and FO_CONFIGURATORKP_ID in (select def.FO_CONFIGURATORKP_ID from FO_MERKMALDEF def, FO_MERKMALVAL val where def.NAME=@ATTRIBUTENAME and def.FO_MERKMALDEF_ID = val.FO_MERKMALDEF_ID and val.MWERT=@ATTRIBUTEVALUE)"))
            {
                database.AddInParameter(dbCommand, "@TOPFKZ", DbType.Int64, 0);
                database.AddInParameter(dbCommand, "@TOPFID", DbType.Guid, attributeDefinitionID);
                database.AddInParameter(dbCommand, "@ATTRIBUTENAME", DbType.String, attributeName);
                database.AddInParameter(dbCommand, "@ATTRIBUTEVALUE", DbType.String, attributeValue);
                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    names.Add(dataReader.GetString(0));
                }
                dataReader.Close();
            }
            // The second query also requires FREMDTOPFID to equal the given ID; the first query
            // puts no condition on FREMDTOPFID.
            using (DbCommand dbCommand2 = database.GetSqlStringCommand(@"select KFCODE from FO_CONFIGURATORKP where TOPFKZ=@TOPFKZ and not TOPFID=@TOPFID and FO_CONFIGURATORKP_ID in (select def.FO_CONFIGURATORKP_ID from FO_MERKMALDEF def, FO_MERKMALVAL val where def.NAME=@ATTRIBUTENAME and def.FREMDTOPFID=@TOPFID and def.FO_MERKMALDEF_ID = val.FO_MERKMALDEF_ID and val.MWERT=@ATTRIBUTEVALUE)"))
            {
                database.AddInParameter(dbCommand2, "@TOPFKZ", DbType.Int64, 0);
                database.AddInParameter(dbCommand2, "@TOPFID", DbType.Guid, attributeDefinitionID);
                database.AddInParameter(dbCommand2, "@ATTRIBUTENAME", DbType.String, attributeName);
                database.AddInParameter(dbCommand2, "@ATTRIBUTEVALUE", DbType.String, attributeValue);
                IDataReader dataReader = database.ExecuteReader(dbCommand2);
                while (dataReader.Read())
                {
                    names.Add(dataReader.GetString(0));
                }
                dataReader.Close();
            }
            return names;
        }

        /// <summary>
        /// Gets the IDs of all proposals containing a version of the given configurator.
        /// </summary>
        public IEnumerable<Guid> LoadProposalIDsContainingConfigurator(Guid configuratorID)
        {
            List<Guid> logicBlockIDs = new List<Guid>();
         
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Goes from the configurator key to every FO_CONFIGURATOR row under it, then to each
            // KONFIG_BASE row that references one of them. There is no DISTINCT, so a proposal
            // with several such rows appears several times, and a NULL KONFIG_BELEG_ID makes
            // GetGuid throw.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select KONFIG_BELEG_ID from konfig_base where FO_CONFIGURATOR_ID in (select FO_CONFIGURATOR_ID from FO_CONFIGURATOR where FO_CONFIGURATORKP_ID=@CONFIGURATORID)"))
            {
                database.AddInParameter(dbCommand, "@CONFIGURATORID", DbType.Guid, configuratorID);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    logicBlockIDs.Add(dataReader.GetGuid(0));
                }
                dataReader.Close();
            }

            return logicBlockIDs;
        }

        public IEnumerable<Guid> LoadProposalIDsContainingConfiguratorVersion(Guid configuratorVersionID)
        {
            List<Guid> proposalIDs = new List<Guid>();
          
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // This is narrower than LoadProposalIDsContainingConfigurator: it matches
            // FO_CONFIGURATOR_ID directly, so only proposals using this one version are returned,
            // with the same possible repeats.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select KONFIG_BELEG_ID from konfig_base where FO_CONFIGURATOR_ID = @CONFIGURATORID"))
            {
                database.AddInParameter(dbCommand, "@CONFIGURATORID", DbType.Guid, configuratorVersionID);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    proposalIDs.Add(dataReader.GetGuid(0));
                }
                dataReader.Close();
            }
          
            return proposalIDs;
        }
        /// <summary>
        /// Clears the assignments for the configurator.
        /// </summary>
        public void ClearConfiguratorAssignmentsInProposals(Guid configuratorID)
        {
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Sets FO_CONFIGURATOR_ID to null in each KONFIG_BASE row that references any
            // FO_CONFIGURATOR row under this configurator. Afterwards,
            // LoadProposalIDsContainingConfigurator and
            // LoadGlobalAttributeIDsWithChangedAttributeValues no longer find those rows, so any
            // proposal IDs needed must be loaded before this call.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"update KONFIG_BASE set FO_CONFIGURATOR_ID=null where FO_CONFIGURATOR_ID in (select FO_CONFIGURATOR_ID from FO_CONFIGURATOR where FO_CONFIGURATORKP_ID=@CONFIGURATORID)"))
            {
                database.AddInParameter(dbCommand, "@CONFIGURATORID", DbType.Guid, configuratorID);
                // The affected-row count is discarded; matching no rows is not treated as an
                // error.
                database.ExecuteNonQuery(dbCommand);
            }

            // Each update runs as its own command and no transaction is opened here, so if the
            // second fails, the first update's changes stay applied.
            using (DbCommand dbCommand2 = database.GetSqlStringCommand(@"update KONFIG_DATAGLOBAL set FO_MERKMALDEF_ID=null where FO_MERKMALDEF_ID in (select FO_MERKMALDEF_ID from FO_MERKMALDEF where FO_CONFIGURATORKP_ID=@CONFIGURATORID)"))
            {
                database.AddInParameter(dbCommand2, "@CONFIGURATORID", DbType.Guid, configuratorID);
                database.ExecuteNonQuery(dbCommand2);
            }
        }

        /// <summary>
        /// Loads the names of configurators and the attribute names wwich included a script call to be executed.
        /// </summary>
        public List<KeyValuePair<string, string>> LoadConfiguratorsAndAttributesUsingScript(string scriptName)
        {
            List<KeyValuePair<string, string>> configuratorNames = new List<KeyValuePair<string, string>>();
            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Joins each logic header to its configurator and its attribute definition, keeping
            // headers that have at least one FO_MERKMALLOGAT row whose AFORMULA matches the
            // pattern. A header with several matching formulas still yields one row, because the
            // test is an IN subquery.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select conf.KFCODE, def.NAME from FO_MERKMALLOGKP logkp, FO_CONFIGURATORKP conf, FO_MERKMALDEF def where logkp.FO_MERKMALDEF_ID = def.FO_MERKMALDEF_ID and logkp.FO_CONFIGURATORKP_ID = conf.FO_CONFIGURATORKP_ID and logkp.FO_MERKMALLOGKP_ID in (select FO_MERKMALLOGKP_ID from FO_MERKMALLOGAT where AFORMULA like @EXECUTESCRIPT)"))
            {
                // For scriptName "Calc", the pattern is "%Execute%(%Calc%)%": "Execute", then
                // later "(", then "Calc", then ")". This is substring matching, so "MyCalc2" also
                // matches, and %, _ or [ in scriptName act as LIKE wildcards. A null scriptName
                // interpolates as empty, giving "%Execute%(%%)%".
                string searchString = $"%Execute%(%{scriptName}%)%";
                database.AddInParameter(dbCommand, "@EXECUTESCRIPT", DbType.String, searchString);
                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    KeyValuePair<string, string> configSet = new KeyValuePair<string, string>(dataReader.GetString(0), dataReader.GetString(1));
                    configuratorNames.Add(configSet);
                }
                dataReader.Close();
            }

            return configuratorNames;
        }

        /// <summary>
        /// Loads the element custom definition IDs existing for construction kit items.
        /// </summary>
        public Dictionary<Guid, string> LoadElementCustomDefinitionValuesForConstructionKit(Guid masterStructureID, string customDefinitionFieldName)
        {
            Dictionary<Guid, string> structureItemCustomValues = new Dictionary<Guid, string>();

            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Collects CUSTOM_VALUE for each element of the given master structure's
            // STAMM_BAUKASTEN rows, limited to custom definitions whose FIELDNAME equals the given
            // name.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select STAMM_BASE_ID, CUSTOM_VALUE from STAMM_BASE_CUSTOMVALUE where STAMM_BASE_CUSTOMDEFINITION_ID in (select STAMM_BASE_CUSTOMDEFINITION_ID from STAMM_BASE_CUSTOMDEFINITION where FIELDNAME=@CUSTOMDEFINITIONFIELDNAME) and STAMM_BASE_ID in (select STAMM_BASE_ID from STAMM_BAUKASTEN where STAMM_BAUKASTENKP_ID=@MASTERSTRUCTUREID)"))
            {
                database.AddInParameter(dbCommand, "@CUSTOMDEFINITIONFIELDNAME", DbType.String, customDefinitionFieldName);
                database.AddInParameter(dbCommand, "@MASTERSTRUCTUREID", DbType.Guid, masterStructureID);
                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    // If several rows share a STAMM_BASE_ID, for example through two definitions
                    // with the same FIELDNAME, only the first one read is kept. With no ORDER BY,
                    // which value wins is not fixed.
                    if (!structureItemCustomValues.ContainsKey(dataReader.GetGuid(0)))
                    {
                        structureItemCustomValues.Add(dataReader.GetGuid(0), dataReader.GetString(1));
                    }
                }
                dataReader.Close();
            }

            return structureItemCustomValues;
        }

        /// <summary>
        /// Saves the given configurator objects in one transaction.
        /// </summary>
        public CoreErrorInfo SaveConfiguratorObjects(IList<object> configuratorObjects)
        {
            // Stays null on success; only the catch block sets it, so null means everything was
            // committed.
            CoreErrorInfo errorInfo = null;
            using (TransactionManager tm = DataRepository.Provider.CreateTransaction())
            {
                // BeginTransaction runs outside the try, so an exception there propagates to the
                // caller instead of becoming a CoreErrorInfo.
                tm.BeginTransaction();

                try
                {
                    foreach (object carrier in configuratorObjects)
                    {
                        // The eight type tests are independent ifs, not else-if: an object that is
                        // an instance of several of these types is saved once per match. Objects
                        // of other types, and null entries (for which 'as' yields null), are
                        // skipped without error. Writes happen in list order.
                        ConfiguratorAttribute configuratorAttribute = carrier as ConfiguratorAttribute;
                        if (configuratorAttribute != null)
                        {
                            DataHelper.Save(tm, configuratorAttribute, _CoreStartupInfo);
                        }
                        RuleConditionAttribute ruleConditionAttribute = carrier as RuleConditionAttribute;
                        if (ruleConditionAttribute != null)
                        {
                            DataHelper.Save(tm, ruleConditionAttribute, _CoreStartupInfo);
                        }
                        RuleConditionValue ruleConditionValue = carrier as RuleConditionValue;
                        if (ruleConditionValue != null)
                        {
                            DataHelper.Save(tm, ruleConditionValue, _CoreStartupInfo);
                        }
                        AttributeRuleAssignment attributeRuleAssignment = carrier as AttributeRuleAssignment;
                        if (attributeRuleAssignment != null)
                        {
                            DataHelper.Save(tm, attributeRuleAssignment, _CoreStartupInfo);
                        }
                        StructureItemRuleAssignment structureItemRuleAssignment = carrier as StructureItemRuleAssignment;
                        if (structureItemRuleAssignment != null)
                        {
                            DataHelper.Save(tm, structureItemRuleAssignment, _CoreStartupInfo);
                        }
                        ConfiguratorFormula configuratorFormula = carrier as ConfiguratorFormula;
                        if (configuratorFormula != null)
                        {
                            DataHelper.Save(tm, configuratorFormula, _CoreStartupInfo);
                        }
                        ConfiguratorLookup configuratorLookup = carrier as ConfiguratorLookup;
                        if (configuratorLookup != null)
                        {
                            DataHelper.Save(tm, configuratorLookup, _CoreStartupInfo);
                        }
                        GUIDefinition guiDef = carrier as GUIDefinition;
                        if (guiDef != null)
                        {
                            DataHelper.Save(tm, guiDef, _CoreStartupInfo);
                        }
                    }

                    // Commit runs only after every object has been saved, so one failing Save
                    // leaves nothing committed.
                    tm.Commit();
                }
                catch (Exception e)
                {
                    // Any exception in the try, including the NullReferenceException from a null
                    // configuratorObjects list, is rolled back and returned as CoreErrorInfo; an
                    // exception thrown by Rollback itself would still propagate.
                    tm.Rollback();
                    errorInfo = new CoreErrorInfo(e);
                }

                // The return is inside the using, so the transaction manager is disposed after the
                // result has been taken.
                return errorInfo;
            }
        }

        /// <summary>
        /// Loads the ID of all configurators and the ID of the according internal element.
        /// The ID of the internal element is not dependend on definition.
        /// </summary>
       public Dictionary<Guid, Guid> LoadRootInternalElementIDsForConfigurators()
        {
            Dictionary<Guid, Guid> configuratorInternalElementIDs = new Dictionary<Guid, Guid>();

            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Takes no parameters and reads across every configurator: each configurator's
            // structure is joined through STAMM_BAUKASTENKP_ID, and only STAMM_BAUKASTEN rows
            // whose PAREN is NULL are taken.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"select fo.FO_CONFIGURATORKP_ID, bk.STAMM_BASE_ID from STAMM_BAUKASTEN bk, FO_CONFIGURATORKP fo where bk.PAREN is null and bk.STAMM_BAUKASTENKP_ID = fo.STAMM_BAUKASTENKP_ID"))
            {
                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    // If a structure has several rows with a NULL PAREN, only the first one read
                    // is kept per configurator, and with no ORDER BY that row is not fixed.
                    if (!configuratorInternalElementIDs.ContainsKey(dataReader.GetGuid(0)))
                    {
                        configuratorInternalElementIDs.Add(dataReader.GetGuid(0), dataReader.GetGuid(1));
                    }
                }
                dataReader.Close();
            }

            return configuratorInternalElementIDs;
        }

        /// <summary>
        /// Loads the IDs of all configurator attributes only existing in structure item definition.
        /// </summary>
        public List<Guid> LoadConfiguratorAttributeIDsOnlyExistingInAttributeDefinition(Guid configuratorID)
        {
            List<Guid> configuratorAttributeIDs = new List<Guid>();

            SqlDatabase database = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
            // Keeps this configurator's definitions whose NAME appears neither among definitions
            // of configurators with TOPFID equal to the ID nor among definitions with FREMDTOPFID
            // equal to it. Example: it owns A, B and C; a dependent owns A; another definition
            // named B has FREMDTOPFID equal to the ID, so only C's ID is returned.
            using (DbCommand dbCommand = database.GetSqlStringCommand(@"Select  FO_MERKMALDEF_ID from dbo.FO_MERKMALDEF Where FO_CONFIGURATORKP_ID=@CONFIGURATORID " +
                                                                "and not NAME in (select NAME from FO_MERKMALDEF where FO_CONFIGURATORKP_ID in (select FO_CONFIGURATORKP_ID from FO_CONFIGURATORKP where TOPFID=@CONFIGURATORID)) " +
                                                                "and not NAME in (select NAME from FO_MERKMALDEF where FREMDTOPFID=@CONFIGURATORID)"))
            {
                dbCommand.CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
                database.AddInParameter(dbCommand, "@CONFIGURATORID", DbType.Guid, configuratorID);

                IDataReader dataReader = database.ExecuteReader(dbCommand);
                while (dataReader.Read())
                {
                    // Keeps each ID once, in first-seen order; List.Contains makes this check a
                    // linear scan for each row.
                    if (!configuratorAttributeIDs.Contains(dataReader.GetGuid(0)))
                    {
                        configuratorAttributeIDs.Add(dataReader.GetGuid(0));
                    }
                }
                dataReader.Close();
            }

            return configuratorAttributeIDs;
        }
    }
}
