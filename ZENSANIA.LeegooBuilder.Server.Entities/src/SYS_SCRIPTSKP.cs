/*
 * A script header record with LFDNR, NAME and DESCRIPTION strings and nullable CustomScriptType,
 * CustomScriptLockedStatus and CustomScriptExportStatus values. It owns SYS_SCRIPTSVERSIONS rows,
 * STAMM_BASE rows and SYS_SCRIPTSTESTASSIGNMENTS rows through three collections. The version rows
 * and the test assignment rows point back through a non-nullable SYS_SCRIPTSKP_ID.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_SCRIPTSKP
    {
        /// <summary>
        /// The three collections start empty, so a new header can be filled or enumerated without
        /// null checks.
        /// </summary>
        public SYS_SCRIPTSKP()
        {
            this.SYS_SCRIPTSVERSIONS = new HashSet<SYS_SCRIPTSVERSIONS>();
            this.STAMM_BASE = new HashSet<STAMM_BASE>();
            this.SYS_SCRIPTSTESTASSIGNMENTS = new HashSet<SYS_SCRIPTSTESTASSIGNMENTS>();
        }
    
        public System.Guid SYS_SCRIPTSKP_ID { get; set; }
        public string LFDNR { get; set; }
        public string DESCRIPTION { get; set; }
        public Nullable<CustomScriptType> TYPE { get; set; }
        public string NAME { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<CustomScriptLockedStatus> LOCKED { get; set; }
        public Nullable<CustomScriptExportStatus> EXPORTSTATUS { get; set; }
        /// <summary>
        /// A nullable Guid with no matching navigation property, so nothing in this class resolves
        /// what it refers to.
        /// </summary>
        public Nullable<System.Guid> SYS_SCRIPTS_IDREF { get; set; }
    
        public virtual ICollection<SYS_SCRIPTSVERSIONS> SYS_SCRIPTSVERSIONS { get; set; }
        public virtual ICollection<STAMM_BASE> STAMM_BASE { get; set; }
        public virtual ICollection<SYS_SCRIPTSTESTASSIGNMENTS> SYS_SCRIPTSTESTASSIGNMENTS { get; set; }
    }
}
