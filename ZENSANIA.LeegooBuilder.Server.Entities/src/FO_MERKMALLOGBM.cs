/*
 * Holds one FO_MERKMALLOGBM row under an FO_MERKMALLOGKP, pairing a nullable CONDNR with a NAME
 * string.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_MERKMALLOGBM
    {
        public System.Guid FO_MERKMALLOGBM_ID { get; set; }
        public Nullable<System.Guid> FO_MERKMALLOGKP_ID { get; set; }
        /// <summary>
        /// Nullable, so an absent number must be handled before it is compared or used to match
        /// other rows.
        /// </summary>
        public Nullable<int> CONDNR { get; set; }
        public string NAME { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_MERKMALLOGKP FO_MERKMALLOGKP { get; set; }
    }
}
