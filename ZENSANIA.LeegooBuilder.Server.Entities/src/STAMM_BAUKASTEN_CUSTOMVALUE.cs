/*
 * Stores one custom value as a string and links a STAMM_BAUKASTEN row to a
 * STAMM_BAUKASTEN_CUSTOMDEFINITION, both through two Guid keys and through the two references.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public class STAMM_BAUKASTEN_CUSTOMVALUE
    {
        public System.Guid STAMM_BAUKASTEN_CUSTOMVALUE_ID { get; set; }
        /// <summary>
        /// Both keys are non-nullable Guids, unlike most keys in these entities, so an instance
        /// whose keys were never set holds the default Guid rather than null.
        /// </summary>
        public System.Guid STAMM_BAUKASTEN_CUSTOMDEFINITION_ID { get; set; }
        public System.Guid STAMM_BAUKASTEN_ID { get; set; }
        public string CUSTOM_VALUE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual STAMM_BAUKASTEN STAMM_BAUKASTEN { get; set; }
        public virtual STAMM_BAUKASTEN_CUSTOMDEFINITION STAMM_BAUKASTEN_CUSTOMDEFINITION { get; set; }
    }
}
