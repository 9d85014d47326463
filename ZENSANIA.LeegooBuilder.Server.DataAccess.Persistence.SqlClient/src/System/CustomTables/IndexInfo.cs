using System;
#region extra using

using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.NullableReader;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Microsoft.Data.SqlClient;
using System.Data.Common;
using System.Linq.Expressions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Custom;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;

#endregion

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomTables
{
    #region IndexInfo-Klasse

    /// <summary>
    /// Informationen über einen Index
    /// </summary>
    public class IndexInfo
    {
        /// <summary>
        /// Name des Index
        /// </summary>
        public string index_name { get; set; }
        /// <summary>
        /// Spaltenname
        /// </summary>
        public string column_name { get; set; }
        /// <summary>
        /// Beschreibender Zusatz
        /// </summary>
        public string type_desc { get; set; }
        /// <summary>
        /// Eindeutig
        /// </summary>
        public int is_unique { get; set; }
        /// <summary>
        /// Index - Absteigend
        /// </summary>
        public int is_descending_key { get; set; }
        /// <summary>
        /// Primärindex
        /// </summary>
        public int is_primary_key { get; set; }
        /// <summary>
        /// Spaltenreihenfolge
        /// </summary>
        public int index_column_id { get; set; }
    }




    #endregion
}
