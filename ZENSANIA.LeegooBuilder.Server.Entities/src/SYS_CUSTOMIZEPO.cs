/*
 * A per-field customization row that points to its SYS_CUSTOMIZEKP header in two ways: by the
 * nullable SYS_CUSTOMIZEKP_ID and by a navigation property. It also holds the module, table and
 * field names plus layout and formatting settings. No code here keeps the id and the navigation
 * reference in step, so a caller that sets one must see to the other.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_CUSTOMIZEPO
    {
        public System.Guid SYS_CUSTOMIZEPO_ID { get; set; }
        /// <summary>
        /// This id is nullable, so a row can exist with no header id at all.
        /// </summary>
        public Nullable<System.Guid> SYS_CUSTOMIZEKP_ID { get; set; }
        public string MODNAME { get; set; }
        public string TABNAME { get; set; }
        public string FIELDNAME { get; set; }
        public string STATUS { get; set; }
        public Nullable<int> POSI { get; set; }
        public Nullable<int> VIEWONLY { get; set; }
        public string ANWEISUNG { get; set; }
        public Nullable<int> NACHKOMMASTELLEN { get; set; }
        public string VIEWCODE { get; set; }
        public string DATATYP { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> TABNO { get; set; }
        public Nullable<int> FIXED { get; set; }
        public Nullable<int> FIELDCATEGORY { get; set; }
        public string COMMENT { get; set; }
        public Nullable<int> REQUIRED { get; set; }
        public Nullable<int> TITLE { get; set; }
        public Nullable<int> ALIGNMENT { get; set; }
        public string FONTFORMAT { get; set; }
    
        public virtual SYS_CUSTOMIZEKP SYS_CUSTOMIZEKP { get; set; }
    }
}
