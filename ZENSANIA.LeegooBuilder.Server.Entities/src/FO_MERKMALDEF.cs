/*
 * Holds one FO_MERKMALDEF row, the widest of the FO_ classes shown. It has a DATTYP and a FORMAT
 * string, three nullable doubles (RANGEVON, RANGEBIS and DEFAUNUM), many nullable integer
 * settings, optional binary FILEDATA and a DEFAULTTEXT. It belongs to an FO_MERKMALGRP and to
 * FO_CONFIGURATORKP through two separate references. It owns sets of FO_MERKMALVAL rows,
 * FO_MERKMALDEFDICTIONARY texts and KONFIG_DATAGLOBAL rows.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class FO_MERKMALDEF
    {
        /// <summary>
        /// All three sets start empty, so values and texts can be attached to a new instance
        /// immediately.
        /// </summary>
        public FO_MERKMALDEF()
        {
            this.FO_MERKMALDEFDICTIONARY = new HashSet<FO_MERKMALDEFDICTIONARY>();
            this.FO_MERKMALVAL = new HashSet<FO_MERKMALVAL>();
            this.KONFIG_DATAGLOBAL = new HashSet<KONFIG_DATAGLOBAL>();
        }
    
        public System.Guid FO_MERKMALDEF_ID { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATORKP_ID { get; set; }
        public Nullable<System.Guid> FO_MERKMALGRP_ID { get; set; }
        public Nullable<int> LFDM { get; set; }
        public string NAME { get; set; }
        public Nullable<int> SYSEINH { get; set; }
        public string DATTYP { get; set; }
        /// <summary>
        /// Lifted comparisons with a null double return false. For example, with RANGEVON null,
        /// both 5 &gt;= RANGEVON and 5 &lt; RANGEVON are false, so check HasValue before comparing.
        /// </summary>
        public Nullable<double> RANGEVON { get; set; }
        public Nullable<double> RANGEBIS { get; set; }
        public string FORMAT { get; set; }
        public Nullable<double> DEFAUNUM { get; set; }
        /// <summary>
        /// GUEVON and GUEBIS are strings, so any comparison on them is textual unless they are
        /// parsed first.
        /// </summary>
        public string GUEVON { get; set; }
        public string GUEBIS { get; set; }
        public string COMMENT_ { get; set; }
        public Nullable<int> MULSEL { get; set; }
        public Nullable<int> REQCLASS { get; set; }
        public Nullable<int> REQSTATUS { get; set; }
        public Nullable<int> SUPERP { get; set; }
        public Nullable<int> AUSGLEV { get; set; }
        public Nullable<System.Guid> STAMM_IMAGES_ID { get; set; }
        public Nullable<int> FUEHREND { get; set; }
        public Nullable<int> MUSTFILL { get; set; }
        public Nullable<System.Guid> FREMDTOPFID { get; set; }
        /// <summary>
        /// FILEDATA keeps the array reference it is assigned. FILEDATAKZ is a separate nullable int
        /// that this class does not derive from FILEDATA.
        /// </summary>
        public byte[] FILEDATA { get; set; }
        public Nullable<int> FILEDATAKZ { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> NOGUI { get; set; }
        public string DEFAULTTEXT { get; set; }
        public Nullable<int> FIXED { get; set; }
    
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP { get; set; }
        /// <summary>
        /// FO_CONFIGURATORKP and FO_CONFIGURATORKP1 are two distinct references to the same type,
        /// just as FO_CONFIGURATORKP holds two FO_MERKMALDEF sets.
        /// </summary>
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP1 { get; set; }
        public virtual FO_MERKMALGRP FO_MERKMALGRP { get; set; }
        public virtual STAMM_IMAGES STAMM_IMAGES { get; set; }
        public virtual ICollection<FO_MERKMALDEFDICTIONARY> FO_MERKMALDEFDICTIONARY { get; set; }
        public virtual ICollection<FO_MERKMALVAL> FO_MERKMALVAL { get; set; }
        public virtual ICollection<KONFIG_DATAGLOBAL> KONFIG_DATAGLOBAL { get; set; }
    }
}
