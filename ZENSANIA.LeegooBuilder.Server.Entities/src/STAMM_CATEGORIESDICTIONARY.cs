/*
 * Holds one SPRACHE and TEXT pair for a STAMM_CATEGORIES row, linked by the nullable
 * STAMM_CATEGORIES_ID and the STAMM_CATEGORIES reference; a null key leaves the text tied to no
 * category.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public class STAMM_CATEGORIESDICTIONARY
    {
        public System.Guid STAMM_CATEGORIESDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> STAMM_CATEGORIES_ID { get; set; }
        public string SPRACHE { get; set; }
        public string TEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual STAMM_CATEGORIES STAMM_CATEGORIES { get; set; }
    }
}
