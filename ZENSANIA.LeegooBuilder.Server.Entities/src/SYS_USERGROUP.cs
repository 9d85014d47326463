/*
 * Holds one user-group row as plain properties plus three collections of related rows. The
 * constructor gives each collection an empty HashSet, so callers can add related rows without a
 * null check.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_USERGROUP
    {
        public SYS_USERGROUP()
        {
            // Because the sets start empty, a new group reports zero related rows instead of null.
            // A later setter call can still replace any set, including with null.
            this.SYS_BENUTZERGRP = new HashSet<SYS_BENUTZERGRP>();
            this.SYS_GROUPRIGHTS = new HashSet<SYS_GROUPRIGHTS>();
            this.SYS_TOOLRIGHTS = new HashSet<SYS_TOOLRIGHTS>();
        }
        /// <summary>
        /// Guid is a value type, so a new instance holds Guid.Empty until a key is assigned;
        /// nothing here generates one.
        /// </summary>
        public System.Guid SYS_USERGROUP_ID { get; set; }
        public string GROUPNAME { get; set; }
        public string CHECKSUM { get; set; }
        public string GROUPID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> GROUPTYPE { get; set; }

        public virtual ICollection<SYS_BENUTZERGRP> SYS_BENUTZERGRP { get; set; }
        public virtual ICollection<SYS_GROUPRIGHTS> SYS_GROUPRIGHTS { get; set; }
        public virtual ICollection<SYS_TOOLRIGHTS> SYS_TOOLRIGHTS { get; set; }
    }
}
