/*
 * Holds one company row as public mapped fields wrapped by properties. Each mapped setter skips
 * unchanged values, raises PropertyChanging, records the old value in an ObjectChangeTracker,
 * writes, then raises PropertyChanged and marks the object Modified. The parent,
 * representative-company and representative-person references are kept in step with their Guid
 * keys: setting a reference derives the key, and setting a key to another ID drops a reference
 * that no longer matches. Explicit ICompanyItem members turn tracked collections into plain lists
 * and 0/1 int flags into bools. Serialization hooks strip entity-valued original values, pause
 * key/reference syncing while reading and turn tracking on afterwards. BeginUpdate and EndUpdate
 * pause tracking for nested edit blocks.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations.Schema;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData
{
    #region CompanyItem
    /// <summary>
    /// A company row of STAMM_FIRMA. Mapped fields record their original values, raise change
    /// notifications, and keep foreign keys and linked objects consistent.
    /// </summary>
    [IsScriptRelevantAttribute()]
    [DataContract()]
    [DatabaseTableMapping("STAMM_FIRMA")]
    public partial class CompanyItem: ICompanyItem, IObjectWithChangeTracker, global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Primitive Properties
    
        /// <summary>
        /// Public backing fields carry the same column mapping as their properties. Writing a field
        /// directly bypasses change tracking and notifications.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID", IsPrimaryKey = true)]
        public global::System.Guid _InternalCompanyID;
        
        /// <summary>
        /// Also returned by Lb9Id in the other part of this class. The field and the CompanyID
        /// property both carry the column mapping and the size 20, so a change to one must be made
        /// to the other as well.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FIRMAID")]
        [DatabaseFieldSize(20)]
        public string _CompanyID;

        /// <summary>
        /// A nullable int, so null and 0 are different values. A change from null to 0 counts as a
        /// real change: the setter records null as the original and marks the object Modified.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public int? _BusinessField;

        /// <summary>
        /// Read by IsCustomer (2) and IsSupplier (1). Any other number, or null, makes the company
        /// neither.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FIRMAART")]
        public int? _CompanyType;

        [DatabaseFieldMapping(DbField = "MATCHCODE")]
        [DatabaseFieldSize(40)]
        public string _MatchCode;

        [DatabaseFieldMapping(DbField = "EGUMSTID")]
        [DatabaseFieldSize(20)]
        public string _VATIdentificationNumber;

        [DatabaseFieldMapping(DbField = "FIRMATITEL")]
        [DatabaseFieldSize(160)]
        public string _CompanyTitle;

        /// <summary>
        /// Name1 and Name2 are joined by Displayname. Name3 is stored and tracked but never used in
        /// that display text.
        /// </summary>
        [DatabaseFieldMapping(DbField = "NAME1")]
        [DatabaseFieldSize(160)]
        public string _Name1;

        [DatabaseFieldMapping(DbField = "NAME2")]
        [DatabaseFieldSize(160)]
        public string _Name2;

        [DatabaseFieldMapping(DbField = "NAME3")]
        [DatabaseFieldSize(160)]
        public string _Name3;

        /// <summary>
        /// Street1, Street2 and the StreetNumber field further down are the three inputs that
        /// FullStreet joins.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STRASSE1")]
        [DatabaseFieldSize(160)]
        public string _Street1;

        [DatabaseFieldMapping(DbField = "STRASSE2")]
        [DatabaseFieldSize(160)]
        public string _Street2;

        [DatabaseFieldMapping(DbField = "POSTFACH")]
        [DatabaseFieldSize(30)]
        public string _PostOfficeBox;

        /// <summary>
        /// Stored as a nullable int code, not as text. Equality in the setter is by number, with
        /// null as its own value.
        /// </summary>
        [DatabaseFieldMapping(DbField = "LAND")]
        public int? _Country;

        [DatabaseFieldMapping(DbField = "BUNDESLAND")]
        [DatabaseFieldSize(20)]
        public string _State;

        [DatabaseFieldMapping(DbField = "PLZ")]
        [DatabaseFieldSize(10)]
        public string _ZipCode;

        [DatabaseFieldMapping(DbField = "PFPLZ")]
        [DatabaseFieldSize(10)]
        public string _ZipCodeForPostOfficeBox;

        [DatabaseFieldMapping(DbField = "ORT")]
        [DatabaseFieldSize(100)]
        public string _Town;

        [DatabaseFieldMapping(DbField = "TEL1")]
        [DatabaseFieldSize(30)]
        public string _Telephone1;

        [DatabaseFieldMapping(DbField = "TEL2")]
        [DatabaseFieldSize(30)]
        public string _Telephone2;

        [DatabaseFieldMapping(DbField = "FAX")]
        [DatabaseFieldSize(30)]
        public string _Fax;

        /// <summary>
        /// At 2000, the largest declared size of any field here. The other text fields are 150 or
        /// 160 at most.
        /// </summary>
        [DatabaseFieldMapping(DbField = "NOTIZ")]
        [DatabaseFieldSize(2000)]
        public string _Note;

        [DatabaseFieldMapping(DbField = "VERTRBER")]
        public int? _SalesRegion;

        /// <summary>
        /// Foreign key behind the RepresentativeCompany navigation. Outside deserialization, the
        /// setters of the key and of the navigation keep the two from pointing at different
        /// companies.
        /// </summary>
        [DatabaseFieldMapping(DbField = "VERTRETER_FID")]
        public global::System.Guid? _RepresentativeCompanyID;

        /// <summary>
        /// Foreign key behind RepresentativePerson, compared against the linked person's
        /// InternalPersonID when it changes.
        /// </summary>
        [DatabaseFieldMapping(DbField = "VERTRETER_KID")]
        public global::System.Guid? _RepresentativePersonID;

        /// <summary>
        /// Read through ICompanyItem.IsPassive, where only 1 means true. Writing through that view
        /// stores 1 or 0, never null.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STATUS")]
        public int? _IsPassive;

        [DatabaseFieldMapping(DbField = "EMAIL")]
        [DatabaseFieldSize(150)]
        public string _Email;

        [DatabaseFieldMapping(DbField = "WEBSITE")]
        [DatabaseFieldSize(150)]
        public string _WebSite;

        /// <summary>
        /// F1 to F10 are read in this order by UserFieldsValies and HasUserFields. Index 0 of that
        /// list is UserField1.
        /// </summary>
        [DatabaseFieldMapping(DbField = "F1")]
        [DatabaseFieldSize(150)]
        public string _UserField1;

        [DatabaseFieldMapping(DbField = "F2")]
        [DatabaseFieldSize(150)]
        public string _UserField2;

        [DatabaseFieldMapping(DbField = "F3")]
        [DatabaseFieldSize(150)]
        public string _UserField3;

        [DatabaseFieldMapping(DbField = "F4")]
        [DatabaseFieldSize(150)]
        public string _UserField4;

        [DatabaseFieldMapping(DbField = "F5")]
        [DatabaseFieldSize(150)]
        public string _UserField5;

        [DatabaseFieldMapping(DbField = "F6")]
        [DatabaseFieldSize(150)]
        public string _UserField6;

        [DatabaseFieldMapping(DbField = "F7")]
        [DatabaseFieldSize(150)]
        public string _UserField7;

        [DatabaseFieldMapping(DbField = "F8")]
        [DatabaseFieldSize(150)]
        public string _UserField8;

        [DatabaseFieldMapping(DbField = "F9")]
        [DatabaseFieldSize(150)]
        public string _UserField9;

        [DatabaseFieldMapping(DbField = "F10")]
        [DatabaseFieldSize(150)]
        public string _UserField10;

        [DatabaseFieldMapping(DbField = "CURZIEL")]
        [DatabaseFieldSize(5)]
        public string _TargetCurrency;

        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string _Language;

        [DatabaseFieldMapping(DbField = "KUNDPRGRP")]
        public int? _CustomerPriceGroup;

        /// <summary>
        /// Only the value 1 counts as set in HasInterestedParty and in the bool interface view.
        /// WasAlteredInterestedPartyToCustomer compares the original recorded for this field with
        /// its current value.
        /// </summary>
        [DatabaseFieldMapping(DbField = "INTERESSENTP")]
        public int? _IsInterestedParty;

        [DatabaseFieldMapping(DbField = "TCOND1")]
        public int? _TermOfPayment;

        [DatabaseFieldMapping(DbField = "TCOND2")]
        public int? _TermOfDelivery;

        [DatabaseFieldMapping(DbField = "TCOND3")]
        public int? _TypeOfShipment;

        [DatabaseFieldMapping(DbField = "BOOLS")]
        [DatabaseFieldSize(20)]
        public string _GroupCharacteristics;

        [DatabaseFieldMapping(DbField = "INSTALLCTRY")]
        public int? _InstallationCountry;

        [DatabaseFieldMapping(DbField = "STRASSENNR")]
        [DatabaseFieldSize(10)]
        public string _StreetNumber;

        [DatabaseFieldMapping(DbField = "REGION")]
        public int? _Region;

        [DatabaseFieldMapping(DbField = "POBOXTXT")]
        public int? _PostOfficeBoxDescription;

        /// <summary>
        /// The _U user fields are separate columns. They are left out of UserFieldsValies and
        /// HasUserFields, so a company with only _U values has HasUserFields false.
        /// </summary>
        [DatabaseFieldMapping(DbField = "F1_U")]
        [DatabaseFieldSize(150)]
        public string _UserField1U;

        [DatabaseFieldMapping(DbField = "F2_U")]
        [DatabaseFieldSize(150)]
        public string _UserField2U;

        [DatabaseFieldMapping(DbField = "F3_U")]
        [DatabaseFieldSize(150)]
        public string _UserField3U;

        [DatabaseFieldMapping(DbField = "F4_U")]
        [DatabaseFieldSize(150)]
        public string _UserField4U;

        [DatabaseFieldMapping(DbField = "F5_U")]
        [DatabaseFieldSize(150)]
        public string _UserField5U;

        [DatabaseFieldMapping(DbField = "F6_U")]
        [DatabaseFieldSize(150)]
        public string _UserField6U;

        [DatabaseFieldMapping(DbField = "F7_U")]
        [DatabaseFieldSize(150)]
        public string _UserField7U;

        [DatabaseFieldMapping(DbField = "F8_U")]
        [DatabaseFieldSize(150)]
        public string _UserField8U;

        [DatabaseFieldMapping(DbField = "F9_U")]
        [DatabaseFieldSize(150)]
        public string _UserField9U;

        [DatabaseFieldMapping(DbField = "F10_U")]
        [DatabaseFieldSize(150)]
        public string _UserField10U;

        /// <summary>
        /// Each _U text column is a separate, separately tracked value with the same size as its
        /// plain counterpart. Changing Town does not touch TownU, and the reverse holds too.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FIRMATITEL_U")]
        [DatabaseFieldSize(160)]
        public string _CompanyTitleU;

        [DatabaseFieldMapping(DbField = "ORT_U")]
        [DatabaseFieldSize(100)]
        public string _TownU;

        [DatabaseFieldMapping(DbField = "STRASSE1_U")]
        [DatabaseFieldSize(160)]
        public string _Street1U;

        [DatabaseFieldMapping(DbField = "STRASSE2_U")]
        [DatabaseFieldSize(160)]
        public string _Street2U;

        [DatabaseFieldMapping(DbField = "NAME1_U")]
        [DatabaseFieldSize(160)]
        public string _Name1U;

        [DatabaseFieldMapping(DbField = "NAME2_U")]
        [DatabaseFieldSize(160)]
        public string _Name2U;

        [DatabaseFieldMapping(DbField = "NAME3_U")]
        [DatabaseFieldSize(160)]
        public string _Name3U;

        [DatabaseFieldMapping(DbField = "POSTORT_U")]
        [DatabaseFieldSize(100)]
        public string _PostOfficeBoxTownU;

        [DatabaseFieldMapping(DbField = "POSTORT")]
        [DatabaseFieldSize(100)]
        public string _PostOfficeBoxTown;

        /// <summary>
        /// The audit values are written through their properties like any other column. Setting
        /// them also records an original value and marks a loaded object Modified.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.DateTime? _CreateDate;

        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.DateTime? _ModifyDate;

        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Guid? _Creator;

        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Guid? _Modifier;

        [DatabaseFieldMapping(DbField = "INCOCTRY")]
        public int? _IncoCountry;

        [DatabaseFieldMapping(DbField = "INCOTERMS")]
        public int? _IncoTerms;

        [DatabaseFieldMapping(DbField = "INCOTLOC")]
        public int? _IncoLocation;

        [DatabaseFieldMapping(DbField = "INCOTOLOC")]
        public int? _IncoToLocation;

        [DatabaseFieldMapping(DbField = "SHOWINCOTERMS")]
        public int? _ShowIncoTerms;

        /// <summary>
        /// Foreign key behind ParentCompany. Both the key setter and the navigation setter keep it
        /// consistent with that reference.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PAREN")]
        public global::System.Guid? _ParentCompanyID;
        
        [DatabaseFieldMapping(DbField = "EXTERNALID")]
        [DatabaseFieldSize(50)]
        public string _ExternalId;

        /// <summary>
        /// Lower-case backing field. The property that wraps it is ProfileID, and the tracker
        /// records it under the name "ProfileID".
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
        public global::System.Guid? _profileID;

        /// <summary>
        /// No column mapping: display names of creator and modifier, filled from elsewhere.
        /// </summary>
        public string _CreatorName;

        /// <summary>
        /// Like _CreatorName, has no column mapping. Its property still records original values
        /// through the tracker.
        /// </summary>
        public string _ModifierName;

        /// <summary>
        /// Navigation backing fields are private and have no column mapping. Only the public mapped
        /// fields above describe the row itself.
        /// </summary>
        private Proposals.Proposals _ProposalsToCompany1;
        private Proposals.Proposals _ProposalsToCompany2;
        private Proposals.Proposals _ProposalsToCompany3;
        private Proposals.Proposals _ProposalsToCompany4;
        private Proposals.Proposals _ProposalsToRepresentativeCompany;
        private Projects.Projects _Projects1;
        private Projects.Projects _Projects2;
        private Documents.TemplateSetMatrix _TemplateSetMatrix;
        private CompanyCustomDefinitionValues _CompanyCustomDefinitionValues;
        private Companies _ParentCompanies;
        /// <summary>
        /// Of the navigations, only _ParentCompany, _RepresentativeCompany and
        /// _RepresentativePerson are tied to a Guid key field above. The collections are not tied
        /// to any key in this class.
        /// </summary>
        private CompanyItem _ParentCompany;
        private Companies _Companies;
        private CompanyItem _RepresentativeCompany;
        private PersonItem _RepresentativePerson;
        private Persons _Persons;
        private Elements.Elements _Elements;
        /// <summary>
        /// Created lazily by the ChangeTracker getter, or set on deserialization.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Nesting depth of BeginUpdate calls, where 0 means no update block is open.
        /// </summary>
        private int lockUpdate;
        /// <summary>
        /// Tracking flag saved by the outermost BeginUpdate and written back by the EndUpdate that
        /// brings the counter to zero.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Display Name in seriables way
        /// Makes a string from different properties
        /// </summary>
        public string FullStreet
        {
            // Joins Street1 and Street2 with one space, skipping either one that is null or empty,
            // then appends StreetNumber after a space. Example: "Main St", "Building B", "12"
            // gives "Main St Building B 12". With both streets empty and number "12", the result
            // is " 12", with a leading space. With everything empty, it is null or empty.
            get
            {
                // build a street string by concatenating street1 and
                // street2 (if given and not empty and not null), separating
                // with a blank space
                var tmpStr = String.IsNullOrEmpty(this.Street1) ? this.Street2 : (String.IsNullOrEmpty(this.Street2) ? this.Street1 : this.Street1 + " " + this.Street2);
                // The street number is added only after the two street parts are joined, so it
                // always comes last. Example: Street1 "Main St", Street2 null and StreetNumber "5"
                // give "Main St 5".
                if (!String.IsNullOrEmpty(this.StreetNumber))
                {
                    tmpStr += " " + this.StreetNumber;
                }
                // Street1 "Main St" with Street2 and StreetNumber both null returns "Main St" with
                // no trailing blank, because each optional part adds its own leading space.
                return tmpStr;
            }
        }

        /// <summary>
        /// Display name in seriables way
        /// </summary>
        public string Displayname
        {
            // Always joins with a space, so one missing part leaves a leading or trailing blank.
            // Example: Name1 "Acme" and Name2 null give "Acme ".
            get
            {
                // Never null: string concatenation treats null as empty. Both names null give a
                // single space, and Name3 is never included.
                return Name1 + " " + Name2;
            }
        }

        /// <summary>
        /// accesses any property by name. If property does not exists, this call fails.
        /// Cam be used e.g. in reports etc.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public object this[string propertyName]
        {
            // Reads and writes go through GetValue and SetValue by property name, so reports and
            // scripts can reach fields without compile-time names.
            get
            {
                // The name is resolved at run time. Renaming a property breaks callers that use
                // this indexer without any compile error.
                return this.GetValue(propertyName);
            }
            set
            {
                // Writes go through SetValue by name and not through a typed setter, so the
                // value's type is only checked at run time.
                this.SetValue(propertyName, value, null);
            }
        }

        public CompanyCustomDefinitionValues CustomDefinitionValues
        {
            // Returns the same collection instance as CompanyCustomDefinitionValues, not a copy.
            // It is null until that navigation is set, and this alias has no setter.
            get { return this.CompanyCustomDefinitionValues; }
        }

        /// <summary>
        /// A new array on every call, always ten entries in order UserField1 to UserField10, nulls
        /// included. Writing into it does not change the company. The _U variants are not included.
        /// </summary>
        public IList<String> UserFieldsValies
        {
            get
            {
                // Builds a new array on every call, so repeated reads allocate each time. Changing
                // the array does not write back to the fields.
                return new String[] { UserField1, UserField2, UserField3, UserField4, UserField5, UserField6, UserField7, UserField8, UserField9, UserField10 };
            }
        }

        /// <summary>
        /// True when at least one of UserField1 to UserField10 is non-empty. The _U fields are
        /// ignored.
        /// </summary>
        public bool HasUserFields
        {
            get
            {
                // Whitespace counts as a value, because only null and "" are skipped. Example: all
                // fields null except UserField7 = " " gives true.
                return UserFieldsValies.Any(x => !String.IsNullOrEmpty(x));
            }

        }


        /// <summary>
        /// Only the value 1 counts. Null, 0 and any other number mean false.
        /// </summary>
        public bool HasInterestedParty
        {
            // Example: IsInterestedParty 2 gives false, and so do 0 and null. The setter
            // re-announces this property on every change.
            get { return IsInterestedParty == 1; }
        }


        /// <summary>
        /// CompanyType 2 means customer and 1 means supplier. Other values, and null, make both
        /// false.
        /// </summary>
        public bool IsCustomer
        {
            // Example: CompanyType 2 gives IsCustomer true and IsSupplier false. The two can never
            // both be true, because one value cannot equal both 1 and 2.
            get { return CompanyType == 2; }
        }
        public bool IsSupplier
        {
            // Re-announced by OnCompanyTypeChanged whenever CompanyType changes, so bound views
            // pick up the new result.
            get { return CompanyType == 1; }
        }

        /// <summary>
        /// A customer still flagged as interested party. Notified again whenever CompanyType or
        /// IsInterestedParty changes.
        /// </summary>
        public bool AllowAlterInterestedPartyToCustomer
        {
            // Example: CompanyType 2 with IsInterestedParty 1 gives true. CompanyType 1 with the
            // same flag gives false, because the company is then not a customer.
            get { return IsCustomer && HasInterestedParty; }
        }

        /// <summary>
        /// True only when IsInterestedParty has a recorded original value of 1 and now holds 0 or
        /// null. Example: original 1 and current null gives true; original 1 and current 1 gives
        /// false.
        /// </summary>
        public bool WasAlteredInterestedPartyToCustomer
        {
            get
            {
                Object originalValue;
                // The out value is whatever was recorded for "IsInterestedParty". The cast on the
                // next line expects a boxed int or null, which is what the int? setter records.
                bool isModified = this.GetOriginalValue("IsInterestedParty", out originalValue);
                // The non-short-circuit & still evaluates the right side when nothing was
                // recorded. That is harmless, because a missing original value casts to null and
                // GetValueOrDefault gives 0, so the result is false.
                return isModified & (this.IsInterestedParty.GetValueOrDefault() == 0 && ((int?)originalValue).GetValueOrDefault() == 1);
            }
        }

        /// <summary>
        /// An unmapped auto-property separate from ExternalId, which is the one stored in
        /// EXTERNALID.
        /// </summary>
        public string ExternalID { get; set; }

        #endregion

        #region ICompanyItem
        /// <summary>
        /// The interface exposes plain lists. The getter copies the tracked collection into a list.
        /// The setter replaces the whole collection with the given elements.
        /// </summary>
        IList<IElement> ICompanyItem.Elements
        {
            // Returns a new list on every read. Adding to or removing from it does not change the
            // tracked collection, so changes must go through the setter or the Elements
            // navigation.
            get
            {
                // return the elements as list
                return ObjectChangeTrackerExtensions.ToList<Elements.Element>(this.Elements).Cast<IElement>().ToList();
            }
            // The value must not be null, because Cast throws ArgumentNullException on a null
            // source. Items that are not Element fail with InvalidCastException when the sequence
            // is enumerated.
            set
            {
                // create the Collection from the enumerable value
                this.Elements = new Elements.Elements(value.Cast<Elements.Element>());
            }
        }
        /// <summary>
        /// Children map onto Companies. The setter builds a new collection from the given list.
        /// </summary>
        IList<ICompanyItem> ICompanyItem.Children
        {
            // The interface's Children are the Companies collection, not ParentCompanies. The copy
            // has the same no-write-back behaviour as Elements.
            get
            {
                // return the child companies as list
                return ObjectChangeTrackerExtensions.ToList<CompanyItem>(this.Companies).Cast<ICompanyItem>().ToList();
            }
            // Replacing the collection goes through the Companies setter, which compares
            // references, so a new collection always raises Changing and Changed.
            set
            {
                // create the Collection from the enumerable value
                this.Companies = new Companies(value.Cast<CompanyItem>());
            }
        }
        /// <summary>
        /// The interface user object is not stored. Creator and CreatorName hold the persisted
        /// values.
        /// </summary>
        [Obsolete("This property will be used in future versions and is not used in the current version.")]
        ILBUser ICompanyItem.Creator { get; set; }
        /// <summary>
        /// Interface view of the int flag: true maps to 1 and false to 0. Reading treats only 1 as
        /// true. NotMapped and IgnoreDataMember keep it out of the table and out of serialization,
        /// where the int? property already stands.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        bool ICompanyItem.IsInterestedParty
        {
            // Only 1 reads as true, so a stored value of 2 or null both read as false.
            get
            {
                return IsInterestedParty == 1;
            }
            // Goes through the int? setter, so the original is recorded and the computed flags are
            // re-announced. Example: a current null set to false writes 0, which counts as a
            // change and marks a loaded object Modified.
            set
            {
                IsInterestedParty = value ? 1 : 0;
            }
        }
        /// <summary>
        /// Same bool-to-int mapping as IsInterestedParty, stored in the STATUS column.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        bool ICompanyItem.IsPassive
        {
            get
            {
                // Same reading rule as IsInterestedParty: only 1 is true.
                return IsPassive == 1;
            }
            set
            {
                // Writing false over null stores 0 and counts as a change, as for the
                // interested-party flag.
                IsPassive = value ? 1 : 0;
            }
        }
        /// <summary>
        /// The setter replaces the whole Persons collection.
        /// </summary>
        IList<IPersonItem> ICompanyItem.Persons
        {
            get
            {
                // return the persons as list
                return ObjectChangeTrackerExtensions.ToList<PersonItem>(this.Persons).Cast<IPersonItem>().ToList();
            }
            set
            {
                // create the Collection from the enumerable value
                this.Persons = new Persons(value.Cast<PersonItem>());
            }
        }
        /// <summary>
        /// This interface member has its own storage and is unrelated to the Guid? Modifier column.
        /// </summary>
        [Obsolete("This property will be used in future versions and is not used in the current version.")]
        ILBUser ICompanyItem.Modifier { get; set; }
        /// <summary>
        /// Implementations of ICompanyItem other than CompanyItem become null through the as-cast,
        /// which also clears ParentCompanyID.
        /// </summary>
        [IgnoreDataMember]
        [NotMapped]
        ICompanyItem ICompanyItem.Parent
        {
            // Returns the loaded parent object only. A parent known only by ParentCompanyID gives
            // null here.
            get { return this.ParentCompany; }
            set
            {
                // Goes through the ParentCompany setter, so outside deserialization
                // ParentCompanyID follows. Passing null, or an ICompanyItem that is not a
                // CompanyItem, sets the key to null.
                ParentCompany = value as CompanyItem;
            }
        }
        /// <summary>
        /// The four ProposalsToCompany collections and the representative one follow the same
        /// copy-on-get, replace-on-set rule.
        /// </summary>
        IList<IProposal> ICompanyItem.ProposalsToCompany1
        {
            get 
            {
                // return proposalsToCompany1 as list
                return ObjectChangeTrackerExtensions.ToList<Proposals.Proposal>(this.ProposalsToCompany1).Cast<IProposal>().ToList();
            }
            set 
            {
                // create the Proposals from the enumerable value
                this.ProposalsToCompany1 = new Proposals.Proposals(value.Cast<Proposals.Proposal>());
            }
        }
        IList<IProposal> ICompanyItem.ProposalsToCompany2
        {
            get
            {
                // return ProposalsToCompany2 as list
                return ObjectChangeTrackerExtensions.ToList<Proposals.Proposal>(this.ProposalsToCompany2).Cast<IProposal>().ToList();
            }
            set
            {
                // create the Proposals from the enumerable value
                this.ProposalsToCompany2 = new Proposals.Proposals(value.Cast<Proposals.Proposal>());
            }
        }
        IList<IProposal> ICompanyItem.ProposalsToCompany3
        {
            get
            {
                // return ProposalsToCompany3 as list
                return ObjectChangeTrackerExtensions.ToList<Proposals.Proposal>(this.ProposalsToCompany3).Cast<IProposal>().ToList();
            }
            set
            {
                // create the Proposals from the enumerable value
                this.ProposalsToCompany3 = new Proposals.Proposals(value.Cast<Proposals.Proposal>());
            }
        }
        IList<IProposal> ICompanyItem.ProposalsToCompany4
        {
            get
            {
                // return ProposalsToCompany4 as list
                return ObjectChangeTrackerExtensions.ToList<Proposals.Proposal>(this.ProposalsToCompany4).Cast<IProposal>().ToList();
            }
            set
            {
                // create the Proposals from the enumerable value
                this.ProposalsToCompany4 = new Proposals.Proposals(value.Cast<Proposals.Proposal>());
            }
        }
        IList<IProposal> ICompanyItem.ProposalsToRepresentativeCompany
        {
            get
            {
                // return ProposalsToRepresentativeCompany as list
                return ObjectChangeTrackerExtensions.ToList<Proposals.Proposal>(this.ProposalsToRepresentativeCompany).Cast<IProposal>().ToList();
            }
            set
            {
                // create the Proposals from the enumerable value
                this.ProposalsToRepresentativeCompany = new Proposals.Proposals(value.Cast<Proposals.Proposal>());
            }
        }
        /// <summary>
        /// Passing an ICompanyItem that is not a CompanyItem detaches the representative company
        /// and clears its ID.
        /// </summary>
        [IgnoreDataMember]
        [NotMapped]
        ICompanyItem ICompanyItem.RepresentativeCompany
        {
            // Returns the loaded object only. A key without a loaded company gives null.
            get { return this.RepresentativeCompany; }
            set
            {
                // The navigation setter derives RepresentativeCompanyID from the assigned company,
                // or sets it to null.
                RepresentativeCompany = value as CompanyItem;
            }
        }
        /// <summary>
        /// A person of another IPersonItem type becomes null here and clears
        /// RepresentativePersonID.
        /// </summary>
        [IgnoreDataMember]
        [NotMapped]
        IPersonItem ICompanyItem.RepresentativePerson
        {
            // Null while only RepresentativePersonID is set and no person object is linked.
            get { return this.RepresentativePerson; }
            set 
            { 
                // Outside deserialization, sets RepresentativePersonID from the person's
                // InternalPersonID, or to null for null and non-PersonItem values.
                RepresentativePerson = value as PersonItem; 
            }
        }

        #endregion

        /// <summary>
        /// A plain auto-property with no mapping, DataMember, notification or tracking. Setting it
        /// never marks the company Modified.
        /// </summary>
        public bool HasPersons { get; set; }

        /// <summary>
        /// Not a DataMember and not mapped, so it is not serialized and is null on a deserialized
        /// copy until set again.
        /// </summary>
        private ICompaniesRepository companiesRepository;
        /// <summary>
        /// Leaves the repository null. The tracker is created lazily by the ChangeTracker getter,
        /// not here.
        /// </summary>
        public CompanyItem() { }

        /// <summary>
        /// The repository is only stored. The parameterless constructor leaves it null, for
        /// serializers and the mapper.
        /// </summary>
        public CompanyItem(ICompaniesRepository companiesRepository) : this()
        {
            // Only stored. Nothing in this class calls the repository.
            this.companiesRepository = companiesRepository;
        }

        /// <summary>
        /// The setter replaces the repository without any notification or tracking.
        /// </summary>
        public ICompaniesRepository CompaniesRepository
        {
            get { return companiesRepository; }
            set { companiesRepository = value;  }
        }

        #region Mapped Properties

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID", IsPrimaryKey = true)]
        public global::System.Guid InternalCompanyID
        {
            get { return _InternalCompanyID; }
            set
            {
                // Guid comparison is by value, so assigning an equal Guid does nothing, not even
                // the check below.
                if (_InternalCompanyID != value)
                {
                    // Unlike the other mapped setters, the key records no original value. A key
                    // changed while tracking is off or in Added state leaves no trace of the old
                    // key.
                    SendPropertyChanging("InternalCompanyID");
                    // The primary key can change only while tracking is off or the object is still
                    // Added. For a tracked, loaded record, a changed key would no longer identify
                    // its database row. Note that SendPropertyChanging has already fired when this
                    // throws.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'InternalCompanyID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Reached while tracking is off or the object is Added. With tracking off, a
                    // loaded object whose key changes is then marked Modified by
                    // SendPropertyChanged.
                    _InternalCompanyID = value;
                    SendPropertyChanged("InternalCompanyID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FIRMAID")]
        [DatabaseFieldSize(20)]
        public string CompanyID
        {
            // Lb9Id in the other part of this class returns this same value.
            get { return _CompanyID; }
            set
            {
                // Every mapped setter follows the same order: skip unchanged values, notify
                // Changing, record the old value, write, then notify Changed, which also marks the
                // object Modified. Recording before the write is what keeps the old value.
                // Assigning the same value does nothing and is not recorded.
                if (_CompanyID != value)
                {
                    SendPropertyChanging("CompanyID");
                    // String != compares contents, so the same text in a new instance is no
                    // change. Null over "" is a change, because null != "".
                    ChangeTracker.RecordOriginalValue("CompanyID", _CompanyID);
                    _CompanyID = value;
                    SendPropertyChanged("CompanyID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "BUSIFIELD")]
        public int? BusinessField
        {
            get { return _BusinessField; }
            set
            {
                // Lifted int? comparison: null and 0 differ, two nulls are equal. Example: null to
                // 0 records null as the original.
                if (_BusinessField != value)
                {
                    SendPropertyChanging("BusinessField");
                    ChangeTracker.RecordOriginalValue("BusinessField", _BusinessField);
                    _BusinessField = value;
                    SendPropertyChanged("BusinessField");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FIRMAART")]
        public int? CompanyType
        {
            get { return _CompanyType; }
            set
            {
                if (_CompanyType != value)
                {
                    SendPropertyChanging("CompanyType");
                    ChangeTracker.RecordOriginalValue("CompanyType", _CompanyType);
                    _CompanyType = value;
                    // Changed is raised before the computed flags are announced, so handlers of
                    // those flags already read the new CompanyType.
                    SendPropertyChanged("CompanyType");
                    // The computed flags depend on CompanyType, so bound views are told to re-read
                    // them after the type changes.
                    OnCompanyTypeChanged();
                }
            }
        }

        /// <summary>
        /// Called only from the CompanyType setter. It uses SendNavigationPropertyChanged, so
        /// announcing computed flags never changes the object state.
        /// </summary>
        private void OnCompanyTypeChanged()
        {
            SendNavigationPropertyChanged("IsCustomer");
            SendNavigationPropertyChanged("AllowAlterInterestedPartyToCustomer");
            SendNavigationPropertyChanged("IsSupplier");
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "MATCHCODE")]
        [DatabaseFieldSize(40)]
        public string MatchCode
        {
            get { return _MatchCode; }
            set
            {
                if (_MatchCode != value)
                {
                    SendPropertyChanging("MatchCode");
                    // The old value is recorded before the write. Recording afterwards would store
                    // the new value as the original.
                    ChangeTracker.RecordOriginalValue("MatchCode", _MatchCode);
                    _MatchCode = value;
                    SendPropertyChanged("MatchCode");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "EGUMSTID")]
        [DatabaseFieldSize(20)]
        public string VATIdentificationNumber
        {
            get { return _VATIdentificationNumber; }
            set
            {
                if (_VATIdentificationNumber != value)
                {
                    SendPropertyChanging("VATIdentificationNumber");
                    // Same rule as for every text field: comparison is by content, and null and ""
                    // are different values.
                    ChangeTracker.RecordOriginalValue("VATIdentificationNumber", _VATIdentificationNumber);
                    _VATIdentificationNumber = value;
                    SendPropertyChanged("VATIdentificationNumber");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FIRMATITEL")]
        [DatabaseFieldSize(160)]
        public string CompanyTitle
        {
            get { return _CompanyTitle; }
            set
            {
                if (_CompanyTitle != value)
                {
                    SendPropertyChanging("CompanyTitle");
                    // CompanyTitle and CompanyTitleU are tracked as separate keys in the tracker.
                    ChangeTracker.RecordOriginalValue("CompanyTitle", _CompanyTitle);
                    _CompanyTitle = value;
                    SendPropertyChanged("CompanyTitle");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "NAME1")]
        [DatabaseFieldSize(160)]
        public string Name1
        {
            get { return _Name1; }
            set
            {
                if (_Name1 != value)
                {
                    SendPropertyChanging("Name1");
                    // Name1 changes do not re-announce Displayname. Views bound to Displayname are
                    // not told to refresh.
                    ChangeTracker.RecordOriginalValue("Name1", _Name1);
                    _Name1 = value;
                    SendPropertyChanged("Name1");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "NAME2")]
        [DatabaseFieldSize(160)]
        public string Name2
        {
            get { return _Name2; }
            set
            {
                if (_Name2 != value)
                {
                    SendPropertyChanging("Name2");
                    // Likewise for Name2: Displayname is computed on read and has no notification
                    // of its own.
                    ChangeTracker.RecordOriginalValue("Name2", _Name2);
                    _Name2 = value;
                    SendPropertyChanged("Name2");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "NAME3")]
        [DatabaseFieldSize(160)]
        public string Name3
        {
            get { return _Name3; }
            set
            {
                if (_Name3 != value)
                {
                    SendPropertyChanging("Name3");
                    // Name3 is not part of Displayname, so a change here never alters that value.
                    ChangeTracker.RecordOriginalValue("Name3", _Name3);
                    _Name3 = value;
                    SendPropertyChanged("Name3");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STRASSE1")]
        [DatabaseFieldSize(160)]
        public string Street1
        {
            get { return _Street1; }
            set
            {
                if (_Street1 != value)
                {
                    SendPropertyChanging("Street1");
                    // FullStreet is computed on each read and is not re-announced when a street
                    // part changes.
                    ChangeTracker.RecordOriginalValue("Street1", _Street1);
                    _Street1 = value;
                    SendPropertyChanged("Street1");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STRASSE2")]
        [DatabaseFieldSize(160)]
        public string Street2
        {
            get { return _Street2; }
            set
            {
                if (_Street2 != value)
                {
                    SendPropertyChanging("Street2");
                    // Street2 alone, with Street1 empty, becomes the whole street part of
                    // FullStreet.
                    ChangeTracker.RecordOriginalValue("Street2", _Street2);
                    _Street2 = value;
                    SendPropertyChanged("Street2");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSTFACH")]
        [DatabaseFieldSize(30)]
        public string PostOfficeBox
        {
            get { return _PostOfficeBox; }
            set
            {
                if (_PostOfficeBox != value)
                {
                    SendPropertyChanging("PostOfficeBox");
                    // The post office box fields are tracked one by one. No setter here clears or
                    // syncs its siblings.
                    ChangeTracker.RecordOriginalValue("PostOfficeBox", _PostOfficeBox);
                    _PostOfficeBox = value;
                    SendPropertyChanged("PostOfficeBox");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "LAND")]
        public int? Country
        {
            get { return _Country; }
            set
            {
                if (_Country != value)
                {
                    SendPropertyChanging("Country");
                    // int? comparison, the same null-versus-zero rule as BusinessField.
                    ChangeTracker.RecordOriginalValue("Country", _Country);
                    _Country = value;
                    SendPropertyChanged("Country");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "BUNDESLAND")]
        [DatabaseFieldSize(20)]
        public string State
        {
            get { return _State; }
            set
            {
                if (_State != value)
                {
                    SendPropertyChanging("State");
                    // Text with declared size 20. The setter does not check the length.
                    ChangeTracker.RecordOriginalValue("State", _State);
                    _State = value;
                    SendPropertyChanged("State");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PLZ")]
        [DatabaseFieldSize(10)]
        public string ZipCode
        {
            get { return _ZipCode; }
            set
            {
                if (_ZipCode != value)
                {
                    SendPropertyChanging("ZipCode");
                    // Zip codes are text, so leading zeros are kept. "01234" and "1234" are
                    // different values.
                    ChangeTracker.RecordOriginalValue("ZipCode", _ZipCode);
                    _ZipCode = value;
                    SendPropertyChanged("ZipCode");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PFPLZ")]
        [DatabaseFieldSize(10)]
        public string ZipCodeForPostOfficeBox
        {
            get { return _ZipCodeForPostOfficeBox; }
            set
            {
                if (_ZipCodeForPostOfficeBox != value)
                {
                    SendPropertyChanging("ZipCodeForPostOfficeBox");
                    // Independent of ZipCode. The setter does not fall back to the other value or
                    // copy it.
                    ChangeTracker.RecordOriginalValue("ZipCodeForPostOfficeBox", _ZipCodeForPostOfficeBox);
                    _ZipCodeForPostOfficeBox = value;
                    SendPropertyChanged("ZipCodeForPostOfficeBox");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "ORT")]
        [DatabaseFieldSize(100)]
        public string Town
        {
            get { return _Town; }
            set
            {
                if (_Town != value)
                {
                    SendPropertyChanging("Town");
                    // Town and TownU are separate tracked values.
                    ChangeTracker.RecordOriginalValue("Town", _Town);
                    _Town = value;
                    SendPropertyChanged("Town");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "TEL1")]
        [DatabaseFieldSize(30)]
        public string Telephone1
        {
            get { return _Telephone1; }
            set
            {
                if (_Telephone1 != value)
                {
                    SendPropertyChanging("Telephone1");
                    // Content comparison, so reformatting a number, e.g. adding spaces, counts as
                    // a change.
                    ChangeTracker.RecordOriginalValue("Telephone1", _Telephone1);
                    _Telephone1 = value;
                    SendPropertyChanged("Telephone1");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "TEL2")]
        [DatabaseFieldSize(30)]
        public string Telephone2
        {
            get { return _Telephone2; }
            set
            {
                if (_Telephone2 != value)
                {
                    SendPropertyChanging("Telephone2");
                    // Follows the same record-then-write order as the other text fields.
                    ChangeTracker.RecordOriginalValue("Telephone2", _Telephone2);
                    _Telephone2 = value;
                    SendPropertyChanged("Telephone2");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FAX")]
        [DatabaseFieldSize(30)]
        public string Fax
        {
            get { return _Fax; }
            set
            {
                if (_Fax != value)
                {
                    SendPropertyChanging("Fax");
                    // A null over "" is recorded as a change, just as for the other text fields.
                    ChangeTracker.RecordOriginalValue("Fax", _Fax);
                    _Fax = value;
                    SendPropertyChanged("Fax");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "NOTIZ")]
        [DatabaseFieldSize(2000)]
        public string Note
        {
            get { return _Note; }
            set
            {
                if (_Note != value)
                {
                    SendPropertyChanging("Note");
                    // The largest text field. Recording the original keeps the full old note in
                    // the tracker.
                    ChangeTracker.RecordOriginalValue("Note", _Note);
                    _Note = value;
                    SendPropertyChanged("Note");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "VERTRBER")]
        public int? SalesRegion
        {
            get { return _SalesRegion; }
            set
            {
                if (_SalesRegion != value)
                {
                    SendPropertyChanging("SalesRegion");
                    ChangeTracker.RecordOriginalValue("SalesRegion", _SalesRegion);
                    // A nullable int, following the same null-versus-zero comparison as the other
                    // int? fields.
                    _SalesRegion = value;
                    SendPropertyChanged("SalesRegion");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "VERTRETER_FID")]
        public global::System.Guid? RepresentativeCompanyID
        {
            get { return _RepresentativeCompanyID; }
            set
            {
                if (_RepresentativeCompanyID != value)
                {
                    SendPropertyChanging("RepresentativeCompanyID");
                    // The original key is recorded before the mismatch check runs. The re-entry
                    // below then records again under the same name.
                    ChangeTracker.RecordOriginalValue("RepresentativeCompanyID", _RepresentativeCompanyID);
                    // Same rule as for the parent: a representative company whose
                    // InternalCompanyID does not match the new key is detached, so the reference
                    // and the key never disagree.
                    if (!IsDeserializing && RepresentativeCompany != null && RepresentativeCompany.InternalCompanyID != value)
                    {
                        // This re-enters the RepresentativeCompanyID setter with null through the
                        // navigation setter. The requested value is written afterwards, so it is
                        // what remains.
                        RepresentativeCompany = null;
                    }
                    // Trace: key A with company A linked, then set to B. A is recorded, the
                    // company is dropped, re-entry sets the key to null, the navigation records
                    // company A, and the key is written as B. The result is key B with no company
                    // linked.
                    _RepresentativeCompanyID = value;
                    SendPropertyChanged("RepresentativeCompanyID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "VERTRETER_KID")]
        public global::System.Guid? RepresentativePersonID
        {
            get { return _RepresentativePersonID; }
            set
            {
                if (_RepresentativePersonID != value)
                {
                    SendPropertyChanging("RepresentativePersonID");
                    // Recorded before the person check, in the same order as the company key.
                    ChangeTracker.RecordOriginalValue("RepresentativePersonID", _RepresentativePersonID);
                    // A linked person whose InternalPersonID differs from the new key is detached.
                    // RepresentativePerson then never points at a different person than
                    // RepresentativePersonID.
                    if (!IsDeserializing && RepresentativePerson != null && RepresentativePerson.InternalPersonID != value)
                    {
                        // Re-entry through the navigation setter briefly sets the ID to null. The
                        // assignment below restores the requested ID.
                        RepresentativePerson = null;
                    }
                    // Trace: key P with person P linked, then set to Q. The person is dropped,
                    // re-entry writes null, and this line writes Q. Setting the ID of the already
                    // linked person changes nothing, because the IDs match.
                    _RepresentativePersonID = value;
                    SendPropertyChanged("RepresentativePersonID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STATUS")]
        public int? IsPassive
        {
            get { return _IsPassive; }
            set
            {
                if (_IsPassive != value)
                {
                    SendPropertyChanging("IsPassive");
                    // Read as bool through ICompanyItem.IsPassive. Stored 1 means passive there.
                    ChangeTracker.RecordOriginalValue("IsPassive", _IsPassive);
                    _IsPassive = value;
                    SendPropertyChanged("IsPassive");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "EMAIL")]
        [DatabaseFieldSize(150)]
        public string Email
        {
            get { return _Email; }
            set
            {
                if (_Email != value)
                {
                    SendPropertyChanging("Email");
                    // Content comparison. A change of letter case counts as a change.
                    ChangeTracker.RecordOriginalValue("Email", _Email);
                    _Email = value;
                    SendPropertyChanged("Email");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "WEBSITE")]
        [DatabaseFieldSize(150)]
        public string WebSite
        {
            get { return _WebSite; }
            set
            {
                if (_WebSite != value)
                {
                    SendPropertyChanging("WebSite");
                    // Treated like any other text column.
                    ChangeTracker.RecordOriginalValue("WebSite", _WebSite);
                    _WebSite = value;
                    SendPropertyChanged("WebSite");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F1")]
        [DatabaseFieldSize(150)]
        public string UserField1
        {
            get { return _UserField1; }
            set
            {
                if (_UserField1 != value)
                {
                    SendPropertyChanging("UserField1");
                    // Changing a user field does not re-announce HasUserFields. That value is
                    // computed on each read.
                    ChangeTracker.RecordOriginalValue("UserField1", _UserField1);
                    _UserField1 = value;
                    SendPropertyChanged("UserField1");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F2")]
        [DatabaseFieldSize(150)]
        public string UserField2
        {
            get { return _UserField2; }
            set
            {
                if (_UserField2 != value)
                {
                    SendPropertyChanging("UserField2");
                    // UserField2 is index 1 in UserFieldsValies.
                    ChangeTracker.RecordOriginalValue("UserField2", _UserField2);
                    _UserField2 = value;
                    SendPropertyChanged("UserField2");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F3")]
        [DatabaseFieldSize(150)]
        public string UserField3
        {
            get { return _UserField3; }
            set
            {
                if (_UserField3 != value)
                {
                    SendPropertyChanging("UserField3");
                    // Index 2 in UserFieldsValies.
                    ChangeTracker.RecordOriginalValue("UserField3", _UserField3);
                    _UserField3 = value;
                    SendPropertyChanged("UserField3");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F4")]
        [DatabaseFieldSize(150)]
        public string UserField4
        {
            get { return _UserField4; }
            set
            {
                if (_UserField4 != value)
                {
                    SendPropertyChanging("UserField4");
                    // Index 3 in UserFieldsValies.
                    ChangeTracker.RecordOriginalValue("UserField4", _UserField4);
                    _UserField4 = value;
                    SendPropertyChanged("UserField4");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F5")]
        [DatabaseFieldSize(150)]
        public string UserField5
        {
            get { return _UserField5; }
            set
            {
                if (_UserField5 != value)
                {
                    SendPropertyChanging("UserField5");
                    // Index 4 in UserFieldsValies.
                    ChangeTracker.RecordOriginalValue("UserField5", _UserField5);
                    _UserField5 = value;
                    SendPropertyChanged("UserField5");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F6")]
        [DatabaseFieldSize(150)]
        public string UserField6
        {
            get { return _UserField6; }
            set
            {
                if (_UserField6 != value)
                {
                    SendPropertyChanging("UserField6");
                    // Index 5 in UserFieldsValies.
                    ChangeTracker.RecordOriginalValue("UserField6", _UserField6);
                    _UserField6 = value;
                    SendPropertyChanged("UserField6");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F7")]
        [DatabaseFieldSize(150)]
        public string UserField7
        {
            get { return _UserField7; }
            set
            {
                if (_UserField7 != value)
                {
                    SendPropertyChanging("UserField7");
                    // Index 6 in UserFieldsValies.
                    ChangeTracker.RecordOriginalValue("UserField7", _UserField7);
                    _UserField7 = value;
                    SendPropertyChanged("UserField7");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F8")]
        [DatabaseFieldSize(150)]
        public string UserField8
        {
            get { return _UserField8; }
            set
            {
                if (_UserField8 != value)
                {
                    SendPropertyChanging("UserField8");
                    // Index 7 in UserFieldsValies.
                    ChangeTracker.RecordOriginalValue("UserField8", _UserField8);
                    _UserField8 = value;
                    SendPropertyChanged("UserField8");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F9")]
        [DatabaseFieldSize(150)]
        public string UserField9
        {
            get { return _UserField9; }
            set
            {
                if (_UserField9 != value)
                {
                    SendPropertyChanging("UserField9");
                    // Index 8 in UserFieldsValies.
                    ChangeTracker.RecordOriginalValue("UserField9", _UserField9);
                    _UserField9 = value;
                    SendPropertyChanged("UserField9");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F10")]
        [DatabaseFieldSize(150)]
        public string UserField10
        {
            get { return _UserField10; }
            set
            {
                if (_UserField10 != value)
                {
                    SendPropertyChanging("UserField10");
                    // Index 9, the last entry of UserFieldsValies.
                    ChangeTracker.RecordOriginalValue("UserField10", _UserField10);
                    _UserField10 = value;
                    SendPropertyChanged("UserField10");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CURZIEL")]
        [DatabaseFieldSize(5)]
        public string TargetCurrency
        {
            get { return _TargetCurrency; }
            set
            {
                if (_TargetCurrency != value)
                {
                    SendPropertyChanging("TargetCurrency");
                    // Declared size 5. The setter stores any text unchanged.
                    ChangeTracker.RecordOriginalValue("TargetCurrency", _TargetCurrency);
                    _TargetCurrency = value;
                    SendPropertyChanged("TargetCurrency");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SPRACHE")]
        [DatabaseFieldSize(15)]
        public string Language
        {
            get { return _Language; }
            set
            {
                if (_Language != value)
                {
                    SendPropertyChanging("Language");
                    // Text with declared size 15, compared by content.
                    ChangeTracker.RecordOriginalValue("Language", _Language);
                    _Language = value;
                    SendPropertyChanged("Language");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "KUNDPRGRP")]
        public int? CustomerPriceGroup
        {
            get { return _CustomerPriceGroup; }
            set
            {
                if (_CustomerPriceGroup != value)
                {
                    SendPropertyChanging("CustomerPriceGroup");
                    // A nullable int, with the same null-versus-zero rule as the other int?
                    // fields.
                    ChangeTracker.RecordOriginalValue("CustomerPriceGroup", _CustomerPriceGroup);
                    _CustomerPriceGroup = value;
                    SendPropertyChanged("CustomerPriceGroup");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "INTERESSENTP")]
        public int? IsInterestedParty
        {
            get { return _IsInterestedParty; }
            set
            {
                if (_IsInterestedParty != value)
                {
                    SendPropertyChanging("IsInterestedParty");
                    // The value recorded here is what WasAlteredInterestedPartyToCustomer reads
                    // back as the original.
                    ChangeTracker.RecordOriginalValue("IsInterestedParty", _IsInterestedParty);
                    _IsInterestedParty = value;
                    // Raised before the computed flags, so their handlers already see the new
                    // value.
                    SendPropertyChanged("IsInterestedParty");
                    // HasInterestedParty and AllowAlterInterestedPartyToCustomer are computed from
                    // this value and are re-announced after each change.
                    OnIsInterestedPartyChanged();
                }
            }
        }

        /// <summary>
        /// Called only from the IsInterestedParty setter. It re-announces both values computed from
        /// this field and leaves the object state alone.
        /// </summary>
        private void OnIsInterestedPartyChanged()
        {
            SendNavigationPropertyChanged("HasInterestedParty");
            SendNavigationPropertyChanged("AllowAlterInterestedPartyToCustomer");
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "TCOND1")]
        public int? TermOfPayment
        {
            get { return _TermOfPayment; }
            set
            {
                if (_TermOfPayment != value)
                {
                    SendPropertyChanging("TermOfPayment");
                    // One of three nullable int codes tracked independently of each other.
                    ChangeTracker.RecordOriginalValue("TermOfPayment", _TermOfPayment);
                    _TermOfPayment = value;
                    SendPropertyChanged("TermOfPayment");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "TCOND2")]
        public int? TermOfDelivery
        {
            get { return _TermOfDelivery; }
            set
            {
                if (_TermOfDelivery != value)
                {
                    SendPropertyChanging("TermOfDelivery");
                    // Changes here do not affect TermOfPayment or TypeOfShipment.
                    ChangeTracker.RecordOriginalValue("TermOfDelivery", _TermOfDelivery);
                    _TermOfDelivery = value;
                    SendPropertyChanged("TermOfDelivery");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "TCOND3")]
        public int? TypeOfShipment
        {
            get { return _TypeOfShipment; }
            set
            {
                if (_TypeOfShipment != value)
                {
                    SendPropertyChanging("TypeOfShipment");
                    // Same pattern: record the old code, write, notify.
                    ChangeTracker.RecordOriginalValue("TypeOfShipment", _TypeOfShipment);
                    _TypeOfShipment = value;
                    SendPropertyChanged("TypeOfShipment");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "BOOLS")]
        [DatabaseFieldSize(20)]
        public string GroupCharacteristics
        {
            get { return _GroupCharacteristics; }
            set
            {
                if (_GroupCharacteristics != value)
                {
                    SendPropertyChanging("GroupCharacteristics");
                    // Stored as one text value of declared size 20. It is compared as a whole
                    // string.
                    ChangeTracker.RecordOriginalValue("GroupCharacteristics", _GroupCharacteristics);
                    _GroupCharacteristics = value;
                    SendPropertyChanged("GroupCharacteristics");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "INSTALLCTRY")]
        public int? InstallationCountry
        {
            get { return _InstallationCountry; }
            set
            {
                if (_InstallationCountry != value)
                {
                    SendPropertyChanging("InstallationCountry");
                    // Independent of Country. No setter copies one into the other.
                    ChangeTracker.RecordOriginalValue("InstallationCountry", _InstallationCountry);
                    _InstallationCountry = value;
                    SendPropertyChanged("InstallationCountry");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STRASSENNR")]
        [DatabaseFieldSize(10)]
        public string StreetNumber
        {
            get { return _StreetNumber; }
            set
            {
                if (_StreetNumber != value)
                {
                    SendPropertyChanging("StreetNumber");
                    // FullStreet appends this only when non-empty, after the street parts.
                    ChangeTracker.RecordOriginalValue("StreetNumber", _StreetNumber);
                    _StreetNumber = value;
                    SendPropertyChanged("StreetNumber");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REGION")]
        public int? Region
        {
            get { return _Region; }
            set
            {
                if (_Region != value)
                {
                    SendPropertyChanging("Region");
                    // A nullable int code following the usual setter pattern.
                    ChangeTracker.RecordOriginalValue("Region", _Region);
                    _Region = value;
                    SendPropertyChanged("Region");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POBOXTXT")]
        public int? PostOfficeBoxDescription
        {
            get { return _PostOfficeBoxDescription; }
            set
            {
                if (_PostOfficeBoxDescription != value)
                {
                    SendPropertyChanging("PostOfficeBoxDescription");
                    // A nullable int code, not text, despite sitting among the post office box
                    // fields.
                    ChangeTracker.RecordOriginalValue("PostOfficeBoxDescription", _PostOfficeBoxDescription);
                    _PostOfficeBoxDescription = value;
                    SendPropertyChanged("PostOfficeBoxDescription");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F1_U")]
        [DatabaseFieldSize(150)]
        public string UserField1U
        {
            get { return _UserField1U; }
            set
            {
                if (_UserField1U != value)
                {
                    SendPropertyChanging("UserField1U");
                    // The _U user fields are not read by UserFieldsValies or HasUserFields.
                    ChangeTracker.RecordOriginalValue("UserField1U", _UserField1U);
                    _UserField1U = value;
                    SendPropertyChanged("UserField1U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F2_U")]
        [DatabaseFieldSize(150)]
        public string UserField2U
        {
            get { return _UserField2U; }
            set
            {
                if (_UserField2U != value)
                {
                    SendPropertyChanging("UserField2U");
                    // Tracked separately from UserField2.
                    ChangeTracker.RecordOriginalValue("UserField2U", _UserField2U);
                    _UserField2U = value;
                    SendPropertyChanged("UserField2U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F3_U")]
        [DatabaseFieldSize(150)]
        public string UserField3U
        {
            get { return _UserField3U; }
            set
            {
                if (_UserField3U != value)
                {
                    SendPropertyChanging("UserField3U");
                    // Tracked separately from UserField3.
                    ChangeTracker.RecordOriginalValue("UserField3U", _UserField3U);
                    _UserField3U = value;
                    SendPropertyChanged("UserField3U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F4_U")]
        [DatabaseFieldSize(150)]
        public string UserField4U
        {
            get { return _UserField4U; }
            set
            {
                if (_UserField4U != value)
                {
                    SendPropertyChanging("UserField4U");
                    // Tracked separately from UserField4.
                    ChangeTracker.RecordOriginalValue("UserField4U", _UserField4U);
                    _UserField4U = value;
                    SendPropertyChanged("UserField4U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F5_U")]
        [DatabaseFieldSize(150)]
        public string UserField5U
        {
            get { return _UserField5U; }
            set
            {
                if (_UserField5U != value)
                {
                    SendPropertyChanging("UserField5U");
                    // Tracked separately from UserField5.
                    ChangeTracker.RecordOriginalValue("UserField5U", _UserField5U);
                    _UserField5U = value;
                    SendPropertyChanged("UserField5U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F6_U")]
        [DatabaseFieldSize(150)]
        public string UserField6U
        {
            get { return _UserField6U; }
            set
            {
                if (_UserField6U != value)
                {
                    SendPropertyChanging("UserField6U");
                    // Tracked separately from UserField6.
                    ChangeTracker.RecordOriginalValue("UserField6U", _UserField6U);
                    _UserField6U = value;
                    SendPropertyChanged("UserField6U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F7_U")]
        [DatabaseFieldSize(150)]
        public string UserField7U
        {
            get { return _UserField7U; }
            set
            {
                if (_UserField7U != value)
                {
                    SendPropertyChanging("UserField7U");
                    // Tracked separately from UserField7.
                    ChangeTracker.RecordOriginalValue("UserField7U", _UserField7U);
                    _UserField7U = value;
                    SendPropertyChanged("UserField7U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F8_U")]
        [DatabaseFieldSize(150)]
        public string UserField8U
        {
            get { return _UserField8U; }
            set
            {
                if (_UserField8U != value)
                {
                    SendPropertyChanging("UserField8U");
                    // Tracked separately from UserField8.
                    ChangeTracker.RecordOriginalValue("UserField8U", _UserField8U);
                    _UserField8U = value;
                    SendPropertyChanged("UserField8U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F9_U")]
        [DatabaseFieldSize(150)]
        public string UserField9U
        {
            get { return _UserField9U; }
            set
            {
                if (_UserField9U != value)
                {
                    SendPropertyChanging("UserField9U");
                    // Tracked separately from UserField9.
                    ChangeTracker.RecordOriginalValue("UserField9U", _UserField9U);
                    _UserField9U = value;
                    SendPropertyChanged("UserField9U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "F10_U")]
        [DatabaseFieldSize(150)]
        public string UserField10U
        {
            get { return _UserField10U; }
            set
            {
                if (_UserField10U != value)
                {
                    SendPropertyChanging("UserField10U");
                    // Tracked separately from UserField10.
                    ChangeTracker.RecordOriginalValue("UserField10U", _UserField10U);
                    _UserField10U = value;
                    SendPropertyChanged("UserField10U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FIRMATITEL_U")]
        [DatabaseFieldSize(160)]
        public string CompanyTitleU
        {
            get { return _CompanyTitleU; }
            set
            {
                if (_CompanyTitleU != value)
                {
                    SendPropertyChanging("CompanyTitleU");
                    // Separate from CompanyTitle in both storage and tracking.
                    ChangeTracker.RecordOriginalValue("CompanyTitleU", _CompanyTitleU);
                    _CompanyTitleU = value;
                    SendPropertyChanged("CompanyTitleU");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "ORT_U")]
        [DatabaseFieldSize(100)]
        public string TownU
        {
            get { return _TownU; }
            set
            {
                if (_TownU != value)
                {
                    SendPropertyChanging("TownU");
                    // Separate from Town.
                    ChangeTracker.RecordOriginalValue("TownU", _TownU);
                    _TownU = value;
                    SendPropertyChanged("TownU");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STRASSE1_U")]
        [DatabaseFieldSize(160)]
        public string Street1U
        {
            get { return _Street1U; }
            set
            {
                if (_Street1U != value)
                {
                    SendPropertyChanging("Street1U");
                    // Separate from Street1. FullStreet reads only the plain street fields.
                    ChangeTracker.RecordOriginalValue("Street1U", _Street1U);
                    _Street1U = value;
                    SendPropertyChanged("Street1U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STRASSE2_U")]
        [DatabaseFieldSize(160)]
        public string Street2U
        {
            get { return _Street2U; }
            set
            {
                if (_Street2U != value)
                {
                    SendPropertyChanging("Street2U");
                    // Separate from Street2 and not used by FullStreet.
                    ChangeTracker.RecordOriginalValue("Street2U", _Street2U);
                    _Street2U = value;
                    SendPropertyChanged("Street2U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "NAME1_U")]
        [DatabaseFieldSize(160)]
        public string Name1U
        {
            get { return _Name1U; }
            set
            {
                if (_Name1U != value)
                {
                    SendPropertyChanging("Name1U");
                    // Not used by Displayname, which reads only Name1 and Name2.
                    ChangeTracker.RecordOriginalValue("Name1U", _Name1U);
                    _Name1U = value;
                    SendPropertyChanged("Name1U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "NAME2_U")]
        [DatabaseFieldSize(160)]
        public string Name2U
        {
            get { return _Name2U; }
            set
            {
                if (_Name2U != value)
                {
                    SendPropertyChanging("Name2U");
                    // Not used by Displayname either.
                    ChangeTracker.RecordOriginalValue("Name2U", _Name2U);
                    _Name2U = value;
                    SendPropertyChanged("Name2U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "NAME3_U")]
        [DatabaseFieldSize(160)]
        public string Name3U
        {
            get { return _Name3U; }
            set
            {
                if (_Name3U != value)
                {
                    SendPropertyChanging("Name3U");
                    // Independent of Name3.
                    ChangeTracker.RecordOriginalValue("Name3U", _Name3U);
                    _Name3U = value;
                    SendPropertyChanged("Name3U");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSTORT_U")]
        [DatabaseFieldSize(100)]
        public string PostOfficeBoxTownU
        {
            get { return _PostOfficeBoxTownU; }
            set
            {
                if (_PostOfficeBoxTownU != value)
                {
                    SendPropertyChanging("PostOfficeBoxTownU");
                    // Independent of PostOfficeBoxTown.
                    ChangeTracker.RecordOriginalValue("PostOfficeBoxTownU", _PostOfficeBoxTownU);
                    _PostOfficeBoxTownU = value;
                    SendPropertyChanged("PostOfficeBoxTownU");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSTORT")]
        [DatabaseFieldSize(100)]
        public string PostOfficeBoxTown
        {
            get { return _PostOfficeBoxTown; }
            set
            {
                if (_PostOfficeBoxTown != value)
                {
                    SendPropertyChanging("PostOfficeBoxTown");
                    // Text with declared size 100, compared by content.
                    ChangeTracker.RecordOriginalValue("PostOfficeBoxTown", _PostOfficeBoxTown);
                    _PostOfficeBoxTown = value;
                    SendPropertyChanged("PostOfficeBoxTown");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind. The same instant stored
                // as Local and then Utc with equal ticks therefore counts as unchanged.
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    // The modify date is tracked like any data field. Setting it alone marks a
                    // loaded object Modified.
                    ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Guid? Creator
        {
            get { return _Creator; }
            set
            {
                if (_Creator != value)
                {
                    SendPropertyChanging("Creator");
                    // Guid? comparison: two nulls are equal, and null versus any Guid is a change.
                    ChangeTracker.RecordOriginalValue("Creator", _Creator);
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Guid? Modifier
        {
            get { return _Modifier; }
            set
            {
                if (_Modifier != value)
                {
                    SendPropertyChanging("Modifier");
                    // The Guid column is separate from ModifierName and from the interface's
                    // ILBUser Modifier.
                    ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "INCOCTRY")]
        public int? IncoCountry
        {
            get { return _IncoCountry; }
            set
            {
                if (_IncoCountry != value)
                {
                    SendPropertyChanging("IncoCountry");
                    // One of four nullable int codes set one at a time, each with its own original
                    // value.
                    ChangeTracker.RecordOriginalValue("IncoCountry", _IncoCountry);
                    _IncoCountry = value;
                    SendPropertyChanged("IncoCountry");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "INCOTERMS")]
        public int? IncoTerms
        {
            get { return _IncoTerms; }
            set
            {
                if (_IncoTerms != value)
                {
                    SendPropertyChanging("IncoTerms");
                    // Independent of IncoCountry and the location fields.
                    ChangeTracker.RecordOriginalValue("IncoTerms", _IncoTerms);
                    _IncoTerms = value;
                    SendPropertyChanged("IncoTerms");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "INCOTLOC")]
        public int? IncoLocation
        {
            get { return _IncoLocation; }
            set
            {
                if (_IncoLocation != value)
                {
                    SendPropertyChanging("IncoLocation");
                    // A nullable int, recorded before the write like the rest.
                    ChangeTracker.RecordOriginalValue("IncoLocation", _IncoLocation);
                    _IncoLocation = value;
                    SendPropertyChanged("IncoLocation");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "INCOTOLOC")]
        public int? IncoToLocation
        {
            get { return _IncoToLocation; }
            set
            {
                if (_IncoToLocation != value)
                {
                    SendPropertyChanging("IncoToLocation");
                    // Independent of IncoLocation.
                    ChangeTracker.RecordOriginalValue("IncoToLocation", _IncoToLocation);
                    _IncoToLocation = value;
                    SendPropertyChanged("IncoToLocation");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SHOWINCOTERMS")]
        public int? ShowIncoTerms
        {
            get { return _ShowIncoTerms; }
            set
            {
                if (_ShowIncoTerms != value)
                {
                    SendPropertyChanging("ShowIncoTerms");
                    // Stored as int?, not bool. No interface view maps it to a bool in this class.
                    ChangeTracker.RecordOriginalValue("ShowIncoTerms", _ShowIncoTerms);
                    _ShowIncoTerms = value;
                    SendPropertyChanged("ShowIncoTerms");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PAREN")]
        public global::System.Guid? ParentCompanyID
        {
            get { return _ParentCompanyID; }
            set
            {
                // Setting the ID of the parent that is already linked keeps the link, because the
                // IDs then match. Example: key null after deserialization with parent X linked,
                // then set to X, leaves parent X in place.
                if (_ParentCompanyID != value)
                {
                    SendPropertyChanging("ParentCompanyID");
                    ChangeTracker.RecordOriginalValue("ParentCompanyID", _ParentCompanyID);
                    // Keeps the reference and the key consistent. A new ID that differs from the
                    // loaded parent's ID drops the reference, so the two never point to different
                    // companies. Skipped while deserializing, where the reference may legitimately
                    // arrive before or after the key.
                    if (!IsDeserializing && ParentCompany != null && ParentCompany.InternalCompanyID != value)
                    {
                        // Setting ParentCompany to null runs its setter. That setter sets
                        // ParentCompanyID to null, re-entering this setter before _ParentCompanyID
                        // is assigned. The assignment on the next line then applies the requested
                        // value last, so the requested value wins.
                        ParentCompany = null;
                    }
                    _ParentCompanyID = value;
                    // Setting null while a parent is linked raises Changed for ParentCompanyID
                    // twice: once from the re-entry and once here.
                    SendPropertyChanged("ParentCompanyID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "EXTERNALID")]
        [DatabaseFieldSize(50)]
        public string ExternalId
        {
            get { return _ExternalId; }
            set
            {
                if (_ExternalId != value)
                {
                    SendPropertyChanging("ExternalId");
                    // This is the EXTERNALID column. The auto-property ExternalID is a different
                    // member.
                    ChangeTracker.RecordOriginalValue("ExternalId", _ExternalId);
                    _ExternalId = value;
                    SendPropertyChanged("ExternalId");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
        public global::System.Guid? ProfileID
        {
            get { return _profileID; }
            set
            {
                if (_profileID != value)
                {
                    SendPropertyChanging("ProfileID");
                    // Recorded under "ProfileID", the property name, not the field name.
                    ChangeTracker.RecordOriginalValue("ProfileID", _profileID);
                    _profileID = value;
                    SendPropertyChanged("ProfileID");
                }
            }
        }

        /// <summary>
        /// Has no DatabaseFieldMapping, so it is serialized but not stored in the company table.
        /// Changes still go through the tracker and mark the object Modified.
        /// </summary>
        [DataMember]
        public string CreatorName
        {
            get { return _CreatorName; }
            set
            {
                if (_CreatorName != value)
                {
                    SendPropertyChanging("CreatorName");
                    ChangeTracker.RecordOriginalValue("CreatorName", _CreatorName);
                    // Tracked like a column, so setting it marks a loaded object Modified even
                    // though it has no column mapping.
                    _CreatorName = value;
                    SendPropertyChanged("CreatorName");
                }
            }
        }

        [DataMember]
        public string ModifierName
        {
            get { return _ModifierName; }
            set
            {
                if (_ModifierName != value)
                {
                    SendPropertyChanging("ModifierName");
                    ChangeTracker.RecordOriginalValue("ModifierName", _ModifierName);
                    // Has no column mapping, like CreatorName, but is tracked and serialized.
                    _ModifierName = value;
                    SendPropertyChanged("ModifierName");
                }
            }
        }

        #endregion

        #region Navigation Properties

        public virtual Proposals.Proposals ProposalsToCompany1
        {
            get { return _ProposalsToCompany1; }
            set
            {
                // Collections are compared by reference, so assigning the same instance raises no
                // events. Collection navigations record no original value and do not mark the
                // object Modified.
                if (!ReferenceEquals(_ProposalsToCompany1, value))
                {
                    SendPropertyChanging("ProposalsToCompany1");
                    _ProposalsToCompany1 = value;
                    SendNavigationPropertyChanged("ProposalsToCompany1");
                }
            }
        }

        public virtual Proposals.Proposals ProposalsToCompany2
        {
            get { return _ProposalsToCompany2; }
            set
            {
                if (!ReferenceEquals(_ProposalsToCompany2, value))
                {
                    // A reference comparison, so a new collection with the same proposals still
                    // counts as a replacement.
                    SendPropertyChanging("ProposalsToCompany2");
                    _ProposalsToCompany2 = value;
                    SendNavigationPropertyChanged("ProposalsToCompany2");
                }
            }
        }

        public virtual Proposals.Proposals ProposalsToCompany3
        {
            get { return _ProposalsToCompany3; }
            set
            {
                if (!ReferenceEquals(_ProposalsToCompany3, value))
                {
                    // Replacing a collection records nothing in the tracker, so it cannot be
                    // undone from original values.
                    SendPropertyChanging("ProposalsToCompany3");
                    _ProposalsToCompany3 = value;
                    SendNavigationPropertyChanged("ProposalsToCompany3");
                }
            }
        }

        public virtual Proposals.Proposals ProposalsToCompany4
        {
            get { return _ProposalsToCompany4; }
            set
            {
                if (!ReferenceEquals(_ProposalsToCompany4, value))
                {
                    // Raised through SendNavigationPropertyChanged, so the object state stays as
                    // it was.
                    SendPropertyChanging("ProposalsToCompany4");
                    _ProposalsToCompany4 = value;
                    SendNavigationPropertyChanged("ProposalsToCompany4");
                }
            }
        }

        public virtual Proposals.Proposals ProposalsToRepresentativeCompany
        {
            get { return _ProposalsToRepresentativeCompany; }
            set
            {
                if (!ReferenceEquals(_ProposalsToRepresentativeCompany, value))
                {
                    // Unrelated to RepresentativeCompany. Replacing this set does not change that
                    // link or its key.
                    SendPropertyChanging("ProposalsToRepresentativeCompany");
                    _ProposalsToRepresentativeCompany = value;
                    SendNavigationPropertyChanged("ProposalsToRepresentativeCompany");
                }
            }
        }

        public virtual Projects.Projects Projects1
        {
            get { return _Projects1; }
            set
            {
                if (!ReferenceEquals(_Projects1, value))
                {
                    // A plain collection navigation. No key in this class is derived from it.
                    SendPropertyChanging("Projects1");
                    _Projects1 = value;
                    SendNavigationPropertyChanged("Projects1");
                }
            }
        }

        public virtual Projects.Projects Projects2
        {
            get { return _Projects2; }
            set
            {
                if (!ReferenceEquals(_Projects2, value))
                {
                    // Same reference-based change check as Projects1.
                    SendPropertyChanging("Projects2");
                    _Projects2 = value;
                    SendNavigationPropertyChanged("Projects2");
                }
            }
        }

        public virtual Documents.TemplateSetMatrix TemplateSetMatrix
        {
            get { return _TemplateSetMatrix; }
            set
            {
                if (!ReferenceEquals(_TemplateSetMatrix, value))
                {
                    // A collection assignment with no state change and no original value.
                    SendPropertyChanging("TemplateSetMatrix");
                    _TemplateSetMatrix = value;
                    SendNavigationPropertyChanged("TemplateSetMatrix");
                }
            }
        }

        /// <summary>
        /// The only collection navigation with DataMember, so custom definition values travel with
        /// the company when serialized.
        /// </summary>
        [DataMember]
        public virtual CompanyCustomDefinitionValues CompanyCustomDefinitionValues
        {
            get { return _CompanyCustomDefinitionValues; }
            set
            {
                if (!ReferenceEquals(_CompanyCustomDefinitionValues, value))
                {
                    // The only collection navigation that is serialized. Replacing it still does
                    // not mark the company Modified.
                    SendPropertyChanging("CompanyCustomDefinitionValues");
                    _CompanyCustomDefinitionValues = value;
                    SendNavigationPropertyChanged("CompanyCustomDefinitionValues");
                }
            }
        }

        public virtual Companies ParentCompanies
        {
            get { return _ParentCompanies; }
            set
            {
                if (!ReferenceEquals(_ParentCompanies, value))
                {
                    // Separate from Companies and not derived from ParentCompanyID.
                    SendPropertyChanging("ParentCompanies");
                    _ParentCompanies = value;
                    SendNavigationPropertyChanged("ParentCompanies");
                }
            }
        }

        public virtual CompanyItem ParentCompany
        {
            get { return _ParentCompany; }
            set
            {
                // A reference comparison: two CompanyItem objects for the same row are different
                // references. Swapping one for the other runs the full path, but the key setter
                // then finds the same ID and does nothing.
                if (!ReferenceEquals(_ParentCompany, value))
                {
                    SendPropertyChanging("ParentCompany");
                    // The old reference is kept so it can be recorded as the original after the
                    // key has been updated.
                    var previousValue = _ParentCompany;
                    _ParentCompany = value;
                    // During deserialization the key (ParentCompanyID) and the reference arrive
                    // separately, each with its own serialized value. Deriving one from the other
                    // here would overwrite the incoming key and record false original values.
                    if (!IsDeserializing)
                    {
                        // Assigning the key goes through the ParentCompanyID setter. That setter
                        // records the key's original value and marks the object Modified. Its own
                        // check no longer clears the reference, because the IDs now match.
                        if (ParentCompany != null)
                        {
                            // Trace: parent X linked, then assigned Y. The key setter records X's
                            // ID and writes Y's ID. Its own mismatch check sees Y, whose ID
                            // matches, so the reference stays.
                            ParentCompanyID = _ParentCompany.InternalCompanyID;
                        }
                        else
                        {
                            // Clearing the reference clears the key too, so a parent-less company
                            // never keeps a stale ParentCompanyID.
                            ParentCompanyID = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Going back to the value first recorded as original (A→B→A) drops the
                            // entry, so the reference no longer counts as changed. Any other
                            // change records the value from before this assignment. Note the
                            // comparison is by reference, not by key.
                            if (ChangeTracker.OriginalValues.ContainsKey("ParentCompany") && ChangeTracker.OriginalValues["ParentCompany"] == (object)ParentCompany)
                            {
                                ChangeTracker.OriginalValues.Remove("ParentCompany");
                            }
                            else
                            {
                                // RecordOriginalValue is called for every change. Only the tracker
                                // decides whether an earlier original value for this key is kept,
                                // so a second change must not be assumed to overwrite the first.
                                ChangeTracker.RecordOriginalValue("ParentCompany", previousValue);
                            }
                            // A linked parent whose tracking is off gets tracking turned on. Its
                            // later edits are then recorded like this object's own edits.
                            if (ParentCompany != null && !ParentCompany.ChangeTracker.ChangeTrackingEnabled)
                            {
                                // Turns tracking on for the linked parent before this object
                                // raises its change notice.
                                ParentCompany.StartTracking();
                            }
                        }
                    }
                    // Raised last, after both key and reference are updated, so listeners see a
                    // consistent pair.
                    SendNavigationPropertyChanged("ParentCompany");
                }
            }
        }

        public virtual Companies Companies
        {
            get { return _Companies; }
            set
            {
                if (!ReferenceEquals(_Companies, value))
                {
                    // The interface's Children map onto this collection.
                    SendPropertyChanging("Companies");
                    _Companies = value;
                    SendNavigationPropertyChanged("Companies");
                }
            }
        }

        public virtual CompanyItem RepresentativeCompany
        {
            get { return _RepresentativeCompany; }
            set
            {
                if (!ReferenceEquals(_RepresentativeCompany, value))
                {
                    SendPropertyChanging("RepresentativeCompany");
                    // Saved before the overwrite so it can be recorded as the original reference.
                    var previousValue = _RepresentativeCompany;
                    _RepresentativeCompany = value;
                    // Same order as ParentCompany: store the reference, derive the key, then
                    // record the original reference. While deserializing, only the reference is
                    // stored.
                    if (!IsDeserializing)
                    {
                        if (RepresentativeCompany != null)
                        {
                            // Trace: company R assigned. The key becomes R's InternalCompanyID,
                            // and the key setter's check keeps R because the IDs match.
                            RepresentativeCompanyID = _RepresentativeCompany.InternalCompanyID;
                        }
                        else
                        {
                            // Clearing the company clears RepresentativeCompanyID, so no stale key
                            // is left behind.
                            RepresentativeCompanyID = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // A round trip back to the first recorded company removes the entry,
                            // so undoing a change leaves the reference unmodified.
                            if (ChangeTracker.OriginalValues.ContainsKey("RepresentativeCompany") && ChangeTracker.OriginalValues["RepresentativeCompany"] == (object)RepresentativeCompany)
                            {
                                ChangeTracker.OriginalValues.Remove("RepresentativeCompany");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("RepresentativeCompany", previousValue);
                            }
                            // A newly linked representative company starts tracking so its own
                            // edits are recorded too.
                            if (RepresentativeCompany != null && !RepresentativeCompany.ChangeTracker.ChangeTrackingEnabled)
                            {
                                RepresentativeCompany.StartTracking();
                            }
                        }
                    }
                    // Raised after key and reference agree.
                    SendNavigationPropertyChanged("RepresentativeCompany");
                }
            }
        }

        public virtual PersonItem RepresentativePerson
        {
            get { return _RepresentativePerson; }
            set
            {
                if (!ReferenceEquals(_RepresentativePerson, value))
                {
                    SendPropertyChanging("RepresentativePerson");
                    // Kept for recording as the original, as in the company navigations.
                    var previousValue = _RepresentativePerson;
                    _RepresentativePerson = value;
                    // While deserializing, RepresentativePersonID keeps its serialized value and
                    // no original value is recorded.
                    if (!IsDeserializing)
                    {
                        if (RepresentativePerson != null)
                        {
                            // The key setter sees a matching ID and keeps this person linked.
                            RepresentativePersonID = _RepresentativePerson.InternalPersonID;
                        }
                        else
                        {
                            // A null person clears RepresentativePersonID.
                            RepresentativePersonID = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // Restoring the person first recorded as original removes the
                            // original-value entry instead of recording a change.
                            if (ChangeTracker.OriginalValues.ContainsKey("RepresentativePerson") && ChangeTracker.OriginalValues["RepresentativePerson"] == (object)RepresentativePerson)
                            {
                                ChangeTracker.OriginalValues.Remove("RepresentativePerson");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("RepresentativePerson", previousValue);
                            }
                            // A newly linked person starts tracking, matching the handling of
                            // linked companies.
                            if (RepresentativePerson != null && !RepresentativePerson.ChangeTracker.ChangeTrackingEnabled)
                            {
                                RepresentativePerson.StartTracking();
                            }
                        }
                    }
                    // Notification follows the key update, so listeners see both values already
                    // changed.
                    SendNavigationPropertyChanged("RepresentativePerson");
                }
            }
        }

        public virtual Persons Persons
        {
            get { return _Persons; }
            set
            {
                if (!ReferenceEquals(_Persons, value))
                {
                    // Only the reference is stored. The persons' own keys are not touched here.
                    SendPropertyChanging("Persons");
                    _Persons = value;
                    SendNavigationPropertyChanged("Persons");
                }
            }
        }

        public virtual Elements.Elements Elements
        {
            get { return _Elements; }
            set
            {
                if (!ReferenceEquals(_Elements, value))
                {
                    // A collection replacement with no tracking entry and no state change.
                    SendPropertyChanging("Elements");
                    _Elements = value;
                    SendNavigationPropertyChanged("Elements");
                }
            }
        }

        #endregion

        #region Change Tracking

        /// <summary>
        /// Explicit add and remove forward to the private event, so handlers can be attached only
        /// through this public event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        /// <summary>
        /// A field-like event, so it is null while no handler is attached, which the senders check.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Any mapped value change marks a loaded object Modified. Added stays Added so it is
            // still inserted, and Deleted stays Deleted so a late edit cannot revive it. This runs
            // whether or not tracking is enabled.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                // The sender is this company. Handlers read the new value, because the field is
                // written first.
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Navigation and computed properties only notify listeners. They never mark the object
        /// Modified, because only mapped fields are saved with this row.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            // Same null check as SendPropertyChanged, but without touching ChangeTracker, so it
            // never creates a tracker.
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            // Forwards to the private event, like PropertyChanged.
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        private event PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Raised before the field is written, so handlers still read the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if (_propertyChanging != null)
            {
                // Raised before the value is recorded and written.
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Order 1000 places the tracker after all other data members. All mapped fields are then
        /// read before the tracker is assigned.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // Created on first access so every setter can record original values without a prior
            // setup call. The state-changing handler is attached at the same time.
            get
            {
                if (_changeTracker == null)
                {
                    // The tracker is bound to this owner when created. Every mapped setter relies
                    // on this lazy creation.
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // The handler is moved from the old tracker to the new one, so a replaced tracker no
            // longer raises events into this object.
            set
            {
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                // Assigning null is allowed. The next read of the getter then creates a fresh
                // tracker with the handler attached.
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        /// <summary>
        /// Subscribed so that a tracker always has this handler attached. It takes no action.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// Original values holding linked entities are removed before serialization. Only plain
        /// field values travel with the tracker, which avoids serializing whole related objects or
        /// reference cycles. Those entries are lost on this instance too, not only in the
        /// serialized copy.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // With no tracker yet there are no original values to strip. The check avoids the
            // ChangeTracker getter, which would create one.
            if (_changeTracker == null)
            {
                return;
            }
            // navigation values are not serialized as original values
            var keysToRemove = new List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                // A null original value is not IObjectWithChangeTracker and is kept. Example: an
                // original ParentCompany of null survives while a recorded company is stripped.
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    keysToRemove.Add(originalValue.Key);
                }
            }
            // Keys are collected first and removed afterwards, because removing entries inside the
            // foreach over the same collection would break its enumeration.
            keysToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True between OnDeserializing and OnDeserialized. The key and navigation setters read it
        /// to skip deriving one value from the other.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read, so the setters that run while reading skip key and
            // reference syncing.
            IsDeserializing = true;
        }

        /// <summary>
        /// Runs after every member, the tracker included, has been read. It rebinds the tracker to
        /// this instance, ends deserialization mode and turns tracking on. A deserialized object
        /// therefore always records later changes, whatever its state before serialization.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // The tracker read from the stream is dereferenced here without a null check, so this
            // relies on a tracker being present in the serialized data.
            _changeTracker.Owner = this;
            // Cleared before tracking is enabled, so the next setter call syncs keys again.
            IsDeserializing = false;
            // Assigned through the getter, which returns the tracker just read.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        /// <summary>
        /// Calls nest. Only the outermost BeginUpdate saves the tracking flag and stops tracking.
        /// Inner calls just raise the counter, so their EndUpdate does not restore tracking too
        /// early. Example: Begin, Begin, End, End gives the counter 1, 2, 1, 0, and tracking is
        /// restored only at 0.
        /// </summary>
        public virtual void BeginUpdate()
        {
            // Postfix increment: the old value is compared and then raised. Example: 0 passes the
            // test and becomes 1, while 1 fails it and becomes 2.
            if (lockUpdate++ == 0)
            {
                // The saved flag is restored by EndUpdate, so a block that started untracked stays
                // untracked afterwards.
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                // Runs only for the outermost call, after the flag has been saved.
                this.StopTracking();
            }
        }

        /// <summary>
        /// Each BeginUpdate needs exactly one EndUpdate. An extra EndUpdate takes the counter below
        /// zero, and from then on it never reaches zero to restore tracking.
        /// </summary>
        public virtual void EndUpdate()
        {
            // Prefix decrement: the counter is lowered first and then compared. Only the call that
            // brings it back to 0 restores the flag.
            if (--lockUpdate == 0)
            {
                // Restores the saved flag instead of always enabling tracking, so a block that
                // began untracked ends untracked.
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while inside at least one BeginUpdate/EndUpdate block.
        /// </summary>
        public bool IsLockUpdate
        {
            // Any nonzero counter counts as locked, a negative one included.
            get { return lockUpdate != 0; }
        }

        #endregion
    }
    #endregion
}
