/*
 * Holds one FO_CONFIGURATOR row, linked up to a single FO_CONFIGURATORKP and down to sets of
 * FO_GUIDEFS, KONFIG_BASE and STAMM_BASE rows. The constructor gives every collection an empty
 * set, so callers can add children to a new instance straight away.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class FO_CONFIGURATOR
    {
        /// <summary>
        /// Each HashSet starts empty, so Count is 0 and Add works without a null check. The setters
        /// still allow a caller to replace a set, including with null.
        /// </summary>
        public FO_CONFIGURATOR()
        {
            this.FO_GUIDEFS = new HashSet<FO_GUIDEFS>();
            this.KONFIG_BASE = new HashSet<KONFIG_BASE>();
            this.STAMM_BASE = new HashSet<STAMM_BASE>();
        }
    
        public System.Guid FO_CONFIGURATOR_ID { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATORKP_ID { get; set; }
        public string VERSION { get; set; }
        public string BEMERKUNG { get; set; }
        public Nullable<int> FREIG { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP { get; set; }
        public virtual ICollection<FO_GUIDEFS> FO_GUIDEFS { get; set; }
        public virtual ICollection<KONFIG_BASE> KONFIG_BASE { get; set; }
        public virtual ICollection<STAMM_BASE> STAMM_BASE { get; set; }
    }
}
