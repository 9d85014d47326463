/*
 * Joins one user to one user group through the nullable SYS_BENUTZER_ID and SYS_USERGROUP_ID Guids
 * and their matching navigations, so a user in several groups has one row per group. Each row also
 * carries audit columns and a CHECKSUM string.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;

    public class SYS_BENUTZERGRP
    {
        public System.Guid SYS_BENUTZERGRP_ID { get; set; }
        public Nullable<System.Guid> SYS_USERGROUP_ID { get; set; }
        public Nullable<System.Guid> SYS_BENUTZER_ID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string CHECKSUM { get; set; }
    
        public virtual SYS_BENUTZER SYS_BENUTZER { get; set; }
        public virtual SYS_USERGROUP SYS_USERGROUP { get; set; }
    }
}
