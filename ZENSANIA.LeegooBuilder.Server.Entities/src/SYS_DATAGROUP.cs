/*
 * A record holding a DATAGRP string and a nullable CUSTOMIZEFLAG. It owns SYS_CODES rows and
 * SYS_DATAGROUPDICTIONARY text rows through two collections.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_DATAGROUP
    {
        /// <summary>
        /// Both collections begin as empty HashSets, so a new instance can be enumerated or filled
        /// without null checks.
        /// </summary>
        public SYS_DATAGROUP()
        {
            this.SYS_CODES = new HashSet<SYS_CODES>();
            this.SYS_DATAGROUPDICTIONARY = new HashSet<SYS_DATAGROUPDICTIONARY>();
        }
    
        public System.Guid SYS_DATAGROUP_ID { get; set; }
        public string DATAGRP { get; set; }
        public Nullable<int> CUSTOMIZEFLAG { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<SYS_CODES> SYS_CODES { get; set; }
        public virtual ICollection<SYS_DATAGROUPDICTIONARY> SYS_DATAGROUPDICTIONARY { get; set; }
    }
}
