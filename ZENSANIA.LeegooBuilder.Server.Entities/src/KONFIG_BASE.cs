/*
 * Holds one KONFIG_BASE row as a plain data object: a Guid key, a long run of nullable scalar
 * fields and virtual navigation properties to related rows. Guid fields such as KONFIG_BELEG_ID,
 * STAMM_BASE_ID and FO_CONFIGURATOR_ID carry keys, while the KONFIG_BELEG, STAMM_BASE and
 * FO_CONFIGURATOR properties carry objects, and no code here keeps the two in step. The
 * constructor is the only logic, and all it does is give every collection an empty set. Rows of
 * this type link to other rows of the same type in two separate ways, each with a collection and a
 * single reference.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class KONFIG_BASE
    {
        /// <summary>
        /// Every collection navigation starts as an empty HashSet, so callers can Add or iterate
        /// right after new KONFIG_BASE() without a null check; a setter can still later replace any
        /// of them with null or another ICollection.
        /// </summary>
        public KONFIG_BASE()
        {
            // HashSet ignores an Add of an item it already holds as equal, so adding the same
            // child object twice leaves one entry.
            this.KONFIG_BASE_CUSTOMVALUE = new HashSet<KONFIG_BASE_CUSTOMVALUE>();
            // KONFIG_BASE1 and KONFIG_BASE11 are two distinct collections of the same type; an
            // item added to one is not mirrored into the other.
            this.KONFIG_BASE1 = new HashSet<KONFIG_BASE>();
            this.KONFIG_BASE11 = new HashSet<KONFIG_BASE>();
            this.KONFIG_BASEVARFIELD = new HashSet<KONFIG_BASEVARFIELD>();
            this.KONFIG_DATAGLOBAL = new HashSet<KONFIG_DATAGLOBAL>();
            this.KONFIG_DATALOCAL = new HashSet<KONFIG_DATALOCAL>();
            this.KONFIG_DICTIONARY = new HashSet<KONFIG_DICTIONARY>();
            // KONFIG_EDITING and KONFIG_EDITING1 both hold KONFIG_EDITING rows, and KONFIG_EDITING
            // carries two KONFIG_BASE references, so one editing row can show up under two
            // different KONFIG_BASE objects.
            this.KONFIG_EDITING = new HashSet<KONFIG_EDITING>();
            this.KONFIG_EDITING1 = new HashSet<KONFIG_EDITING>();
            this.KONFIG_ENTRY = new HashSet<KONFIG_ENTRY>();
            this.KONFIG_TEXT = new HashSet<KONFIG_TEXT>();
        }

        /// <summary>
        /// Identifier that other rows store in their KONFIG_BASE_ID fields; it is non-nullable, so
        /// a new instance holds the default Guid until it is assigned.
        /// </summary>
        public System.Guid KONFIG_BASE_ID { get; set; }
        public string LFDNR { get; set; }
        /// <summary>
        /// PAREN and AWMENGE_LFDID are nullable Guids of the same type as the key, but nothing in
        /// this class links them to the KONFIG_BASE2 or KONFIG_BASE3 references.
        /// </summary>
        public Nullable<System.Guid> PAREN { get; set; }
        public Nullable<int> POSI { get; set; }
        public Nullable<System.Guid> KONFIG_BELEG_ID { get; set; }
        public string BGRNR { get; set; }
        public Nullable<int> SACHBER { get; set; }
        public string STLMATNR { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATOR_ID { get; set; }
        public Nullable<System.Guid> STAMM_BAUKASTEN_ID { get; set; }
        public Nullable<System.Guid> STAMM_BASE_ID { get; set; }
        public string MATNR { get; set; }
        /// <summary>
        /// EPREIS, MENGE, EGEWICHT and the other double fields are nullable, so null stays distinct
        /// from 0, and lifted arithmetic on them yields null when either side is null, for example
        /// 2.5 * (double?)null gives null, not 0.
        /// </summary>
        public Nullable<double> EPREIS { get; set; }
        public Nullable<double> MENGE { get; set; }
        public Nullable<double> AWMENGE { get; set; }
        public Nullable<int> MENGEHERKUNFT { get; set; }
        public Nullable<System.Guid> AWMENGE_LFDID { get; set; }
        public Nullable<int> BESCHART { get; set; }
        public Nullable<int> LANGLAUF { get; set; }
        public Nullable<int> AUSGLEV { get; set; }
        public string NOTIZ { get; set; }
        public Nullable<int> SOURCED { get; set; }
        public Nullable<double> EGEWICHT { get; set; }
        public Nullable<double> VGEWICHT { get; set; }
        public Nullable<double> GGEWICHT { get; set; }
        public Nullable<double> KOSTEN { get; set; }
        public string SSITEMNR { get; set; }
        public Nullable<int> MGKOSTENGRP { get; set; }
        /// <summary>
        /// BU01, BU02, BOOLS, AOSELECT, FLAGS and the other string fields are stored as given; the
        /// class does not parse or check their format.
        /// </summary>
        public string BU01 { get; set; }
        public string BU02 { get; set; }
        public string BOOLS { get; set; }
        public string AOSELECT { get; set; }
        public Nullable<int> VALIDP { get; set; }
        public string PREISINFO { get; set; }
        public Nullable<int> PRODPRGRP { get; set; }
        public Nullable<int> FREMDP { get; set; }
        public string CURBUY { get; set; }
        public string CURSEL { get; set; }
        public Nullable<int> DELIVER1 { get; set; }
        public Nullable<int> DELIVTYP1 { get; set; }
        public Nullable<int> DELIVER2 { get; set; }
        public Nullable<int> DELIVTYP2 { get; set; }
        public Nullable<int> DEPARTMENT { get; set; }
        public Nullable<int> INCOTERM { get; set; }
        public Nullable<int> PREISPERIOD { get; set; }
        public Nullable<int> INCOTLOC { get; set; }
        public Nullable<int> INCOTOINC { get; set; }
        public Nullable<int> INCOTOLOC { get; set; }
        public string POSNO { get; set; }
        public string VALUESOURCES { get; set; }
        public Nullable<double> MENGEAUFTR { get; set; }
        public string FLAGS { get; set; }
        public Nullable<double> VKFAK { get; set; }
        public Nullable<int> LOESCHSCHUTZ { get; set; }
        public Nullable<int> TENDER { get; set; }
        public string CALCPO { get; set; }
        public Nullable<System.Guid> GUIDREF { get; set; }
        public Nullable<int> CONSTRTYPE { get; set; }
        public Nullable<int> BENIDFLAG { get; set; }
        /// <summary>
        /// REC_DATE, CHG_DATE, REC_USER and CHG_USER appear on every class in this set, and nothing
        /// in these classes fills them in, so they keep whatever the caller assigns.
        /// </summary>
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> INCOCTRY { get; set; }
        public string CALCPOTEXT { get; set; }
        public Nullable<int> AOSELECTSOURCE { get; set; }
        public string BOOLSSOURCE { get; set; }
        public Nullable<int> HASMATERIALDATA { get; set; }

        /// <summary>
        /// The navigation properties are virtual, so a derived class can override their accessors;
        /// single references stay null until assigned, unlike the collections set up in the
        /// constructor.
        /// </summary>
        public virtual FO_CONFIGURATOR FO_CONFIGURATOR { get; set; }
        public virtual ICollection<KONFIG_BASE_CUSTOMVALUE> KONFIG_BASE_CUSTOMVALUE { get; set; }
        public virtual ICollection<KONFIG_BASE> KONFIG_BASE1 { get; set; }
        /// <summary>
        /// KONFIG_BASE2 and KONFIG_BASE3 are the two single self-references; assigning one does not
        /// add this row to the other object's KONFIG_BASE1 or KONFIG_BASE11 collection.
        /// </summary>
        public virtual KONFIG_BASE KONFIG_BASE2 { get; set; }
        public virtual ICollection<KONFIG_BASE> KONFIG_BASE11 { get; set; }
        public virtual KONFIG_BASE KONFIG_BASE3 { get; set; }
        /// <summary>
        /// Setting KONFIG_BELEG does not change KONFIG_BELEG_ID or add this row to
        /// KONFIG_BELEG.KONFIG_BASE; each side has to be set on its own.
        /// </summary>
        public virtual KONFIG_BELEG KONFIG_BELEG { get; set; }
        public virtual STAMM_BASE STAMM_BASE { get; set; }
        public virtual ICollection<KONFIG_BASEVARFIELD> KONFIG_BASEVARFIELD { get; set; }
        public virtual ICollection<KONFIG_DATAGLOBAL> KONFIG_DATAGLOBAL { get; set; }
        public virtual ICollection<KONFIG_DATALOCAL> KONFIG_DATALOCAL { get; set; }
        public virtual ICollection<KONFIG_DICTIONARY> KONFIG_DICTIONARY { get; set; }
        public virtual ICollection<KONFIG_EDITING> KONFIG_EDITING { get; set; }
        public virtual ICollection<KONFIG_EDITING> KONFIG_EDITING1 { get; set; }
        public virtual ICollection<KONFIG_ENTRY> KONFIG_ENTRY { get; set; }
        public virtual ICollection<KONFIG_TEXT> KONFIG_TEXT { get; set; }
    }
}
