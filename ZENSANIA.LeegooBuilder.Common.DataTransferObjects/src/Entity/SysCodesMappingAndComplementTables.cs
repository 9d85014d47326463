/*
 * Two entity classes that each mirror one database table and carry their rows between tiers. The
 * SqlTable and SqlColumn attributes name the table and columns, DataContract and DataMember expose
 * the properties to WCF-style serializers, and ProtoContract with ProtoMember lets protobuf-net
 * write the same properties by tag number. Every property setter follows the same order: compare
 * the new value with the backing field, return silently if equal, else raise PropertyChanging,
 * assign, then raise PropertyChanged. Besides the scalar columns, each class holds object
 * references (data groups and users) that no SqlColumn attribute maps and that the class never
 * keeps in step with the matching Guid columns.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    #region Datacontract SYS_CODES_MAPPING
    /// <summary>
    /// One row of SYS_CODES_MAPPING, pairing the SYS_DATAGROUP_ID/DATAGROUP/LFD values with the
    /// REF_DATAGROUP_ID/REF_DATAGROUP/REF_LFD values. IsReference=true makes DataContractSerializer
    /// keep object identity, so a SYS_DATAGROUP or LBUser reached twice in one graph is written
    /// once and referenced afterwards, and cycles back to this row do not recurse forever.
    /// </summary>
    [SqlTable("SYS_CODES_MAPPING")]
    [Serializable]
    [DataContract(IsReference=true), GeneratedCode("Devart Entity Developer", "")]
    [ProtoBuf.ProtoContract()]
    public class SYS_CODES_MAPPING : INotifyPropertyChanged, INotifyPropertyChanging
    {
        #region Private Members

        /// <summary>
        /// Backing fields hold the only state; setters write them and getters return them
        /// unchanged, so nothing is computed or cached elsewhere.
        /// </summary>
        private Guid _SYS_CODES_MAPPING_ID;
        private Guid _SYS_DATAGROUP_ID;
        private string _DATAGROUP;
        /// <summary>
        /// The nullable ints use null for a missing value, which the setters treat as different
        /// from 0: going from null to 0 raises both events.
        /// </summary>
        private Nullable<int> _LFD;
        private Guid _REF_DATAGROUP_ID;
        private string _REF_DATAGROUP;
        private Nullable<int> _REF_LFD;
        private Nullable<DateTime> _REC_DATE;
        private Nullable<DateTime> _CHG_DATE;
        private Nullable<Guid> _REC_USER;
        private Nullable<Guid> _CHG_USER;
        /// <summary>
        /// These two references carry no SqlColumn attribute, and assigning them leaves
        /// SYS_DATAGROUP_ID and REF_DATAGROUP_ID untouched, so callers must set the Guid and the
        /// object separately if both are to agree.
        /// </summary>
        private SYS_DATAGROUP _SYS_DATAGROUP_REF_DATAGROUP_ID;
        private SYS_DATAGROUP _SYS_DATAGROUP_SYS_DATAGROUP_ID;
        /// <summary>
        /// Creator and Modifier are held apart from the REC_USER and CHG_USER Guids; setting one
        /// side does not update the other.
        /// </summary>
        private LBUser _Creator;
        private LBUser _Modifier;
        #endregion

        #region Construction

        /// <summary>
        /// Leaves every field at its default: Guids at Guid.Empty, strings, references and
        /// nullables at null, and no event subscribers.
        /// </summary>
        public SYS_CODES_MAPPING()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// SYS_CODES_MAPPING_ID
        /// </summary>
        [SqlColumn("SYS_CODES_MAPPING_ID")]
        [ProtoBuf.ProtoMember(501)]
        [Key, Required()]
        [DataMember]
        public virtual Guid SYS_CODES_MAPPING_ID
        {
            // The key's ProtoMember tag 501 and the following tags up to 511 for columns, then
            // 5012 to 5015 for references, are what protobuf-net writes to the stream, so changing
            // a number stops earlier data from mapping back to this property.
            get { return _SYS_CODES_MAPPING_ID; }
            set
            {
                // Guid equality compares the 128-bit value, so assigning an equal key, even a
                // different Guid instance with the same value, raises no event.
                if (_SYS_CODES_MAPPING_ID != value)
                {
                    // Changing is raised while the old key is still in the field, so a handler
                    // that reads the property sees the old value; Changed follows the assignment
                    // and sees the new one.
                    SendPropertyChanging("SYS_CODES_MAPPING_ID");
                    _SYS_CODES_MAPPING_ID = value;
                    SendPropertyChanged("SYS_CODES_MAPPING_ID");
                }
            }
        }
        /// <summary>
        /// SYS_DATAGROUP_ID
        /// </summary>
        [SqlColumn("SYS_DATAGROUP_ID")]
        [ProtoBuf.ProtoMember(502)]
        [Required()]
        [DataMember]
        public virtual Guid SYS_DATAGROUP_ID
        {
            get { return _SYS_DATAGROUP_ID; }
            set
            {
                // Required cannot reject this value because a Guid is never null, so Guid.Empty
                // passes annotation validation as well as this setter.
                if (_SYS_DATAGROUP_ID != value)
                {
                    SendPropertyChanging("SYS_DATAGROUP_ID");
                    _SYS_DATAGROUP_ID = value;
                    SendPropertyChanged("SYS_DATAGROUP_ID");
                }
            }
        }
        /// <summary>
        /// DATAGROUP
        /// </summary>
        [SqlColumn("DATAGROUP")]
        [ProtoBuf.ProtoMember(503)]
        [StringLength(255)]
        [DataMember]
        public virtual string DATAGROUP
        {
            get { return _DATAGROUP; }
            set
            {
                // String != compares content ordinally, so null and an empty string count as
                // different and switching between them raises both events.
                if (_DATAGROUP != value)
                {
                    // StringLength(255) is not checked here; the setter accepts any length and
                    // only a DataAnnotations validator applied later reports it.
                    SendPropertyChanging("DATAGROUP");
                    _DATAGROUP = value;
                    SendPropertyChanged("DATAGROUP");
                }
            }
        }
        /// <summary>
        /// LFD
        /// </summary>
        [SqlColumn("LFD")]
        [ProtoBuf.ProtoMember(504)]
        [DataMember]
        public virtual Nullable<int> LFD
        {
            get { return _LFD; }
            set
            {
                // Lifted comparison on Nullable<int>: null to null counts as equal and is skipped,
                // while null to 3 or 3 to null counts as a change.
                if (_LFD != value)
                {
                    SendPropertyChanging("LFD");
                    _LFD = value;
                    SendPropertyChanged("LFD");
                }
            }
        }
        /// <summary>
        /// REF_DATAGROUP_ID
        /// </summary>
        [SqlColumn("REF_DATAGROUP_ID")]
        [ProtoBuf.ProtoMember(505)]
        [Required()]
        [DataMember]
        public virtual Guid REF_DATAGROUP_ID
        {
            // REF_DATAGROUP_ID is the Guid column for the referenced group; the object in
            // SYS_DATAGROUP_REF_DATAGROUP_ID is stored independently of it.
            get { return _REF_DATAGROUP_ID; }
            set
            {
                if (_REF_DATAGROUP_ID != value)
                {
                    SendPropertyChanging("REF_DATAGROUP_ID");
                    _REF_DATAGROUP_ID = value;
                    SendPropertyChanged("REF_DATAGROUP_ID");
                }
            }
        }
        /// <summary>
        /// REF_DATAGROUP
        /// </summary>
        [SqlColumn("REF_DATAGROUP")]
        [ProtoBuf.ProtoMember(506)]
        [StringLength(255)]
        [DataMember]
        public virtual string REF_DATAGROUP
        {
            get { return _REF_DATAGROUP; }
            set
            {
                if (_REF_DATAGROUP != value)
                {
                    SendPropertyChanging("REF_DATAGROUP");
                    _REF_DATAGROUP = value;
                    SendPropertyChanged("REF_DATAGROUP");
                }
            }
        }
        /// <summary>
        /// REF_LFD
        /// </summary>
        [SqlColumn("REF_LFD")]
        [ProtoBuf.ProtoMember(507)]
        [DataMember]
        public virtual Nullable<int> REF_LFD
        {
            get { return _REF_LFD; }
            set
            {
                if (_REF_LFD != value)
                {
                    SendPropertyChanging("REF_LFD");
                    _REF_LFD = value;
                    SendPropertyChanged("REF_LFD");
                }
            }
        }
        /// <summary>
        /// REC_DATE
        /// </summary>
        [SqlColumn("REC_DATE")]
        [ProtoBuf.ProtoMember(508)]
        [DataMember]
        public virtual Nullable<DateTime> REC_DATE
        {
            get { return _REC_DATE; }
            set
            {
                // DateTime equality compares ticks only and ignores Kind, so replacing a local
                // time with a UTC time of the same tick count raises no event.
                if (_REC_DATE != value)
                {
                    SendPropertyChanging("REC_DATE");
                    _REC_DATE = value;
                    SendPropertyChanged("REC_DATE");
                }
            }
        }
        /// <summary>
        /// CHG_DATE
        /// </summary>
        [SqlColumn("CHG_DATE")]
        [ProtoBuf.ProtoMember(509)]
        [DataMember]
        public virtual Nullable<DateTime> CHG_DATE
        {
            get { return _CHG_DATE; }
            set
            {
                if (_CHG_DATE != value)
                {
                    SendPropertyChanging("CHG_DATE");
                    _CHG_DATE = value;
                    SendPropertyChanged("CHG_DATE");
                }
            }
        }
        /// <summary>
        /// REC_USER
        /// </summary>
        [SqlColumn("REC_USER")]
        [ProtoBuf.ProtoMember(510)]
        [DataMember]
        public virtual Nullable<Guid> REC_USER
        {
            get { return _REC_USER; }
            set
            {
                // Guid? comparison: null equals null, and any value differs from null, so clearing
                // the user id to null fires both events once.
                if (_REC_USER != value)
                {
                    SendPropertyChanging("REC_USER");
                    _REC_USER = value;
                    SendPropertyChanged("REC_USER");
                }
            }
        }
        /// <summary>
        /// CHG_USER
        /// </summary>
        [SqlColumn("CHG_USER")]
        [ProtoBuf.ProtoMember(511)]
        [DataMember]
        public virtual Nullable<Guid> CHG_USER
        {
            get { return _CHG_USER; }
            set
            {
                if (_CHG_USER != value)
                {
                    SendPropertyChanging("CHG_USER");
                    _CHG_USER = value;
                    SendPropertyChanged("CHG_USER");
                }
            }
        }
        /// <summary>
        /// SYS_DATAGROUP_REF_DATAGROUP_ID
        /// </summary>
        [ProtoBuf.ProtoMember(5012)]
        [DataMember]
        public virtual SYS_DATAGROUP SYS_DATAGROUP_REF_DATAGROUP_ID
        {
            get { return _SYS_DATAGROUP_REF_DATAGROUP_ID; }
            set
            {
                // Reference comparison, not value comparison: assigning a distinct SYS_DATAGROUP
                // object with identical contents still counts as a change and raises both events.
                if (!ReferenceEquals(_SYS_DATAGROUP_REF_DATAGROUP_ID, value))
                {
                    SendPropertyChanging("SYS_DATAGROUP_REF_DATAGROUP_ID");
                    _SYS_DATAGROUP_REF_DATAGROUP_ID = value;
                    SendPropertyChanged("SYS_DATAGROUP_REF_DATAGROUP_ID");
                }
            }
        }
        /// <summary>
        /// SYS_DATAGROUP_SYS_DATAGROUP_ID
        /// </summary>
        [ProtoBuf.ProtoMember(5013)]
        [DataMember]
        public virtual SYS_DATAGROUP SYS_DATAGROUP_SYS_DATAGROUP_ID
        {
            get { return _SYS_DATAGROUP_SYS_DATAGROUP_ID; }
            set
            {
                if (!ReferenceEquals(_SYS_DATAGROUP_SYS_DATAGROUP_ID, value))
                {
                    SendPropertyChanging("SYS_DATAGROUP_SYS_DATAGROUP_ID");
                    _SYS_DATAGROUP_SYS_DATAGROUP_ID = value;
                    SendPropertyChanged("SYS_DATAGROUP_SYS_DATAGROUP_ID");
                }
            }
        }
        /// <summary>
        /// The creating user as an object, outside any SQL column and tagged 5014 for protobuf-net.
        /// </summary>
        [ProtoBuf.ProtoMember(5014)]
        [DataMember]
        public virtual LBUser Creator
        {
            get { return _Creator; }
            set
            {
                // Same reference test as the data group properties; assigning null when the field
                // is already null raises nothing.
                if (!ReferenceEquals(_Creator, value))
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }
        /// <summary>
        /// The modifying user as an object, tagged 5015, the highest tag in this class.
        /// </summary>
        [ProtoBuf.ProtoMember(5015)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get { return _Modifier; }
            set
            {
                if (!ReferenceEquals(_Modifier, value))
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The field: target puts NonSerialized on the event's backing delegate, so binary
        /// serialization skips the subscribers, and a deserialized copy starts with no handlers
        /// attached.
        /// </summary>
        [field: NonSerialized()]
        public virtual event PropertyChangingEventHandler PropertyChanging;
        [field: NonSerialized()]
        public virtual event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Static, so one args object with an empty property name serves every instance of this
        /// class; by the PropertyChanging convention an empty name means all properties may change.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Raises PropertyChanging with the shared empty-name args instead of a single property
        /// name; being virtual, a subclass can replace it.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            // With no subscribers the delegate is null and the method returns without raising
            // anything.
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }

        }

        /// <summary>
        /// Each call allocates fresh args holding the given name, which is the string the setters
        /// pass for their own property.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called by every setter after the field is written, so a handler reading the property
        /// sees the new value; nothing is raised when there are no subscribers.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion        
    }
    #endregion
    #region Datacontract SYS_COMPLEMENTTABLES
    /// <summary>
    /// One row of SYS_COMPLEMENTTABLES: it names a related table and its link field, a complement
    /// table with its link field and optional key field, and four nullable CONDUCT integers, plus
    /// the same creation and change columns as the class above.
    /// </summary>
    [SqlTable("SYS_COMPLEMENTTABLES")]
    [Serializable]
    [DataContract(IsReference=true), GeneratedCode("Devart Entity Developer", "")]
    [ProtoBuf.ProtoContract()]
    public class SYS_COMPLEMENTTABLES : INotifyPropertyChanged, INotifyPropertyChanging
    {
        #region Private Members

        /// <summary>
        /// Backing fields, again the only state; this class keeps no data group references, only
        /// the two user objects.
        /// </summary>
        private Guid _SYS_COMPLEMENTTABLES_ID;
        private string _RELATEDTABLENAME;
        private string _RELATEDTABLELINKFIELDNAME;
        private string _COMPLEMENTTABLENAME;
        private string _COMPLEMENTTABLELINKFIELDNAME;
        private string _COMPLEMENTTABLEKEYFIELDNAME;
        /// <summary>
        /// The four CONDUCT fields are nullable ints, so null stays distinct from 0 in both storage
        /// and change detection.
        /// </summary>
        private Nullable<int> _CONDUCTCOPYOFPROPOSAL;
        private Nullable<int> _CONDUCTAPPENDIXTOPROPOSAL;
        private Nullable<int> _CONDUCTDELETEPROPOSAL;
        private Nullable<int> _CONDUCTEXPORTIMPORTPROPOSAL;
        private Nullable<DateTime> _REC_DATE;
        private Nullable<DateTime> _CHG_DATE;
        private Nullable<Guid> _REC_USER;
        private Nullable<Guid> _CHG_USER;
        private LBUser _Creator;
        private LBUser _Modifier;
        #endregion

        #region Construction

        /// <summary>
        /// Defaults: Guid.Empty key, null strings, null nullables and user references.
        /// </summary>
        public SYS_COMPLEMENTTABLES()
        {
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// SYS_COMPLEMENTTABLES_ID
        /// </summary>
        [SqlColumn("SYS_COMPLEMENTTABLES_ID")]
        [ProtoBuf.ProtoMember(501)]
        [Key, Required()]
        [DataMember]
        public virtual Guid SYS_COMPLEMENTTABLES_ID
        {
            // Tags here run 501 to 514 for columns and 5015 to 5016 for users; protobuf-net
            // numbers each type apart, so they need not match SYS_CODES_MAPPING, where Creator is
            // 5014.
            get { return _SYS_COMPLEMENTTABLES_ID; }
            set
            {
                if (_SYS_COMPLEMENTTABLES_ID != value)
                {
                    SendPropertyChanging("SYS_COMPLEMENTTABLES_ID");
                    _SYS_COMPLEMENTTABLES_ID = value;
                    SendPropertyChanged("SYS_COMPLEMENTTABLES_ID");
                }
            }
        }
        /// <summary>
        /// RELATEDTABLENAME
        /// </summary>
        [SqlColumn("RELATEDTABLENAME")]
        [ProtoBuf.ProtoMember(502)]
        [StringLength(100)]
        [Required()]
        [DataMember]
        public virtual string RELATEDTABLENAME
        {
            // Required with its default settings rejects null, empty and whitespace-only strings,
            // and StringLength(100) caps the length, but only when validation runs; this setter
            // stores whatever it is given.
            get { return _RELATEDTABLENAME; }
            set
            {
                if (_RELATEDTABLENAME != value)
                {
                    SendPropertyChanging("RELATEDTABLENAME");
                    _RELATEDTABLENAME = value;
                    SendPropertyChanged("RELATEDTABLENAME");
                }
            }
        }
        /// <summary>
        /// RELATEDTABLELINKFIELDNAME
        /// </summary>
        [SqlColumn("RELATEDTABLELINKFIELDNAME")]
        [ProtoBuf.ProtoMember(503)]
        [StringLength(100)]
        [Required()]
        [DataMember]
        public virtual string RELATEDTABLELINKFIELDNAME
        {
            // The link field of the related table, bound by the same Required and 100-character
            // rules, which are checked only by validation.
            get { return _RELATEDTABLELINKFIELDNAME; }
            set
            {
                if (_RELATEDTABLELINKFIELDNAME != value)
                {
                    SendPropertyChanging("RELATEDTABLELINKFIELDNAME");
                    _RELATEDTABLELINKFIELDNAME = value;
                    SendPropertyChanged("RELATEDTABLELINKFIELDNAME");
                }
            }
        }
        /// <summary>
        /// COMPLEMENTTABLENAME
        /// </summary>
        [SqlColumn("COMPLEMENTTABLENAME")]
        [ProtoBuf.ProtoMember(504)]
        [StringLength(100)]
        [Required()]
        [DataMember]
        public virtual string COMPLEMENTTABLENAME
        {
            // Complement table name; same validation rules, and the ordinal string comparison
            // decides whether events fire.
            get { return _COMPLEMENTTABLENAME; }
            set
            {
                if (_COMPLEMENTTABLENAME != value)
                {
                    SendPropertyChanging("COMPLEMENTTABLENAME");
                    _COMPLEMENTTABLENAME = value;
                    SendPropertyChanged("COMPLEMENTTABLENAME");
                }
            }
        }
        /// <summary>
        /// COMPLEMENTTABLELINKFIELDNAME
        /// </summary>
        [SqlColumn("COMPLEMENTTABLELINKFIELDNAME")]
        [ProtoBuf.ProtoMember(505)]
        [StringLength(100)]
        [Required()]
        [DataMember]
        public virtual string COMPLEMENTTABLELINKFIELDNAME
        {
            // The complement table's link field, again required and capped at 100 characters by
            // validation only.
            get { return _COMPLEMENTTABLELINKFIELDNAME; }
            set
            {
                if (_COMPLEMENTTABLELINKFIELDNAME != value)
                {
                    SendPropertyChanging("COMPLEMENTTABLELINKFIELDNAME");
                    _COMPLEMENTTABLELINKFIELDNAME = value;
                    SendPropertyChanged("COMPLEMENTTABLELINKFIELDNAME");
                }
            }
        }
        /// <summary>
        /// COMPLEMENTTABLEKEYFIELDNAME
        /// </summary>
        [SqlColumn("COMPLEMENTTABLEKEYFIELDNAME")]
        [ProtoBuf.ProtoMember(506)]
        [StringLength(100)]
        [DataMember]
        public virtual string COMPLEMENTTABLEKEYFIELDNAME
        {
            // Unlike the three name fields before it, this key field name has no Required
            // attribute, so null passes validation, with the 100-character cap still applying.
            get { return _COMPLEMENTTABLEKEYFIELDNAME; }
            set
            {
                if (_COMPLEMENTTABLEKEYFIELDNAME != value)
                {
                    SendPropertyChanging("COMPLEMENTTABLEKEYFIELDNAME");
                    _COMPLEMENTTABLEKEYFIELDNAME = value;
                    SendPropertyChanged("COMPLEMENTTABLEKEYFIELDNAME");
                }
            }
        }
        /// <summary>
        /// CONDUCTCOPYOFPROPOSAL
        /// </summary>
        [SqlColumn("CONDUCTCOPYOFPROPOSAL")]
        [ProtoBuf.ProtoMember(507)]
        [DataMember]
        public virtual Nullable<int> CONDUCTCOPYOFPROPOSAL
        {
            get { return _CONDUCTCOPYOFPROPOSAL; }
            set
            {
                // Lifted Nullable<int> comparison: setting 1 over 1 is silent, while 1 to null or
                // null to 0 raises both events.
                if (_CONDUCTCOPYOFPROPOSAL != value)
                {
                    SendPropertyChanging("CONDUCTCOPYOFPROPOSAL");
                    _CONDUCTCOPYOFPROPOSAL = value;
                    SendPropertyChanged("CONDUCTCOPYOFPROPOSAL");
                }
            }
        }
        /// <summary>
        /// CONDUCTAPPENDIXTOPROPOSAL
        /// </summary>
        [SqlColumn("CONDUCTAPPENDIXTOPROPOSAL")]
        [ProtoBuf.ProtoMember(508)]
        [DataMember]
        public virtual Nullable<int> CONDUCTAPPENDIXTOPROPOSAL
        {
            get { return _CONDUCTAPPENDIXTOPROPOSAL; }
            set
            {
                // Same nullable int handling as CONDUCTCOPYOFPROPOSAL.
                if (_CONDUCTAPPENDIXTOPROPOSAL != value)
                {
                    SendPropertyChanging("CONDUCTAPPENDIXTOPROPOSAL");
                    _CONDUCTAPPENDIXTOPROPOSAL = value;
                    SendPropertyChanged("CONDUCTAPPENDIXTOPROPOSAL");
                }
            }
        }
        /// <summary>
        /// CONDUCTDELETEPROPOSAL
        /// </summary>
        [SqlColumn("CONDUCTDELETEPROPOSAL")]
        [ProtoBuf.ProtoMember(509)]
        [DataMember]
        public virtual Nullable<int> CONDUCTDELETEPROPOSAL
        {
            get { return _CONDUCTDELETEPROPOSAL; }
            set
            {
                // Same nullable int handling; null stays distinct from 0.
                if (_CONDUCTDELETEPROPOSAL != value)
                {
                    SendPropertyChanging("CONDUCTDELETEPROPOSAL");
                    _CONDUCTDELETEPROPOSAL = value;
                    SendPropertyChanged("CONDUCTDELETEPROPOSAL");
                }
            }
        }
        /// <summary>
        /// CONDUCTEXPORTIMPORTPROPOSAL
        /// </summary>
        [SqlColumn("CONDUCTEXPORTIMPORTPROPOSAL")]
        [ProtoBuf.ProtoMember(510)]
        [DataMember]
        public virtual Nullable<int> CONDUCTEXPORTIMPORTPROPOSAL
        {
            get { return _CONDUCTEXPORTIMPORTPROPOSAL; }
            set
            {
                // Same nullable int handling, tagged 510.
                if (_CONDUCTEXPORTIMPORTPROPOSAL != value)
                {
                    SendPropertyChanging("CONDUCTEXPORTIMPORTPROPOSAL");
                    _CONDUCTEXPORTIMPORTPROPOSAL = value;
                    SendPropertyChanged("CONDUCTEXPORTIMPORTPROPOSAL");
                }
            }
        }
        /// <summary>
        /// REC_DATE
        /// </summary>
        [SqlColumn("REC_DATE")]
        [ProtoBuf.ProtoMember(511)]
        [DataMember]
        public virtual Nullable<DateTime> REC_DATE
        {
            get { return _REC_DATE; }
            set
            {
                // As in the first class, DateTime equality ignores Kind, so a value with equal
                // ticks but a different Kind is treated as unchanged.
                if (_REC_DATE != value)
                {
                    SendPropertyChanging("REC_DATE");
                    _REC_DATE = value;
                    SendPropertyChanged("REC_DATE");
                }
            }
        }
        /// <summary>
        /// CHG_DATE
        /// </summary>
        [SqlColumn("CHG_DATE")]
        [ProtoBuf.ProtoMember(512)]
        [DataMember]
        public virtual Nullable<DateTime> CHG_DATE
        {
            get { return _CHG_DATE; }
            set
            {
                if (_CHG_DATE != value)
                {
                    SendPropertyChanging("CHG_DATE");
                    _CHG_DATE = value;
                    SendPropertyChanged("CHG_DATE");
                }
            }
        }
        /// <summary>
        /// REC_USER
        /// </summary>
        [SqlColumn("REC_USER")]
        [ProtoBuf.ProtoMember(513)]
        [DataMember]
        public virtual Nullable<Guid> REC_USER
        {
            get { return _REC_USER; }
            set
            {
                // Guid? comparison on the creating user id; it is unrelated to the Creator object
                // below.
                if (_REC_USER != value)
                {
                    SendPropertyChanging("REC_USER");
                    _REC_USER = value;
                    SendPropertyChanged("REC_USER");
                }
            }
        }
        /// <summary>
        /// CHG_USER
        /// </summary>
        [SqlColumn("CHG_USER")]
        [ProtoBuf.ProtoMember(514)]
        [DataMember]
        public virtual Nullable<Guid> CHG_USER
        {
            get { return _CHG_USER; }
            set
            {
                // Guid? comparison on the changing user id; Modifier is not updated from it.
                if (_CHG_USER != value)
                {
                    SendPropertyChanging("CHG_USER");
                    _CHG_USER = value;
                    SendPropertyChanged("CHG_USER");
                }
            }
        }
        /// <summary>
        /// Creator object with tag 5015 in this type, not backed by a SQL column.
        /// </summary>
        [ProtoBuf.ProtoMember(5015)]
        [DataMember]
        public virtual LBUser Creator
        {
            get { return _Creator; }
            set
            {
                // Identity comparison; a new LBUser instance with the same data still raises both
                // events.
                if (!ReferenceEquals(_Creator, value))
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }
        /// <summary>
        /// Modifier object, tag 5016, the highest tag in this class.
        /// </summary>
        [ProtoBuf.ProtoMember(5016)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get { return _Modifier; }
            set
            {
                if (!ReferenceEquals(_Modifier, value))
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// As in the first class, subscribers are kept out of binary serialization and are absent
        /// after deserialization.
        /// </summary>
        [field: NonSerialized()]
        public virtual event PropertyChangingEventHandler PropertyChanging;
        [field: NonSerialized()]
        public virtual event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A separate static instance from the one in SYS_CODES_MAPPING, shared by every
        /// SYS_COMPLEMENTTABLES object.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        protected virtual void SendPropertyChanging()
        {
            // No subscribers leaves the delegate null, so the call does nothing.
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, emptyChangingEventArgs);
            }

        }

        protected virtual void SendPropertyChanging(String propertyName)
        {
            // Builds new args per call with the property name passed by the setter.
            if ((PropertyChanging != null))
            {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Raised only after the field holds the new value and only when a handler is attached.
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion        
    }
    #endregion
}
