/*
 * Carries a raw SQL statement across a data contract; ToString gives the statement, or an empty
 * string when it is null.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    [DataContract]
    public class SqlQuery
    {
        public SqlQuery(string sql)
        {
            this.SQL = sql;
        }

        [DataMember]
        public string SQL { get; set; }

        public override string ToString()
        {
            if (SQL != null)
                return SQL;
            else
                return "";
        }
    }
}
