/*
 * Links a SYS_BENUTZER_ID to a KONFIG_PROJEKT row; only the KONFIG_PROJEKT side has a navigation
 * property.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class KONFIG_FAVORITEPROJEKT
    {
        public System.Guid KONFIG_FAVORITEPROJEKT_ID { get; set; }
        /// <summary>
        /// SYS_BENUTZER_ID is a bare Guid with no navigation, so getting the user takes a separate
        /// lookup by this ID.
        /// </summary>
        public Nullable<System.Guid> SYS_BENUTZER_ID { get; set; }
        public Nullable<System.Guid> KONFIG_PROJEKT_ID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual KONFIG_PROJEKT KONFIG_PROJEKT { get; set; }
    }
}
