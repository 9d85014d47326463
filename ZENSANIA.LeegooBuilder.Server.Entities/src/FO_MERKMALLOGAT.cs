/*
 * Holds one FO_MERKMALLOGAT row under an FO_MERKMALLOGKP, numbered by a nullable RULENR. It
 * carries a set of A-prefixed string values together with stamp fields.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_MERKMALLOGAT
    {
        public System.Guid FO_MERKMALLOGAT_ID { get; set; }
        public Nullable<System.Guid> FO_MERKMALLOGKP_ID { get; set; }
        public Nullable<int> RULENR { get; set; }
        /// <summary>
        /// ARANGE through AVISIBLE are all strings rather than bool or int, so any yes/no or
        /// numeric reading of them happens outside this class.
        /// </summary>
        public string ARANGE { get; set; }
        public string AVALUE { get; set; }
        public string AENABLED { get; set; }
        public string AVIEWONLY { get; set; }
        public string AMULTSEL { get; set; }
        public string AINFOTEXT { get; set; }
        public string AFORMULA { get; set; }
        public string AVISIBLE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_MERKMALLOGKP FO_MERKMALLOGKP { get; set; }
    }
}
