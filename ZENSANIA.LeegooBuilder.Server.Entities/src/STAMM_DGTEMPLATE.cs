/*
 * Links a STAMM_DGTEMPLATEKP to a STAMM_DGTEXTMODULE through two nullable Guid keys and their
 * references, and carries POSI, IMAGEIDX, INSUMMARY and LFDNR values for that link.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public class STAMM_DGTEMPLATE
    {
        public System.Guid STAMM_DGTEMPLATE_ID { get; set; }
        /// <summary>
        /// POSI, IMAGEIDX and INSUMMARY are nullable ints, so null is kept apart from 0 and any
        /// reader must handle it.
        /// </summary>
        public Nullable<int> POSI { get; set; }
        public Nullable<int> IMAGEIDX { get; set; }
        public Nullable<int> INSUMMARY { get; set; }
        public Nullable<System.Guid> STAMM_DGTEMPLATEKP_ID { get; set; }
        public Nullable<System.Guid> STAMM_DGTEXTMODULE_ID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string LFDNR { get; set; }
    
        public virtual STAMM_DGTEMPLATEKP STAMM_DGTEMPLATEKP { get; set; }
        public virtual STAMM_DGTEXTMODULE STAMM_DGTEXTMODULE { get; set; }
    }
}
