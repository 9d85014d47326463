/*
 * Holds one FO_MERKMALVALDICTIONARY row, an OBJTEXT string keyed by SPRACHE for one FO_MERKMALVAL.
 * This class does not prevent two rows of one parent from sharing a SPRACHE.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_MERKMALVALDICTIONARY
    {
        public System.Guid FO_MERKMALVALDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> FO_MERKMALVAL_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_MERKMALVAL FO_MERKMALVAL { get; set; }
    }
}
