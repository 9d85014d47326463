/*
 * Holds one FO_GUIDEFSDICTIONARY row, an OBJTEXT string keyed by a SPRACHE string for one
 * FO_GUIDEFS parent. Nothing in this class stops two rows of the same parent from sharing a
 * SPRACHE.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_GUIDEFSDICTIONARY
    {
        public System.Guid FO_GUIDEFSDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> FO_GUIDEFS_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_GUIDEFS FO_GUIDEFS { get; set; }
    }
}
