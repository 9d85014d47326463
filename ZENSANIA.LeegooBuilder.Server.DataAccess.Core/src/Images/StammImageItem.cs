/*
 * Holds one row of the STAMM_IMAGES table as a serializable entity that tracks its own changes.
 * Most property setters raise PropertyChanging, record the old value in the ObjectChangeTracker,
 * store the new value and raise PropertyChanged, which also moves the tracker state to Modified
 * unless the item is Added or Deleted. Navigation properties only raise the two events and leave
 * the state and original values alone. Serialization hooks strip tracked-object values from the
 * original values before writing, then reattach and enable the tracker after reading. BeginUpdate
 * and EndUpdate suspend tracking across nested batches of changes, and static helpers translate
 * between the stored FileType number, the ImageFileType enum and file extensions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images
{
  [IsScriptRelevant]
	[DataContract, DatabaseTableMapping("STAMM_IMAGES")]
  public class StammImageItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
  {
		#region Fields

    #region Image file type list values
    // image file types (Values from the database)
    public ImageFileType ImageFileType
    {
      // Maps the stored FileType number to the enum: 0 to 7 give the image formats and 100 and 101
      // give the two 3D model formats. Any other number, including 8 to 99, and a null FileType
      // match no case and reach the NotSupportedException, so FileType must be set before this is
      // read.
      get
      {
        switch (FileType)
        {
          case 0: return ImageFileType.Bitmap;
          case 1: return ImageFileType.Jpeg;
          case 2: return ImageFileType.Gif;
          case 3: return ImageFileType.Icon;
          case 4: return ImageFileType.Metafile;
          case 5: return ImageFileType.Png;
          case 6: return ImageFileType.Tiff;
          case 7: return ImageFileType.Svg;
          case 100: return ImageFileType.Model3d_3ds;
          case 101: return ImageFileType.Model3d_obj;
        }

        throw new NotSupportedException("Unknown FileType " + FileType);
      }
    }

    /// <summary>
    /// Gives one extension per type, always lower case with a leading dot.
    /// ImageFileTypeFromFileExtension accepts aliases, so a round trip normalizes them: ".jpeg"
    /// becomes Jpeg and then ".jpg", and ".emf" becomes Metafile and then ".wmf". An enum value
    /// with no case here throws.
    /// </summary>
    public static string ImageFileTypeToFileExtension(ImageFileType fileType)
    {
      switch (fileType)
      {
        case ImageFileType.Bitmap: return ".bmp";
        case ImageFileType.Jpeg: return ".jpg";
        case ImageFileType.Gif: return ".gif";
        case ImageFileType.Icon: return ".ico";
        case ImageFileType.Metafile: return ".wmf";
        case ImageFileType.Png: return ".png";
        case ImageFileType.Tiff: return ".tif";
        case ImageFileType.Svg: return ".svg";
        case ImageFileType.Model3d_3ds: return ".3ds";
        case ImageFileType.Model3d_obj: return ".obj";
      }
    
      throw new NotSupportedException("Unknown FileType " + fileType);
    }

    /// <summary>
    /// Expects the extension with its leading dot, so "png" without the dot throws. Matching goes
    /// through ToLower, so ".PNG" and ".Png" both give Png. A null argument fails at ToLower with a
    /// NullReferenceException before the switch is reached.
    /// </summary>
    public static ImageFileType ImageFileTypeFromFileExtension(string fileExtension)
    {
      switch (fileExtension.ToLower())
      {
        case ".bmp": return ImageFileType.Bitmap;
        case ".dip": return ImageFileType.Bitmap;
        case ".jpg": return ImageFileType.Jpeg;
        case ".jpeg": return ImageFileType.Jpeg;
        case ".gif": return ImageFileType.Gif;
        case ".ico": return ImageFileType.Icon;
        case ".wmf": return ImageFileType.Metafile;
        case ".emf": return ImageFileType.Metafile;
        case ".png": return ImageFileType.Png;
        case ".tiff": return ImageFileType.Tiff;
        case ".tif": return ImageFileType.Tiff;
        case ".svg": return ImageFileType.Svg;
        case ".3ds": return ImageFileType.Model3d_3ds;
        case ".obj": return ImageFileType.Model3d_obj;
      }

      throw new NotSupportedException("Unknown file extension '" + fileExtension + "'");
    }
    #endregion Image file type list values

    #endregion Fields
		  
    #region Constructor with db connektor as parameter

    /// <summary>
    /// Leaves the repository null; it can be supplied later through StammImagesRepository.
    /// </summary>
    public StammImageItem()
    {

    }
    public StammImageItem(IStammImagesRepository stammImagesRepository)
      : this()
    {
      this.stammImagesRepository = stammImagesRepository;
    }


    /// <summary>
    /// Null unless passed to the second constructor or assigned through the property.
    /// </summary>
    private IStammImagesRepository stammImagesRepository;
    public IStammImagesRepository StammImagesRepository
    {
      get
      {
        return this.stammImagesRepository;
      }
      set
      {
        this.stammImagesRepository = value;
      }
    }
        
    #endregion Constructor with db connektor as parameter

    #region Primitive Properties

    /// <summary>
    /// Primary key. Unlike the other mapped properties it records no original value, and while
    /// tracking is enabled it may only change in the Added state; in any other state the setter
    /// throws.
    /// </summary>
    [DataMember, DatabaseFieldMapping(DbField = "STAMM_IMAGES_ID", IsPrimaryKey=true)]
    public Guid ImageID
    {
      get { return _ImageID; }
      set
      {
        if (_ImageID != value)
        {
          SendPropertyChanging("ImageID");
          // PropertyChanging has already been raised when this check runs, so subscribers are told
          // of a change that the exception then rejects; the field keeps its old value.
          if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
          {
            throw new InvalidOperationException("The property 'ImageID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
          }
          _ImageID = value;
          SendPropertyChanged("ImageID");
        }
      }
    }
    /// <summary>
    /// Writing this public field directly skips the change events, the key check and the state
    /// update; the same holds for every other public backing field below.
    /// </summary>
    [DatabaseFieldMapping(DbField = "STAMM_IMAGES_ID", IsPrimaryKey=true)]
    public Guid _ImageID;

    [DataMember, DatabaseFieldMapping(DbField = "IMAGEID"), DatabaseFieldSize(10)]
    public string LegacyImageID
    {
      get { return _LegacyImageID; }
      set
      {
        // The getter returns the same field, so this check matches the other setters; strings
        // compare by value, so assigning an equal string raises no events.
        if (this.LegacyImageID != value)
        {
          SendPropertyChanging("LegacyImageID");
          // The original value is recorded before the field is overwritten so the tracker captures
          // the value being replaced; swapping these two lines would record the new value instead.
          ChangeTracker.RecordOriginalValue("LegacyImageID", _LegacyImageID);
          _LegacyImageID = value;
          SendPropertyChanged("LegacyImageID");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "LegacyImageID"), DatabaseFieldSize(10)]
    public string _LegacyImageID;

    /// <summary>
    /// Raw number behind ImageFileType; any int is stored without complaint and only an unmapped
    /// value fails, when ImageFileType is read.
    /// </summary>
    [DataMember, DatabaseFieldMapping(DbField = "FILETYPE")]
    public int? FileType
    {
      get { return _FileType; }
      set
      {
        if (_FileType != value)
        {
          SendPropertyChanging("FileType");
          ChangeTracker.RecordOriginalValue("FileType", _FileType);
          _FileType = value;
          SendPropertyChanged("FileType");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "FILETYPE")]
    public int? _FileType;

    [DataMember, DatabaseFieldMapping(DbField = "IMAGEDATA"), DatabaseFieldSize(-1)]
    public byte[] ImageData
    {
      get { return _ImageData; }
      set
      {
        // Arrays compare by reference: assigning a new array with identical bytes counts as a
        // change and is recorded, while editing the current array in place raises nothing and
        // leaves the state untouched.
        if (_ImageData != value)
        {
          SendPropertyChanging("ImageData");
          ChangeTracker.RecordOriginalValue("ImageData", _ImageData);
          _ImageData = value;
          SendPropertyChanged("ImageData");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "IMAGEDATA"), DatabaseFieldSize(-1)]
    public byte[] _ImageData;

    [DataMember, DatabaseFieldMapping(DbField = "REC_DATE")]
    public DateTime? CreateDate
    {
      get { return _CreateDate; }
      set
      {
        // Lifted comparison on DateTime?: null to null is no change, while null to a value or a
        // value to null is a change.
        if (_CreateDate != value)
        {
          SendPropertyChanging("CreateDate");
          ChangeTracker.RecordOriginalValue("CreateDate", _CreateDate);
          _CreateDate = value;
          SendPropertyChanged("CreateDate");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "REC_DATE")]
    public DateTime? _CreateDate;

    [DataMember, DatabaseFieldMapping(DbField = "CHG_DATE")]
    public DateTime? ModifyDate
    {
      get { return _ModifyDate; }
      set
      {
        if (_ModifyDate != value)
        {
          SendPropertyChanging("ModifyDate");
          ChangeTracker.RecordOriginalValue("ModifyDate", _ModifyDate);
          _ModifyDate = value;
          SendPropertyChanged("ModifyDate");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "CHG_DATE")]
    public DateTime? _ModifyDate;

    [DataMember, DatabaseFieldMapping(DbField = "REC_USER")]
    public Guid? Creator
    {
      get { return _Creator; }
      set
      {
        if (_Creator != value)
        {
          SendPropertyChanging("Creator");
          ChangeTracker.RecordOriginalValue("Creator", _Creator);
          _Creator = value;
          SendPropertyChanged("Creator");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "REC_USER")]
    public Guid? _Creator;

    [DataMember, DatabaseFieldMapping(DbField = "CHG_USER")]
    public Guid? Modifier
    {
      get { return _Modifier; }
      set
      {
        if (_Modifier != value)
        {
          SendPropertyChanging("Modifier");
          ChangeTracker.RecordOriginalValue("Modifier", _Modifier);
          _Modifier = value;
          SendPropertyChanged("Modifier");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "CHG_USER")]
    public Guid? _Modifier;

    [DataMember, DatabaseFieldMapping(DbField = "DESCRIPTION"), DatabaseFieldSize(250)]
    public string Description
    {
      get { return _Description; }
      set
      {
        if (_Description != value)
        {
          SendPropertyChanging("Description");
          ChangeTracker.RecordOriginalValue("Description", _Description);
          _Description = value;
          SendPropertyChanged("Description");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "DESCRIPTION"), DatabaseFieldSize(250)]
    public string _Description;

    [DataMember, DatabaseFieldMapping(DbField = "WIDTH")]
    public int? Width
    {
      get { return _Width; }
      set
      {
        if (_Width != value)
        {
          SendPropertyChanging("Width");
          ChangeTracker.RecordOriginalValue("Width", _Width);
          _Width = value;
          SendPropertyChanged("Width");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "WIDTH")]
    public int? _Width;

    [DataMember, DatabaseFieldMapping(DbField = "HEIGHT")]
    public int? Height
    {
      get { return _Height; }
      set
      {
        if (_Height != value)
        {
          SendPropertyChanging("Height");
          ChangeTracker.RecordOriginalValue("Height", _Height);
          _Height = value;
          SendPropertyChanged("Height");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "HEIGHT")]
    public int? _Height;

    [DataMember, DatabaseFieldMapping(DbField = "HASHCODE"), DatabaseFieldSize(40)]
    public string HashCode
    {
      get { return _HashCode; }
      set
      {
        if (_HashCode != value)
        {
          SendPropertyChanging("HashCode");
          ChangeTracker.RecordOriginalValue("HashCode", _HashCode);
          _HashCode = value;
          SendPropertyChanged("HashCode");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "HASHCODE"), DatabaseFieldSize(40)]
    public string _HashCode;

    [DataMember, DatabaseFieldMapping(DbField = "STAMM_CATEGORIES_ID")]
    public Guid? CategoryID
    {
      get { return _CategoryID; }
      set
      {
        if (_CategoryID != value)
        {
          SendPropertyChanging("CategoryID");
          ChangeTracker.RecordOriginalValue("CategoryID", _CategoryID);
          _CategoryID = value;
          SendPropertyChanged("CategoryID");
        }
      }
    }
    [DatabaseFieldMapping(DbField = "STAMM_CATEGORIES_ID")]
    public Guid? _CategoryID;

    /// <summary>
    /// Part of the data contract but with no database field mapping, unlike the Creator and
    /// Modifier Guids; changes are still recorded and still mark the item Modified.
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
          _CreatorName = value;
          SendPropertyChanged("CreatorName");
        }
      }
    }
    public string _CreatorName;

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
          _ModifierName = value;
          SendPropertyChanged("ModifierName");
        }
      }
    }
    public string _ModifierName;
    
    #endregion Primitive Properties

    #region Navigation Properties
    
    public virtual Configurator.GUIDefinitions GuiDefinition_L
    {
      get
      {
        return _GuiDefinition_L;
      }
      set
      {
        // Navigation setters compare by reference and report through
        // SendNavigationPropertyChanged, which leaves the tracker alone: replacing a related
        // object neither records an original value nor moves the item to Modified.
        if (!ReferenceEquals(_GuiDefinition_L, value))
        {
          SendPropertyChanging("GuiDefinition_L");
          _GuiDefinition_L = value;
          SendNavigationPropertyChanged("GuiDefinition_L");
        }
      }
    }
    private Configurator.GUIDefinitions _GuiDefinition_L;

    public virtual Configurator.ConfiguratorAttributes ConfiguratorAttribute
    {
      get
      {
        return _ConfiguratorAttribute;
      }
      set
      {
        if (!ReferenceEquals(_ConfiguratorAttribute, value))
        {
          SendPropertyChanging("ConfiguratorAttribute");
          _ConfiguratorAttribute = value;
          SendNavigationPropertyChanged("ConfiguratorAttribute");
        }
      }
    }
    private Configurator.ConfiguratorAttributes _ConfiguratorAttribute;

    public virtual Configurator.ConfiguratorAttributeValues ConfiguratorAttributeValue
    {
      get
      {
        return _ConfiguratorAttributeValue;
      }
      set
      {
        if (!ReferenceEquals(_ConfiguratorAttributeValue, value))
        {
          SendPropertyChanging("ConfiguratorAttributeValue");
          _ConfiguratorAttributeValue = value;
          SendNavigationPropertyChanged("ConfiguratorAttributeValue");
        }
      }
    }
    private Configurator.ConfiguratorAttributeValues _ConfiguratorAttributeValue;

    public virtual global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Category Category
    {
      get
      {
        return _Category;
      }
      set
      {
        if (!ReferenceEquals(_Category, value))
        {
          SendPropertyChanging("Category");
          _Category = value;
          SendNavigationPropertyChanged("Category");
        }
      }
    }
    private global::ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Category _Category;

    public virtual System.CustomTools CustomTools
    {
      get
      {
        return _CustomTools;
      }
      set
      {
        if (!ReferenceEquals(_CustomTools, value))
        {
          SendPropertyChanging("CustomTools");
          _CustomTools = value;
          SendNavigationPropertyChanged("CustomTools");
        }
      }
    }
    private System.CustomTools _CustomTools;
    
    #endregion Navigation Properties
    
    #region ChangeTracking
    
    #region INotifyPropertyChanged Members
    
    /// <summary>
    /// Event to suscribe to in order to receive property change notifications.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      add
      {
        this._propertyChanged += value;
      }
      remove
      {
        this._propertyChanged -= value;
      }
    }
    
    /// <summary>
    /// Event fired when a property has been changed.
    /// </summary>
    private event PropertyChangedEventHandler _propertyChanged;
    
    /// <summary>
    /// Method is called after change to a property occurs.
    /// </summary>
    /// <param name="propertyName">The name of the property.</param>
    protected virtual void SendPropertyChanged(String propertyName)
    {
      // State moves to Modified before subscribers run, so handlers already see it; Added and
      // Deleted are kept. For example, editing Description on an Unchanged item sets Modified, but
      // on an Added item it stays Added. Reading ChangeTracker here creates a tracker if none
      // exists yet.
      if ((ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted))
      {
        ChangeTracker.State = ObjectState.Modified;
      }
      if (_propertyChanged != null)
      {
        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    
    /// <summary>
    /// Event to use internally instead of checking if PropertyChanged event is null for each usage
    /// </summary>
    protected virtual void SendNavigationPropertyChanged(String propertyName)
    {
      if ((_propertyChanged != null))
      {
        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    
    #endregion
    
    #region INotifyPropertyChanging Members
    
    /// <summary>
    /// Event to suscribe to in order to receive property changing notifications.
    /// </summary>
    public event PropertyChangingEventHandler PropertyChanging
    {
      add
      {
        this._propertyChanging += value;
      }
      remove
      {
        this._propertyChanging -= value;
      }
    }
    
    /// <summary>
    /// Event fired when a property is about to be changed.
    /// </summary>
    private event PropertyChangingEventHandler _propertyChanging;
    
    /// <summary>
    /// Method is called when a change to a property is about to be made and the previous values are still available.
    /// </summary>
    /// <param name="propertyName">The name of the property.</param>
    protected virtual void SendPropertyChanging(String propertyName)
    {
      if ((_propertyChanging != null))
      {
        _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
      }
    }
    
    #endregion

    /// <summary>
    /// Change tracker class.
    /// </summary>
		[DataMember(Order = 1000)]
		public ObjectChangeTracker ChangeTracker
		{
			get
			{
				// Created lazily on first access, so every setter works without explicit setup;
				// the new tracker receives this item, and the state-changing handler is attached
				// here once. Order 1000 places this member after the other data members when
				// serialized.
				if (_changeTracker == null)
				{
					_changeTracker = new ObjectChangeTracker(this);
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
				return _changeTracker;
			}
			set
			{
				// Detaching from the outgoing tracker stops it calling back into this item after
				// replacement; the incoming one is attached only if not null, and assigning null
				// lets the next read create a fresh tracker.
				if(_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
				}
				_changeTracker = value;
				if(_changeTracker != null)
				{
					_changeTracker.ObjectStateChanging += HandleObjectStateChanging;
				}
			}
		}
		private ObjectChangeTracker _changeTracker; 

    #region ChangeTrackingMembers
    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
    }
    
    [OnSerializing()]
    public void OnSerializingMethod(StreamingContext context)
    {
      // Returning early avoids creating a tracker through the lazy getter just for serialization.
      if (_changeTracker == null) return;
      var serialize = new List<string>();
      // Keys are collected first and removed afterwards because removing from OriginalValues while
      // enumerating it would invalidate the enumerator. Only entries whose value is an
      // IObjectWithChangeTracker are dropped, so related tracked objects are not written out among
      // this item's original values.
      foreach (var pair in this.ChangeTracker.OriginalValues.Where((pair) => ((pair.Value as IObjectWithChangeTracker) != null)))
      {
        serialize.Add(pair.Key);
      }
      serialize.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
    }
    #endregion
    
    #region ObjectState
    
    protected bool IsDeserializing { get; private set; }
    
    [OnDeserializing()]
    public void OnDeserializingMethod(StreamingContext context)
    {
      // Lets derived classes tell that they are between the two deserialization callbacks.
      this.IsDeserializing = true;
    }
    
    [OnDeserialized()]
    public void OnDeserializedMethod(StreamingContext context)
    {
      // The data contract serializer does not run constructors, so the tracker's Owner is pointed
      // back at this instance here. The field is read directly, not through the lazy getter, which
      // expects a tracker to have been restored from the stream. Tracking is then enabled
      // unconditionally.
      _changeTracker.Owner = this;
      this.IsDeserializing = false;
      this.ChangeTracker.ChangeTrackingEnabled = true;
		}

		#region BeginUpdate,EndUpdate
		private int lockUpdate = 0;
		public virtual void BeginUpdate()
		{
			// Only the outermost call saves the current tracking setting and stops tracking;
			// nested calls only count. Example: Begin, Begin, End, End moves lockUpdate from 0 to
			// 1 (save and stop), 1 to 2, 2 to 1 and 1 to 0 (restore).
			if (this.lockUpdate++ == 0)
			{
				this.oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
				this.StopTracking();
			}
		}
		public virtual void EndUpdate()
		{
			// Only the call that brings the counter back to zero restores the saved setting, so
			// each EndUpdate must pair with an earlier BeginUpdate.
			if (--this.lockUpdate == 0)
			{
				this.SetChangeTrackingEnabled(this.oldChangeTrackingEnabled);
			}
		}
		/// <summary>
		/// True while at least one BeginUpdate is still unmatched.
		/// </summary>
		public Boolean IsLockUpdate
		{
			get { return this.lockUpdate != 0; }
		}
		/// <summary>
		/// Setting captured by the outermost BeginUpdate and restored by the matching EndUpdate.
		/// </summary>
		private bool oldChangeTrackingEnabled;
		#endregion BeginUpdate,EndUpdate

		#endregion Object Stata

		#endregion ChangeTracking
	}
}
