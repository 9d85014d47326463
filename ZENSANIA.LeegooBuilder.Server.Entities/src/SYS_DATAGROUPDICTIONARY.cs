/*
 * One OBJTEXT string, tagged with a SPRACHE value, for a SYS_DATAGROUP that is referenced both by
 * the nullable SYS_DATAGROUP_ID and by the navigation property. Nothing here keeps the two
 * references in step.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_DATAGROUPDICTIONARY
    {
        public System.Guid SYS_DATAGROUPDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> SYS_DATAGROUP_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual SYS_DATAGROUP SYS_DATAGROUP { get; set; }
    }
}
