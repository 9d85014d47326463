/*
 * Reads and writes element custom-definition value rows through the SQL database of the current
 * DataRepository provider. LoadByElementID runs one two-query batch: it reads every custom
 * definition with a localized description, then the stored values of one element, and pairs each
 * definition with its stored value or a freshly built one. Every
 * SelectElementCustomDefinitionValues overload ends in the seven-argument version, which builds a
 * SELECT from optional where, order-by and row-limit text. The Count overloads build a count query
 * the same way. The Save overloads wrap single items in lists and pass them to DataHelper.Save
 * inside a transaction, while table and key column names are resolved once into static fields from
 * the item type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using Ez = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using nr = ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements
{
	public class SqlElementCustomDefinitionValuesRepository : IElementCustomDefinitionValuesRepository
	{
	    #region Custom methods

        /// <summary>
        /// Returns one value item per custom definition, in the definitions' LFD order. For
        /// example, with three definitions and stored values for two of them, the result holds the
        /// two loaded items plus one new item from NewElementCustomDefinitionValueItem.
        /// </summary>
        public ElementCustomDefinitionValues LoadByElementID(Guid elementID, string language)
        {
            // Opens its own connection on the provider's current database instead of going through
            // a TransactionManager, so it is closed and disposed by hand after the reader
            // finishes.
            var db = (SqlDatabase)DataRepository.Provider.CurrentDatabase;
		    var connection = db.CreateConnection();
		    connection.Open();
            // The first query is not filtered by element and returns all definitions, with
            // Description falling back to term_id when no localisation row matches @SPRACHE. The
            // second query returns only this element's stored values, and the reader walks both
            // result sets in order.
            string sql = @"
                select d.*, isNULL(l.TERM, d.term_id) as Description
                    from dbo.STAMM_BASE_CUSTOMDEFINITION d
                    LEFT OUTER JOIN  dbo.SYS_CUSTOMLOCALISATIONKP k
                    ON k.TERM_ID=d.TERM_ID
                    LEFT OUTER JOIN dbo.SYS_CUSTOMLOCALISATION l
                    ON l.SYS_CUSTOMLOCALISATIONKP_ID=k.SYS_CUSTOMLOCALISATIONKP_ID AND l.SPRACHE=@SPRACHE
                    ORDER BY d.LFD

                select * from STAMM_BASE_CUSTOMVALUE where STAMM_BASE_ID=@STAMM_BASE_ID
                ";
            var customdefs = new List<ElementCustomDefinitionItem>();
            var customvalues = new Dictionary<Guid,ElementCustomDefinitionValueItem>();
            using (var command = db.GetSqlStringCommand(sql))
            {
                command.Connection = connection;
                // CommandTimeout is copied from the provider's DefaultCommandTimeout in OnCreated.
                command.CommandTimeout = CommandTimeout;
                var parameter = command.CreateParameter();
                parameter.DbType = DbType.Guid;
                parameter.Direction = ParameterDirection.Input;
                parameter.ParameterName = "@STAMM_BASE_ID";
                // The elementID argument filters the second query.
                parameter.Value = elementID;
                command.Parameters.Add(parameter);
                parameter = command.CreateParameter();
                parameter.DbType = DbType.String;
                parameter.Direction = ParameterDirection.Input;
                parameter.ParameterName = "@SPRACHE";
                // The language argument selects which localisation row supplies Description.
                parameter.Value = language;
                command.Parameters.Add(parameter);
                using (var aReader = db.ExecuteReader(command))
                using (var reader = new Ez.NullableReader.NullableDataReader(aReader))
                {
                    while (reader.Read())
                    {
                        ElementCustomDefinitionItem item = new ElementCustomDefinitionItem();
                        ElementCustomDefinitionItemHelper.FullMap2(item, reader);
                        // Each item is accepted right after mapping, so loaded items start from
                        // the state just read.
                        item.AcceptChanges();
                        customdefs.Add(item);
                    }
                    // NextResult moves to the stored values; if the batch yields no second set, no
                    // stored values are found and every definition gets a new item.
                    if (reader.NextResult())
                    {
                        while (reader.Read())
                        {
                            ElementCustomDefinitionValueItem item = new ElementCustomDefinitionValueItem();
                            ElementCustomDefinitionValueItemHelper.FullMap(item, reader);
                            item.AcceptChanges();
                            // Keyed by definition ID, so when two stored rows share a definition
                            // ID, the later row replaces the earlier one.
                            customvalues[item.ElementCustomDefinitionID] = item;
                        }
                    }
                }
            }
            // Runs only after both using blocks have disposed the reader and the command.
            connection.Close();
            connection.Dispose();

            ElementCustomDefinitionValues result = new ElementCustomDefinitionValues();
            foreach (ElementCustomDefinitionItem d in customdefs)
            {
                ElementCustomDefinitionValueItem v;
                // Definitions with no stored value get a new item bound to this element.
                if (!customvalues.TryGetValue(d.ElementCustomDefinitionID, out v))
                {
                    v = NewElementCustomDefinitionValueItem(elementID);
                }
                result.Add(v);
                // The definition is attached to the value inside a BeginUpdate/EndUpdate pair.
                v.BeginUpdate();
                v.ElementCustomDefinitionItem = d;
                v.EndUpdate();
            }
        
            return result;
        }

        /// <summary>
        /// Builds an unsaved value item with a new GUID from ICoreUtilsRepository and the given
        /// element ID. Its record control fields come from the startup info passed to the
        /// constructor.
        /// </summary>
        public ElementCustomDefinitionValueItem NewElementCustomDefinitionValueItem(Guid elementID)
        {
            var newItem = new ElementCustomDefinitionValueItem();
            newItem.ElementCustomValuesItemID = DataRepository.Repository<ICoreUtilsRepository>().GetNewGuid();
            newItem.ElementID = elementID;
            _CoreStartupInfo.AssignRecControlFields(newItem);
            return newItem;
        }

        #endregion

        #region Constructor
        public SqlElementCustomDefinitionValuesRepository()
        {
            OnCreated();
        }
        /// <summary>
        /// Shared by both constructors. It takes the provider's default timeout and sets
        /// rec_chg_user to the login user ID, or to DBNull.Value when there is no startup info or
        /// the ID is null.
        /// </summary>
        private void OnCreated()
        {
            CommandTimeout = DataRepository.Provider.DefaultCommandTimeout;
            var csi = _CoreStartupInfo;
            if (csi != null)
                rec_chg_user = csi.LoginUserID;
            rec_chg_user = rec_chg_user ?? DBNull.Value;
        }

        private object rec_chg_user;
        private int CommandTimeout;
        private ICoreStartupInfo _CoreStartupInfo;

        public SqlElementCustomDefinitionValuesRepository(ICoreStartupInfo coreStartupInfo)
        {
            _CoreStartupInfo = coreStartupInfo;
            OnCreated();
        }
        #endregion
		
		//Properties
		public ILeegooBuilderProvider CurrentProvider
		{
			get { return DataRepository.Provider; }
		}

        #region ElementCustomDefinitionValueItem LoadByPrimaryKey

        public ElementCustomDefinitionValueItem LoadByPrimaryKey(global::System.Guid primaryKeyValue)
        {
            return SelectElementCustomDefinitionValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null).SingleOrDefault();
        }

        public ElementCustomDefinitionValues SelectElementCustomDefinitionValues(string where, string orderby, Action<ElementCustomDefinitionValueItem> doForAll)
        {
            return SelectElementCustomDefinitionValues(where, orderby, null, null, doForAll);
        }

        /// <summary>
        /// Same as the other LoadByPrimaryKey, except that isQueryControlFields chooses whether the
        /// creator and modifier user names are joined in.
        /// </summary>
        public ElementCustomDefinitionValueItem LoadByPrimaryKey(global::System.Guid primaryKeyValue, bool isQueryControlFields)
        {
            return SelectElementCustomDefinitionValues(string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey), null, new PrimaryKeyParameterMapper(), new object[] { primaryKeyValue }, null, isQueryControlFields).SingleOrDefault();
        }

        public ElementCustomDefinitionValues SelectElementCustomDefinitionValues(string where, string orderby, Action<ElementCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
        {
            return SelectElementCustomDefinitionValues(where, orderby, null, null, doForAll, isQueryControlFields);
        }

        public ElementCustomDefinitionValues SelectElementCustomDefinitionValues(Ez.FilterQueryBuilder fqb, Action<ElementCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
        {
            // -1 is the sentinel that the seven-argument overload turns into "no TOP clause".
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 :  fqb.MaxRowNumber;
            return SelectElementCustomDefinitionValues(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        public ElementCustomDefinitionValues SelectElementCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
        {
            return SelectElementCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        public ElementCustomDefinitionValues SelectElementCustomDefinitionValues(Ez.FilterQueryBuilder fqb, Action<ElementCustomDefinitionValueItem> doForAll)
        {
            long maxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectElementCustomDefinitionValues(maxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, fqb.ParamsValue, doForAll, false);
        }

        public ElementCustomDefinitionValues SelectElementCustomDefinitionValues(string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementCustomDefinitionValueItem> doForAll)
        {
            return SelectElementCustomDefinitionValues(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }

        /// <summary>
        /// This method is called by all the other select methods that serves up ElementCustomDefinitionValueItem entities
        /// You can call this method directly and pass in a <see cref="System.Action{ElementCustomDefinitionValueItem}"/> with your custom code
        /// to operate on each data item as it is being read from the data reader. 
        /// </summary>
        /// <returns>This method returns an instance of the <c>ElementCustomDefinitionValues</c> container class with all the properties loaded.</returns>
        public ElementCustomDefinitionValues SelectElementCustomDefinitionValues(long MaxRowNumber, string where, string orderby, IParameterMapper parameterMapper, object[] parameterValues, Action<ElementCustomDefinitionValueItem> doForAll, bool isQueryControlFields)
        {
            // GetFullMap1 is paired with the query that adds the ModifierName and CreatorName
            // columns, and GetFullMap with the plain table query.
            var rowMapper = isQueryControlFields ? ElementCustomDefinitionValueItemHelper.GetFullMap1() : ElementCustomDefinitionValueItemHelper.GetFullMap();
            var result = new ElementCustomDefinitionValues();
            var provider = DataRepository.Provider;

            // The transaction manager is used only for its Database, and no transaction is begun
            // here.
            using (TransactionManager trm = provider.CreateTransaction())
            {

                // Empty or null where and orderby add nothing. For example, where "X=1", orderby
                // "Y" and MaxRowNumber 10 without control fields give "Select Top 10 * from
                // dbo.<table> Where X=1 Order By Y".
                string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                string orderByClause = string.IsNullOrEmpty(orderby) ? string.Empty : string.Format(" Order By {0}", orderby);

                string strMaxRowNumber = MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString();

                string selectClause;
                // The control-field query joins SYS_BENUTZER twice, once on CHG_USER for
                // ModifierName and once on REC_USER for CreatorName. Because both joins are left
                // outer joins, rows with unknown users are still returned.
                if (isQueryControlFields)
                {
                    //We decided to make the 'notification and lookup' queries on table schema level rather than on the view level because this way we can simplify local cache sync queries
                    //And also result in a better performance
                    selectClause = string.Format("Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n" +
                                                "    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}", strMaxRowNumber, dbTableName, whereClause, orderByClause);
                }
                else
                {
                    selectClause = string.Format("Select {0} * from dbo.{1}{2}{3}", strMaxRowNumber, dbTableName, whereClause, orderByClause);
                }

                using (var dbCmd = trm.Database.GetSqlStringCommand(selectClause))
                {
                    dbCmd.CommandTimeout = provider.DefaultCommandTimeout;
                    // Null entries in parameterValues become DBNull.Value before binding. When a
                    // mapper is given, parameterValues must not be null.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(dbCmd, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());

                    using (var aReader = trm.Database.ExecuteReader(dbCmd))
                    using (var reader = new Ez.NullableReader.NullableDataReader(aReader))
                    {
                        while (reader.Read())
                        {
                            var item = rowMapper.MapRow(reader);
                            // doForAll sees each mapped item before AcceptChanges runs and before
                            // the item is added to the result.
                            if (doForAll != null)
                            {
                                doForAll(item);
                            }
                            item.AcceptChanges();
                            result.Add(item);
                        }
                    }
                }
            }

            return result;
        }
        #endregion

        #region Save method(s)

        /// <summary>
        /// Saves one item through the list overload, in its own transaction.
        /// </summary>
        public CoreErrorInfo Save(ElementCustomDefinitionValueItem elementCustomDefinitionValueItem)
        {
            var list = new List<ElementCustomDefinitionValueItem>();
            list.Add(elementCustomDefinitionValueItem);
            return Save(list);
        }
        
        /// <summary>
        /// All items are saved in one transaction. Any exception rolls back the whole batch and is
        /// returned as a CoreErrorInfo instead of thrown, and the method returns null on success.
        /// </summary>
        public CoreErrorInfo Save(IList<ElementCustomDefinitionValueItem> elementCustomDefinitionValues)
        {
            CoreErrorInfo error = null;
            using(var trm = DataRepository.Provider.CreateTransaction())
            {
                trm.BeginTransaction();
                try
                {
                    Save(trm, elementCustomDefinitionValues);
                    trm.Commit();
                }
                catch (Exception exc)
                {
                    trm.Rollback();
                    error = new CoreErrorInfo(exc);
                }
            }
            return error;
        }

        /// <summary>
        /// Joins an existing transaction that the caller owns, so neither commit nor rollback
        /// happens here.
        /// </summary>
        internal void Save(TransactionManager trm, ElementCustomDefinitionValueItem elementCustomDefinitionValueItem)
        {
            var list = new List<ElementCustomDefinitionValueItem>();
            list.Add(elementCustomDefinitionValueItem);
            Save(trm, list);
        }

        internal void Save(TransactionManager trm, IList<ElementCustomDefinitionValueItem> elementCustomDefinitionValues)
        {
            // The three callbacks passed to DataHelper.Save are empty, and the startup info is
            // passed along.
            DataHelper.Save(trm, elementCustomDefinitionValues, (tm, p) => { }, (tm, p) => { }, p => { }, _CoreStartupInfo);
        }

        #endregion

		#region Count records method(s)

        public int CountElementCustomDefinitionValues(Ez.FilterQueryBuilder fqb)
        {
            return CountElementCustomDefinitionValues(fqb.WhereClause, fqb.ParamsMapper, fqb.ParamsValue);
        }
        
        public int CountElementCustomDefinitionValues(string where)
		{
			return CountElementCustomDefinitionValues(where, null, null);
		}
		
		public int CountElementCustomDefinitionValues(string where, IParameterMapper parameterMapper, object[] parameterValues)
		{
			// The method returns -1 only if the scalar is never assigned.
			int result = -1;
            var provider = DataRepository.Provider;
			using (TransactionManager trm = provider.CreateTransaction())
			{
				string whereClause = string.IsNullOrEmpty(where) ? string.Empty : string.Format(" Where {0}", where);
                // The table is aliased _main inside the subquery, so a where clause may refer to
                // _main. For example, "A=1" gives "select count(0) from (Select * from dbo.<table>
                // as _main Where A=1) as _sq_".
                string selectClause = string.Format("select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_", dbTableName, whereClause);
                using (var dbCmd = trm.Database.GetSqlStringCommand(selectClause))
                {
                    dbCmd.CommandTimeout = provider.DefaultCommandTimeout;
				    // Binding depends on parameterValues, not on the mapper, so a mapper must be
				    // supplied whenever values are given.
				    if (parameterValues != null)
					    parameterMapper.AssignParameters(dbCmd, parameterValues.Select(x => x == null ? DBNull.Value : x).ToArray());
				    // count(0) returns an int, which is unboxed directly.
				    result = (int) trm.Database.ExecuteScalar(dbCmd);
                }
			}
			
			return result;
		}
		#endregion
		
		#region Data members

		/// <summary>
		/// Resolved once when the type is initialized, and reused in every generated query.
		/// </summary>
		private static string dbTableName = DataHelper.GetTableName(typeof(ElementCustomDefinitionValueItem));

        /// <summary>
        /// Column name of the ElementCustomDefinitionID property, exposed to other types in the
        /// same assembly.
        /// </summary>
        internal static string dbElementCustomDefinitionID = DataHelper.GetFieldName(typeof(ElementCustomDefinitionValueItem), "ElementCustomDefinitionID");

        /// <summary>
        /// Single() requires the item type to have exactly one key property; otherwise initializing
        /// this type fails.
        /// </summary>
        private static string dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(ElementCustomDefinitionValueItem), DataHelper.KeyPropertiesCache(typeof(ElementCustomDefinitionValueItem)).Single().Name);

		#endregion

	}
}
