/*
 * Holds one FO_LOOKUP row for an FO_CONFIGURATORKP. It has NAME, STATEMENT, COMMENT and ELSEVAL
 * strings plus two nullable integers, SINGLEVALUE and NOCACHE.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_LOOKUP
    {
        public System.Guid FO_LOOKUP_ID { get; set; }
        /// <summary>
        /// LFDNR is a string, so ordering by it is textual: "10" sorts before "9" unless the value
        /// is parsed first.
        /// </summary>
        public string LFDNR { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATORKP_ID { get; set; }
        public string NAME { get; set; }
        public string STATEMENT { get; set; }
        public string COMMENT { get; set; }
        public string ELSEVAL { get; set; }
        public Nullable<int> SINGLEVALUE { get; set; }
        public Nullable<int> NOCACHE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP { get; set; }
    }
}
