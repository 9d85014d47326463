/*
 * Holds one code entry: DATAGRP and SPRACHE strings, nullable LFD and POSI numbers, DEVS and DEVAL
 * strings, audit columns and an optional SYS_DATAGROUP link. The text DATAGRP and the Guid
 * SYS_DATAGROUP_ID are separate properties that this class does not keep in agreement.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;

    public class SYS_CODES
    {
        public System.Guid SYS_CODES_ID { get; set; }
        public string DATAGRP { get; set; }
        public string SPRACHE { get; set; }
        public Nullable<int> LFD { get; set; }
        public Nullable<int> POSI { get; set; }
        public string DEVS { get; set; }
        public string DEVAL { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<System.Guid> SYS_DATAGROUP_ID { get; set; }
    
        public virtual SYS_DATAGROUP SYS_DATAGROUP { get; set; }
    }
}
