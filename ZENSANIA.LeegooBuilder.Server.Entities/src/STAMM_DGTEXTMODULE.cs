/*
 * Holds a STAMM_DGTEXTMODULE record with SPRACHE, DOKART, BENENNUNG, BEMERKUNG, LFDNR, raw bytes
 * in FILEDATA alongside FILEEXT, and an optional SYS_PROFILE. STAMM_DGCOMMENT, STAMM_DGTEMPLATE
 * and STAMM_DGTEMPLATEKP rows point back to it, and the constructor starts those three collections
 * empty.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public class STAMM_DGTEXTMODULE
    {
        public STAMM_DGTEXTMODULE()
        {
            this.STAMM_DGCOMMENT = new HashSet<STAMM_DGCOMMENT>();
            this.STAMM_DGTEMPLATE = new HashSet<STAMM_DGTEMPLATE>();
            this.STAMM_DGTEMPLATEKP = new HashSet<STAMM_DGTEMPLATEKP>();
        }
    
        public System.Guid STAMM_DGTEXTMODULE_ID { get; set; }
        public string SPRACHE { get; set; }
        public Nullable<int> DOKART { get; set; }
        public string BENENNUNG { get; set; }
        public string BEMERKUNG { get; set; }
        /// <summary>
        /// FILEDATA is an array, so the getter hands out the stored array itself. Changing an
        /// element through one holder changes it for all of them. Null means no array at all, while
        /// an empty array means zero bytes.
        /// </summary>
        public byte[] FILEDATA { get; set; }
        public Nullable<System.Guid> SYS_PROFILE_ID { get; set; }
        public Nullable<int> SUBSEQUENT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string FILEEXT { get; set; }
        public string LFDNR { get; set; }
    
        public virtual ICollection<STAMM_DGCOMMENT> STAMM_DGCOMMENT { get; set; }
        public virtual ICollection<STAMM_DGTEMPLATE> STAMM_DGTEMPLATE { get; set; }
        public virtual ICollection<STAMM_DGTEMPLATEKP> STAMM_DGTEMPLATEKP { get; set; }
        public virtual SYS_PROFILE SYS_PROFILE { get; set; }
    }
}
