/*
 * A standalone record that pairs a NAME and a DESCRIPTION with a STATEMENT string, an ELSEVALUE
 * string and a nullable integer TYPE. It has no navigation properties and no logic, so the text is
 * stored and returned exactly as assigned.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_CUSTOMQUERIES
    {
        public System.Guid SYS_CUSTOMQUERIES_ID { get; set; }
        public Nullable<int> TYPE { get; set; }
        public string NAME { get; set; }
        public string DESCRIPTION { get; set; }
        public string STATEMENT { get; set; }
        public string ELSEVALUE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    }
}
