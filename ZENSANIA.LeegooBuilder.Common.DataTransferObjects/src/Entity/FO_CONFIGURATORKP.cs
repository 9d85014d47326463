/*
 * Holds one row of the FO_CONFIGURATORKP table as a plain object that can pass through
 * data-contract, binary and protobuf-net serialization. It reports edits to its scalar and
 * single-reference properties through INotifyPropertyChanging and INotifyPropertyChanged. Each
 * such setter compares the new value with the stored one and, only when they differ, raises
 * PropertyChanging, writes the field, then raises PropertyChanged through the protected Send
 * methods at the end of the class. Related rows are held in nine list properties, which the
 * constructor creates empty, and in four single references, one of which points back to this same
 * type. The Guid-valued id properties and the object references are separate fields, and assigning
 * one never updates another.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// IsReference=true makes the data-contract serializer write each instance once and refer back
    /// to it after that. Shared objects and cycles therefore round-trip without endless recursion,
    /// for example an instance reachable both through FO_CONFIGURATORKP_TOPFID and through another
    /// instance's FO_CONFIGURATORKP_TOPFID1 list. SqlTable names the table the instance maps to.
    /// ProtoContract opts the class into protobuf-net, which then reads the members that carry
    /// ProtoMember tags.
    /// </summary>
    [DataContract(IsReference=true)]
    [global::System.Serializable()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
    [SqlTable("FO_CONFIGURATORKP")]
    [global::ProtoBuf.ProtoContractAttribute]
    public class FO_CONFIGURATORKP : global::System.ComponentModel.INotifyPropertyChanging, global::System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// One static object with an empty property name, shared by all instances and handed out by
        /// the parameterless SendPropertyChanging, so that overload allocates nothing per call. The
        /// name on PropertyChangingEventArgs is read-only, so reusing one object cannot change what
        /// a listener reads. By the INotifyPropertyChanging convention, an empty name tells
        /// listeners that the whole object may change rather than one property.
        /// </summary>
        private static global::System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new global::System.ComponentModel.PropertyChangingEventArgs(String.Empty);
        /// <summary>
        /// Each public property below reads and writes exactly one of these backing fields, and the
        /// setters compare against them to decide whether to raise events.
        /// </summary>
        private Guid _FO_CONFIGURATORKP_ID;
        private string _KFID;
        private string _KFCODE;
        private Guid?_STAMM_BAUKASTENKP_ID;
        private string _KFBENENN;
        private int?_TOPFKZ;
        private Guid?_TOPFID;
        private string _PRODCODEMASK;
        private string _VARICODEMASK;
        private string _INFOTEXT;
        private int?_HASGUI;
        private string _RULETEXT;
        private string _BOOLPROPERTIES;
        private DateTime?_REC_DATE;
        private DateTime?_CHG_DATE;
        private Guid?_REC_USER;
        private Guid?_CHG_USER;
        private int?_CONFIGURINGEXPANDLEVEL;
        private int?_BUSIFIELD;
        private int?_DEPARTMENT;
        /// <summary>
        /// The collection fields get no change events, so replacing or mutating a list is invisible
        /// to PropertyChanging and PropertyChanged listeners.
        /// </summary>
        private IList<FO_CONFIGURATOR> _FO_CONFIGURATOR;
        private IList<FO_CONFIGURATOR_DATACARD> _FO_CONFIGURATOR_DATACARD;
        private ConstructionKitHeader _STAMM_BAUKASTENKP;
        private IList<FO_CONFIGURATORKP> _FO_CONFIGURATORKP_TOPFID1;
        private FO_CONFIGURATORKP _FO_CONFIGURATORKP_TOPFID;
        private IList<FO_FORMEL> _FO_FORMEL;
        private IList<FO_LOOKUP> _FO_LOOKUP;
        private IList<FO_MERKMALDEF> _FO_MERKMALDEF_FO_CONFIGURATORKP_ID;
        private IList<FO_MERKMALDEF> _FO_MERKMALDEF_FREMDTOPFID;
        private IList<FO_MERKMALGRP> _FO_MERKMALGRP;
        private IList<FO_MERKMALLOGKP> _FO_MERKMALLOGKP;
        private LBUser _Creator;
        private LBUser _Modifier;

        /// <summary>
        /// Starts every collection as an empty List, so a new instance can be added to without null
        /// checks. DataContractSerializer builds objects without running constructors, so on a
        /// deserialized instance a list is non-null only if the payload supplied it.
        /// </summary>
        public FO_CONFIGURATORKP()
        {
            this._FO_CONFIGURATOR = new List<FO_CONFIGURATOR>();
            this._FO_CONFIGURATOR_DATACARD = new List<FO_CONFIGURATOR_DATACARD>();
            this._FO_CONFIGURATORKP_TOPFID1 = new List<FO_CONFIGURATORKP>();
            this._FO_FORMEL = new List<FO_FORMEL>();
            this._FO_LOOKUP = new List<FO_LOOKUP>();
            this._FO_MERKMALDEF_FO_CONFIGURATORKP_ID = new List<FO_MERKMALDEF>();
            this._FO_MERKMALDEF_FREMDTOPFID = new List<FO_MERKMALDEF>();
            this._FO_MERKMALGRP = new List<FO_MERKMALGRP>();
            this._FO_MERKMALLOGKP = new List<FO_MERKMALLOGKP>();
        }

        /// <summary>
        /// Primary key of the row, marked Required and Key for DataAnnotations consumers. As a
        /// non-nullable Guid it holds Guid.Empty until assigned, and the setter does not reject
        /// that value.
        /// </summary>
        [DataMember]
        [global::System.ComponentModel.DataAnnotations.Required]
        [global::System.ComponentModel.DataAnnotations.Key]
        [SqlColumn("FO_CONFIGURATORKP_ID")]
        [global::ProtoBuf.ProtoMemberAttribute(501)]
        public virtual Guid FO_CONFIGURATORKP_ID
        {
            get
            {
                return this._FO_CONFIGURATORKP_ID;
            }
            set
            {
                // Guid is a value type, so != compares contents, and assigning the same Guid again
                // raises neither event. PropertyChanging fires before the write, so a handler that
                // reads the property still sees the old value. PropertyChanged fires after it,
                // when the getter returns the new one. If a PropertyChanging handler throws, the
                // field stays unchanged.
                if (this._FO_CONFIGURATORKP_ID != value)
                {
                    this.SendPropertyChanging("FO_CONFIGURATORKP_ID");
                    this._FO_CONFIGURATORKP_ID = value;
                    this.SendPropertyChanged("FO_CONFIGURATORKP_ID");
                }
            }
        }
    
        /// <summary>
        /// StringLength(10) is metadata for validators only. The setter itself stores a string of
        /// any length, so an 11-character value is kept as given.
        /// </summary>
        [DataMember]
        [global::System.ComponentModel.DataAnnotations.StringLength(10)]
        [SqlColumn("KFID")]
        [global::ProtoBuf.ProtoMemberAttribute(502)]
        public virtual string KFID
        {
            get
            {
                return this._KFID;
            }
            set
            {
                // String != is an ordinal value comparison, so assigning an equal but distinct
                // string instance raises no events. Null and the empty string count as different,
                // so switching between them does raise both events.
                if (this._KFID != value)
                {
                    this.SendPropertyChanging("KFID");
                    this._KFID = value;
                    this.SendPropertyChanged("KFID");
                }
            }
        }
    
        [DataMember]
        [global::System.ComponentModel.DataAnnotations.StringLength(50)]
        [SqlColumn("KFCODE")]
        [global::ProtoBuf.ProtoMemberAttribute(503)]
        public virtual string KFCODE
        {
            get
            {
                return this._KFCODE;
            }
            set
            {
                if (this._KFCODE != value)
                {
                    this.SendPropertyChanging("KFCODE");
                    this._KFCODE = value;
                    this.SendPropertyChanged("KFCODE");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("STAMM_BAUKASTENKP_ID")]
        [global::ProtoBuf.ProtoMemberAttribute(504)]
        public virtual Guid?STAMM_BAUKASTENKP_ID
        {
            get
            {
                return this._STAMM_BAUKASTENKP_ID;
            }
            set
            {
                // The comparison on Guid? is lifted: two nulls are equal and raise no events,
                // while null against any Guid, or two different Guids, are unequal. Setting this
                // id does not load or clear the STAMM_BAUKASTENKP reference.
                if (this._STAMM_BAUKASTENKP_ID != value)
                {
                    this.SendPropertyChanging("STAMM_BAUKASTENKP_ID");
                    this._STAMM_BAUKASTENKP_ID = value;
                    this.SendPropertyChanged("STAMM_BAUKASTENKP_ID");
                }
            }
        }
    
        [DataMember]
        [global::System.ComponentModel.DataAnnotations.StringLength(250)]
        [SqlColumn("KFBENENN")]
        [global::ProtoBuf.ProtoMemberAttribute(505)]
        public virtual string KFBENENN
        {
            get
            {
                return this._KFBENENN;
            }
            set
            {
                if (this._KFBENENN != value)
                {
                    this.SendPropertyChanging("KFBENENN");
                    this._KFBENENN = value;
                    this.SendPropertyChanged("KFBENENN");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("TOPFKZ")]
        [global::ProtoBuf.ProtoMemberAttribute(506)]
        public virtual int?TOPFKZ
        {
            get
            {
                return this._TOPFKZ;
            }
            set
            {
                // The lifted int? comparison treats null and 0 as different, so changing TOPFKZ
                // from null to 0 raises both events.
                if (this._TOPFKZ != value)
                {
                    this.SendPropertyChanging("TOPFKZ");
                    this._TOPFKZ = value;
                    this.SendPropertyChanged("TOPFKZ");
                }
            }
        }
    
        /// <summary>
        /// TOPFID is stored separately from the FO_CONFIGURATORKP_TOPFID reference below, and
        /// changing one leaves the other as it was.
        /// </summary>
        [DataMember]
        [SqlColumn("TOPFID")]
        [global::ProtoBuf.ProtoMemberAttribute(507)]
        public virtual Guid?TOPFID
        {
            get
            {
                return this._TOPFID;
            }
            set
            {
                if (this._TOPFID != value)
                {
                    this.SendPropertyChanging("TOPFID");
                    this._TOPFID = value;
                    this.SendPropertyChanged("TOPFID");
                }
            }
        }
    
        [DataMember]
        [global::System.ComponentModel.DataAnnotations.StringLength(50)]
        [SqlColumn("PRODCODEMASK")]
        [global::ProtoBuf.ProtoMemberAttribute(508)]
        public virtual string PRODCODEMASK
        {
            get
            {
                return this._PRODCODEMASK;
            }
            set
            {
                if (this._PRODCODEMASK != value)
                {
                    this.SendPropertyChanging("PRODCODEMASK");
                    this._PRODCODEMASK = value;
                    this.SendPropertyChanged("PRODCODEMASK");
                }
            }
        }
    
        [DataMember]
        [global::System.ComponentModel.DataAnnotations.StringLength(50)]
        [SqlColumn("VARICODEMASK")]
        [global::ProtoBuf.ProtoMemberAttribute(509)]
        public virtual string VARICODEMASK
        {
            get
            {
                return this._VARICODEMASK;
            }
            set
            {
                if (this._VARICODEMASK != value)
                {
                    this.SendPropertyChanging("VARICODEMASK");
                    this._VARICODEMASK = value;
                    this.SendPropertyChanged("VARICODEMASK");
                }
            }
        }
    
        [DataMember]
        [global::System.ComponentModel.DataAnnotations.StringLength(2000)]
        [SqlColumn("INFOTEXT")]
        [global::ProtoBuf.ProtoMemberAttribute(510)]
        public virtual string INFOTEXT
        {
            get
            {
                return this._INFOTEXT;
            }
            set
            {
                if (this._INFOTEXT != value)
                {
                    this.SendPropertyChanging("INFOTEXT");
                    this._INFOTEXT = value;
                    this.SendPropertyChanged("INFOTEXT");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("HASGUI")]
        [global::ProtoBuf.ProtoMemberAttribute(511)]
        public virtual int?HASGUI
        {
            get
            {
                return this._HASGUI;
            }
            set
            {
                if (this._HASGUI != value)
                {
                    this.SendPropertyChanging("HASGUI");
                    this._HASGUI = value;
                    this.SendPropertyChanged("HASGUI");
                }
            }
        }
    
        [DataMember]
        [global::System.ComponentModel.DataAnnotations.StringLength(250)]
        [SqlColumn("RULETEXT")]
        [global::ProtoBuf.ProtoMemberAttribute(512)]
        public virtual string RULETEXT
        {
            get
            {
                return this._RULETEXT;
            }
            set
            {
                if (this._RULETEXT != value)
                {
                    this.SendPropertyChanging("RULETEXT");
                    this._RULETEXT = value;
                    this.SendPropertyChanged("RULETEXT");
                }
            }
        }
    
        [DataMember]
        [global::System.ComponentModel.DataAnnotations.StringLength(10)]
        [SqlColumn("BOOLPROPERTIES")]
        [global::ProtoBuf.ProtoMemberAttribute(513)]
        public virtual string BOOLPROPERTIES
        {
            get
            {
                return this._BOOLPROPERTIES;
            }
            set
            {
                if (this._BOOLPROPERTIES != value)
                {
                    this.SendPropertyChanging("BOOLPROPERTIES");
                    this._BOOLPROPERTIES = value;
                    this.SendPropertyChanged("BOOLPROPERTIES");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("REC_DATE")]
        [global::ProtoBuf.ProtoMemberAttribute(514)]
        public virtual DateTime?REC_DATE
        {
            get
            {
                return this._REC_DATE;
            }
            set
            {
                // DateTime equality compares ticks only, not Kind. Assigning a value with the same
                // ticks but a different Kind, for example Utc instead of Local, counts as no
                // change, so the old Kind is kept and no events fire.
                if (this._REC_DATE != value)
                {
                    this.SendPropertyChanging("REC_DATE");
                    this._REC_DATE = value;
                    this.SendPropertyChanged("REC_DATE");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("CHG_DATE")]
        [global::ProtoBuf.ProtoMemberAttribute(515)]
        public virtual DateTime?CHG_DATE
        {
            get
            {
                return this._CHG_DATE;
            }
            set
            {
                if (this._CHG_DATE != value)
                {
                    this.SendPropertyChanging("CHG_DATE");
                    this._CHG_DATE = value;
                    this.SendPropertyChanged("CHG_DATE");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("REC_USER")]
        [global::ProtoBuf.ProtoMemberAttribute(516)]
        public virtual Guid?REC_USER
        {
            get
            {
                return this._REC_USER;
            }
            set
            {
                if (this._REC_USER != value)
                {
                    this.SendPropertyChanging("REC_USER");
                    this._REC_USER = value;
                    this.SendPropertyChanged("REC_USER");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("CHG_USER")]
        [global::ProtoBuf.ProtoMemberAttribute(517)]
        public virtual Guid?CHG_USER
        {
            get
            {
                return this._CHG_USER;
            }
            set
            {
                if (this._CHG_USER != value)
                {
                    this.SendPropertyChanging("CHG_USER");
                    this._CHG_USER = value;
                    this.SendPropertyChanged("CHG_USER");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("CONFIGURINGEXPANDLEVEL")]
        [global::ProtoBuf.ProtoMemberAttribute(518)]
        public virtual int?CONFIGURINGEXPANDLEVEL
        {
            get
            {
                return this._CONFIGURINGEXPANDLEVEL;
            }
            set
            {
                // Any int is accepted here, including negative values, because the setter enforces
                // no range.
                if (this._CONFIGURINGEXPANDLEVEL != value)
                {
                    this.SendPropertyChanging("CONFIGURINGEXPANDLEVEL");
                    this._CONFIGURINGEXPANDLEVEL = value;
                    this.SendPropertyChanged("CONFIGURINGEXPANDLEVEL");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("BUSIFIELD")]
        [global::ProtoBuf.ProtoMemberAttribute(519)]
        public virtual int?BUSIFIELD
        {
            get
            {
                return this._BUSIFIELD;
            }
            set
            {
                if (this._BUSIFIELD != value)
                {
                    this.SendPropertyChanging("BUSIFIELD");
                    this._BUSIFIELD = value;
                    this.SendPropertyChanged("BUSIFIELD");
                }
            }
        }
    
        [DataMember]
        [SqlColumn("DEPARTMENT")]
        [global::ProtoBuf.ProtoMemberAttribute(520)]
        public virtual int?DEPARTMENT
        {
            get
            {
                return this._DEPARTMENT;
            }
            set
            {
                if (this._DEPARTMENT != value)
                {
                    this.SendPropertyChanging("DEPARTMENT");
                    this._DEPARTMENT = value;
                    this.SendPropertyChanged("DEPARTMENT");
                }
            }
        }
    
        /// <summary>
        /// Relation properties use protobuf tags 5021 to 5033, apart from the scalar range 501 to
        /// 520. Tags identify fields on the wire, so renumbering any of them makes data serialized
        /// earlier map to the wrong member or be ignored.
        /// </summary>
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5021)]
        public virtual IList<FO_CONFIGURATOR> FO_CONFIGURATOR
        {
            get { return _FO_CONFIGURATOR; }
            // Plain assignment with no comparison and no events. It also accepts null, which
            // replaces the empty list made by the constructor, so code that iterates this property
            // after such an assignment must handle null.
            set { _FO_CONFIGURATOR = value; }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5022)]
        public virtual IList<FO_CONFIGURATOR_DATACARD> FO_CONFIGURATOR_DATACARD
        {
            get { return _FO_CONFIGURATOR_DATACARD; }
            set { _FO_CONFIGURATOR_DATACARD = value; }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5023)]
        public virtual ConstructionKitHeader STAMM_BAUKASTENKP
        {
            get { return _STAMM_BAUKASTENKP; }
            set
            {
                // ReferenceEquals compares identity, not content. Assigning a different object
                // that stands for the same row still raises both events, and assigning the same
                // instance again raises none. Changing this reference leaves STAMM_BAUKASTENKP_ID
                // untouched.
                if (!ReferenceEquals(this._STAMM_BAUKASTENKP, value))
                {
                    this.SendPropertyChanging("STAMM_BAUKASTENKP");
                    this._STAMM_BAUKASTENKP = value;
                    this.SendPropertyChanged("STAMM_BAUKASTENKP");
                }
            }
        }
    
        /// <summary>
        /// Holds other instances of this same class, so together with FO_CONFIGURATORKP_TOPFID it
        /// can form a graph with cycles, which the IsReference setting on the class lets the
        /// data-contract serializer handle. When FO_CONFIGURATORKP_TOPFID changes, nothing here
        /// adds this instance to, or removes it from, another instance's list.
        /// </summary>
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5024)]
        public virtual IList<FO_CONFIGURATORKP> FO_CONFIGURATORKP_TOPFID1
        {
            get { return _FO_CONFIGURATORKP_TOPFID1; }
            set { _FO_CONFIGURATORKP_TOPFID1 = value; }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5025)]
        public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP_TOPFID
        {
            get { return _FO_CONFIGURATORKP_TOPFID; }
            set
            {
                // Compared by identity, as with STAMM_BAUKASTENKP. The setter does not look for
                // self-reference or longer cycles, so an instance can be assigned as its own
                // FO_CONFIGURATORKP_TOPFID.
                if (!ReferenceEquals(this._FO_CONFIGURATORKP_TOPFID, value))
                {
                    this.SendPropertyChanging("FO_CONFIGURATORKP_TOPFID");
                    this._FO_CONFIGURATORKP_TOPFID = value;
                    this.SendPropertyChanged("FO_CONFIGURATORKP_TOPFID");
                }
            }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5026)]
        public virtual IList<FO_FORMEL> FO_FORMEL
        {
            get { return _FO_FORMEL; }
            set { _FO_FORMEL = value; }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5027)]
        public virtual IList<FO_LOOKUP> FO_LOOKUP
        {
            get { return _FO_LOOKUP; }
            set { _FO_LOOKUP = value; }
        }
    
        /// <summary>
        /// Two lists share the element type FO_MERKMALDEF but are distinct fields with distinct
        /// tags, 5028 and 5029. An element added to one is not mirrored into the other.
        /// </summary>
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5028)]
        public virtual IList<FO_MERKMALDEF> FO_MERKMALDEF_FO_CONFIGURATORKP_ID
        {
            get { return _FO_MERKMALDEF_FO_CONFIGURATORKP_ID; }
            set { _FO_MERKMALDEF_FO_CONFIGURATORKP_ID = value; }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5029)]
        public virtual IList<FO_MERKMALDEF> FO_MERKMALDEF_FREMDTOPFID
        {
            get { return _FO_MERKMALDEF_FREMDTOPFID; }
            set { _FO_MERKMALDEF_FREMDTOPFID = value; }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5030)]
        public virtual IList<FO_MERKMALGRP> FO_MERKMALGRP
        {
            get { return _FO_MERKMALGRP; }
            set { _FO_MERKMALGRP = value; }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5031)]
        public virtual IList<FO_MERKMALLOGKP> FO_MERKMALLOGKP
        {
            get { return _FO_MERKMALLOGKP; }
            set { _FO_MERKMALLOGKP = value; }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5032)]
        public virtual LBUser Creator
        {
            get { return _Creator; }
            set
            {
                // Creator and Modifier are compared by identity, like the other single references,
                // and either may be null. Setting one never touches the other, nor the REC_USER
                // and CHG_USER ids.
                if (!ReferenceEquals(this._Creator, value))
                {
                    this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }
    
        [DataMember]
        [global::ProtoBuf.ProtoMemberAttribute(5033)]
        public virtual LBUser Modifier
        {
            get { return _Modifier; }
            set
            {
                if (!ReferenceEquals(this._Modifier, value))
                {
                    this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        /// <summary>
        /// Occurs before a property value changes.
        /// </summary>
        public virtual event global::System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    
        /// <summary>
        /// Occurs after a property value changes.
        /// </summary>
        public virtual event global::System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        /// <summary>
        /// Raises the PropertyChanging event if someone has signed up for it.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            // Copies the delegate to a local first, so a handler that unsubscribes on another
            // thread between the null check and the call cannot make the field null and cause a
            // NullReferenceException. The call then runs the subscribers captured at that moment.
            global::System.ComponentModel.PropertyChangingEventHandler eventHandler = PropertyChanging;
            if (eventHandler != null)
            {
                eventHandler(this, emptyChangingEventArgs);
            }
        }
        
        /// <summary>
        /// Raises the PropertyChanging event if someone has signed up for it.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            global::System.ComponentModel.PropertyChangingEventHandler eventHandler = PropertyChanging;
            if (eventHandler != null)
            {
                // Allocates new args on each call, carrying the exact string passed in. Every
                // setter here passes its own property name, but this method does not check that a
                // name matches an existing property.
                eventHandler(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
        
        /// <summary>
        /// Raises the PropertyChanged event if someone has signed up for it.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Uses the same local-copy pattern as SendPropertyChanging. Because setters call it
            // only after the field write, a handler that reads the named property gets the new
            // value.
            global::System.ComponentModel.PropertyChangedEventHandler eventHandler = PropertyChanged;
            if ((eventHandler != null))
            {
                eventHandler(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
