/*
 * Holds one FO_EXCELPARAMS row, tied to its FO_EXCELFILES parent by a nullable FO_EXCELFILES_ID.
 * It carries PARAMID and PARAMNAME strings, a nullable SHEETNR and a CELL string.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public partial class FO_EXCELPARAMS
    {
        public System.Guid FO_EXCELPARAMS_ID { get; set; }
        public Nullable<System.Guid> FO_EXCELFILES_ID { get; set; }
        public string PARAMID { get; set; }
        public string PARAMNAME { get; set; }
        /// <summary>
        /// This is nullable, so readers must handle a missing value before doing arithmetic or
        /// comparisons with it.
        /// </summary>
        public Nullable<int> SHEETNR { get; set; }
        public string CELL { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual FO_EXCELFILES FO_EXCELFILES { get; set; }
    }
}
