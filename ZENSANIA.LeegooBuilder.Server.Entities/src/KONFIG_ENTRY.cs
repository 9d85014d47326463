/*
 * Records one DATST, STATUS and DESCRIPTION for a KONFIG_BASE row together with the SYS_BENUTZER
 * it names, keeping both the Guid keys and the navigation objects.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class KONFIG_ENTRY
    {
        public System.Guid KONFIG_ENTRY_ID { get; set; }
        public Nullable<System.Guid> KONFIG_BASE_ID { get; set; }
        public Nullable<System.DateTime> DATST { get; set; }
        /// <summary>
        /// SYS_BENUTZER_ID and the SYS_BENUTZER navigation are set independently; changing one does
        /// not update the other.
        /// </summary>
        public Nullable<System.Guid> SYS_BENUTZER_ID { get; set; }
        public Nullable<int> STATUS { get; set; }
        public string DESCRIPTION { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual KONFIG_BASE KONFIG_BASE { get; set; }
        public virtual SYS_BENUTZER SYS_BENUTZER { get; set; }
    }
}
