/*
 * Holds one FO_AUSWAHLLOGAT row. It has a Guid key, an optional Guid pointing at its owning
 * FO_MERKMALLOGKP, a nullable RULENR, several free strings and paired date and Guid stamp fields.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_AUSWAHLLOGAT
    {
        public System.Guid FO_AUSWAHLLOGAT_ID { get; set; }
        /// <summary>
        /// This is nullable, so a row may exist with no owner. This plain property is not kept in
        /// step with the FO_MERKMALLOGKP navigation property below, so setting one leaves the other
        /// unchanged.
        /// </summary>
        public Nullable<System.Guid> FO_MERKMALLOGKP_ID { get; set; }
        public Nullable<int> RULENR { get; set; }
        public string MENGE { get; set; }
        public string PREIS { get; set; }
        public string BAUSTEINID { get; set; }
        public string INFO { get; set; }
        public string SPEC { get; set; }
        public string FORMULA { get; set; }
        public string GEWICHT { get; set; }
        public string KOSTEN { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string USED { get; set; }
    
        public virtual FO_MERKMALLOGKP FO_MERKMALLOGKP { get; set; }
    }
}
