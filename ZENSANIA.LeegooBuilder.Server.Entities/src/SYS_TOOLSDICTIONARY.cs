/*
 * One OBJTEXT string, tagged with a SPRACHE value, for a SYS_TOOLS entry that is referenced by
 * both the nullable SYS_TOOLS_ID and the navigation property. It has the same shape as
 * SYS_DATAGROUPDICTIONARY.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_TOOLSDICTIONARY
    {
        public System.Guid SYS_TOOLSDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> SYS_TOOLS_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual SYS_TOOLS SYS_TOOLS { get; set; }
    }
}
