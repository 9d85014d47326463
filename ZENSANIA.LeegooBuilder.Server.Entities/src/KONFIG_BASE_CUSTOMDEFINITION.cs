/*
 * Describes one custom field by FIELDNAME, TERM_ID, PROPERTYNAME, DATATYPE, FIELDLENGTH, DATAGRP
 * and LFD, and collects the KONFIG_BASE_CUSTOMVALUE rows that refer to it. The constructor starts
 * that collection empty, so values can be added at once.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class KONFIG_BASE_CUSTOMDEFINITION
    {
        public KONFIG_BASE_CUSTOMDEFINITION()
        {
            this.KONFIG_BASE_CUSTOMVALUE = new HashSet<KONFIG_BASE_CUSTOMVALUE>();
        }
    
        public System.Guid KONFIG_BASE_CUSTOMDEFINITION_ID { get; set; }
        public string FIELDNAME { get; set; }
        public string TERM_ID { get; set; }
        public string PROPERTYNAME { get; set; }
        /// <summary>
        /// DATATYPE and FIELDLENGTH are only stored; no value is converted or length-checked
        /// against them in these classes.
        /// </summary>
        public string DATATYPE { get; set; }
        public Nullable<int> FIELDLENGTH { get; set; }
        public string DATAGRP { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> LFD { get; set; }
    
        public virtual ICollection<KONFIG_BASE_CUSTOMVALUE> KONFIG_BASE_CUSTOMVALUE { get; set; }
    }
}
