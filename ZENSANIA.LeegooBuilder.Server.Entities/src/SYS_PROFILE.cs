/*
 * A record holding PROFCODE, PROFILNAME and DESCRIPTION with the SEPDECIMAL, DECIMALCOUNT,
 * SEPTHOUSEND, METRIC, DATEMASK, SHOWLOGIN and PRICEPOSTFIX settings. It also owns four
 * collections of STAMM_DGCOMMENT, STAMM_DGTEMPLATEKP, STAMM_DGTEXTMODULE and SYS_BENUTZER rows.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_PROFILE
    {
        /// <summary>
        /// All four collections start as empty HashSets, so a new instance can be enumerated or
        /// filled without null checks.
        /// </summary>
        public SYS_PROFILE()
        {
            this.STAMM_DGCOMMENT = new HashSet<STAMM_DGCOMMENT>();
            this.STAMM_DGTEMPLATEKP = new HashSet<STAMM_DGTEMPLATEKP>();
            this.STAMM_DGTEXTMODULE = new HashSet<STAMM_DGTEXTMODULE>();
            this.SYS_BENUTZER = new HashSet<SYS_BENUTZER>();
        }
    
        public System.Guid SYS_PROFILE_ID { get; set; }
        public Nullable<int> PROFCODE { get; set; }
        public string PROFILNAME { get; set; }
        public string DESCRIPTION { get; set; }
        public string SEPDECIMAL { get; set; }
        /// <summary>
        /// DECIMALCOUNT is stored as a string, unlike the Nullable&lt;int&gt; settings, so a reader
        /// must parse it and handle null or non-numeric text.
        /// </summary>
        public string DECIMALCOUNT { get; set; }
        public string SEPTHOUSEND { get; set; }
        public Nullable<int> METRIC { get; set; }
        public string DATEMASK { get; set; }
        public Nullable<int> SHOWLOGIN { get; set; }
        public string PRICEPOSTFIX { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<STAMM_DGCOMMENT> STAMM_DGCOMMENT { get; set; }
        public virtual ICollection<STAMM_DGTEMPLATEKP> STAMM_DGTEMPLATEKP { get; set; }
        public virtual ICollection<STAMM_DGTEXTMODULE> STAMM_DGTEXTMODULE { get; set; }
        public virtual ICollection<SYS_BENUTZER> SYS_BENUTZER { get; set; }
    }
}
