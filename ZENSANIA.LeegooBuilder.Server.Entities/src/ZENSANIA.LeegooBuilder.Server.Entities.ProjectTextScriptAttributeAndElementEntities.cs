/*
 * Defines plain data classes, one per record type, whose properties hold column values and whose
 * virtual properties link records to one another. A Guid or nullable Guid key property sits beside
 * a reference or collection for the related record, but no code here copies between them, so
 * setting one leaves the other as it was. The only logic is in constructors, which set each
 * collection link to an empty HashSet so callers can add related records at once. Two shapes
 * repeat: a CUSTOMDEFINITION record with CUSTOMVALUE rows tied to an owner, and a parent record
 * with per-SPRACHE text rows in a matching DICTIONARY class.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using System;
using System.Collections.Generic;
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Holds scalar columns plus links to related records: owned collections (KONFIG_BELEG,
    /// KONFIG_FAVORITEPROJEKT, KONFIG_PROJEKT_CUSTOMVALUE, KONFIG_TEXTPROJEKT), two STAMM_FIRMA
    /// references, one SYS_BENUTZER reference and a link back to its own class.
    /// </summary>
    public class KONFIG_PROJEKT
    {
        /// <summary>
        /// Non-nullable key; KONFIG_PROJEKT_CUSTOMVALUE.KONFIG_PROJEKT_ID has the same type, while
        /// KONFIG_TEXTPROJEKT.KONFIG_PROJEKT_ID is nullable, so a text row can hold no owner key at
        /// all.
        /// </summary>
        public System.Guid KONFIG_PROJEKT_ID { get; set; }
        public string LFDNR { get; set; }
        public string PRJNUM { get; set; }
        public string PRJBEZ { get; set; }
        /// <summary>
        /// Nullable, so an unset date stays null rather than DateTime.MinValue, and readers must
        /// check HasValue first.
        /// </summary>
        public Nullable<System.DateTime> PRJDAT { get; set; }
        public Nullable<int> BUSIFIELD { get; set; }
        /// <summary>
        /// Nothing in this class copies between PAREN and KONFIG_PROJEKT2, so assigning one leaves
        /// the other unchanged.
        /// </summary>
        public Nullable<System.Guid> PAREN { get; set; }
        public Nullable<int> PRJTYP { get; set; }
        public string NOTIZ { get; set; }
        public string PRJCODE { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID2 { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID1 { get; set; }
        public Nullable<System.Guid> SYS_BENUTZER_ID { get; set; }
        public Nullable<int> INSTALLCTRY { get; set; }
        /// <summary>
        /// Int flags such as INVALIDE are nullable, so null, 0 and any other value are three
        /// separate states a reader has to tell apart.
        /// </summary>
        public Nullable<int> INVALIDE { get; set; }
        public Nullable<int> CUSTOMERDEFAULT { get; set; }
        public string PRJBEZ_U { get; set; }
        /// <summary>
        /// REC_DATE, CHG_DATE, REC_USER and CHG_USER recur in every class in this file; they are
        /// plain settable properties, and nothing here fills them on create or change.
        /// </summary>
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> SFPHASE { get; set; }
        public Nullable<int> SFNOPROPOSAL { get; set; }
        public Nullable<int> SFNOREPORT { get; set; }
        public Nullable<int> SFPRIORITY { get; set; }
        public Nullable<int> SFPROJECTEXIT { get; set; }
        public Nullable<int> SFPROJECTWON { get; set; }
        /// <summary>
        /// The instance holds the whole byte payload in memory; null and an empty array are
        /// different values.
        /// </summary>
        public byte[] FILEDATA { get; set; }
        /// <summary>
        /// Declared as ICollection but filled with HashSet by the constructor; assigning through
        /// the setter may replace it with any ICollection, and being virtual it can be overridden
        /// by a subclass.
        /// </summary>
        public virtual ICollection<KONFIG_BELEG> KONFIG_BELEG { get; set; }
        public virtual ICollection<KONFIG_FAVORITEPROJEKT> KONFIG_FAVORITEPROJEKT { get; set; }
        public virtual ICollection<KONFIG_PROJEKT_CUSTOMVALUE> KONFIG_PROJEKT_CUSTOMVALUE { get; set; }
        /// <summary>
        /// KONFIG_PROJEKT1 and KONFIG_PROJEKT2 both point at this same class: a collection on one
        /// record and a single reference on another; adding to one side does not update the other
        /// in memory.
        /// </summary>
        public virtual ICollection<KONFIG_PROJEKT> KONFIG_PROJEKT1 { get; set; }
        public virtual KONFIG_PROJEKT KONFIG_PROJEKT2 { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA1 { get; set; }
        public virtual SYS_BENUTZER SYS_BENUTZER { get; set; }
        public virtual ICollection<KONFIG_TEXTPROJEKT> KONFIG_TEXTPROJEKT { get; set; }

        /// <summary>
        /// Sets every collection link to an empty HashSet so callers can Add or enumerate without a
        /// null check; single references such as KONFIG_PROJEKT2 and STAMM_FIRMA stay null until
        /// assigned.
        /// </summary>
        public KONFIG_PROJEKT()
        {
            this.KONFIG_BELEG = new HashSet<KONFIG_BELEG>();
            this.KONFIG_FAVORITEPROJEKT = new HashSet<KONFIG_FAVORITEPROJEKT>();
            this.KONFIG_PROJEKT_CUSTOMVALUE = new HashSet<KONFIG_PROJEKT_CUSTOMVALUE>();
            // KONFIG_PROJEKT defines no Equals, so this set compares by reference: adding the same
            // child instance twice leaves Count at 1, while two separate instances with equal
            // KONFIG_PROJEKT_ID both stay.
            this.KONFIG_PROJEKT1 = new HashSet<KONFIG_PROJEKT>();
            this.KONFIG_TEXTPROJEKT = new HashSet<KONFIG_TEXTPROJEKT>();
        }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Definition side of a definition/value pair: each KONFIG_PROJEKT_CUSTOMVALUE points to one
    /// definition through a non-nullable key, and the definition lists those values in its
    /// collection.
    /// </summary>
    public class KONFIG_PROJEKT_CUSTOMDEFINITION
    {
        public System.Guid KONFIG_PROJEKT_CUSTOMDEFINITION_ID { get; set; }
        public string FIELDNAME { get; set; }
        public string TERM_ID { get; set; }
        public string PROPERTYNAME { get; set; }
        /// <summary>
        /// DATATYPE is free text and FIELDLENGTH a nullable int; neither is checked against
        /// CUSTOM_VALUE by these classes.
        /// </summary>
        public string DATATYPE { get; set; }
        public Nullable<int> FIELDLENGTH { get; set; }
        public string DATAGRP { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> LFD { get; set; }
        public virtual ICollection<KONFIG_PROJEKT_CUSTOMVALUE> KONFIG_PROJEKT_CUSTOMVALUE { get; set; }
        /// <summary>
        /// Only the value collection needs setting up, as this class has no single references.
        /// </summary>
        public KONFIG_PROJEKT_CUSTOMDEFINITION()
        {
            this.KONFIG_PROJEKT_CUSTOMVALUE = new HashSet<KONFIG_PROJEKT_CUSTOMVALUE>();
        }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Ties one KONFIG_PROJEKT to one KONFIG_PROJEKT_CUSTOMDEFINITION and holds the value for that
    /// pair.
    /// </summary>
    public class KONFIG_PROJEKT_CUSTOMVALUE
    {
        public System.Guid KONFIG_PROJEKT_CUSTOMVALUE_ID { get; set; }
        /// <summary>
        /// Both keys cannot be null, so there is no unlinked state: every value row carries some
        /// definition key and some owner key, which code must set before the row refers to real
        /// records.
        /// </summary>
        public System.Guid KONFIG_PROJEKT_CUSTOMDEFINITION_ID { get; set; }
        public System.Guid KONFIG_PROJEKT_ID { get; set; }
        /// <summary>
        /// Kept as a string whatever the definition's DATATYPE says; a number must be turned into
        /// text before it is assigned, as the class does no conversion.
        /// </summary>
        public string CUSTOM_VALUE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual KONFIG_PROJEKT KONFIG_PROJEKT { get; set; }
        public virtual KONFIG_PROJEKT_CUSTOMDEFINITION KONFIG_PROJEKT_CUSTOMDEFINITION { get; set; }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Text row tied to at most one KONFIG_BASE through a nullable key, with SPRACHE, TBSART,
    /// BENENNUNG and optional binary FILEDATA.
    /// </summary>
    public class KONFIG_TEXT
    {
        public System.Guid KONFIG_TEXT_ID { get; set; }
        /// <summary>
        /// Nullable, so a text may name no KONFIG_BASE; the KONFIG_BASE reference below is not
        /// filled from this key by the class.
        /// </summary>
        public Nullable<System.Guid> KONFIG_BASE_ID { get; set; }
        public string SPRACHE { get; set; }
        public Nullable<int> TBSART { get; set; }
        public string BENENNUNG { get; set; }
        public byte[] FILEDATA { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual KONFIG_BASE KONFIG_BASE { get; set; }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Same layout as KONFIG_TEXTPROJEKT but owned by a KONFIG_BELEG through a nullable key, with
    /// the extra VORLAGENAME, VORLAGENSET, VORLAGETYP, DOKART, STATFRG and SUBSEQUENT columns.
    /// </summary>
    public class KONFIG_TEXTBELEG
    {
        public System.Guid KONFIG_TEXTBELEG_ID { get; set; }
        public Nullable<System.Guid> KONFIG_BELEG_ID { get; set; }
        public Nullable<int> LFDDOK { get; set; }
        public string SPRACHE { get; set; }
        public string VORLAGENAME { get; set; }
        public string VORLAGENSET { get; set; }
        public string VORLAGETYP { get; set; }
        public Nullable<int> DOKART { get; set; }
        public string BENENNUNG { get; set; }
        public string BEMERKUNG { get; set; }
        public Nullable<int> STATFRG { get; set; }
        /// <summary>
        /// Two STAMM_FIRMA/STAMM_KONTAKT key pairs, all nullable and with no navigation properties
        /// here, so reaching those records needs a separate lookup by key.
        /// </summary>
        public Nullable<System.Guid> STAMM_FIRMA_ID1 { get; set; }
        public Nullable<System.Guid> STAMM_KONTAKT_ID1 { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID2 { get; set; }
        public Nullable<System.Guid> STAMM_KONTAKT_ID2 { get; set; }
        public Nullable<int> SUBSEQUENT { get; set; }
        public byte[] FILEDATA { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual KONFIG_BELEG KONFIG_BELEG { get; set; }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Text row owned by a KONFIG_PROJEKT; KONFIG_PROJEKT.KONFIG_TEXTPROJEKT is the collection on
    /// the other side.
    /// </summary>
    public class KONFIG_TEXTPROJEKT
    {
        public System.Guid KONFIG_TEXTPROJEKT_ID { get; set; }
        public Nullable<System.Guid> KONFIG_PROJEKT_ID { get; set; }
        public Nullable<int> LFDDOK { get; set; }
        public string SPRACHE { get; set; }
        public string BENENNUNG { get; set; }
        public string BEMERKUNG { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID1 { get; set; }
        public Nullable<System.Guid> STAMM_KONTAKT_ID1 { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID2 { get; set; }
        public Nullable<System.Guid> STAMM_KONTAKT_ID2 { get; set; }
        public byte[] FILEDATA { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual KONFIG_PROJEKT KONFIG_PROJEKT { get; set; }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Has no navigation properties and no constructor, so nothing links it to other classes in
    /// memory; any relation goes through its Guid values.
    /// </summary>
    public class SYS_SCRIPTS
    {
        public System.Guid SYS_SCRIPTS_ID { get; set; }
        public string LFDNR { get; set; }
        public string DESCRIPTION { get; set; }
        /// <summary>
        /// The body is held as bytes, not a string, so reading it as text needs an encoding chosen
        /// by the caller.
        /// </summary>
        public byte[] SCRIPT { get; set; }
        public Nullable<int> TYPE { get; set; }
        public string NAME { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        /// <summary>
        /// VERSION is a non-nullable int, unlike the nullable STATUS, LOCKED and EXPORTSTATUS, so a
        /// fresh instance reports 0 until set.
        /// </summary>
        public int VERSION { get; set; }
        public Nullable<int> STATUS { get; set; }
        public Nullable<int> LOCKED { get; set; }
        public Nullable<int> EXPORTSTATUS { get; set; }
        public Nullable<System.Guid> EXPORTESPID { get; set; }
        public string RELEASECOMMENT { get; set; }
        /// <summary>
        /// Non-nullable and separate from the SYS_SCRIPTS_ID key; STAMM_BASE.SCRIPTID has the same
        /// name but is nullable.
        /// </summary>
        public System.Guid SCRIPTID { get; set; }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Owns four collections (KONFIG_DATALOCAL, STAMM_ATTRDEFDICTIONARY, STAMM_ATTRRANGEVAL,
    /// STAMM_ATTRVAL) and refers to an optional STAMM_CLASSIFICATION through a nullable key.
    /// </summary>
    public class STAMM_ATTRDEF
    {
        public System.Guid STAMM_ATTRDEF_ID { get; set; }
        public Nullable<System.Guid> STAMM_CLASSIFICATION_ID { get; set; }
        public Nullable<int> LFD { get; set; }
        public string NAME { get; set; }
        public Nullable<int> SYSEINH { get; set; }
        public string DATTYP { get; set; }
        /// <summary>
        /// RANGEVON and RANGEBIS are nullable doubles beside the string RANGE, so either bound may
        /// be null on its own, and no ordering between them is kept here.
        /// </summary>
        public Nullable<double> RANGEVON { get; set; }
        public Nullable<double> RANGEBIS { get; set; }
        public string FORMAT { get; set; }
        public string RANGE { get; set; }
        public Nullable<int> AUSGLEV { get; set; }
        public Nullable<int> VIEWONLY { get; set; }
        public string LFDNR { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual ICollection<KONFIG_DATALOCAL> KONFIG_DATALOCAL { get; set; }
        public virtual STAMM_CLASSIFICATION STAMM_CLASSIFICATION { get; set; }
        public virtual ICollection<STAMM_ATTRDEFDICTIONARY> STAMM_ATTRDEFDICTIONARY { get; set; }
        public virtual ICollection<STAMM_ATTRRANGEVAL> STAMM_ATTRRANGEVAL { get; set; }
        public virtual ICollection<STAMM_ATTRVAL> STAMM_ATTRVAL { get; set; }

        /// <summary>
        /// Sets the four collections to empty HashSets; STAMM_CLASSIFICATION stays null until
        /// assigned.
        /// </summary>
        public STAMM_ATTRDEF()
        {
            this.KONFIG_DATALOCAL = new HashSet<KONFIG_DATALOCAL>();
            this.STAMM_ATTRDEFDICTIONARY = new HashSet<STAMM_ATTRDEFDICTIONARY>();
            this.STAMM_ATTRRANGEVAL = new HashSet<STAMM_ATTRRANGEVAL>();
            this.STAMM_ATTRVAL = new HashSet<STAMM_ATTRVAL>();
        }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// One text per SPRACHE for a STAMM_ATTRDEF; the parent key is nullable, and nothing here stops
    /// two rows with the same SPRACHE for one parent.
    /// </summary>
    public class STAMM_ATTRDEFDICTIONARY
    {
        public System.Guid STAMM_ATTRDEFDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> STAMM_ATTRDEF_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual STAMM_ATTRDEF STAMM_ATTRDEF { get; set; }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Child of STAMM_ATTRDEF through a non-nullable key, unlike the dictionary and value classes
    /// whose STAMM_ATTRDEF_ID is nullable; it owns its own per-SPRACHE texts.
    /// </summary>
    public class STAMM_ATTRRANGEVAL
    {
        public System.Guid STAMM_ATTRRANGEVAL_ID { get; set; }
        public System.Guid STAMM_ATTRDEF_ID { get; set; }
        public Nullable<int> LFD { get; set; }
        /// <summary>
        /// A string, the same type as STAMM_ATTRVAL.MWERT, so the two can be compared as text
        /// without conversion.
        /// </summary>
        public string MWERT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual STAMM_ATTRDEF STAMM_ATTRDEF { get; set; }
        public virtual ICollection<STAMM_ATTRRANGEVALDICTIONARY> STAMM_ATTRRANGEVALDICTIONARY { get; set; }

        /// <summary>
        /// Only the dictionary collection is set up; STAMM_ATTRDEF stays null until assigned.
        /// </summary>
        public STAMM_ATTRRANGEVAL()
        {
            this.STAMM_ATTRRANGEVALDICTIONARY = new HashSet<STAMM_ATTRRANGEVALDICTIONARY>();
        }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Per-SPRACHE text for one STAMM_ATTRRANGEVAL, with a nullable parent key.
    /// </summary>
    public class STAMM_ATTRRANGEVALDICTIONARY
    {
        public System.Guid STAMM_ATTRRANGEVALDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> STAMM_ATTRRANGEVAL_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual STAMM_ATTRRANGEVAL STAMM_ATTRRANGEVAL { get; set; }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Joins one STAMM_BASE to one STAMM_ATTRDEF, both through nullable keys, and holds MWERT plus
    /// its own VIEWONLY and AUSGLEV, names that STAMM_ATTRDEF also carries.
    /// </summary>
    public class STAMM_ATTRVAL
    {
        public System.Guid STAMM_ATTRVAL_ID { get; set; }
        public Nullable<System.Guid> STAMM_BASE_ID { get; set; }
        public Nullable<System.Guid> STAMM_ATTRDEF_ID { get; set; }
        public string MWERT { get; set; }
        public Nullable<int> VIEWONLY { get; set; }
        public Nullable<int> AUSGLEV { get; set; }
        public string LFDNR { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        /// <summary>
        /// STAMM_ATTRDEF also holds a KONFIG_DATALOCAL collection; each is its own HashSet, so
        /// adding a row to one does not add it to the other.
        /// </summary>
        public virtual ICollection<KONFIG_DATALOCAL> KONFIG_DATALOCAL { get; set; }
        public virtual STAMM_ATTRDEF STAMM_ATTRDEF { get; set; }
        public virtual STAMM_BASE STAMM_BASE { get; set; }
        public virtual ICollection<STAMM_ATTRVALDICTIONARY> STAMM_ATTRVALDICTIONARY { get; set; }

        /// <summary>
        /// Sets both collections to empty HashSets; STAMM_ATTRDEF and STAMM_BASE stay null until
        /// assigned.
        /// </summary>
        public STAMM_ATTRVAL()
        {
            this.KONFIG_DATALOCAL = new HashSet<KONFIG_DATALOCAL>();
            this.STAMM_ATTRVALDICTIONARY = new HashSet<STAMM_ATTRVALDICTIONARY>();
        }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Per-SPRACHE text for one STAMM_ATTRVAL, in the same layout as the other DICTIONARY classes.
    /// </summary>
    public class STAMM_ATTRVALDICTIONARY
    {
        public System.Guid STAMM_ATTRVALDICTIONARY_ID { get; set; }
        public Nullable<System.Guid> STAMM_ATTRVAL_ID { get; set; }
        public string SPRACHE { get; set; }
        public string OBJTEXT { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual STAMM_ATTRVAL STAMM_ATTRVAL { get; set; }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// STAMM_ATTRVAL and STAMM_BASE_CUSTOMVALUE point back to this record, and it refers out to
    /// FO_CONFIGURATOR, STAMM_BAUKASTENKP, STAMM_CLASSIFICATION, STAMM_FIRMA, STAMM_PRODGRP,
    /// SYS_BENUTZER and SYS_SCRIPTSKP.
    /// </summary>
    public class STAMM_BASE
    {
        public System.Guid STAMM_BASE_ID { get; set; }
        public string LFDNR { get; set; }
        public Nullable<System.Guid> STAMM_PRODGRP_ID { get; set; }
        public string MATNR { get; set; }
        public string BGRNR { get; set; }
        public Nullable<int> MATART { get; set; }
        public Nullable<int> BUSIFIELD { get; set; }
        public Nullable<int> BESCHART { get; set; }
        public Nullable<int> MEINHEIT { get; set; }
        public string TYPFLAG { get; set; }
        public Nullable<int> GLIEDERP { get; set; }
        public Nullable<int> LANGLAUF { get; set; }
        public Nullable<int> AUSGLEV { get; set; }
        public Nullable<int> GEPREIST { get; set; }
        public string NOTIZ { get; set; }
        public Nullable<System.Guid> STAMM_CLASSIFICATION_ID { get; set; }
        public Nullable<int> SACHBER { get; set; }
        public string STLMATNR { get; set; }
        public string ZEICHNGNR { get; set; }
        public Nullable<System.Guid> FO_CONFIGURATOR_ID { get; set; }
        public Nullable<System.Guid> STAMM_BAUKASTENKP_ID { get; set; }
        /// <summary>
        /// LIEFERZEIT and GEWICHT are nullable doubles, so binary rounding applies (0.1 + 0.2 gives
        /// 0.30000000000000004) and null means no value at all.
        /// </summary>
        public Nullable<double> LIEFERZEIT { get; set; }
        public Nullable<double> GEWICHT { get; set; }
        public Nullable<int> MENGEHERKUNFT { get; set; }
        public string BOOLS { get; set; }
        public Nullable<int> PRODPRGRP { get; set; }
        public Nullable<System.Guid> PAREN { get; set; }
        public Nullable<int> FREMDP { get; set; }
        public Nullable<System.Guid> STAMM_FIRMA_ID { get; set; }
        public Nullable<int> DEPARTMENT { get; set; }
        public Nullable<int> FIX { get; set; }
        public Nullable<System.Guid> STATUSLK { get; set; }
        /// <summary>
        /// Nullable, unlike the non-nullable SYS_SCRIPTS.SCRIPTID of the same name; the reference
        /// below is typed SYS_SCRIPTSKP, not SYS_SCRIPTS.
        /// </summary>
        public Nullable<System.Guid> SCRIPTID { get; set; }
        public string FLAGS { get; set; }
        public string REFERENZTEXT { get; set; }
        public Nullable<int> ENTRYPOINT { get; set; }
        public Nullable<int> HIDEINNAVIGATOR { get; set; }
        public Nullable<int> PRICEFAMILY { get; set; }
        public Nullable<int> CELOADALWAYS { get; set; }
        public Nullable<int> SERVICEELEMENT { get; set; }
        public Nullable<System.Guid> SERVICEID { get; set; }
        public Nullable<int> CONSTRTYPE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> FREEITEM { get; set; }
        public Nullable<int> SUMITEM { get; set; }
        public Nullable<int> MGKOSTENGRP { get; set; }
        public virtual FO_CONFIGURATOR FO_CONFIGURATOR { get; set; }
        public virtual ICollection<KONFIG_BASE> KONFIG_BASE { get; set; }
        public virtual ICollection<STAMM_ATTRVAL> STAMM_ATTRVAL { get; set; }
        public virtual ICollection<STAMM_BASE_CUSTOMVALUE> STAMM_BASE_CUSTOMVALUE { get; set; }
        /// <summary>
        /// Two collections (STAMM_BASE1, STAMM_BASE11) and two single references (STAMM_BASE2,
        /// STAMM_BASE3) all point back to this class, giving two separate self-links; the class
        /// does not tie PAREN or any other Guid property to them.
        /// </summary>
        public virtual ICollection<STAMM_BASE> STAMM_BASE1 { get; set; }
        public virtual STAMM_BASE STAMM_BASE2 { get; set; }
        public virtual ICollection<STAMM_BASE> STAMM_BASE11 { get; set; }
        public virtual STAMM_BASE STAMM_BASE3 { get; set; }
        public virtual STAMM_BAUKASTENKP STAMM_BAUKASTENKP { get; set; }
        public virtual STAMM_CLASSIFICATION STAMM_CLASSIFICATION { get; set; }
        public virtual STAMM_FIRMA STAMM_FIRMA { get; set; }
        public virtual STAMM_PRODGRP STAMM_PRODGRP { get; set; }
        public virtual SYS_BENUTZER SYS_BENUTZER { get; set; }
        public virtual ICollection<STAMM_BAUKASTEN> STAMM_BAUKASTEN { get; set; }
        public virtual ICollection<STAMM_DICTIONARY> STAMM_DICTIONARY { get; set; }
        public virtual ICollection<STAMM_TEXT> STAMM_TEXT { get; set; }
        public virtual SYS_SCRIPTSKP SYS_SCRIPTSKP { get; set; }

        /// <summary>
        /// Fills all eight collection properties with empty HashSets, both self-link collections
        /// included; single references such as STAMM_BASE2, STAMM_BASE3 and SYS_SCRIPTSKP stay
        /// null.
        /// </summary>
        public STAMM_BASE()
        {
            this.KONFIG_BASE = new HashSet<KONFIG_BASE>();
            // STAMM_ATTRVAL defines no Equals, so this set holds instances by reference: re-adding
            // the same object changes nothing, but two copies made for one key count as two.
            this.STAMM_ATTRVAL = new HashSet<STAMM_ATTRVAL>();
            this.STAMM_BASE_CUSTOMVALUE = new HashSet<STAMM_BASE_CUSTOMVALUE>();
            this.STAMM_BASE1 = new HashSet<STAMM_BASE>();
            this.STAMM_BASE11 = new HashSet<STAMM_BASE>();
            this.STAMM_BAUKASTEN = new HashSet<STAMM_BAUKASTEN>();
            this.STAMM_DICTIONARY = new HashSet<STAMM_DICTIONARY>();
            this.STAMM_TEXT = new HashSet<STAMM_TEXT>();
        }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Definition side for STAMM_BASE custom values, laid out like KONFIG_PROJEKT_CUSTOMDEFINITION:
    /// values point to it by non-nullable key and it lists them in its collection.
    /// </summary>
    public class STAMM_BASE_CUSTOMDEFINITION
    {
        public System.Guid STAMM_BASE_CUSTOMDEFINITION_ID { get; set; }
        public string FIELDNAME { get; set; }
        public string TERM_ID { get; set; }
        public string PROPERTYNAME { get; set; }
        public string DATATYPE { get; set; }
        public Nullable<int> FIELDLENGTH { get; set; }
        public string DATAGRP { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public Nullable<int> LFD { get; set; }
        public virtual ICollection<STAMM_BASE_CUSTOMVALUE> STAMM_BASE_CUSTOMVALUE { get; set; }

        /// <summary>
        /// Only the value collection needs setting up, as this class has no single references.
        /// </summary>
        public STAMM_BASE_CUSTOMDEFINITION()
        {
            this.STAMM_BASE_CUSTOMVALUE = new HashSet<STAMM_BASE_CUSTOMVALUE>();
        }
    }
}
namespace ZENSANIA.LeegooBuilder.Server.Entities
{
    /// <summary>
    /// Holds one CUSTOM_VALUE for a STAMM_BASE and a STAMM_BASE_CUSTOMDEFINITION; both keys are
    /// non-nullable, so every instance names some owner and some definition.
    /// </summary>
    public class STAMM_BASE_CUSTOMVALUE
    {
        public System.Guid STAMM_BASE_CUSTOMVALUE_ID { get; set; }
        public System.Guid STAMM_BASE_CUSTOMDEFINITION_ID { get; set; }
        public System.Guid STAMM_BASE_ID { get; set; }
        /// <summary>
        /// A string whatever the definition's DATATYPE holds; this class does no conversion or
        /// length check against FIELDLENGTH.
        /// </summary>
        public string CUSTOM_VALUE { get; set; }
        public Nullable<System.DateTime> REC_DATE { get; set; }
        public Nullable<System.DateTime> CHG_DATE { get; set; }
        public Nullable<System.Guid> REC_USER { get; set; }
        public Nullable<System.Guid> CHG_USER { get; set; }
        public virtual STAMM_BASE STAMM_BASE { get; set; }
        public virtual STAMM_BASE_CUSTOMDEFINITION STAMM_BASE_CUSTOMDEFINITION { get; set; }
    }
}
