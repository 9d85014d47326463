/*
 * A standalone PARAMETER and VALUE pair with a REMARK. Both are plain strings, so any typed
 * setting has to be converted by the code that reads it.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_SETTINGS
    {
        public System.Guid SYS_SETTINGS_ID { get; set; }
        public string PARAMETER { get; set; }
        public string VALUE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public string REMARK { get; set; }
    }
}
