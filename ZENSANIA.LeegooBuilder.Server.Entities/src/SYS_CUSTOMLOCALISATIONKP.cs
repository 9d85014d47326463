/*
 * A parent record holding TERM_ID, OBJ_TYP and PROPERTY strings and a nullable TRANSLATE_NOT
 * integer. It owns a collection of SYS_CUSTOMLOCALISATION child rows, and each child points back
 * here through its SYS_CUSTOMLOCALISATIONKP_ID and its navigation property.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_CUSTOMLOCALISATIONKP
    {
        /// <summary>
        /// Starts the child collection empty, so children can be added to a new parent without a
        /// null check.
        /// </summary>
        public SYS_CUSTOMLOCALISATIONKP()
        {
            this.SYS_CUSTOMLOCALISATION = new HashSet<SYS_CUSTOMLOCALISATION>();
        }
    
        public System.Guid SYS_CUSTOMLOCALISATIONKP_ID { get; set; }
        public string TERM_ID { get; set; }
        public string OBJ_TYP { get; set; }
        public string PROPERTY { get; set; }
        public Nullable<int> TRANSLATE_NOT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual ICollection<SYS_CUSTOMLOCALISATION> SYS_CUSTOMLOCALISATION { get; set; }
    }
}
