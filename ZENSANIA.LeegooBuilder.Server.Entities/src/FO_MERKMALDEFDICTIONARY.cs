/*
 * Holds one FO_MERKMALDEFDICTIONARY row, an OBJTEXT string keyed by SPRACHE for one FO_MERKMALDEF.
 * Nothing in this class prevents duplicate SPRACHE values under the same parent.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_MERKMALDEFDICTIONARY
    {
        public System.Guid FO_MERKMALDEFDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> FO_MERKMALDEF_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_MERKMALDEF FO_MERKMALDEF { get; set; }
    }
}
