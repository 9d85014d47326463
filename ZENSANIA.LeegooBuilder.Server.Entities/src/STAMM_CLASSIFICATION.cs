/*
 * Holds a STAMM_CLASSIFICATION record with POSI, PAREN, BUSIFIELD and LFDNR values. It links to
 * STAMM_ATTRDEF and STAMM_BASE rows and to STAMM_CLASSDICTIONARY texts, and to other
 * STAMM_CLASSIFICATION rows through the STAMM_CLASSIFICATION1 collection and the
 * STAMM_CLASSIFICATION2 reference. The constructor starts all four collections empty.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public class STAMM_CLASSIFICATION
    {
        public STAMM_CLASSIFICATION()
        {
            this.STAMM_ATTRDEF = new HashSet<STAMM_ATTRDEF>();
            this.STAMM_BASE = new HashSet<STAMM_BASE>();
            this.STAMM_CLASSDICTIONARY = new HashSet<STAMM_CLASSDICTIONARY>();
            // STAMM_CLASSIFICATION does not override Equals, so this set keeps two distinct
            // instances with the same STAMM_CLASSIFICATION_ID as two entries.
            STAMM_CLASSIFICATION1 = new HashSet<STAMM_CLASSIFICATION>();
        }
    
        public System.Guid STAMM_CLASSIFICATION_ID { get; set; }
        public Nullable<int> POSI { get; set; }
        public Nullable<System.Guid> PAREN { get; set; }
        public Nullable<int> BUSIFIELD { get; set; }
        public string LFDNR { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<STAMM_ATTRDEF> STAMM_ATTRDEF { get; set; }
        public virtual ICollection<STAMM_BASE> STAMM_BASE { get; set; }
        public virtual ICollection<STAMM_CLASSDICTIONARY> STAMM_CLASSDICTIONARY { get; set; }
        public virtual ICollection<STAMM_CLASSIFICATION> STAMM_CLASSIFICATION1 { get; set; }
        /// <summary>
        /// This reference and the PAREN Guid are separate properties; setting one does not update
        /// the other.
        /// </summary>
        public virtual STAMM_CLASSIFICATION STAMM_CLASSIFICATION2 { get; set; }
    }
}
