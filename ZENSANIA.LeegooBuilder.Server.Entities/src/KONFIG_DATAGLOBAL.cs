/*
 * Holds one value tied to an FO_MERKMALDEF, optionally to a chosen FO_MERKMALVAL, and attached to
 * a KONFIG_BASE, a KONFIG_BELEG or both. The value itself is the string TDATA, with DATTYP as a
 * string and SCSOURCE, SYSEINH, REQSTATUS and INVISIBLE as nullable ints.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class KONFIG_DATAGLOBAL
    {
        public System.Guid KONFIG_DATAGLOBAL_ID { get; set; }
        /// <summary>
        /// Both KONFIG_BASE_ID and KONFIG_BELEG_ID are nullable, and nothing here requires exactly
        /// one of them, so a row may carry either, both or neither.
        /// </summary>
        public Nullable<System.Guid> KONFIG_BASE_ID { get; set; }
        public Nullable<System.Guid> KONFIG_BELEG_ID { get; set; }
        public Nullable<System.Guid> FO_MERKMALDEF_ID { get; set; }
        /// <summary>
        /// TDATA is stored as text whatever DATTYP holds; nothing in this class parses or checks
        /// it.
        /// </summary>
        public string TDATA { get; set; }
        public Nullable<int> SCSOURCE { get; set; }
        public string TEXTSOND { get; set; }
        public string TEXTINFO { get; set; }
        public Nullable<int> SYSEINH { get; set; }
        public Nullable<int> REQSTATUS { get; set; }
        public Nullable<int> INVISIBLE { get; set; }
        public string DATTYP { get; set; }
        public Nullable<System.Guid> FO_MERKMALVAL_ID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_MERKMALDEF FO_MERKMALDEF { get; set; }
        public virtual FO_MERKMALVAL FO_MERKMALVAL { get; set; }
        public virtual KONFIG_BASE KONFIG_BASE { get; set; }
        public virtual KONFIG_BELEG KONFIG_BELEG { get; set; }
    }
}
