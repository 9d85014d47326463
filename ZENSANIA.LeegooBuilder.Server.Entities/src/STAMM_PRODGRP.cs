/*
 * Holds one product group entry as the nullable ints BUSIFIELD, POSI, PRODGRPMAIN and PRODGRP plus
 * audit columns. It gathers the STAMM_BASE rows that refer to it in a set that the constructor
 * creates empty, so the set is never null on a new instance.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;

    public class STAMM_PRODGRP
    {
        public STAMM_PRODGRP()
        {
            this.STAMM_BASE = new HashSet<STAMM_BASE>();
        }

        public System.Guid STAMM_PRODGRP_ID { get; set; }
        public Nullable<int> BUSIFIELD { get; set; }
        public Nullable<int> POSI { get; set; }
        public Nullable<int> PRODGRPMAIN { get; set; }
        public Nullable<int> PRODGRP { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<STAMM_BASE> STAMM_BASE { get; set; }
    }
}
