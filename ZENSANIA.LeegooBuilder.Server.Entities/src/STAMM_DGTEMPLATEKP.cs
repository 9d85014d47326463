/*
 * Holds a STAMM_DGTEMPLATEKP record with SPRACHE, NAME, BENENNUNG, STRID and integer settings, an
 * optional STAMM_DGTEXTMODULE and SYS_PROFILE, and collections of STAMM_DGCOMMENT,
 * STAMM_DGTEMPLATE and STAMM_DGTEMPLATEKPMATRIX rows. It reaches STAMM_DGTEXTMODULE in two ways.
 * One is directly through STAMM_DGTEXTMODULE_ID and its reference. The other is through
 * STAMM_DGTEMPLATE rows, which each carry both keys.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public class STAMM_DGTEMPLATEKP
    {
        /// <summary>
        /// The three collections start empty so rows can be added right away; the constructor sets
        /// nothing else.
        /// </summary>
        public STAMM_DGTEMPLATEKP()
        {
            this.STAMM_DGCOMMENT = new HashSet<STAMM_DGCOMMENT>();
            this.STAMM_DGTEMPLATE = new HashSet<STAMM_DGTEMPLATE>();
            this.STAMM_DGTEMPLATEKPMATRIX = new HashSet<STAMM_DGTEMPLATEKPMATRIX>();
        }
    
        public System.Guid STAMM_DGTEMPLATEKP_ID { get; set; }
        public string SPRACHE { get; set; }
        public string NAME { get; set; }
        public Nullable<System.Guid> STAMM_DGTEXTMODULE_ID { get; set; }
        public string BENENNUNG { get; set; }
        public Nullable<System.Guid> SYS_PROFILE_ID { get; set; }
        public Nullable<int> SUBSEQUENT { get; set; }
        public Nullable<int> SECTION { get; set; }
        public Nullable<int> LOCKING { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string STRID { get; set; }
    
        public virtual ICollection<STAMM_DGCOMMENT> STAMM_DGCOMMENT { get; set; }
        public virtual ICollection<STAMM_DGTEMPLATE> STAMM_DGTEMPLATE { get; set; }
        public virtual STAMM_DGTEXTMODULE STAMM_DGTEXTMODULE { get; set; }
        public virtual SYS_PROFILE SYS_PROFILE { get; set; }
        public virtual ICollection<STAMM_DGTEMPLATEKPMATRIX> STAMM_DGTEMPLATEKPMATRIX { get; set; }
    }
}
