/*
 * One TERM string, tagged with a SPRACHE value, attached to a SYS_CUSTOMLOCALISATIONKP parent
 * through both an id and a navigation property.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_CUSTOMLOCALISATION
    {
        public System.Guid SYS_CUSTOMLOCALISATION_ID { get; set; }
        /// <summary>
        /// A plain Guid rather than a nullable one, so it always holds a value, even on a fresh
        /// instance where it was never assigned.
        /// </summary>
        public System.Guid SYS_CUSTOMLOCALISATIONKP_ID { get; set; }
        public string SPRACHE { get; set; }
        public string TERM { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> STATUS { get; set; }
    
        public virtual SYS_CUSTOMLOCALISATIONKP SYS_CUSTOMLOCALISATIONKP { get; set; }
    }
}
