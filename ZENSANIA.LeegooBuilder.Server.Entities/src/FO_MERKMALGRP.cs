/*
 * Holds one FO_MERKMALGRP row for an FO_CONFIGURATORKP, with a nullable LFD number and a NAME. It
 * gathers FO_MERKMALDEF rows and FO_MERKMALGRPDICTIONARY texts, and links to other FO_MERKMALGRP
 * rows through a set and a single reference.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class FO_MERKMALGRP
    {
        /// <summary>
        /// All three sets start empty, so definitions, sub-rows and texts can be added to a fresh
        /// instance without null checks.
        /// </summary>
        public FO_MERKMALGRP()
        {
            this.FO_MERKMALDEF = new HashSet<FO_MERKMALDEF>();
            this.FO_MERKMALGRP1 = new HashSet<FO_MERKMALGRP>();
            this.FO_MERKMALGRPDICTIONARY = new HashSet<FO_MERKMALGRPDICTIONARY>();
        }
    
        public System.Guid FO_MERKMALGRP_ID { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATORKP_ID { get; set; }
        public Nullable<int> LFD { get; set; }
        public string NAME { get; set; }
        /// <summary>
        /// PARENT is a plain nullable Guid. This class does not tie it to FO_MERKMALGRP2 or
        /// FO_MERKMALGRP1, so setting it changes neither.
        /// </summary>
        public Nullable<System.Guid> PARENT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP { get; set; }
        public virtual ICollection<FO_MERKMALDEF> FO_MERKMALDEF { get; set; }
        public virtual ICollection<FO_MERKMALGRP> FO_MERKMALGRP1 { get; set; }
        public virtual FO_MERKMALGRP FO_MERKMALGRP2 { get; set; }
        public virtual ICollection<FO_MERKMALGRPDICTIONARY> FO_MERKMALGRPDICTIONARY { get; set; }
    }
}
