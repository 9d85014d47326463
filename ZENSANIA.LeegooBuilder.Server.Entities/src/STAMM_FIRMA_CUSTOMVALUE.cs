/*
 * Stores one custom value for one company, linking a STAMM_FIRMA to a
 * STAMM_FIRMA_CUSTOMDEFINITION. Both foreign-key Guids are non-nullable, so each row names exactly
 * one company and one definition.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;

    public class STAMM_FIRMA_CUSTOMVALUE
    {
        public System.Guid STAMM_FIRMA_CUSTOMVALUE_ID { get; set; }
        public System.Guid STAMM_FIRMA_CUSTOMDEFINITION_ID { get; set; }
        public System.Guid STAMM_FIRMA_ID { get; set; }
        /// <summary>
        /// The value is kept as a string whatever DATATYPE the definition declares, so callers must
        /// do any parsing.
        /// </summary>
        public string CUSTOM_VALUE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual STAMM_FIRMA STAMM_FIRMA { get; set; }
        public virtual STAMM_FIRMA_CUSTOMDEFINITION STAMM_FIRMA_CUSTOMDEFINITION { get; set; }
    }
}
