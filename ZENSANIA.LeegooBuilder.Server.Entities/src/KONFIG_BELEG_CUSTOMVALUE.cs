/*
 * Joins one KONFIG_BELEG row to one KONFIG_BELEG_CUSTOMDEFINITION and keeps the value as the
 * string CUSTOM_VALUE.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class KONFIG_BELEG_CUSTOMVALUE
    {
        public System.Guid KONFIG_BELEG_CUSTOMVALUE_ID { get; set; }
        /// <summary>
        /// Both linking Guids are non-nullable, so every value row carries a definition ID and a
        /// KONFIG_BELEG_ID, each holding the default Guid until set.
        /// </summary>
        public System.Guid KONFIG_BELEG_CUSTOMDEFINITION_ID { get; set; }
        public System.Guid KONFIG_BELEG_ID { get; set; }
        public string CUSTOM_VALUE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual KONFIG_BELEG KONFIG_BELEG { get; set; }
        public virtual KONFIG_BELEG_CUSTOMDEFINITION KONFIG_BELEG_CUSTOMDEFINITION { get; set; }
    }
}
