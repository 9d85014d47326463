/*
 * Pairs a RESOURCE string and an ACTION string with a SYS_USERGROUP, which it references through a
 * nullable id and a navigation property. It also carries a CHECKSUM string that this class neither
 * computes nor checks.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_GROUPRIGHTS
    {
        public System.Guid SYS_GROUPRIGHTS_ID { get; set; }
        public Nullable<System.Guid> SYS_USERGROUP_ID { get; set; }
        public string RESOURCE { get; set; }
        public string ACTION { get; set; }
        public string CHECKSUM { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
    
        public virtual SYS_USERGROUP SYS_USERGROUP { get; set; }
    }
}
