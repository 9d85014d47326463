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
    #region ColumnInfo-Klasse

    /// <summary>
    /// Spalteninformation
    /// </summary>
    public class ColumnInfo
    {
        /// <summary>
        /// Spaltenname
        /// </summary>
        public string COLUMN_NAME { get; set; }
        /// <summary>
        /// Position der Spalte
        /// </summary>
        public int ORDINAL_POSITION { get; set; }
        /// <summary>
        /// Nullwerte erlaubt ("YES"/"NO")
        /// </summary>
        public string IS_NULLABLE { get; set; }
        /// <summary>
        /// Datentyp als Text
        /// </summary>
        public string DATA_TYPE { get; set; }
        /// <summary>
        /// Länge oder Breite
        /// </summary>
        public int CHARACTER_MAXIMUM_LENGTH { get; set; }
        /// <summary>
        /// Spaltengenauigkeit
        /// </summary>
        public int NUMERIC_PRECISION { get; set; }
        /// <summary>
        /// Nachkommastellen der Spalte
        /// </summary>
        public int NUMERIC_SCALE { get; set; }
        /// <summary>
        /// Genauigkeit bei Datumswerten
        /// </summary>
        public int DATETIME_PRECISION { get; set; }

        /// <summary>
        /// Besetzt eine Columns-Instanz mit den Information aus ColumnInfo
        /// </summary>
        /// <param name="column">Die zu besetzende Spalte</param>
        internal void Assign(Column column)
        {
            column._SequentialNumber = ORDINAL_POSITION;
            column._ColumnName = COLUMN_NAME;
            // Only the exact text "YES" allows nulls; "NO", any other text or null gives false.
            column._AllowNulls = IS_NULLABLE == "YES";
            column.ColumnDataTypeString = DATA_TYPE;
            // The switch runs on the data type text just assigned, so ColumnLength takes its value
            // from a different property depending on the type.
            switch (column.ColumnDataTypeString)
            {
                case "nchar":
                case "nvarchar":
                case "char":
                case "varchar":
                case "varbinary":
                case "binary":
                    // For character and binary types the length is the maximum character or byte
                    // count.
                    column.ColumnLength = CHARACTER_MAXIMUM_LENGTH;
                    break;
                case "datetime":
                case "datetime2":
                    // For datetime types, ColumnLength holds the precision, not a length.
                    column.ColumnLength = DATETIME_PRECISION;
                    break;
                default:
                    // Every other type, including numeric types, takes precision and scale. For
                    // decimal(18,4), ColumnLength becomes 18 and ColumnScale becomes 4.
                    // ColumnScale is set only in this branch.
                    column.ColumnLength = NUMERIC_PRECISION;
                    column.ColumnScale = NUMERIC_SCALE;
                    break;
            }


        }

    }



    #endregion

}
