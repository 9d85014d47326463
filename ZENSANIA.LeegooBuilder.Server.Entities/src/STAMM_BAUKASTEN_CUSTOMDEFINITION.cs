/*
 * Describes one custom field that STAMM_BAUKASTEN_CUSTOMVALUE rows refer to by
 * STAMM_BAUKASTEN_CUSTOMDEFINITION_ID, with its FIELDNAME, TERM_ID, PROPERTYNAME, DATATYPE,
 * FIELDLENGTH, DATAGRP and LFD values. The values themselves sit in the
 * STAMM_BAUKASTEN_CUSTOMVALUE collection, which the constructor starts empty.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public class STAMM_BAUKASTEN_CUSTOMDEFINITION
    {
        public STAMM_BAUKASTEN_CUSTOMDEFINITION()
        {
            this.STAMM_BAUKASTEN_CUSTOMVALUE = new HashSet<STAMM_BAUKASTEN_CUSTOMVALUE>();
        }
    
        public System.Guid STAMM_BAUKASTEN_CUSTOMDEFINITION_ID { get; set; }
        public string FIELDNAME { get; set; }
        public string TERM_ID { get; set; }
        public string PROPERTYNAME { get; set; }
        /// <summary>
        /// DATATYPE and FIELDLENGTH are plain values; nothing in these classes checks a
        /// CUSTOM_VALUE string against them.
        /// </summary>
        public string DATATYPE { get; set; }
        public Nullable<int> FIELDLENGTH { get; set; }
        public string DATAGRP { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> LFD { get; set; }
    
        public virtual ICollection<STAMM_BAUKASTEN_CUSTOMVALUE> STAMM_BAUKASTEN_CUSTOMVALUE { get; set; }
    }
}
