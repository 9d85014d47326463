/*
 * Holds one FO_EXCELFILES row. It has a named binary payload in EXCELDATA, an optional link to its
 * FO_CONFIGURATORKP, and a set of FO_EXCELPARAMS rows that each point back here through
 * FO_EXCELFILES_ID.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;
    
    public partial class FO_EXCELFILES
    {
        public FO_EXCELFILES()
        {
            // The set starts empty, so a new file can receive parameters at once.
            this.FO_EXCELPARAMS = new HashSet<FO_EXCELPARAMS>();
        }
    
        public System.Guid FO_EXCELFILES_ID { get; set; }
        public string EXCELNAME { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATORKP_ID { get; set; }
        public string DESCRIPTION { get; set; }
        /// <summary>
        /// The setter keeps the array reference it is given, so later writes to that array change
        /// this row's data too. Null is accepted.
        /// </summary>
        public byte[] EXCELDATA { get; set; }
        public Nullable<int> GLOBALUSE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP { get; set; }
        public virtual ICollection<FO_EXCELPARAMS> FO_EXCELPARAMS { get; set; }
    }
}
