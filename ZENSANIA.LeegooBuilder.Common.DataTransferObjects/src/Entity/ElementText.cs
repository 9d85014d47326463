/*
 * Holds one element's translatable text as a DTO, serializable and with change notification, whose
 * content sits in a separate Data object. Each stored property compares the new value with its
 * backing field. Only when they differ does it raise PropertyChanging, store the value and raise
 * PropertyChanged. Computed members sit on top of the stored ones: IsExportedForTranslation reads
 * one bit of Switches, TextID aliases ElementTextID, and LastChangeDate combines the two audit
 * dates. The constructor sets the Extension and Switches defaults and subscribes the handler that
 * turns date changes into LastChangeDate notifications, so instances must be built through it for
 * those to hold.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  using System;
  using System.ComponentModel;
  using System.ComponentModel.DataAnnotations;
  using System.ComponentModel.DataAnnotations.Schema;
  using System.Runtime.Serialization;
  using System.Text.Json.Serialization;
  using System.Linq.Expressions;
  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

  /// <summary>
  /// Translatable text of an element, identified by element, language and text type. It carries
  /// translation status and audit data. The content sits in the Data navigation.
  /// </summary>
  [DataContract(IsReference=true)]
  [SqlTable("STAMM_DOC_BASE")]
  [ProtoBuf.ProtoContract]
  [Serializable]
  [global::System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
  public class ElementText : DataTransferObjects.Interfaces.IText, DataTransferObjects.Interfaces.ILBEntity, DataTransferObjects.Interfaces.ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
  {

    #region Events

    /// <summary>
    /// Static, so one instance is shared by every ElementText. Only the parameterless
    /// SendPropertyChanging uses it, reporting a change with an empty property name.
    /// </summary>
    private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

    #endregion

    /// <summary>
    /// Backing fields are written only by their property setters, after the equality check, or
    /// directly by the constructor, which raises no events.
    /// </summary>
    private System.Guid _ElementTextID;
    private System.Guid _ElementID;
    private string _Language;
    /// <summary>
    /// TextType is a plain int rather than an enum, so any integer is accepted and stored.
    /// </summary>
    private int _TextType;
    private Nullable<Enums.ElementTextStatus> _Status;
    private Nullable<int> _Index;
    private Nullable<System.DateTime> _TranslateDate;
    private Nullable<System.Guid> _TranslatorID;
    /// <summary>
    /// Starts at the zero value of ElementTextSwitch (set in the constructor) and is updated whole,
    /// or one bit at a time through IsExportedForTranslation.
    /// </summary>
    private Enums.ElementTextSwitch _Switches;
    private Nullable<System.DateTime> _CreateDate;
    private Nullable<System.DateTime> _ModifyDate;
    private Nullable<System.Guid> _CreatorID;
    private Nullable<System.Guid> _ModifierID;
    private string _Extension;
    /// <summary>
    /// Navigation fields sit beside their ID fields: _Element with _ElementID, _Translator with
    /// _TranslatorID, _Creator and _Modifier with the user IDs. None of these setters updates one
    /// from the other.
    /// </summary>
    private Element _Element;
    private ElementTextData _Data;
    private LBUser _Translator;
    private LBUser _Creator;
    private LBUser _Modifier;
    
    /// <summary>
    /// Fields not assigned here keep their type defaults: Guid.Empty for both IDs, null Language,
    /// TextType 0 and null for every nullable. Required on the Guid properties is satisfied even by
    /// Guid.Empty, because a value type is never null.
    /// </summary>
    public ElementText()
    {
      // Enum.Parse of "0" yields the zero value of ElementTextSwitch, so no switch bits are set.
      this._Switches = ((ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.ElementTextSwitch)(System.Enum.Parse(typeof(ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.ElementTextSwitch), "0")));
      // New texts default to ".docx". The EXT column is required, so the default keeps new rows
      // valid without an explicit assignment.
      this._Extension = ".docx";
      // Registers the LastChangeDate forwarding. It runs only through this constructor, so a
      // serializer that skips constructors leaves the defaults above and this subscription unset.
      OnCreated();
    }
    
    /// <summary>
    /// Column properties use ProtoMember 501 to 514 and navigations 5015 to 5019. These numbers
    /// identify fields on the protobuf wire, so renumbering one makes previously serialized data
    /// map to the wrong property.
    /// </summary>
    [SqlColumn("STAMM_DOC_BASE_ID")]
    [global::System.ComponentModel.DataAnnotations.Key()]
    [global::System.ComponentModel.DataAnnotations.Required()]
    [DataMember]
    [ProtoBuf.ProtoMember(501)]
    public virtual System.Guid ElementTextID
    {
      get { return this._ElementTextID; }
      set
      {
        // Guid equality is by value, so assigning the current ID again raises no events. The same
        // guard applies to every stored property below.
        if ((this._ElementTextID != value))
        {
          this.SendPropertyChanging(nameof(ElementTextID));
          this._ElementTextID = value;
          this.SendPropertyChanged(nameof(ElementTextID));
        }
      }
    }
    
    [SqlColumn("STAMM_BASE_ID")]
    [global::System.ComponentModel.DataAnnotations.Required()]
    [DataMember]
    [ProtoBuf.ProtoMember(502)]
    public virtual System.Guid ElementID
    {
      get { return this._ElementID; }
      set
      {
        if ((this._ElementID != value))
        {
          this.SendPropertyChanging(nameof(ElementID));
          this._ElementID = value;
          this.SendPropertyChanged(nameof(ElementID));
        }
      }
    }
    
    /// <summary>
    /// String != compares contents, so a different string instance with the same text raises
    /// nothing. A change only in letter case counts as a change.
    /// </summary>
    [SqlColumn("LANGUAGE")]
    [global::System.ComponentModel.DataAnnotations.Required()]
    [DataMember]
    [ProtoBuf.ProtoMember(503)]
    public virtual string Language
    {
      get { return this._Language; }
      set
      {
        if ((this._Language != value))
        {
          this.SendPropertyChanging(nameof(Language));
          this._Language = value;
          this.SendPropertyChanged(nameof(Language));
        }
      }
    }
    
    [SqlColumn("TEXT_TYPE")]
    [global::System.ComponentModel.DataAnnotations.Required()]
    [DataMember]
    [ProtoBuf.ProtoMember(504)]
    public virtual int TextType
    {
      get { return this._TextType; }
      set
      {
        if ((this._TextType != value))
        {
          this.SendPropertyChanging(nameof(TextType));
          this._TextType = value;
          this.SendPropertyChanged(nameof(TextType));
        }
      }
    }
    
    /// <summary>
    /// Lifted comparison on the nullable enum: null against a value differs, and null against null
    /// is equal, so clearing an already-null Status raises no events.
    /// </summary>
    [SqlColumn("STATUS")]
    [DataMember]
    [ProtoBuf.ProtoMember(505)]
    public Nullable<Enums.ElementTextStatus> Status
    {
      get { return this._Status; }
      set
      {
        if ((this._Status != value))
        {
          this.SendPropertyChanging(nameof(Status));
          this._Status = value;
          this.SendPropertyChanged(nameof(Status));
        }
      }
    }
    
    [SqlColumn("TEXT_INDEX")]
    [DataMember]
    [ProtoBuf.ProtoMember(506)]
    public Nullable<int> Index
    {
      get { return this._Index; }
      set
      {
        if ((this._Index != value))
        {
          this.SendPropertyChanging(nameof(Index));
          this._Index = value;
          this.SendPropertyChanged(nameof(Index));
        }
      }
    }
    
    [SqlColumn("TRANSLATE_DATE")]
    [DataMember]
    [ProtoBuf.ProtoMember(507)]
    public Nullable<System.DateTime> TranslateDate
    {
      get { return this._TranslateDate; }
      set
      {
        if ((this._TranslateDate != value))
        {
          this.SendPropertyChanging(nameof(TranslateDate));
          this._TranslateDate = value;
          this.SendPropertyChanged(nameof(TranslateDate));
        }
      }
    }
    
    /// <summary>
    /// Only the ID is stored here. The Translator navigation is assigned independently and is not
    /// looked up from this value.
    /// </summary>
    [SqlColumn("TRANSLATOR")]
    [DataMember]
    [ProtoBuf.ProtoMember(508)]
    public Nullable<System.Guid> TranslatorID
    {
      get { return this._TranslatorID; }
      set
      {
        if ((this._TranslatorID != value))
        {
          this.SendPropertyChanging(nameof(TranslatorID));
          this._TranslatorID = value;
          this.SendPropertyChanged(nameof(TranslatorID));
        }
      }
    }
    
    /// <summary>
    /// Bit set of ElementTextSwitch values, combined with | and &amp;.
    /// </summary>
    [SqlColumn("SWITCHES")]
    [global::System.ComponentModel.DataAnnotations.Required()]
    [DataMember]
    [ProtoBuf.ProtoMember(509)]
    public Enums.ElementTextSwitch Switches
    {
      get { return this._Switches; }
      set
      {
        if ((this._Switches != value))
        {
          this.SendPropertyChanging(nameof(Switches));
          this._Switches = value;
          this.SendPropertyChanged(nameof(Switches));
        }
      }
    }

    /// <summary>
    /// View over a single bit of Switches. The setter changes only that bit and leaves the other
    /// switches as they were.
    /// </summary>
    [NotMapped]
    [IgnoreDataMember]
    public bool IsExportedForTranslation
    {
      // True when the ExportedForTranslation bit is set in the current Switches, whatever other
      // bits are present.
      get => Switches.HasFlag(Enums.ElementTextSwitch.ExportedForTranslation);
      set
      {
        // Unlike the column setters, this one has no equality guard. Both IsExportedForTranslation
        // events fire on every assignment, even when the bit already holds the value and Switches
        // therefore stays silent. When Switches does change, the event order is Changing for this
        // property, Changing for Switches, Changed for Switches, then Changed for this property.
        this.SendPropertyChanging(nameof(IsExportedForTranslation));
        // Assigning through Switches raises Switches change events as well, and only when the
        // resulting value differs.
        Switches = value ? Switches | Enums.ElementTextSwitch.ExportedForTranslation : Switches & ~Enums.ElementTextSwitch.ExportedForTranslation;
        this.SendPropertyChanged(nameof(IsExportedForTranslation));
      }
    }
    
    /// <summary>
    /// Every actual change here also raises a LastChangeDate change through the handler registered
    /// in OnCreated.
    /// </summary>
    [SqlColumn("REC_DATE")]
    [DataMember]
    [ProtoBuf.ProtoMember(510)]
    public virtual Nullable<System.DateTime> CreateDate
    {
      get { return this._CreateDate; }
      set
      {
        if ((this._CreateDate != value))
        {
          this.SendPropertyChanging(nameof(CreateDate));
          this._CreateDate = value;
          this.SendPropertyChanged(nameof(CreateDate));
        }
      }
    }
    
    /// <summary>
    /// Setting ModifyDate back to null makes LastChangeDate fall back to CreateDate. For example,
    /// CreateDate set and ModifyDate null yields CreateDate.
    /// </summary>
    [SqlColumn("CHG_DATE")]
    [DataMember]
    [ProtoBuf.ProtoMember(511)]
    public virtual Nullable<System.DateTime> ModifyDate
    {
      get { return this._ModifyDate; }
      set
      {
        if ((this._ModifyDate != value))
        {
          this.SendPropertyChanging(nameof(ModifyDate));
          this._ModifyDate = value;
          this.SendPropertyChanged(nameof(ModifyDate));
        }
      }
    }
    
    [SqlColumn("REC_USER")]
    [DataMember]
    [ProtoBuf.ProtoMember(512)]
    public virtual Nullable<System.Guid> CreatorID
    {
      get { return this._CreatorID; }
      set
      {
        if ((this._CreatorID != value))
        {
          this.SendPropertyChanging(nameof(CreatorID));
          this._CreatorID = value;
          this.SendPropertyChanged(nameof(CreatorID));
        }
      }
    }
    
    [SqlColumn("CHG_USER")]
    [DataMember]
    [ProtoBuf.ProtoMember(513)]
    public virtual Nullable<System.Guid> ModifierID
    {
      get { return this._ModifierID; }
      set
      {
        if ((this._ModifierID != value))
        {
          this.SendPropertyChanging(nameof(ModifierID));
          this._ModifierID = value;
          this.SendPropertyChanged(nameof(ModifierID));
        }
      }
    }

    /// <summary>
    /// Satisfies the IText identity and always equals ElementTextID.
    /// </summary>
    [NotMapped]
    [IgnoreDataMember]
    public System.Guid TextID => this.ElementTextID;
    
    /// <summary>
    /// The length and Required attributes describe the column. The setter itself stores any value,
    /// including null or a string longer than 10 characters.
    /// </summary>
    [SqlColumn("EXT")]
    [global::System.ComponentModel.DataAnnotations.StringLength(10)]
    [global::System.ComponentModel.DataAnnotations.Required()]
    [DataMember]
    [ProtoBuf.ProtoMember(514)]
    public virtual string Extension
    {
      get { return this._Extension; }
      set
      {
        if ((this._Extension != value))
        {
          this.SendPropertyChanging(nameof(Extension));
          this._Extension = value;
          this.SendPropertyChanged(nameof(Extension));
        }
      }
    }
    
    /// <summary>
    /// Assigning Element leaves ElementID untouched, and the reverse is true as well; callers must
    /// keep both consistent themselves.
    /// </summary>
    [DataMember]
    [ProtoBuf.ProtoMember(5015)]
    public virtual Element Element
    {
      get { return this._Element; }
      set
      {
        if ((this._Element != value))
        {
          this.SendPropertyChanging(nameof(Element));
          this._Element = value;
          this.SendPropertyChanged(nameof(Element));
        }
      }
    }
    
    /// <summary>
    /// Holds the text content, for which ElementText has no column of its own. A null Data leaves
    /// the text without loaded content.
    /// </summary>
    [DataMember]
    [ProtoBuf.ProtoMember(5016)]
    public virtual ElementTextData Data
    {
      get { return this._Data; }
      set
      {
        if ((this._Data != value))
        {
          this.SendPropertyChanging(nameof(Data));
          this._Data = value;
          this.SendPropertyChanged(nameof(Data));
        }
      }
    }
    
    [DataMember]
    [ProtoBuf.ProtoMember(5017)]
    public virtual LBUser Translator
    {
      get { return this._Translator; }
      set
      {
        if ((this._Translator != value))
        {
          this.SendPropertyChanging(nameof(Translator));
          this._Translator = value;
          this.SendPropertyChanged(nameof(Translator));
        }
      }
    }
    
    [DataMember]
    [ProtoBuf.ProtoMember(5018)]
    public virtual LBUser Creator
    {
      get { return this._Creator; }
      set
      {
        if ((this._Creator != value))
        {
          this.SendPropertyChanging(nameof(Creator));
          this._Creator = value;
          this.SendPropertyChanged(nameof(Creator));
        }
      }
    }
    
    [DataMember]
    [ProtoBuf.ProtoMember(5019)]
    public virtual LBUser Modifier
    {
      get { return this._Modifier; }
      set
      {
        if ((this._Modifier != value))
        {
          this.SendPropertyChanging(nameof(Modifier));
          this._Modifier = value;
          this.SendPropertyChanged(nameof(Modifier));
        }
      }
    }

    /// <summary>
    /// Most recent audit date. It falls back to CreateDate while the text has never been modified,
    /// and is null when neither date is set.
    /// </summary>
    [NotMapped]
    [IgnoreDataMember]
    public DateTime? LastChangeDate => ModifyDate ?? CreateDate;

    /// <summary>
    /// Forwards CreateDate and ModifyDate changes as a LastChangeDate change, because the computed
    /// property has no setter of its own to raise one. This handler is added in the constructor, so
    /// it is the first subscriber to PropertyChanged.
    /// </summary>
    private void OnCreated()
    {
      // Subscribed as an anonymous delegate with no stored reference, so it stays attached for the
      // life of the instance. It runs once per instance because only the constructor calls
      // OnCreated.
      this.PropertyChanged += delegate (object sender, PropertyChangedEventArgs args) 
      {
        // Names are matched with ordinal string equality against nameof results. A notification
        // with a null or empty property name therefore does not forward.
        if (args.PropertyName == nameof(CreateDate) ||
            args.PropertyName == nameof(ModifyDate))
        {
          // Raising the event here re-enters this handler with "LastChangeDate", which matches
          // neither name, so the recursion stops there.
          this.SendPropertyChanged(nameof(LastChangeDate));
        }
      };
    }
    
    /// <summary>
    /// Field-like events. The backing delegates begin null, and the Send methods check for that
    /// before invoking.
    /// </summary>
    public virtual event PropertyChangingEventHandler PropertyChanging;
    
    public virtual event PropertyChangedEventHandler PropertyChanged;
    
    protected virtual void SendPropertyChanging()
    {
      // With no subscribers nothing is raised, and the shared empty-name args are passed only from
      // this overload.
      if ((this.PropertyChanging != null))
      {
        this.PropertyChanging(this, emptyChangingEventArgs);
      }
    }
    
    /// <summary>
    /// Creates fresh event args on every call, unlike the parameterless overload.
    /// </summary>
    protected virtual void SendPropertyChanging(string propertyName)
    {
      if ((this.PropertyChanging != null))
      {
        this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }
    
    /// <summary>
    /// Handlers run synchronously on the caller's thread, in the order they were subscribed.
    /// </summary>
    protected virtual void SendPropertyChanged(String propertyName)
    {
      // After the constructor has run, the forwarding handler from OnCreated is subscribed. This
      // branch is then normally taken even when no outside listener exists.
      if ((this.PropertyChanged != null))
      {
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
