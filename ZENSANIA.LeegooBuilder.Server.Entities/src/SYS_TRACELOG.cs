/*
 * A standalone trace entry with SEVERITY, ORIGIN, MESSAGE, HOST and REFERENCE strings, and the
 * user name kept as text in REC_USERNAME.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_TRACELOG
    {
        public System.Guid SYS_TRACELOG_ID { get; set; }
        public string SEVERITY { get; set; }
        public string ORIGIN { get; set; }
        public string MESSAGE { get; set; }
        public string REC_USERNAME { get; set; }
        /// <summary>
        /// Unlike the REC_ and CHG_ fields of the other entities here, these four are non-nullable,
        /// so an unset one holds its type's default value instead of null.
        /// </summary>
        public System.DateTime REC_DATE { get; set; }
        public System.Guid REC_USER { get; set; }
        public System.DateTime CHG_DATE { get; set; }
        public System.Guid CHG_USER { get; set; }
        public string HOST { get; set; }
        public string REFERENCE { get; set; }
    }
}
