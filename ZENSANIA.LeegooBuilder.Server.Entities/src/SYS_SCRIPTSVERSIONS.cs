/*
 * One numbered SCRIPT text under a SYS_SCRIPTSKP, with a nullable CustomScriptStatus, a
 * RELEASECOMMENT and an optional EXPORTESPID.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_SCRIPTSVERSIONS
    {
        public System.Guid SYS_SCRIPTSVERSIONS_ID { get; set; }
        public System.Guid SYS_SCRIPTSKP_ID { get; set; }
        /// <summary>
        /// A plain int, so an unassigned VERSION reads as 0 rather than null. The class does not
        /// check that version numbers are unique for each header.
        /// </summary>
        public int VERSION { get; set; }
        public string SCRIPT { get; set; }
        public Nullable<CustomScriptStatus> STATUS { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<System.Guid> EXPORTESPID { get; set; }
        public string RELEASECOMMENT { get; set; }
    
        public virtual SYS_SCRIPTSKP SYS_SCRIPTSKP { get; set; }
    }
}
