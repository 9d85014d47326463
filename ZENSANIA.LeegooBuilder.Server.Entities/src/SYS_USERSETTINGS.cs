/*
 * Stores one setting for a user as a PARAMETER and VALUE string pair, linked to its owner both by
 * SYS_BENUTZER_ID and by the SYS_BENUTZER property.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_USERSETTINGS
    {
        public System.Guid SYS_USERSETTINGS_ID { get; set; }
        public System.Guid SYS_BENUTZER_ID { get; set; }
        public string PARAMETER { get; set; }
        public string VALUE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string KONTEXT { get; set; }

        /// <summary>
        /// Nothing here keeps this reference and SYS_BENUTZER_ID in step; each is set on its own.
        /// </summary>
        public virtual SYS_BENUTZER SYS_BENUTZER { get; set; }
    }
}
