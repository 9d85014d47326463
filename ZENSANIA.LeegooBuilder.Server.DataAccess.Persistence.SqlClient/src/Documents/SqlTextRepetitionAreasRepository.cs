using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;
using System.Data.Common;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using Microsoft.Practices.EnterpriseLibrary.Data;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents
{
    /// <summary>
    /// Repository for the TEXTREPETITIONAREAS table; every query here runs without a user-level
    /// filter, so callers must restrict results themselves if needed.
    /// </summary>
    public class SqlTextRepetitionAreasRepository : ITextRepetitionAreasRepository
    {
        public TextRepetitionAreas Load()
        {
            // Loads all rows sorted by the "Benennung" column, with no filter, no parameters and
            // no per-item callback.
            return SelectTextRepetitionAreas(null, "Benennung", null);
        }

        public TextRepetitionAreas LoadByDescription(string Description)
        {
            // The description is passed as parameter @p1 rather than spliced into the SQL, so
            // quotes in it cannot change the statement.
            string where = string.Format("{0}=@p1", dbFieldNameDescription);
            return SelectTextRepetitionAreas(where, null, new OneParameterMapper(), new object[] { Description }, null);
        }



        #region Initialization

        private ICoreStartupInfo _CoreStartupInfo;


        public SqlTextRepetitionAreasRepository()
        {
        }

        /// <summary>
        /// The startup info is only handed on to DataHelper.Save; the parameterless constructor
        /// leaves it null.
        /// </summary>
        public SqlTextRepetitionAreasRepository(ICoreStartupInfo coreStartupInfo)
        {
            this._CoreStartupInfo = coreStartupInfo;
        }

        #endregion


        #region Datenbankzugriff


        /// <summary>
        /// Gibt den Provider zurück, der zuletzt von Datenbankzugriffsmethoden verwendet wurde.
        /// </summary>
        public ILeegooBuilderProvider CurrentProvider
        {
            get { return DataRepository.Provider; }
        }


        #region Select

        /// <summary>
        /// Lädt ein anhand des Primärschlüssel identifiziertes Objekt aus dem Datenspeicher.
        /// </summary>
        /// <param name="primaryKeyValue">
        /// Der Wert der Primärschlüsseleigenschaft des Objektes, das geladen werden soll.
        /// </param>
        /// <returns>
        /// Das mit dem angegebenen Wert eindeutig identifizierte, geladene Objekt oder <c>null</c>, wenn nicht gefunden.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Es wird <i>kein</i> "Nutzerlevel"-Filter angewendet.
        /// </para>
        /// </remarks>
        public TextRepetitionAreaItem LoadByPrimaryKey(Guid primaryKeyValue)
        {
            // The key column is qualified with the table name so the filter also stays unambiguous
            // in joined queries; SingleOrDefault throws if more than one row matches and returns
            // null if none does.
            return SelectTextRepetitionAreas(
                    string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                    null,
                    new PrimaryKeyParameterMapper(),
                    new object[] { primaryKeyValue },
                    null)
                .SingleOrDefault();
        }

        /// <summary>
        /// Besorgt Objekte aus der Datenspeicherung.<br/>
        /// Tabelle: TEXTREPETITIONAREAS
        /// </summary>
        /// <param name="where">
        /// Filterausdruck (ohne das Schlüsselwort "WHERE"), 
        /// der auf die WHERE-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="orderby">
        /// Sortierausdruck (ohne das Schlüsselwort "ORDER BY"), 
        /// der auf die ORDER BY-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="doForAll">
        /// Code-Delegat, der für jedes geladene Objekt ausgeführt wird.
        /// </param>
        /// <remarks>
        /// Es wird <i>kein</i> "Nutzerlevel"-Filter angewendet.
        /// </remarks>
        public TextRepetitionAreas SelectTextRepetitionAreas(string where, string orderby, Action<TextRepetitionAreaItem> doForAll)
        {
            return SelectTextRepetitionAreas(where, orderby, null, null, doForAll);
        }


        /// <summary>
        /// Lädt ein anhand des Primärschlüssel identifiziertes Objekt aus dem Datenspeicher.
        /// </summary>
        /// <param name="primaryKeyValue">
        /// Der Wert der Primärschlüsseleigenschaft des Objektes, das geladen werden soll.
        /// </param>
        /// <returns>
        /// Das mit dem angegebenen Wert eindeutig identifizierte, geladene Objekt oder <c>null</c>, wenn nicht gefunden.
        /// </returns>
        /// <remarks>
        /// <para>
        /// Es wird <i>kein</i> "Nutzerlevel"-Filter angewendet.
        /// </para>
        /// </remarks>
        public TextRepetitionAreaItem LoadByPrimaryKey(Guid primaryKeyValue, Boolean isQueryControlFields)
        {
            // With isQueryControlFields true, the result also carries the creator and modifier
            // user names from the joined user table.
            return SelectTextRepetitionAreas(
                    string.Format("{0}.{1}=@p1", dbTableName, dbFieldNamePrimaryKey),
                    null,
                    new PrimaryKeyParameterMapper(),
                    new object[] { primaryKeyValue },
                    null,
                    isQueryControlFields)
                .SingleOrDefault();
        }

        /// <summary>
        /// Besorgt Objekte aus der Datenspeicherung.<br/>
        /// Tabelle: TEXTREPETITIONAREAS
        /// </summary>
        /// <param name="where">
        /// Filterausdruck (ohne das Schlüsselwort "WHERE"), 
        /// der auf die WHERE-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="orderby">
        /// Sortierausdruck (ohne das Schlüsselwort "ORDER BY"), 
        /// der auf die ORDER BY-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="doForAll">
        /// Code-Delegat, der für jedes geladene Objekt ausgeführt wird.
        /// </param>
        /// <remarks>
        /// Es wird <i>kein</i> "Nutzerlevel"-Filter angewendet.
        /// </remarks>
        public TextRepetitionAreas SelectTextRepetitionAreas(string where, string orderby, Action<TextRepetitionAreaItem> doForAll, Boolean isQueryControlFields)
        {
            return SelectTextRepetitionAreas(where, orderby, null, null, doForAll, isQueryControlFields);
        }


        /// <summary>
        /// Besorgt Objekte aus der Datenspeicherung.<br/>
        /// Tabelle: TEXTREPETITIONAREAS
        /// </summary>
        /// <param name="where">
        /// Filterausdruck (ohne das Schlüsselwort "WHERE"), 
        /// der auf die WHERE-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="orderby">
        /// Sortierausdruck (ohne das Schlüsselwort "ORDER BY"), 
        /// der auf die ORDER BY-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="doForAll">
        /// Code-Delegat, der für jedes geladene Objekt ausgeführt wird.
        /// </param>
        /// <remarks>
        /// Es wird <i>kein</i> "Nutzerlevel"-Filter angewendet.
        /// </remarks>
        public TextRepetitionAreas SelectTextRepetitionAreas(FilterQueryBuilder fqb, Action<TextRepetitionAreaItem> doForAll, Boolean isQueryControlFields)
        {
            // An unlimited builder is turned into -1, the value the core overload reads as "no TOP
            // clause".
            Int64 MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            return SelectTextRepetitionAreas(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Besorgt Objekte aus der Datenspeicherung.<br/>
        /// Tabelle: TEXTREPETITIONAREAS
        /// </summary>
        /// <param name="where">
        /// Filterausdruck (ohne das Schlüsselwort "WHERE"), 
        /// der auf die WHERE-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="orderby">
        /// Sortierausdruck (ohne das Schlüsselwort "ORDER BY"), 
        /// der auf die ORDER BY-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="doForAll">
        /// Code-Delegat, der für jedes geladene Objekt ausgeführt wird.
        /// </param>
        /// <remarks>
        /// Es wird <i>kein</i> "Nutzerlevel"-Filter angewendet.
        /// </remarks>
        [Obsolete("Use FilterQueryBuilder instead", false)]
        public TextRepetitionAreas SelectTextRepetitionAreas(
            string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<TextRepetitionAreaItem> doForAll, Boolean isQueryControlFields)
        {
            return SelectTextRepetitionAreas(-1, where, orderby, parameterMapper, parameterValues, doForAll, isQueryControlFields);
        }

        /// <summary>
        /// Besorgt Objekte aus der Datenspeicherung.<br/>
        /// Tabelle: TEXTREPETITIONAREAS
        /// </summary>
        /// <param name="where">
        /// Filterausdruck (ohne das Schlüsselwort "WHERE"), 
        /// der auf die WHERE-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="orderby">
        /// Sortierausdruck (ohne das Schlüsselwort "ORDER BY"), 
        /// der auf die ORDER BY-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="doForAll">
        /// Code-Delegat, der für jedes geladene Objekt ausgeführt wird.
        /// </param>
        /// <remarks>
        /// Es wird <i>kein</i> "Nutzerlevel"-Filter angewendet.
        /// </remarks>
        public TextRepetitionAreas SelectTextRepetitionAreas(FilterQueryBuilder fqb, Action<TextRepetitionAreaItem> doForAll)
        {
            Int64 MaxRowNumber = fqb.MaxRowNumberUnlimited ? -1 : fqb.MaxRowNumber;
            // Same as the overload above, but always without the joined user names.
            return SelectTextRepetitionAreas(MaxRowNumber, fqb.WhereClause, fqb.OrderBy, fqb.ParamsMapper, (object[])fqb.ParamsValue, doForAll, false);
        }

        /// <summary>
        /// Besorgt Objekte aus der Datenspeicherung.<br/>
        /// Tabelle: TEXTREPETITIONAREAS
        /// </summary>
        /// <param name="where">
        /// Filterausdruck (ohne das Schlüsselwort "WHERE"), 
        /// der auf die WHERE-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="orderby">
        /// Sortierausdruck (ohne das Schlüsselwort "ORDER BY"), 
        /// der auf die ORDER BY-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <param name="doForAll">
        /// Code-Delegat, der für jedes geladene Objekt ausgeführt wird.
        /// </param>
        /// <remarks>
        /// Es wird <i>kein</i> "Nutzerlevel"-Filter angewendet.
        /// </remarks>
        [Obsolete("Use FilterQueryBuilder instead", false)]
        public TextRepetitionAreas SelectTextRepetitionAreas(
            string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<TextRepetitionAreaItem> doForAll)
        {
            return SelectTextRepetitionAreas(-1, where, orderby, parameterMapper, parameterValues, doForAll, false);
        }


        /// <summary>
        /// Core select. MaxRowNumber -1 means no limit; any other value becomes "Top n", e.g. 50
        /// gives "Select Top 50 * from dbo.&lt;table&gt;". The where and orderby text is inserted
        /// verbatim, so only values passed through the parameter mapper are bound as parameters.
        /// </summary>
        [Obsolete("Use FilterQueryBuilder instead", false)]
        public TextRepetitionAreas SelectTextRepetitionAreas(Int64 MaxRowNumber,
            string where, string orderby,
            IParameterMapper parameterMapper, object[] parameterValues, Action<TextRepetitionAreaItem> doForAll, Boolean isQueryControlFields)
        {
            //Menge für bessere Performance vorausführen
            var fullMap = isQueryControlFields ? TextRepetitionAreaItemHelper.GetFullMap1() : TextRepetitionAreaItemHelper.GetFullMap();

            // On no matching rows the result is an empty collection, never null.
            var result = new TextRepetitionAreas();
            var db = DataRepository.Provider;
            using (var trm = db.CreateTransaction())
            {
                var whereClause = string.IsNullOrEmpty(where) ? string.Empty : " Where " + where;
                var orderClause = string.IsNullOrEmpty(orderby) ? string.Empty : " Order By " + orderby;

                // The joined form qualifies the table's own columns with its name and aliases the
                // user names as ModifierName and CreatorName; those aliases must match the columns
                // read by GetFullMap1. Left outer joins keep rows whose REC_USER or CHG_USER has
                // no matching user.
                string Sql = isQueryControlFields ? string.Format(
                    "Select {0} {1}.*, b.USERNAME As ModifierName, c.USERNAME As CreatorName from dbo.{1} Left Outer Join SYS_BENUTZER b On b.SYS_BENUTZER_ID={1}.CHG_USER\r\n    \t\t   \t\tLeft Outer Join SYS_BENUTZER c on c.SYS_BENUTZER_ID={1}.REC_USER {2}{3}",
                   MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(), dbTableName, whereClause, orderClause) : string.Format(
                   "Select {0} * from dbo.{1}{2}{3}",
                   MaxRowNumber == -1 ? string.Empty : "Top " + MaxRowNumber.ToString(),
                   dbTableName, whereClause, orderClause);


                using (var cmd = trm.Database.GetSqlStringCommand(Sql))
                {
                    cmd.CommandTimeout = db.DefaultCommandTimeout;
                    // Null parameter values are replaced by DBNull.Value, because a plain null
                    // would not be sent as SQL NULL. When a mapper is given, parameterValues must
                    // not be null.
                    if (parameterMapper != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => x ?? DBNull.Value).ToArray());

                    using var dbreader = new NullableDataReader(trm.Database.ExecuteReader(cmd));
                    while (dbreader.Read())
                    {
                        // The callback runs before AcceptChanges, so changes it makes to the item
                        // are treated as the loaded state and not as pending edits.
                        var item = fullMap.MapRow(dbreader);
                        if (doForAll != null) doForAll(item);
                        item.AcceptChanges();
                        result.Add(item);
                    }
                }
            }
            return result;
        }


        #endregion

        #region Save

        public CoreErrorInfo Save(TextRepetitionAreaItem textRepetitionAreaItem)
        {
            var eList = new List<TextRepetitionAreaItem>();
            eList.Add(textRepetitionAreaItem);
            return Save(eList);
        }


        /// <summary>
        /// Speichert die Liste von Objekten in der Datenspeicherung.
        /// </summary>
        /// <param name="textRepetitionAreas">
        /// Die Liste von Objekten, die zu speichern ist.
        /// </param>
        /// <remarks>
        /// Es wird <i>kein</i> "Nutzerlevel"-Filter angewendet.
        /// </remarks>
        public CoreErrorInfo Save(IList<TextRepetitionAreaItem> textRepetitionAreas)
        {
            CoreErrorInfo saveError = null;

            using (var trm = DataRepository.Provider.CreateTransaction())
            {
                // All items are saved in one transaction; if any item fails, everything is rolled
                // back.
                trm.BeginTransaction();
                try
                {
                    this.Save(trm, textRepetitionAreas);
                    trm.Commit();
                }
                catch (Exception exception)
                {
                    trm.Rollback();
                    // Errors are returned, not thrown: null means success, and a non-null value
                    // describes the exception after rollback.
                    saveError = new CoreErrorInfo(exception);
                }
            }

            return saveError;
        }

        ///<exclude/>
        internal void Save(TransactionManager trm, TextRepetitionAreaItem textRepetitionAreaItem)
        {
            List<TextRepetitionAreaItem> eList = new List<TextRepetitionAreaItem>();
            eList.Add(textRepetitionAreaItem);

            this.Save(trm, eList);

            return;
        }

        ///<exclude/>
        internal void Save(TransactionManager trm, IList<TextRepetitionAreaItem> textRepetitionAreas)
        {
            // The three empty delegates are hooks of DataHelper.Save that this table does not
            // need.
            DataHelper.Save<TextRepetitionAreaItem>(trm, textRepetitionAreas,
                (tm, p) =>
                {
                },
                (tm, p) =>
                {
                },
                p =>
                {
                },
                _CoreStartupInfo);
        }


        #endregion

        #region Count

        /// <summary>
        /// Dient zur Abfrage der Anzahl von Objekten aus der Datenspeicherung.<br/>
        /// Tabelle: TEXTREPETITIONAREAS
        /// </summary>
        /// <param name="where">
        /// Filterausdruck (ohne das Schlüsselwort "WHERE"), 
        /// der auf die WHERE-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <remarks><paramref name="where"/> kann <c>null</c> sein.</remarks>
        public Int32 CountTextRepetitionAreas(FilterQueryBuilder fqb)
        {
            // Counts with the builder's filter and parameters; its row limit and ordering are
            // ignored.
            return CountTextRepetitionAreas(fqb.WhereClause, fqb.ParamsMapper, (object[])fqb.ParamsValue);
        }

        /// <summary>
        /// Dient zur Abfrage der Anzahl von Objekten aus der Datenspeicherung.<br/>
        /// Tabelle: TEXTREPETITIONAREAS
        /// </summary>
        /// <param name="where">
        /// Filterausdruck (ohne das Schlüsselwort "WHERE"), 
        /// der auf die WHERE-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <remarks><paramref name="where"/> kann <c>null</c> sein.</remarks>
        public Int32 CountTextRepetitionAreas(string where)
        {
            return CountTextRepetitionAreas(where, null, null);
        }

        /// <summary>
        /// Dient zur Abfrage der Anzahl von Objekten aus der Datenspeicherung.<br/>
        /// Tabelle: TEXTREPETITIONAREAS
        /// </summary>
        /// <param name="where">
        /// Filterausdruck (ohne das Schlüsselwort "WHERE"), 
        /// der auf die WHERE-Klausel der SELECT-Abfrage angewendet wird.
        /// </param>
        /// <remarks><paramref name="where"/> kann <c>null</c> sein.</remarks>
        [Obsolete("Use FilterQueryBuilder instead", false)]
        public Int32 CountTextRepetitionAreas(string where, IParameterMapper parameterMapper, object[] parameterValues)
        {
            // The -1 is only an initial value; it is always overwritten by the scalar result or
            // lost when an exception is thrown.
            Int32 count = -1;

            var db = DataRepository.Provider;

            using (var trm = db.CreateTransaction())
            {
                String whereClause = String.IsNullOrEmpty(where) ? String.Empty : " Where " + where;

                // The filter is applied inside a subquery aliased _main, so a where clause written
                // for the select can refer to _main. For example, with no filter this gives
                // "select count(0) from (Select * from dbo.<table> as _main) as _sq_".
                String Sql = String.Format(
                        "select count(0) from (Select * from dbo.{0} as _main{1}) as _sq_",
                        dbTableName, whereClause);

                using (DbCommand cmd = trm.Database.GetSqlStringCommand(Sql))
                {
                    cmd.CommandTimeout = db.DefaultCommandTimeout;
                    // Unlike the select, the check here is on the values, so values without a
                    // mapper throw; a null mapper with null values sends no parameters at all.
                    if (parameterValues != null)
                        parameterMapper.AssignParameters(cmd, parameterValues.Select(x => (x == null) ? DBNull.Value : x).ToArray());

                    // COUNT returns int in SQL Server, which makes the cast to Int32 valid.
                    count = (Int32)trm.Database.ExecuteScalar(cmd);
                }
            }

            return count;
        }
        #endregion

        #endregion


        #region Metadaten


        /// <summary>
        /// Resolved once per type from the item's mapping metadata; Single() throws during type
        /// initialization if the item does not have exactly one key property.
        /// </summary>
        private static String dbTableName = DataHelper.GetTableName(typeof(TextRepetitionAreaItem));
        private static String dbFieldNamePrimaryKey = DataHelper.GetFieldName(typeof(TextRepetitionAreaItem),
            DataHelper.KeyPropertiesCache(typeof(TextRepetitionAreaItem)).Single().Name);
        private static String dbFieldNameDescription = DataHelper.GetFieldName(typeof(TextRepetitionAreaItem),
            "Description");


        #endregion
    }
}
