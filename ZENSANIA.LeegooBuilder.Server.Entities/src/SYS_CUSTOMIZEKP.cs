/*
 * A named header record that links to many SYS_BENUTZER rows and many SYS_CUSTOMIZEPO rows through
 * two collections, alongside nullable REC_ and CHG_ date and user values.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_CUSTOMIZEKP
    {
        /// <summary>
        /// Both collections start as empty HashSets, so code can add to them or enumerate them on a
        /// new instance without a null check.
        /// </summary>
        public SYS_CUSTOMIZEKP()
        {
            this.SYS_BENUTZER = new HashSet<SYS_BENUTZER>();
            this.SYS_CUSTOMIZEPO = new HashSet<SYS_CUSTOMIZEPO>();
        }
    
        public System.Guid SYS_CUSTOMIZEKP_ID { get; set; }
        public string NAME { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<SYS_BENUTZER> SYS_BENUTZER { get; set; }
        public virtual ICollection<SYS_CUSTOMIZEPO> SYS_CUSTOMIZEPO { get; set; }
    }
}
