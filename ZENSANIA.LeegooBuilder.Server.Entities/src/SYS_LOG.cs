/*
 * A standalone record of an EVENT string with two free-text values, DATA_1 and DATA_2, and
 * nullable REC_ and CHG_ values. It has no relations and no logic.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_LOG
    {
        public System.Guid SYS_LOG_ID { get; set; }
        public string EVENT { get; set; }
        public string DATA_1 { get; set; }
        public string DATA_2 { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    }
}
