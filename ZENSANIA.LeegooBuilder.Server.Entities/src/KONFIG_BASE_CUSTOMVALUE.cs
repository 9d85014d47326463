/*
 * Joins one KONFIG_BASE row to one KONFIG_BASE_CUSTOMDEFINITION and keeps the value itself as the
 * string CUSTOM_VALUE.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class KONFIG_BASE_CUSTOMVALUE
    {
        public System.Guid KONFIG_BASE_CUSTOMVALUE_ID { get; set; }
        /// <summary>
        /// Both linking Guids are non-nullable, so every value row carries a definition ID and a
        /// base ID, each holding the default Guid until it is set.
        /// </summary>
        public System.Guid KONFIG_BASE_CUSTOMDEFINITION_ID { get; set; }
        public System.Guid KONFIG_BASE_ID { get; set; }
        public string CUSTOM_VALUE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual KONFIG_BASE KONFIG_BASE { get; set; }
        public virtual KONFIG_BASE_CUSTOMDEFINITION KONFIG_BASE_CUSTOMDEFINITION { get; set; }
    }
}
