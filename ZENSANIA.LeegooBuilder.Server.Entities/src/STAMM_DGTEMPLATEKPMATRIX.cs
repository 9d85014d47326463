/*
 * Links a STAMM_DGTEMPLATEKP and a STAMM_FIRMA together with a BUSIFIELD integer. Each key is
 * nullable, and each linked entity can also be reached through its reference.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    
    public class STAMM_DGTEMPLATEKPMATRIX
    {
        public System.Guid STAMM_DGTEMPLATEKPMATRIX_ID { get; set; }
        public Nullable<System.Guid> STAMM_DGTEMPLATEKP_ID { get; set; }
        /// <summary>
        /// BUSIFIELD is a bare nullable int here, with no reference object behind it.
        /// </summary>
        public Nullable<int> BUSIFIELD { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual STAMM_DGTEMPLATEKP STAMM_DGTEMPLATEKP { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA { get; set; }
    }
}
