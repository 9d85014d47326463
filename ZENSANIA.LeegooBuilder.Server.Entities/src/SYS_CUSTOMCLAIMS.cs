/*
 * Holds one custom claim as ACTION, RESOURCE and DESCRIPTION strings with a nullable IDENTIFIER
 * and audit columns. It has no constructor and no navigation properties, so nothing in this class
 * links a claim to users or groups.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;

    public class SYS_CUSTOMCLAIMS
    {
        public System.Guid SYS_CUSTOMCLAIMS_ID { get; set; }
        public string ACTION { get; set; }
        public string DESCRIPTION { get; set; }
        public Nullable<int> IDENTIFIER { get; set; }
        public string RESOURCE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    }
}
