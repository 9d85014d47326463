/*
 * Holds one FO_MERKMALVAL row under an FO_MERKMALDEF. It has a nullable LFDW number, an MWERT
 * string, nullable integer settings, optional binary FILEDATA and an optional STAMM_IMAGES link.
 * It owns FO_MERKMALVALDICTIONARY texts and a set of KONFIG_DATAGLOBAL rows.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class FO_MERKMALVAL
    {
        /// <summary>
        /// Both sets start empty, so texts and KONFIG_DATAGLOBAL rows can be attached to a new
        /// value at once.
        /// </summary>
        public FO_MERKMALVAL()
        {
            this.FO_MERKMALVALDICTIONARY = new HashSet<FO_MERKMALVALDICTIONARY>();
            this.KONFIG_DATAGLOBAL = new HashSet<KONFIG_DATAGLOBAL>();
        }
    
        public System.Guid FO_MERKMALVAL_ID { get; set; }
        public Nullable<System.Guid> FO_MERKMALDEF_ID { get; set; }
        /// <summary>
        /// This is nullable, so sorting by it puts null values first in an ascending LINQ OrderBy,
        /// because the default comparer orders null below any number.
        /// </summary>
        public Nullable<int> LFDW { get; set; }
        public string MWERT { get; set; }
        public Nullable<int> DEFAU { get; set; }
        public string COMMENT_ { get; set; }
        public Nullable<int> NOTMULTISELECTABLE { get; set; }
        public string GUEVON { get; set; }
        public string GUEBIS { get; set; }
        public Nullable<System.Guid> STAMM_IMAGES_ID { get; set; }
        /// <summary>
        /// The property keeps the array reference it is given, so changing that array afterwards
        /// also changes this row's data. FILEDATAKZ is set separately.
        /// </summary>
        public byte[] FILEDATA { get; set; }
        public Nullable<int> FILEDATAKZ { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_MERKMALDEF FO_MERKMALDEF { get; set; }
        public virtual STAMM_IMAGES STAMM_IMAGES { get; set; }
        public virtual ICollection<FO_MERKMALVALDICTIONARY> FO_MERKMALVALDICTIONARY { get; set; }
        public virtual ICollection<KONFIG_DATAGLOBAL> KONFIG_DATAGLOBAL { get; set; }
    }
}
