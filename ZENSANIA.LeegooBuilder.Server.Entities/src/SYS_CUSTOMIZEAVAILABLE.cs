/*
 * A flat record of one customizable field entry, keyed by a Guid, that carries module, class,
 * property, table and field names along with display settings. It has no behaviour and no
 * navigation properties, so each value is whatever the loader or the caller assigns.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_CUSTOMIZEAVAILABLE
    {
        public System.Guid SYS_CUSTOMIZEAVAILABLE_ID { get; set; }
        public string MODNAME { get; set; }
        public string CLASSNAME { get; set; }
        public string PROPERTYNAME { get; set; }
        public string TABNAME { get; set; }
        public string FIELDNAME { get; set; }
        /// <summary>
        /// POSI and the other Nullable&lt;int&gt; settings stay null unless they are set, so
        /// readers need a fallback.
        /// </summary>
        public Nullable<int> POSI { get; set; }
        public string RULE { get; set; }
        public string COMMENT { get; set; }
        public string DATATYP { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> VIEWONLY { get; set; }
        public Nullable<int> NACHKOMMASTELLEN { get; set; }
        public Nullable<int> FIXED { get; set; }
        public string STATUS { get; set; }
        public Nullable<int> FIELDCATEGORY { get; set; }
    }
}
