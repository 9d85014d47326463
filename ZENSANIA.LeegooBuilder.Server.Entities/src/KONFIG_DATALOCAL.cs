/*
 * Holds one value tied to a STAMM_ATTRDEF, optionally to a chosen STAMM_ATTRVAL, and attached to a
 * KONFIG_BASE, a KONFIG_BELEG or both, with the value kept as the string TDATA. It has the same
 * layout as KONFIG_DATAGLOBAL but points at STAMM attribute rows instead of FO rows.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class KONFIG_DATALOCAL
    {
        public System.Guid KONFIG_DATALOCAL_ID { get; set; }
        /// <summary>
        /// KONFIG_BASE_ID and KONFIG_BELEG_ID are both nullable, and no rule here makes one of them
        /// required.
        /// </summary>
        public Nullable<System.Guid> KONFIG_BASE_ID { get; set; }
        public Nullable<System.Guid> KONFIG_BELEG_ID { get; set; }
        public Nullable<System.Guid> STAMM_ATTRDEF_ID { get; set; }
        public string TDATA { get; set; }
        public Nullable<int> SYSEINH { get; set; }
        public string DATTYP { get; set; }
        public Nullable<System.Guid> STAMM_ATTRVAL_ID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> SCSOURCE { get; set; }
    
        public virtual KONFIG_BASE KONFIG_BASE { get; set; }
        public virtual KONFIG_BELEG KONFIG_BELEG { get; set; }
        public virtual STAMM_ATTRDEF STAMM_ATTRDEF { get; set; }
        public virtual STAMM_ATTRVAL STAMM_ATTRVAL { get; set; }
    }
}
