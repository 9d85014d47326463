/*
 * Links a nullable integer PERMISSION to one SYS_TOOLS entry and one SYS_USERGROUP, each
 * referenced by a nullable id and by a navigation property. It also carries a CHECKSUM string that
 * is neither computed nor checked here.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_TOOLRIGHTS
    {
        public System.Guid SYS_TOOLRIGHTS_ID { get; set; }
        public Nullable<System.Guid> SYS_TOOLS_ID { get; set; }
        public Nullable<System.Guid> SYS_USERGROUP_ID { get; set; }
        public Nullable<int> PERMISSION { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string CHECKSUM { get; set; }
    
        public virtual SYS_TOOLS SYS_TOOLS { get; set; }
        public virtual SYS_USERGROUP SYS_USERGROUP { get; set; }
    }
}
