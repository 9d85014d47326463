/*
 * Holds one SPRACHE and OBJTEXT pair for a STAMM_BASE row, in the same shape as
 * STAMM_CLASSDICTIONARY. It is linked by the nullable STAMM_BASE_ID and by the STAMM_BASE
 * reference, which this class does not keep in step.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public class STAMM_DICTIONARY
    {
        public System.Guid STAMM_DICTIONARY_ID { get; set; }
        public Nullable<System.Guid> STAMM_BASE_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual STAMM_BASE STAMM_BASE { get; set; }
    }
}
