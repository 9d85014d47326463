/*
 * Holds one FO_CONFIGURATORKP row, which acts as the hub of the FO_ classes shown.
 * FO_CONFIGURATOR, FO_EXCELFILES, FO_FORMEL, FO_LOOKUP, FO_MERKMALDEF, FO_MERKMALGRP and
 * FO_MERKMALLOGKP rows each carry an FO_CONFIGURATORKP_ID and are collected here as sets. The row
 * also refers to one STAMM_BAUKASTENKP and to other rows of its own type. Its constructor fills
 * all nine collections with empty sets, so none is null on a fresh instance.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class FO_CONFIGURATORKP
    {
        /// <summary>
        /// Every set starts empty, so adding a child to a new instance needs no null check.
        /// </summary>
        public FO_CONFIGURATORKP()
        {
            this.FO_CONFIGURATOR = new HashSet<FO_CONFIGURATOR>();
            this.FO_CONFIGURATORKP1 = new HashSet<FO_CONFIGURATORKP>();
            this.FO_EXCELFILES = new HashSet<FO_EXCELFILES>();
            this.FO_FORMEL = new HashSet<FO_FORMEL>();
            this.FO_LOOKUP = new HashSet<FO_LOOKUP>();
            this.FO_MERKMALDEF = new HashSet<FO_MERKMALDEF>();
            // This is a second, separate set of FO_MERKMALDEF, and FO_MERKMALDEF likewise has two
            // FO_CONFIGURATORKP references. Code must therefore pick the set that matches the
            // association it means.
            this.FO_MERKMALDEF1 = new HashSet<FO_MERKMALDEF>();
            this.FO_MERKMALGRP = new HashSet<FO_MERKMALGRP>();
            this.FO_MERKMALLOGKP = new HashSet<FO_MERKMALLOGKP>();
        }
    
        public System.Guid FO_CONFIGURATORKP_ID { get; set; }
        public string KFID { get; set; }
        public string KFCODE { get; set; }
        /// <summary>
        /// This is nullable, and it is not synchronised with the STAMM_BAUKASTENKP navigation
        /// property by this class.
        /// </summary>
        public Nullable<System.Guid> STAMM_BAUKASTENKP_ID { get; set; }
        public string KFBENENN { get; set; }
        public Nullable<int> TOPFKZ { get; set; }
        public Nullable<System.Guid> TOPFID { get; set; }
        public string PRODCODEMASK { get; set; }
        public string VARICODEMASK { get; set; }
        public string INFOTEXT { get; set; }
        public Nullable<int> HASGUI { get; set; }
        public string RULETEXT { get; set; }
        public string BOOLPROPERTIES { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> CONFIGURINGEXPANDLEVEL { get; set; }
    
        public virtual ICollection<FO_CONFIGURATOR> FO_CONFIGURATOR { get; set; }
        public virtual STAMM_BAUKASTENKP STAMM_BAUKASTENKP { get; set; }
        /// <summary>
        /// FO_CONFIGURATORKP1 and FO_CONFIGURATORKP2 link this type to itself, as a set of other
        /// FO_CONFIGURATORKP rows and one single row. Nothing here prevents a cycle, so recursive
        /// walks over them need their own guard.
        /// </summary>
        public virtual ICollection<FO_CONFIGURATORKP> FO_CONFIGURATORKP1 { get; set; }
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP2 { get; set; }
        public virtual ICollection<FO_EXCELFILES> FO_EXCELFILES { get; set; }
        public virtual ICollection<FO_FORMEL> FO_FORMEL { get; set; }
        public virtual ICollection<FO_LOOKUP> FO_LOOKUP { get; set; }
        public virtual ICollection<FO_MERKMALDEF> FO_MERKMALDEF { get; set; }
        public virtual ICollection<FO_MERKMALDEF> FO_MERKMALDEF1 { get; set; }
        public virtual ICollection<FO_MERKMALGRP> FO_MERKMALGRP { get; set; }
        public virtual ICollection<FO_MERKMALLOGKP> FO_MERKMALLOGKP { get; set; }
    }
}
