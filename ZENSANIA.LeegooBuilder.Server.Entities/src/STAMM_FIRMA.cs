/*
 * Holds one company row as a plain property bag: scalar columns for identity, names, address,
 * contact channels, ten free fields and numeric codes, plus navigation properties to documents,
 * projects, base items, custom values, contacts and other companies. The class has no behaviour
 * beyond its constructor, which gives every collection navigation an empty HashSet so that code
 * can add to or enumerate them on a new instance without a null check. The single-valued
 * navigations STAMM_FIRMA2 and STAMM_KONTAKT start as null. Most numeric columns are nullable
 * ints, so null stands for an absent value rather than zero.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    using System;
    using System.Collections.Generic;

    public class STAMM_FIRMA
    {
        /// <summary>
        /// Only the collections are created here. Scalar properties keep their type defaults, so
        /// every string and every Nullable&lt;int&gt; is null until it is set. A caller that later
        /// assigns null to a collection loses the no-null guarantee for that collection.
        /// </summary>
        public STAMM_FIRMA()
        {
            this.KONFIG_BELEG = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG1 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG2 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG3 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_BELEG4 = new HashSet<KONFIG_BELEG>();
            this.KONFIG_PROJEKT = new HashSet<KONFIG_PROJEKT>();
            this.KONFIG_PROJEKT1 = new HashSet<KONFIG_PROJEKT>();
            this.STAMM_BASE = new HashSet<STAMM_BASE>();
            this.STAMM_DGTEMPLATEKPMATRIX = new HashSet<STAMM_DGTEMPLATEKPMATRIX>();
            this.STAMM_FIRMA_CUSTOMVALUE = new HashSet<STAMM_FIRMA_CUSTOMVALUE>();
            this.STAMM_FIRMA1 = new HashSet<STAMM_FIRMA>();
            this.STAMM_KONTAKT1 = new HashSet<STAMM_KONTAKT>();
        }

        /// <summary>
        /// This is the only non-nullable Guid on the class. VERTRETER_FID, VERTRETER_KID, REC_USER
        /// and CHG_USER are all Nullable and may be absent.
        /// </summary>
        public System.Guid STAMM_FIRMA_ID { get; set; }
        public string FIRMAID { get; set; }
        public Nullable<int> BUSIFIELD { get; set; }
        public Nullable<int> FIRMAART { get; set; }
        public string MATCHCODE { get; set; }
        public string EGUMSTID { get; set; }
        public string FIRMATITEL { get; set; }
        public string NAME1 { get; set; }
        public string NAME2 { get; set; }
        public string NAME3 { get; set; }
        public string STRASSE1 { get; set; }
        public string STRASSE2 { get; set; }
        public string POSTFACH { get; set; }
        public Nullable<int> LAND { get; set; }
        public string BUNDESLAND { get; set; }
        public string PLZ { get; set; }
        public string PFPLZ { get; set; }
        public string ORT { get; set; }
        public string TEL1 { get; set; }
        public string TEL2 { get; set; }
        public string FAX { get; set; }
        public string NOTIZ { get; set; }
        public Nullable<int> VERTRBER { get; set; }
        public Nullable<System.Guid> VERTRETER_FID { get; set; }
        public Nullable<System.Guid> VERTRETER_KID { get; set; }
        public Nullable<int> STATUS { get; set; }
        public string EMAIL { get; set; }
        public string WEBSITE { get; set; }
        /// <summary>
        /// F1 through F10 each have a matching _U property further down, as do FIRMATITEL, ORT,
        /// STRASSE1, STRASSE2, NAME1 to NAME3 and POSTORT. The two properties in a pair have
        /// independent setters, so writing one never changes the other.
        /// </summary>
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
        public string CURZIEL { get; set; }
        public string SPRACHE { get; set; }
        public Nullable<int> KUNDPRGRP { get; set; }
        public Nullable<int> INTERESSENTP { get; set; }
        public Nullable<int> TCOND1 { get; set; }
        public Nullable<int> TCOND2 { get; set; }
        public Nullable<int> TCOND3 { get; set; }
        public string BOOLS { get; set; }
        public Nullable<int> INSTALLCTRY { get; set; }
        public string STRASSENNR { get; set; }
        public Nullable<int> REGION { get; set; }
        public Nullable<int> POBOXTXT { get; set; }
        public string F1_U { get; set; }
        public string F2_U { get; set; }
        public string F3_U { get; set; }
        public string F4_U { get; set; }
        public string F5_U { get; set; }
        public string F6_U { get; set; }
        public string F7_U { get; set; }
        public string F8_U { get; set; }
        public string F9_U { get; set; }
        public string F10_U { get; set; }
        public string FIRMATITEL_U { get; set; }
        public string ORT_U { get; set; }
        public string STRASSE1_U { get; set; }
        public string STRASSE2_U { get; set; }
        public string NAME1_U { get; set; }
        public string NAME2_U { get; set; }
        public string NAME3_U { get; set; }
        public string POSTORT_U { get; set; }
        public string POSTORT { get; set; }
        /// <summary>
        /// The class never assigns REC_DATE, CHG_DATE, REC_USER or CHG_USER. They stay null unless
        /// the code that saves the row fills them.
        /// </summary>
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> INCOCTRY { get; set; }
        public Nullable<int> INCOTERMS { get; set; }
        public Nullable<int> INCOTLOC { get; set; }
        public Nullable<int> INCOTOLOC { get; set; }
        public Nullable<int> SHOWINCOTERMS { get; set; }
    
        /// <summary>
        /// KONFIG_BELEG through KONFIG_BELEG4 are five separate collections of the same type. A
        /// document added to one is not placed in the others, so code must pick the collection for
        /// the relation it means.
        /// </summary>
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG1 { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG2 { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG3 { get; set; }
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG4 { get; set; }
        public virtual ICollection<KONFIG_PROJEKT> KONFIG_PROJEKT { get; set; }
        public virtual ICollection<KONFIG_PROJEKT> KONFIG_PROJEKT1 { get; set; }
        public virtual ICollection<STAMM_BASE> STAMM_BASE { get; set; }
        public virtual ICollection<STAMM_DGTEMPLATEKPMATRIX> STAMM_DGTEMPLATEKPMATRIX { get; set; }
        public virtual ICollection<STAMM_FIRMA_CUSTOMVALUE> STAMM_FIRMA_CUSTOMVALUE { get; set; }
        /// <summary>
        /// STAMM_FIRMA1 and STAMM_FIRMA2 form a self-reference. A company can hold one other
        /// company in STAMM_FIRMA2 and gather many companies in STAMM_FIRMA1.
        /// </summary>
        public virtual ICollection<STAMM_FIRMA> STAMM_FIRMA1 { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA2 { get; set; }
        /// <summary>
        /// Contacts are also linked twice: once through the single STAMM_KONTAKT and once through
        /// the STAMM_KONTAKT1 collection. STAMM_KONTAKT mirrors these with its STAMM_FIRMA
        /// collection and its single STAMM_FIRMA1.
        /// </summary>
        public virtual STAMM_KONTAKT STAMM_KONTAKT { get; set; }
        public virtual ICollection<STAMM_KONTAKT> STAMM_KONTAKT1 { get; set; }
    }
}
