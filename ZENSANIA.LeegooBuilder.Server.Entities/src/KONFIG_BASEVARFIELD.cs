/*
 * Holds one VARFIELD and VARDATA pair for a KONFIG_BASE row, reached through the nullable
 * KONFIG_BASE_ID and the KONFIG_BASE navigation.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Not partial, unlike KONFIG_BASE, so no other file can add members to this class.
    /// </summary>
    public class KONFIG_BASEVARFIELD
    {
        public System.Guid KONFIG_BASEVARFIELD_ID { get; set; }
        public Nullable<System.Guid> KONFIG_BASE_ID { get; set; }
        public Nullable<int> VARFIELD { get; set; }
        public string VARDATA { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual KONFIG_BASE KONFIG_BASE { get; set; }
    }
}
