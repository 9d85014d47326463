/*
 * A parent record with TERM_ID, OBJ_TYP and PROPERTY strings and a nullable TRANSLATE_NOT integer.
 * It owns SYS_LOCALISATION children, which point back through their SYS_LOCALISATIONKP_ID.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_LOCALISATIONKP
    {
        /// <summary>
        /// The child set starts empty, so children can be added to a fresh instance directly.
        /// </summary>
        public SYS_LOCALISATIONKP()
        {
            this.SYS_LOCALISATION = new HashSet<SYS_LOCALISATION>();
        }
    
        public System.Guid SYS_LOCALISATIONKP_ID { get; set; }
        public string TERM_ID { get; set; }
        public string OBJ_TYP { get; set; }
        public string PROPERTY { get; set; }
        public Nullable<int> TRANSLATE_NOT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<SYS_LOCALISATION> SYS_LOCALISATION { get; set; }
    }
}
