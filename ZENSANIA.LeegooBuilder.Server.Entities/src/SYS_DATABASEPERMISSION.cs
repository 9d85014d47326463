/*
 * Links a GROUPNAME to a DATABASENAME string and derives two read-only parts from that string by
 * splitting it on '@'.
 */
using ZENSANIA.LeegooBuilder.Server.Entities;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public class SYS_DATABASEPERMISSION
    {
        public System.Guid SYS_DATABASEPERMISSION_ID { get; set; }
        public string GROUPNAME { get; set; }
        public string DATABASENAME { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }

        /// <summary>
        /// Splits DATABASENAME again on every read and returns the text after '@' only when there
        /// is exactly one '@'. For example, "db@srv" gives "srv", while "db", an empty string or
        /// "a@b@c" gives null. DATABASENAME must be non-null, because the Split call on a null
        /// string throws.
        /// </summary>
        public string ServerName
        {
            get
            {
                var array = DATABASENAME.Split('@');
                return array.Length == 2 ? array[1] : null;
            }
        }

        /// <summary>
        /// Uses the same split and rules as ServerName but returns the part before '@', so "db@srv"
        /// gives "db".
        /// </summary>
        public string DatabaseName
        {
            get
            {
                var array = DATABASENAME.Split('@');
                return array.Length == 2 ? array[0] : null;
            }
        }
    }
}
