/*
 * Holds one SPRACHE and OBJTEXT pair for a STAMM_CLASSIFICATION row, reached through the nullable
 * STAMM_CLASSIFICATION_ID or the STAMM_CLASSIFICATION reference, which are set independently of
 * each other.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public class STAMM_CLASSDICTIONARY
    {
        public System.Guid STAMM_CLASSDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> STAMM_CLASSIFICATION_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual STAMM_CLASSIFICATION STAMM_CLASSIFICATION { get; set; }
    }
}
