/*
 * Stores one text for an optional STAMM_BASE item in the language named by SPRACHE. It holds
 * BENENNUNG, nullable type, output and status codes, an index string, optional file bytes, and
 * separate creator and translator Guids with their dates.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;

    public class STAMM_TEXT
    {
        public System.Guid STAMM_TEXT_ID { get; set; }
        public Nullable<System.Guid> STAMM_BASE_ID { get; set; }
        public string SPRACHE { get; set; }
        public Nullable<int> TBSART { get; set; }
        public string BENENNUNG { get; set; }
        public Nullable<int> TXTAUS { get; set; }
        public Nullable<int> TXTSTAT { get; set; }
        public string TXTIDX { get; set; }
        public Nullable<System.DateTime> DATE_TRANSLATOR { get; set; }
        /// <summary>
        /// CREATOR and TRANSLATOR are nullable Guids, and the class also has two SYS_BENUTZER
        /// navigations, SYS_BENUTZER and SYS_BENUTZER1. Nothing in this class ties a Guid to a
        /// navigation, so setting one leaves the other unchanged.
        /// </summary>
        public Nullable<System.Guid> TRANSLATOR { get; set; }
        public Nullable<System.DateTime> DATE_CREATOR { get; set; }
        public Nullable<System.Guid> CREATOR { get; set; }
        public byte[] FILEDATA { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }

        public Nullable<System.Guid> CHG_USER { get; set; }
    
        public virtual STAMM_BASE STAMM_BASE { get; set; }
        public virtual SYS_BENUTZER SYS_BENUTZER { get; set; }
        public virtual SYS_BENUTZER SYS_BENUTZER1 { get; set; }
    }
}
