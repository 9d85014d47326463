/*
 * Holds one OBJTEXT string for a SPRACHE value and a KONFIG_BASE row, with LFDNR as a further
 * string.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Not partial, so no other file can add members to this class.
    /// </summary>
    public class KONFIG_DICTIONARY
    {
        public System.Guid KONFIG_DICTIONARY_ID { get; set; }
        public Nullable<System.Guid> KONFIG_BASE_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string LFDNR { get; set; }
    
        public virtual KONFIG_BASE KONFIG_BASE { get; set; }
    }
}
