/*
 * Describes one custom field for KONFIG_BELEG rows by FIELDNAME, TERM_ID, PROPERTYNAME, DATATYPE,
 * FIELDLENGTH, DATAGRP and LFD, and collects the KONFIG_BELEG_CUSTOMVALUE rows that refer to it.
 * The constructor starts that collection empty.
 */
using System;
using System.Collections.Generic;

namespace  ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class KONFIG_BELEG_CUSTOMDEFINITION
    {
        public KONFIG_BELEG_CUSTOMDEFINITION()
        {
            this.KONFIG_BELEG_CUSTOMVALUE = new HashSet<KONFIG_BELEG_CUSTOMVALUE>();
        }
    
        public System.Guid KONFIG_BELEG_CUSTOMDEFINITION_ID { get; set; }
        public string FIELDNAME { get; set; }
        public string TERM_ID { get; set; }
        public string PROPERTYNAME { get; set; }
        /// <summary>
        /// DATATYPE and FIELDLENGTH are only stored; CUSTOM_VALUE stays a string, and no conversion
        /// or length check against them happens here.
        /// </summary>
        public string DATATYPE { get; set; }
        public Nullable<int> FIELDLENGTH { get; set; }
        public string DATAGRP { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> LFD { get; set; }
    
        public virtual ICollection<KONFIG_BELEG_CUSTOMVALUE> KONFIG_BELEG_CUSTOMVALUE { get; set; }
    }
}
