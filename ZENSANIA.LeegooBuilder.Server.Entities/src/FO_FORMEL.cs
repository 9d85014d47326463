/*
 * Holds one FO_FORMEL row with NAME, FORMEL and COMMENT_ strings plus stamp fields. It is tied to
 * one FO_CONFIGURATORKP through a nullable FO_CONFIGURATORKP_ID and a navigation property, which
 * this class does not keep in step.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_FORMEL
    {
        public System.Guid FO_FORMEL_ID { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATORKP_ID { get; set; }
        public string NAME { get; set; }
        public string FORMEL { get; set; }
        public string COMMENT_ { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP { get; set; }
    }
}
