/*
 * Holds a TCOMMENT string and a LANGUAGE value tied to a STAMM_DGTEXTMODULE, a STAMM_DGTEMPLATEKP
 * and a SYS_PROFILE, each linked through a nullable Guid key and a reference.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public class STAMM_DGCOMMENT
    {
        public System.Guid STAMM_DGCOMMENT_ID { get; set; }
        /// <summary>
        /// All three keys are nullable, so a comment can exist with any of them unset, and this
        /// class does not fill the references from the keys.
        /// </summary>
        public Nullable<System.Guid> STAMM_DGTEXTMODULE_ID { get; set; }
        public string LANGUAGE { get; set; }
        public string TCOMMENT { get; set; }
        public Nullable<System.Guid> STAMM_DGTEMPLATEKP_ID { get; set; }
        public Nullable<System.Guid> SYS_PROFILE_ID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual STAMM_DGTEMPLATEKP STAMM_DGTEMPLATEKP { get; set; }
        public virtual STAMM_DGTEXTMODULE STAMM_DGTEXTMODULE { get; set; }
        public virtual SYS_PROFILE SYS_PROFILE { get; set; }
    }
}
