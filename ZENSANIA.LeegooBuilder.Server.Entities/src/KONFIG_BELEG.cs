/*
 * Holds one KONFIG_BELEG row: a Guid key, nullable scalar fields, numbered slots of company,
 * contact and user Guids, a byte array and navigation properties. It links to KONFIG_BASE from
 * both sides, through its KONFIG_BASE collection and the KONFIG_BELEG reference on KONFIG_BASE,
 * and likewise to KONFIG_DATAGLOBAL and KONFIG_DATALOCAL. The constructor only starts every
 * collection empty, and no code here keeps Guid fields and navigation properties in step.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    public partial class KONFIG_BELEG
    {
        /// <summary>
        /// Six collections start as empty HashSets, while the single references and FILEDATA stay
        /// null.
        /// </summary>
        public KONFIG_BELEG()
        {
            // Adding a KONFIG_BASE here does not set that row's KONFIG_BELEG or KONFIG_BELEG_ID,
            // so both ends have to be set when building a graph by hand.
            this.KONFIG_BASE = new HashSet<KONFIG_BASE>();
            this.KONFIG_BELEG_CUSTOMVALUE = new HashSet<KONFIG_BELEG_CUSTOMVALUE>();
            this.KONFIG_DATAGLOBAL = new HashSet<KONFIG_DATAGLOBAL>();
            this.KONFIG_DATALOCAL = new HashSet<KONFIG_DATALOCAL>();
            this.KONFIG_FAVORITEBELEG = new HashSet<KONFIG_FAVORITEBELEG>();
            this.KONFIG_TEXTBELEG = new HashSet<KONFIG_TEXTBELEG>();
        }

        /// <summary>
        /// Identifier that KONFIG_BASE, the custom values, the data rows and the favourites store
        /// as KONFIG_BELEG_ID; non-nullable, so it holds the default Guid until assigned.
        /// </summary>
        public System.Guid KONFIG_BELEG_ID { get; set; }
        public string LFDNR { get; set; }
        public string BELEGID { get; set; }
        /// <summary>
        /// Nullable key of a KONFIG_PROJEKT; null means the row names none, and it is independent
        /// of the KONFIG_PROJEKT navigation property.
        /// </summary>
        public Nullable<System.Guid> KONFIG_PROJEKT_ID { get; set; }
        public Nullable<int> BELEGART { get; set; }
        public string BELEGIDURS { get; set; }
        public Nullable<double> AUFTRPROGPRZ { get; set; }
        public Nullable<double> AUFTRPROGVOL { get; set; }
        public Nullable<double> AUFTRPROGWAR { get; set; }
        public string AUFTTRPROGCUR { get; set; }
        /// <summary>
        /// Each date field is a nullable DateTime, so no value is kept apart from
        /// DateTime.MinValue.
        /// </summary>
        public Nullable<System.DateTime> FCARDATU { get; set; }
        public Nullable<int> STATUSFIXED { get; set; }
        public Nullable<int> STATUSBA { get; set; }
        public Nullable<int> STATUSGK { get; set; }
        public Nullable<System.Guid> STATUSLK { get; set; }
        public string VALIDKENN { get; set; }
        public Nullable<System.Guid> BEARBEITER { get; set; }
        /// <summary>
        /// STAMM_FIRMA_ID1 to STAMM_FIRMA_ID4 and STAMM_KONTAKT_ID1 to STAMM_KONTAKT_ID4 are
        /// numbered Guid slots; ROLLE3 and ROLLE4 sit beside slots 3 and 4 only, and slots 1 and 2
        /// have no such int field.
        /// </summary>
        public Nullable<System.Guid> STAMM_FIRMA_ID1 { get; set; }
        public Nullable<System.Guid> STAMM_KONTAKT_ID1 { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID2 { get; set; }
        public Nullable<System.Guid> STAMM_KONTAKT_ID2 { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID3 { get; set; }
        public Nullable<System.Guid> STAMM_KONTAKT_ID3 { get; set; }
        public Nullable<int> ROLLE3 { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID4 { get; set; }
        public Nullable<System.Guid> STAMM_KONTAKT_ID4 { get; set; }
        public Nullable<int> ROLLE4 { get; set; }
        public Nullable<System.DateTime> ERSTDATUM { get; set; }
        public Nullable<System.DateTime> ANFRDATUM { get; set; }
        public Nullable<System.DateTime> WVDATUM { get; set; }
        public Nullable<System.DateTime> BFDATUM { get; set; }
        /// <summary>
        /// LIEFDATU is a string, unlike the nullable DateTime fields around it, so no date
        /// conversion or check happens here.
        /// </summary>
        public string LIEFDATU { get; set; }
        public Nullable<System.DateTime> REFDATUM { get; set; }
        public Nullable<System.DateTime> FREIGDATUM { get; set; }
        public string CURBASIS { get; set; }
        public string CURZIEL { get; set; }
        public Nullable<double> KURS { get; set; }
        public string NOTIZ { get; set; }
        public string PRODCODE { get; set; }
        public string VARICODE { get; set; }
        public Nullable<int> BUSIFIELD { get; set; }
        public string BOOLS { get; set; }
        public string ORDERNO { get; set; }
        public string SPRACHE { get; set; }
        public string COMMISNO { get; set; }
        public Nullable<System.Guid> BEARBEITER2 { get; set; }
        public Nullable<System.Guid> BEARBEITER3 { get; set; }
        public Nullable<System.DateTime> ORDERDATU { get; set; }
        public Nullable<System.DateTime> LIEFDATUKU { get; set; }
        public string BELHN { get; set; }
        public string BELNN { get; set; }
        /// <summary>
        /// STAMM_KONTAKT_ID11 and STAMM_KONTAKT_ID10 are further contact slots beyond the numbered
        /// 1 to 4 group.
        /// </summary>
        public Nullable<System.Guid> STAMM_KONTAKT_ID11 { get; set; }
        public Nullable<int> PRODUCT { get; set; }
        public Nullable<int> PROBABILITY { get; set; }
        public Nullable<int> ORDERAWARD { get; set; }
        public Nullable<System.Guid> STAMM_KONTAKT_ID10 { get; set; }
        public Nullable<int> INSTALLCTRY { get; set; }
        public Nullable<int> TECHNIKFREIGABE { get; set; }
        public string SPRACHE2 { get; set; }
        public Nullable<int> ARCHIVE { get; set; }
        public Nullable<int> CONCURRENT { get; set; }
        /// <summary>
        /// TMLOCKID and TMLOCKED are separate nullable fields; setting one does not change the
        /// other.
        /// </summary>
        public Nullable<System.Guid> TMLOCKID { get; set; }
        public Nullable<int> TMLOCKED { get; set; }
        public Nullable<System.Guid> VERTRETER_KID { get; set; }
        public Nullable<System.Guid> VERTRETER_FID { get; set; }
        /// <summary>
        /// The COPYPROCESS fields are independent nullable values; nothing here requires them to be
        /// set together.
        /// </summary>
        public Nullable<System.Guid> COPYPROCESSUSERID { get; set; }
        public Nullable<System.DateTime> COPYPROCESSDATE { get; set; }
        public Nullable<int> COPYPROCESSKIND { get; set; }
        /// <summary>
        /// FILEDATA is an array reference, null until set; assigning an array stores that same
        /// array object, so later changes made through another reference to it show up here.
        /// </summary>
        public byte[] FILEDATA { get; set; }
        public Nullable<System.Guid> COPYPROCESSENTITY { get; set; }
        public Nullable<int> AODISCOUNT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> INCOCTRY { get; set; }
        public Nullable<int> INCOTERMS { get; set; }
        public Nullable<int> INCOTOLOC { get; set; }
        public Nullable<int> INCOTERMSBASE { get; set; }
        public Nullable<int> INCOTOLOCBASE { get; set; }
        public Nullable<int> SHOWINCOTERMS { get; set; }

        public virtual ICollection<KONFIG_BASE> KONFIG_BASE { get; set; }
        public virtual ICollection<KONFIG_BELEG_CUSTOMVALUE> KONFIG_BELEG_CUSTOMVALUE { get; set; }
        public virtual KONFIG_PROJEKT KONFIG_PROJEKT { get; set; }
        /// <summary>
        /// There are five STAMM_FIRMA, seven STAMM_KONTAKT and three SYS_BENUTZER references, while
        /// the Guid slots include VERTRETER_FID, VERTRETER_KID and BEARBEITER to BEARBEITER3;
        /// nothing in this class ties a given navigation to a given Guid, so don't assume
        /// STAMM_FIRMA1 belongs to STAMM_FIRMA_ID1.
        /// </summary>
        public virtual STAMM_FIRMA STAMM_FIRMA { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA1 { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA2 { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA3 { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA4 { get; set; }
        public virtual STAMM_KONTAKT STAMM_KONTAKT { get; set; }
        public virtual STAMM_KONTAKT STAMM_KONTAKT1 { get; set; }
        public virtual STAMM_KONTAKT STAMM_KONTAKT2 { get; set; }
        public virtual STAMM_KONTAKT STAMM_KONTAKT3 { get; set; }
        public virtual STAMM_KONTAKT STAMM_KONTAKT4 { get; set; }
        public virtual STAMM_KONTAKT STAMM_KONTAKT5 { get; set; }
        public virtual STAMM_KONTAKT STAMM_KONTAKT6 { get; set; }
        public virtual SYS_BENUTZER SYS_BENUTZER { get; set; }
        public virtual SYS_BENUTZER SYS_BENUTZER1 { get; set; }
        public virtual SYS_BENUTZER SYS_BENUTZER2 { get; set; }
        public virtual ICollection<KONFIG_DATAGLOBAL> KONFIG_DATAGLOBAL { get; set; }
        public virtual ICollection<KONFIG_DATALOCAL> KONFIG_DATALOCAL { get; set; }
        public virtual ICollection<KONFIG_FAVORITEBELEG> KONFIG_FAVORITEBELEG { get; set; }
        public virtual ICollection<KONFIG_TEXTBELEG> KONFIG_TEXTBELEG { get; set; }
        /// <summary>
        /// A stored nullable value that the class does not compute from the KONFIG_BASE collection,
        /// so the two can differ.
        /// </summary>
        public Nullable<int> COMPONENTCOUNT { get; set; }
    }
}
