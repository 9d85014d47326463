/*
 * Describes one custom field that companies can carry: its field, term and property names, a data
 * type string, an optional length, a data group and an optional LFD number. The values stored for
 * companies are gathered in STAMM_FIRMA_CUSTOMVALUE.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;

    public class STAMM_FIRMA_CUSTOMDEFINITION
    {
        public STAMM_FIRMA_CUSTOMDEFINITION()
        {
            // The constructor starts with an empty value set, so a new definition can take values
            // without a null check. Nothing in this class checks a value against DATATYPE or
            // FIELDLENGTH.
            this.STAMM_FIRMA_CUSTOMVALUE = new HashSet<STAMM_FIRMA_CUSTOMVALUE>();
        }

        public System.Guid STAMM_FIRMA_CUSTOMDEFINITION_ID { get; set; }
        public string FIELDNAME { get; set; }
        public string TERM_ID { get; set; }
        public string PROPERTYNAME { get; set; }
        public string DATATYPE { get; set; }
        public Nullable<int> FIELDLENGTH { get; set; }
        public string DATAGRP { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> LFD { get; set; }
    
        public virtual ICollection<STAMM_FIRMA_CUSTOMVALUE> STAMM_FIRMA_CUSTOMVALUE { get; set; }
    }
}
