/*
 * Holds one FO_MERKMALLOGKP row, which owns four child sets: FO_AUSWAHLLOGAT, FO_MERKMALLOGAT,
 * FO_MERKMALLOGBM and FO_MERKMALLOGBT. Each child points back here through FO_MERKMALLOGKP_ID. The
 * row itself refers to an FO_CONFIGURATORKP and a STAMM_BAUKASTEN, and stores an FO_MERKMALDEF_ID
 * with no matching navigation property. The constructor fills the four sets with empty
 * collections.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class FO_MERKMALLOGKP
    {
        /// <summary>
        /// The four sets start empty, so children can be added before any load and Count reads 0
        /// rather than throwing.
        /// </summary>
        public FO_MERKMALLOGKP()
        {
            this.FO_AUSWAHLLOGAT = new HashSet<FO_AUSWAHLLOGAT>();
            this.FO_MERKMALLOGAT = new HashSet<FO_MERKMALLOGAT>();
            this.FO_MERKMALLOGBM = new HashSet<FO_MERKMALLOGBM>();
            this.FO_MERKMALLOGBT = new HashSet<FO_MERKMALLOGBT>();
        }
    
        public System.Guid FO_MERKMALLOGKP_ID { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATORKP_ID { get; set; }
        /// <summary>
        /// This is a bare Guid. No FO_MERKMALDEF navigation property exists on this class, so a
        /// caller must resolve it separately.
        /// </summary>
        public Nullable<System.Guid> FO_MERKMALDEF_ID { get; set; }
        public Nullable<System.Guid> STAMM_BAUKASTEN_ID { get; set; }
        public string TKZ { get; set; }
        public Nullable<int> POSI { get; set; }
        public Nullable<int> MEHRTREF { get; set; }
        public string COMMENT_ { get; set; }
        /// <summary>
        /// GUEVON and GUEBIS are strings here as well, so any comparison on them is textual unless
        /// they are parsed.
        /// </summary>
        public string GUEVON { get; set; }
        public string GUEBIS { get; set; }
        public Nullable<int> STATUS { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<FO_AUSWAHLLOGAT> FO_AUSWAHLLOGAT { get; set; }
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP { get; set; }
        public virtual ICollection<FO_MERKMALLOGAT> FO_MERKMALLOGAT { get; set; }
        public virtual ICollection<FO_MERKMALLOGBM> FO_MERKMALLOGBM { get; set; }
        public virtual ICollection<FO_MERKMALLOGBT> FO_MERKMALLOGBT { get; set; }
        public virtual STAMM_BAUKASTEN STAMM_BAUKASTEN { get; set; }
    }
}
