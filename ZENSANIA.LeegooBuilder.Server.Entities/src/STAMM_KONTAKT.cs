/*
 * Holds one contact person row: names, title, department, phone numbers, e-mail, notes, ten free
 * fields and audit columns, plus links to documents, companies and users. The constructor gives
 * all nine collection navigations an empty HashSet, while the single STAMM_FIRMA1 reference starts
 * null.
 */
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;

    public class STAMM_KONTAKT
    {
        public STAMM_KONTAKT()
        {
            this.KONFIG_BELEG = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG1 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG2 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG3 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG4 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG5 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG6 = new HashSet<KONFIG_BELEG>();
            this.STAMM_FIRMA = new HashSet<STAMM_FIRMA>();
            this.SYS_BENUTZER = new HashSet<SYS_BENUTZER>();
        }

        public System.Guid STAMM_KONTAKT_ID { get; set; }
        /// <summary>
        /// This key is nullable, so a contact may belong to no company. The scalar and the
        /// STAMM_FIRMA1 navigation are separate properties, and setting one does not set the other.
        /// </summary>
        public Nullable<System.Guid> STAMM_FIRMA_ID { get; set; }
        public string PERSONID { get; set; }
        public Nullable<int> STATUS { get; set; }
        public Nullable<int> TYPE { get; set; }
        public Nullable<int> GESCHLECHT { get; set; }
        public string NAME { get; set; }
        public string NAMESC { get; set; }
        public string VORNAME { get; set; }
        public string TITEL { get; set; }
        public string ABT { get; set; }
        public Nullable<int> STELLUNG { get; set; }
        public string TEL { get; set; }
        public string TELMOBIL { get; set; }
        public string FAX { get; set; }
        public string EMAIL { get; set; }
        public string TELPRIV { get; set; }
        public string NOTIZ { get; set; }
        public string ASSISTENT { get; set; }
        public string F1 { get; set; }
        public string F2 { get; set; }
        public string F3 { get; set; }
        public string F4 { get; set; }
        public string F5 { get; set; }
        public string F6 { get; set; }
        public string F7 { get; set; }
        public string F8 { get; set; }
        public string F9 { get; set; }
        public string F10 { get; set; }
        public Nullable<int> BUSIFIELD { get; set; }
        /// <summary>
        /// Each _U property pairs with an unsuffixed one above, such as EMAIL with EMAIL_U.
        /// STELLUNG_U is a nullable int like STELLUNG, and the others are strings. No setter copies
        /// a value between the two properties of a pair.
        /// </summary>
        public string EMAIL_U { get; set; }
        public string TELPRIV_U { get; set; }
        public string FAX_U { get; set; }
        public string TELMOBIL_U { get; set; }
        public string TEL_U { get; set; }
        public Nullable<int> STELLUNG_U { get; set; }
        public string ABT_U { get; set; }
        public string TITEL_U { get; set; }
        public string VORNAME_U { get; set; }
        public string NAME_U { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
    
        /// <summary>
        /// The seven KONFIG_BELEG collections, KONFIG_BELEG through KONFIG_BELEG6, are independent
        /// sets of the same type. A document added to one is absent from all the rest.
        /// </summary>
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG1 { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG2 { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG3 { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG4 { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG5 { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG6 { get; set; }
        /// <summary>
        /// The STAMM_FIRMA collection and the single STAMM_FIRMA1 are the contact-side ends of the
        /// two company links that STAMM_FIRMA holds as STAMM_KONTAKT1 and STAMM_KONTAKT.
        /// </summary>
        public virtual ICollection<STAMM_FIRMA> STAMM_FIRMA { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA1 { get; set; }
        public virtual ICollection<SYS_BENUTZER> SYS_BENUTZER { get; set; }
    }
}
