/*
 * Joins one SYS_SCRIPTSKP to one SYS_BENUTZER. Both ids are non-nullable Guids, so each instance
 * always carries a value for both sides, and each side can also be reached through its own
 * navigation property.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_SCRIPTSTESTASSIGNMENTS
    {
        public System.Guid SYS_SCRIPTSTESTASSIGNMENTS_ID { get; set; }
        public System.Guid SYS_SCRIPTSKP_ID { get; set; }
        public System.Guid SYS_BENUTZER_ID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual SYS_BENUTZER SYS_BENUTZER { get; set; }
        public virtual SYS_SCRIPTSKP SYS_SCRIPTSKP { get; set; }
    }
}
