/*
 * Holds a STAMM_BAUKASTENKP record with its NAME, STRID, integer settings and audit values, plus
 * collections of related FO_CONFIGURATORKP, STAMM_BASE and STAMM_BAUKASTEN rows. Each
 * STAMM_BAUKASTEN on the other side carries its own STAMM_BAUKASTENKP_ID and STAMM_BAUKASTENKP
 * reference, but adding one to this collection sets neither.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public class STAMM_BAUKASTENKP
    {
        /// <summary>
        /// All three collections start empty rather than null, so a new instance can be filled
        /// without a null check.
        /// </summary>
        public STAMM_BAUKASTENKP()
        {
            this.FO_CONFIGURATORKP = new HashSet<FO_CONFIGURATORKP>();
            this.STAMM_BASE = new HashSet<STAMM_BASE>();
            this.STAMM_BAUKASTEN = new HashSet<STAMM_BAUKASTEN>();
        }
    
        public System.Guid STAMM_BAUKASTENKP_ID { get; set; }
        public string NAME { get; set; }
        public Nullable<int> FREIG { get; set; }
        public Nullable<int> TYP { get; set; }
        public Nullable<int> BUSIFIELD { get; set; }
        public Nullable<int> CUSTOMERCONFIGURATOR { get; set; }
        public string STRID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<FO_CONFIGURATORKP> FO_CONFIGURATORKP { get; set; }
        public virtual ICollection<STAMM_BASE> STAMM_BASE { get; set; }
        public virtual ICollection<STAMM_BAUKASTEN> STAMM_BAUKASTEN { get; set; }
    }
}
