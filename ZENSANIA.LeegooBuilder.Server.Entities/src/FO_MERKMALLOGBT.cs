/*
 * Holds one FO_MERKMALLOGBT row under an FO_MERKMALLOGKP. It carries two nullable numbers, CONDNR
 * and RULENR, plus OPERATOR and MWERT strings.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_MERKMALLOGBT
    {
        public System.Guid FO_MERKMALLOGBT_ID { get; set; }
        public Nullable<System.Guid> FO_MERKMALLOGKP_ID { get; set; }
        public Nullable<int> CONDNR { get; set; }
        /// <summary>
        /// CONDNR and RULENR are independent nullable ints. With either null, an equality test
        /// against a number is false, for example (int?)null == 3.
        /// </summary>
        public Nullable<int> RULENR { get; set; }
        public string OPERATOR { get; set; }
        public string MWERT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_MERKMALLOGKP FO_MERKMALLOGKP { get; set; }
    }
}
