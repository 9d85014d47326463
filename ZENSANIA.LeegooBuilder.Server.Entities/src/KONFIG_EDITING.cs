/*
 * Links a KONFIG_BASE row to a DEPENDID Guid and carries two KONFIG_BASE navigations, matching the
 * two KONFIG_EDITING collections on KONFIG_BASE.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class KONFIG_EDITING
    {
        public System.Guid KONFIG_EDITING_ID { get; set; }
        public Nullable<System.Guid> KONFIG_BASE_ID { get; set; }
        public Nullable<System.Guid> DEPENDID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        /// <summary>
        /// Which of KONFIG_BASE and KONFIG_BASE1 goes with KONFIG_BASE_ID or DEPENDID is not stated
        /// in this class.
        /// </summary>
        public virtual KONFIG_BASE KONFIG_BASE { get; set; }
        public virtual KONFIG_BASE KONFIG_BASE1 { get; set; }
    }
}
