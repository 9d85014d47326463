/*
 * An entity mapped to a table that stores a document's raw bytes, its file extension, a
 * description, audit dates and user IDs, and links to an owning element and to the creating and
 * modifying users. Read-only extension checks classify the file by comparing the lowercased
 * Extension against fixed suffixes. Four boolean flags live as single characters inside the Flags
 * string, reached through a private indexer. Every mapped setter compares first, then raises
 * PropertyChanging, assigns and raises PropertyChanged, so listeners hear nothing when the same
 * value is set again.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  using System;
  using System.ComponentModel;
  using System.ComponentModel.DataAnnotations;
  using System.ComponentModel.DataAnnotations.Schema;
  using System.Linq;
  using System.Runtime.Serialization;
  using System.Text.Json.Serialization;
  using System.Linq.Expressions;
  using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

  [DataContract(IsReference=true)]
  [SqlTable("STAMM_BASE_DOCUMENT")]
  [ProtoBuf.ProtoContract]
  [Serializable]
  [global::System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
  public class ElementExternalDocument : DataTransferObjects.Interfaces.IHasFlags, INotifyPropertyChanging, INotifyPropertyChanged
  {

    #region DocumentTypes
    /// <summary>
    /// The declaration order gives ProductImage 0, MarkdownDescription 1, Product3DExplaination 2
    /// and InfoDocument 3, the same positions the flag properties below use inside Flags.
    /// </summary>
    public enum DocumentType
    {
        ProductImage,
        MarkdownDescription,
        Product3DExplaination,
        InfoDocument,

    }
    #endregion
    #region Extensions
    /// <summary>
    /// The comparison includes the leading dot and ignores case, so ".JPG" is true but "jpg" is
    /// false. A null Extension makes every operand null and yields false. IgnoreDataMember and
    /// NotMapped keep this derived value out of serialization and table mapping.
    /// </summary>
    [IgnoreDataMember]
    [NotMapped]
    public bool ExtensionIsImage => Extension?.ToLowerInvariant() == ".png" || Extension?.ToLowerInvariant() == ".jpg" || Extension?.ToLowerInvariant() == ".jpeg" || Extension?.ToLowerInvariant() == ".gif";
    /// <summary>
    /// This is matched the same way as the image check: ".URL" is true, while a null Extension is
    /// false.
    /// </summary>
    [IgnoreDataMember]
    [NotMapped]
    public bool ExtensionIsLink => Extension?.ToLowerInvariant() == ".lnk" || Extension?.ToLowerInvariant() == ".url";
    [IgnoreDataMember]
    [NotMapped]
    public bool ExtensionIsMarkdownDocument => Extension?.ToLowerInvariant() == ".md";
    [IgnoreDataMember]
    [NotMapped]
    public bool ExtensionIsInfoDocument => Extension?.ToLowerInvariant() == ".pdf";
    #endregion

    #region Bit Flags

    /// <summary>
    /// Each flag property maps to a fixed character position in Flags. Setting it first goes
    /// through the indexer, which assigns Flags and so raises the Flags notifications. It then
    /// always raises its own PropertyChanged, even when the flag already had that value.
    /// </summary>
    [IgnoreDataMember]
    [NotMapped]
    public bool Is3DExplainationLink { get => this[2]; set { this[2] = value; SendPropertyChanged(nameof(Is3DExplainationLink)); } }
    [IgnoreDataMember]
    [NotMapped]
    public bool IsImageForProductSelection { get => this[0]; set { this[0] = value; SendPropertyChanged(nameof(IsImageForProductSelection)); } }
    [IgnoreDataMember]
    [NotMapped]
    public bool IsMarkdownDescription { get => this[1]; set { this[1] = value; SendPropertyChanged(nameof(IsMarkdownDescription)); } }
    [IgnoreDataMember]
    [NotMapped]
    public bool IsInfoDocument { get => this[3]; set { this[3] = value; SendPropertyChanged(nameof(IsInfoDocument)); } }
    [IgnoreDataMember]
    [NotMapped]
    private bool this[int flagsIndex]
    {
      // ElementAtOrDefault returns '\0' past the end of the string, so a null or short Flags reads
      // as false. Only the character '1' means true; a space or any other character reads as
      // false.
      get => Flags != null && Flags.ElementAtOrDefault(flagsIndex) == '1';
      set
      {
        // A null Flags is treated as an empty string, so the first flag ever set creates the
        // string.
        var f = string.Empty;

        if (Flags is not null)
        {
          f = Flags;
        }

        // The string is padded with spaces until the target index exists. For example, setting
        // IsInfoDocument on a null Flags turns "" into "    " (length 4), and then index 3 becomes
        // '1', giving "   1".
        if (f.Length <= flagsIndex)
        {
          f = f.PadRight(flagsIndex + 1);
        }

        var charArray = f.ToCharArray();
        // A cleared flag is written as a space rather than '0', which matches the padding
        // character, so padded and cleared positions look the same.
        charArray[flagsIndex] = value ? '1' : ' ';
        // The new string is assigned through the Flags property rather than the field, so change
        // notifications fire. Because string inequality compares content, clearing a flag that is
        // already clear raises no Flags events.
        Flags = new string(charArray);
      }
    }
    #endregion

    #region Events

    /// <summary>
    /// This single shared instance with an empty property name is reused by the parameterless
    /// SendPropertyChanging, so that overload does not allocate on each call.
    /// </summary>
    private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

    #endregion

    private System.Guid _ID;
    private System.Nullable<System.Guid> _ElementID;
    private byte[] _FileData;
    private string _Flags;
    private string _Extension;
    private string _Description;
    private System.Nullable<System.DateTime> _CreateDate;
    private System.Nullable<System.DateTime> _ModifiyDate;
    private System.Nullable<System.Guid> _CreatorID;
    private System.Nullable<System.Guid> _ModifierID;
    private System.Nullable<int> _Compressed;
    private Element _STAMM_BASE;
    private LBUser _Modifier;
    private LBUser _Creator;
    
    /// <summary>
    /// Compressed starts at 0 instead of null for newly created instances.
    /// </summary>
    public ElementExternalDocument()
    {
      this._Compressed = 0;
    }
    
    /// <summary>
    /// ProtoMember numbers identify fields on the wire, so changing or reusing them breaks data
    /// that was serialized earlier.
    /// </summary>
    [SqlColumn("STAMM_BASE_DOCUMENT_ID")]
    [global::System.ComponentModel.DataAnnotations.Key()]
    [global::System.ComponentModel.DataAnnotations.Required()]
    [DataMember]
    [ProtoBuf.ProtoMember(501)]
    public virtual System.Guid ID
    {
      get { return this._ID; }
      set
      {
        if ((this._ID != value))
        {
          this.SendPropertyChanging(nameof(ID));
          this._ID = value;
          this.SendPropertyChanged(nameof(ID));
        }
      }
    }
    
    [SqlColumn("STAMM_BASE_ID")]
    [DataMember]
    [ProtoBuf.ProtoMember(502)]
    public virtual System.Nullable<System.Guid> ElementID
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
    
    [SqlColumn("FILEDATA")]
    [DataMember]
    [ProtoBuf.ProtoMember(503)]
    public virtual byte[] FileData
    {
      get { return this._FileData; }
      set
      {
        // Arrays compare by reference here. Assigning a different array with identical bytes still
        // notifies, while editing the current array in place raises nothing.
        if ((this._FileData != value))
        {
          this.SendPropertyChanging(nameof(FileData));
          this._FileData = value;
          this.SendPropertyChanged(nameof(FileData));
        }
      }
    }
    
    /// <summary>
    /// The 10-character limit bounds how many flag positions can be stored.
    /// </summary>
    [SqlColumn("FLAGS")]
    [global::System.ComponentModel.DataAnnotations.StringLength(10)]
    [DataMember]
    [ProtoBuf.ProtoMember(504)]
    public virtual string Flags
    {
      get { return this._Flags; }
      set
      {
        if ((this._Flags != value))
        {
          this.SendPropertyChanging(nameof(Flags));
          this._Flags = value;
          this.SendPropertyChanged(nameof(Flags));
        }
      }
    }
    
    /// <summary>
    /// The limit of five characters fits ".jpeg", the longest suffix the extension checks test for,
    /// including its dot.
    /// </summary>
    [SqlColumn("EXTENSION")]
    [global::System.ComponentModel.DataAnnotations.StringLength(5)]
    [DataMember]
    [ProtoBuf.ProtoMember(505)]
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
    
    [SqlColumn("DESCRIPTION")]
    [global::System.ComponentModel.DataAnnotations.StringLength(250)]
    [DataMember]
    [ProtoBuf.ProtoMember(506)]
    public virtual string Description
    {
      get { return this._Description; }
      set
      {
        if ((this._Description != value))
        {
          this.SendPropertyChanging(nameof(Description));
          this._Description = value;
          this.SendPropertyChanged(nameof(Description));
        }
      }
    }
    
    [SqlColumn("REC_DATE")]
    [DataMember]
    [ProtoBuf.ProtoMember(507)]
    public virtual System.Nullable<System.DateTime> CreateDate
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
    
    [SqlColumn("CHG_DATE")]
    [DataMember]
    [ProtoBuf.ProtoMember(508)]
    public virtual System.Nullable<System.DateTime> ModifiyDate
    {
      get { return this._ModifiyDate; }
      set
      {
        if ((this._ModifiyDate != value))
        {
          this.SendPropertyChanging(nameof(ModifiyDate));
          this._ModifiyDate = value;
          this.SendPropertyChanged(nameof(ModifiyDate));
        }
      }
    }
    
    [SqlColumn("REC_USER")]
    [DataMember]
    [ProtoBuf.ProtoMember(509)]
    public virtual System.Nullable<System.Guid> CreatorID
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
    [ProtoBuf.ProtoMember(510)]
    public virtual System.Nullable<System.Guid> ModifierID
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
    
    [SqlColumn("COMPRESSED")]
    [DataMember]
    [ProtoBuf.ProtoMember(511)]
    public virtual System.Nullable<int> Compressed
    {
      get { return this._Compressed; }
      set
      {
        if ((this._Compressed != value))
        {
          this.SendPropertyChanging(nameof(Compressed));
          this._Compressed = value;
          this.SendPropertyChanged(nameof(Compressed));
        }
      }
    }
    
    /// <summary>
    /// This navigation property has no SqlColumn, so the foreign key is held separately in
    /// ElementID; setting this property here does not change ElementID.
    /// </summary>
    [DataMember]
    [ProtoBuf.ProtoMember(5012)]
    public virtual Element STAMM_BASE
    {
      get { return this._STAMM_BASE; }
      set
      {
        if ((this._STAMM_BASE != value))
        {
          this.SendPropertyChanging(nameof(STAMM_BASE));
          this._STAMM_BASE = value;
          this.SendPropertyChanged(nameof(STAMM_BASE));
        }
      }
    }
    
    /// <summary>
    /// Modifier and ModifierID are independent members here; assigning one does not update the
    /// other, and the same holds for Creator and CreatorID.
    /// </summary>
    [DataMember]
    [ProtoBuf.ProtoMember(5013)]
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
    
    [DataMember]
    [ProtoBuf.ProtoMember(5014)]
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
    
    public virtual event PropertyChangingEventHandler PropertyChanging;
    
    public virtual event PropertyChangedEventHandler PropertyChanged;
    
    /// <summary>
    /// Callers get a notification with an empty property name, carried by the shared static args
    /// object.
    /// </summary>
    protected virtual void SendPropertyChanging()
    {
      if ((this.PropertyChanging != null))
      {
        this.PropertyChanging(this, emptyChangingEventArgs);
      }
    }
    
    /// <summary>
    /// A new args object is allocated per call, carrying the given name; nothing is raised when no
    /// handler is attached.
    /// </summary>
    protected virtual void SendPropertyChanging(string propertyName)
    {
      if ((this.PropertyChanging != null))
      {
        this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }
    
    /// <summary>
    /// PropertyChanged is read twice here, so a handler removed between the null check and the call
    /// on another thread could leave it null at invocation time.
    /// </summary>
    protected virtual void SendPropertyChanged(String propertyName)
    {
      if ((this.PropertyChanged != null))
      {
        this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
