/*
 * Represents one FO_EXCELPARAMS row as a change-tracked data-contract entity with public backing
 * fields and notifying properties. Non-key setters record the old value and raise PropertyChanging
 * and PropertyChanged, and PropertyChanged also moves the tracker to Modified. ExcelFilesID and
 * the ConfiguratorExcelFile navigation property keep each other in step, except while
 * deserialization runs. Serialization hooks drop tracked originals that are themselves tracked
 * entities, and they switch tracking back on after loading. BeginUpdate and EndUpdate nest a
 * counter that stops tracking for a batch of edits and then reapplies the saved setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Linq.Expressions;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
    #region Entities

    #region Container

[DataContract]
[DatabaseTableMapping("FO_EXCELPARAMS")]
public class ConfiguratorExcelFileParameter : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
{
/// <summary>
/// Holds the repository given to the second constructor or to the
/// ConfiguratorExcelFileParametersRepository property. It has no DataMember, so it is not
/// serialized.
/// </summary>
private IConfiguratorExcelFileParametersRepository configuratorExcelFileParametersRepository;
/// <summary>
/// The backing fields are public and carry the same column mappings as their properties. Writing
/// one directly bypasses the setter, so no notifications are sent, no original value is recorded
/// and the state is not moved to Modified.
/// </summary>
[DatabaseFieldMapping(DbField = "FO_EXCELPARAMS_ID", IsPrimaryKey = true)]public global::System.Guid _ExcelParamsID;
[DatabaseFieldMapping(DbField = "FO_EXCELFILES_ID")]public Nullable<global::System.Guid> _ExcelFilesID;
[DatabaseFieldMapping(DbField = "PARAMID")][DatabaseFieldSize(4)]public global::System.String _ParameterID;
[DatabaseFieldMapping(DbField = "PARAMNAME")][DatabaseFieldSize(50)]public global::System.String _ParameterName;
[DatabaseFieldMapping(DbField = "SHEETNR")]public Nullable<global::System.Int32> _SheetNumber;
[DatabaseFieldMapping(DbField = "CELL")][DatabaseFieldSize(4)]public global::System.String _Cell;
[DatabaseFieldMapping(DbField = "REC_DATE")]public global::System.DateTime? _CreateDate;
[DatabaseFieldMapping(DbField = "CHG_DATE")]public global::System.DateTime? _ModifyDate;
[DatabaseFieldMapping(DbField = "REC_USER")]public global::System.Guid? _Creator;
[DatabaseFieldMapping(DbField = "CHG_USER")]public global::System.Guid? _Modifier;
public String _CreatorName;
public String _ModifierName;
/// <summary>
/// Neither this field nor the ConfiguratorExcelFile property is a data member, so only ExcelFilesID
/// travels when the parameter is serialized, not the referenced file.
/// </summary>
private ConfiguratorExcelFile _ConfiguratorExcelFile;

    #endregion

    #region Constructors

    public ConfiguratorExcelFileParameter()
    {
    }

    /// <summary>
    /// Chains to the empty parameterless constructor and then stores the given repository, which
    /// may be null.
    /// </summary>
    public ConfiguratorExcelFileParameter(IConfiguratorExcelFileParametersRepository configuratorExcelFileParametersRepository)
        : this()
    {
        this.configuratorExcelFileParametersRepository = configuratorExcelFileParametersRepository;
    }

    #endregion

    #region Properties

    public IConfiguratorExcelFileParametersRepository ConfiguratorExcelFileParametersRepository
    {
        get
        {
            return this.configuratorExcelFileParametersRepository;
        }
        set
        {
            this.configuratorExcelFileParametersRepository = value;        
        }
    }

        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_EXCELPARAMS_ID", IsPrimaryKey = true)]
        public global::System.Guid ExcelParamsID
        {
            get { return this._ExcelParamsID; }
            set
            {
                if (this._ExcelParamsID != value)
                {
                    this.SendPropertyChanging("ExcelParamsID");
                    // This follows the same key rule as ConfiguratorExcelFile.ExcelFilesID. The
                    // write is allowed with tracking off or in the Added state; otherwise the
                    // exception comes after PropertyChanging has already fired. No original value
                    // is kept for the key.
                    if (this.ChangeTracker.ChangeTrackingEnabled && this.ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'ExcelParamsID' is part of the object's key and" +
                            " cannot be changed. Changes to key properties can only be made when the object is not being" +
                            " tracked or is in the Added state.");
                    }
                    this._ExcelParamsID = value;
                    this.SendPropertyChanged("ExcelParamsID");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "FO_EXCELFILES_ID")]
        public global::System.Nullable<global::System.Guid> ExcelFilesID
        {
            get { return this._ExcelFilesID; }
            set
            {
                if (this._ExcelFilesID != value)
                {
                    this.SendPropertyChanging("ExcelFilesID");
                    this.ChangeTracker.RecordOriginalValue("ExcelFilesID", this._ExcelFilesID);
                    // If the new key no longer matches the loaded ConfiguratorExcelFile, the
                    // navigation property is cleared before the field is written. Trace with a
                    // loaded file whose key is A and a new value of B: clearing the navigation
                    // runs its setter, which assigns ExcelFilesID = null. That nested call sees A,
                    // records it, finds no navigation and stores null. The outer call then stores
                    // B. ExcelFilesID therefore briefly reads null, and its notifications fire
                    // twice. The step is skipped during deserialization.
                    if (!this.IsDeserializing && this.ConfiguratorExcelFile != null && this.ConfiguratorExcelFile.ExcelFilesID != value)
                    {
                        this.ConfiguratorExcelFile = null;
                    }
                    this._ExcelFilesID = value;
                    this.SendPropertyChanged("ExcelFilesID");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "PARAMID")]
        [DatabaseFieldSize(4)]
        public global::System.String ParameterID
        {
            get { return this._ParameterID; }
            set
            {
                if (this._ParameterID != value)
                {
                    this.SendPropertyChanging("ParameterID");
                    this.ChangeTracker.RecordOriginalValue("ParameterID", this._ParameterID);
                    this._ParameterID = value;
                    this.SendPropertyChanged("ParameterID");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "PARAMNAME")]
        [DatabaseFieldSize(50)]
        public global::System.String ParameterName
        {
            get { return this._ParameterName; }
            set
            {
                if (this._ParameterName != value)
                {
                    this.SendPropertyChanging("ParameterName");
                    this.ChangeTracker.RecordOriginalValue("ParameterName", this._ParameterName);
                    this._ParameterName = value;
                    this.SendPropertyChanged("ParameterName");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "SHEETNR")]
        public global::System.Nullable<global::System.Int32> SheetNumber
        {
            get { return this._SheetNumber; }
            set
            {
                if (this._SheetNumber != value)
                {
                    this.SendPropertyChanging("SheetNumber");
                    this.ChangeTracker.RecordOriginalValue("SheetNumber", this._SheetNumber);
                    this._SheetNumber = value;
                    this.SendPropertyChanged("SheetNumber");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "CELL")]
        [DatabaseFieldSize(4)]
        public global::System.String Cell
        {
            get { return this._Cell; }
            set
            {
                if (this._Cell != value)
                {
                    this.SendPropertyChanging("Cell");
                    this.ChangeTracker.RecordOriginalValue("Cell", this._Cell);
                    this._Cell = value;
                    this.SendPropertyChanged("Cell");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.Nullable<global::System.DateTime> CreateDate
        {
            get { return this._CreateDate; }
            set
            {
                if (this._CreateDate != value)
                {
                    this.SendPropertyChanging("CreateDate");
                    this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.Nullable<global::System.DateTime> ModifyDate
        {
            get { return this._ModifyDate; }
            set
            {
                if (this._ModifyDate != value)
                {
                    this.SendPropertyChanging("ModifyDate");
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Nullable<global::System.Guid> Creator
        {
            get { return this._Creator; }
            set
            {
                if (this._Creator != value)
                {
                    this.SendPropertyChanging("Creator");
                    this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }
        [DataMember]
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Nullable<global::System.Guid> Modifier
        {
            get { return this._Modifier; }
            set
            {
                if (this._Modifier != value)
                {
                    this.SendPropertyChanging("Modifier");
                    this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }
        [DataMember]
public String CreatorName
{
            get { return this._CreatorName; }
            set
            {
                if (this._CreatorName != value)
                {
                    this.SendPropertyChanging("CreatorName");
                    this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
}
        [DataMember]
public String ModifierName
{
            get { return this._ModifierName; }
            set
            {
                if (this._ModifierName != value)
                {
                    this.SendPropertyChanging("ModifierName");
                    this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
                    this.SendPropertyChanged("ModifierName");
                }
            }
}
/// <summary>
/// Setting the navigation property writes ExcelFilesID from the new target's key, or null when it
/// is cleared. Because the key then matches the target, the ExcelFilesID setter does not clear the
/// navigation again.
/// </summary>
public virtual ConfiguratorExcelFile ConfiguratorExcelFile
{
    get { return this._ConfiguratorExcelFile; }
    set
    {
        // The comparison is by reference, so assigning a different instance that stands for the
        // same row still counts as a change.
        if (!ReferenceEquals(this._ConfiguratorExcelFile, value))
        {
            this.SendPropertyChanging("ConfiguratorExcelFile");
            var oldValue = _ConfiguratorExcelFile;
            this._ConfiguratorExcelFile = value;
            if (!this.IsDeserializing)
            {
                if (this.ConfiguratorExcelFile != null)
                {
                    ExcelFilesID = _ConfiguratorExcelFile.ExcelFilesID;
                }
                else
                {
                    ExcelFilesID = null;
                }
                if (ChangeTracker.ChangeTrackingEnabled)
                {
                    // If an original is already held for this navigation and the new value is that
                    // same object, the entry is removed, and the property counts as back at its
                    // original. Otherwise the previous target is recorded. Example: with A held as
                    // the original, setting B keeps A, and setting A again removes the entry.
                    if (ChangeTracker.OriginalValues.ContainsKey("ConfiguratorExcelFile")
                        && (ChangeTracker.OriginalValues["ConfiguratorExcelFile"] == this.ConfiguratorExcelFile))
                    {
                        ChangeTracker.OriginalValues.Remove("ConfiguratorExcelFile");
                    }
                    else
                    {
                        ChangeTracker.RecordOriginalValue("ConfiguratorExcelFile", oldValue);
                    }
                    // A newly attached target whose ChangeTrackingEnabled is false is passed to
                    // ObjectChangeTrackerExtensions.StartTracking, but only while this object's
                    // own tracking is enabled.
                    if (this.ConfiguratorExcelFile != null && !this.ConfiguratorExcelFile.ChangeTracker.ChangeTrackingEnabled)
                    {
                        ObjectChangeTrackerExtensions.StartTracking(this.ConfiguratorExcelFile);
                    }
                }
            }
            // This is sent even during deserialization. It goes through
            // SendNavigationPropertyChanged, which raises PropertyChanged without touching the
            // tracker state.
            this.SendNavigationPropertyChanged("ConfiguratorExcelFile");
        }
    }
}


    #endregion

    #region ChangeTracking

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Moves the tracker from any state other than Added or Deleted to Modified, for example from
    /// Unchanged to Modified, while Added stays Added. This happens whether or not
    /// ChangeTrackingEnabled is set.
    /// </summary>
    protected virtual void SendPropertyChanged(string propertyName)
    {
        if ((this.ChangeTracker.State != ObjectState.Added)
            && (this.ChangeTracker.State != ObjectState.Deleted))
        {
            this.ChangeTracker.State = ObjectState.Modified;
        }
        if (this.PropertyChanged != null)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Unlike SendPropertyChanged, this leaves ChangeTracker.State alone. Changing the navigation
    /// reference does not by itself mark the object Modified; the ExcelFilesID write it triggers
    /// does, when the key actually changes.
    /// </summary>
    protected virtual void SendNavigationPropertyChanged(string propertyName)
    {
        if (this.PropertyChanged != null)
        {
            this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    #endregion

    #region INotifyPropertyChanging Members

    public event PropertyChangingEventHandler PropertyChanging;

    protected virtual void SendPropertyChanging(string propertyName)
    {
        if ((this.PropertyChanging != null))
        {
            this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }
    }

    #endregion

    #region IObjectWithChangeTracker Members

    private ObjectChangeTracker _changeTracker;

    /// <summary>
    /// Order 1000 places the tracker after the other data members, so it is written last and read
    /// back last.
    /// </summary>
    [DataMember(Order = 1000)]
    public ObjectChangeTracker ChangeTracker
    {
        // The tracker is created lazily on first read and subscribed to ObjectStateChanging. Every
        // setter reads it, so the first setter call creates one if none exists.
        get
        {
            if (this._changeTracker == null)
            {
                this._changeTracker = new ObjectChangeTracker(this);
                this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
            return this._changeTracker;
        }
        // Replacing the tracker moves the ObjectStateChanging subscription from the old instance
        // to the new one. During deserialization, the setters read ChangeTracker before the
        // tracker member arrives, which creates a temporary tracker that this setter then
        // replaces.
        set
        {
            if (this._changeTracker != null)
            {
                this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
            }
            this._changeTracker = value;
            if (this._changeTracker != null)
            {
                this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }
    }


    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
    }

    [OnSerializing]
    public void OnSerializingMethod(StreamingContext context)
    {
        // Before serialization, original values that are themselves tracked entities are removed,
        // such as a previously referenced ConfiguratorExcelFile recorded by the navigation setter.
        // The removal also changes the live tracker, so those originals are gone in memory
        // afterwards too. The keys are collected first, so that the collection is not modified
        // while it is being enumerated.
        if (this._changeTracker != null)
        {
            List<string> removeKeys = new List<string>();
            foreach (var originalValue in this.ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    removeKeys.Add(originalValue.Key);
                }
            }
            removeKeys.ForEach(x => this.ChangeTracker.OriginalValues.Remove(x));
        }
    }

    /// <summary>
    /// This is true between OnDeserializing and OnDeserialized. The setters check it to skip
    /// syncing ExcelFilesID with the navigation while members are being filled in.
    /// </summary>
    protected bool IsDeserializing { get; private set; }

    [OnDeserializing]
    public void OnDeserializingMethod(StreamingContext context)
    {
        this.IsDeserializing = true;
    }

    [OnDeserialized]
    public void OnDeserializedMethod(StreamingContext context)
    {
        // Reattaches the deserialized tracker to this instance, clears the flag and then enables
        // tracking. An object read from a stream therefore always comes back with tracking on,
        // whatever it had before.
        this._changeTracker.Owner = this;
        this.IsDeserializing = false;
        this.ChangeTracker.ChangeTrackingEnabled = true;
    }
    #endregion

    #region Replacement methods.
 
    /// <summary>
    /// Counts how deeply BeginUpdate calls are nested. The tracking setting is saved and reapplied
    /// only when this depth moves between 0 and 1.
    /// </summary>
    private int lockUpdate = 0;
    private bool oldChangeTrackingEnabled;

    public virtual void BeginUpdate()
    {
        // Only the call that finds the depth at 0 saves the GetChangeTrackingEnabled result and
        // calls StopTracking. For example, in Begin, Begin, End, End, tracking stops at the first
        // Begin and is reapplied at the last End, and the inner pair does nothing. The calls must
        // be paired, because an unmatched EndUpdate drives the depth below 0.
        if (lockUpdate++ == 0)
        {
            oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
            this.StopTracking();
        }
    }

    public virtual void EndUpdate()
    {
        // The EndUpdate that brings the depth back to 0 reapplies the flag saved by the outermost
        // BeginUpdate. If tracking was already off before the batch, it stays off.
        if (--lockUpdate == 0)
        {
            this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
        }
    }
   
    #region IsLockUpdate

    public bool IsLockUpdate
    {
        get
        {
            return this.lockUpdate != 0;
        }
    }
    #endregion

    #endregion

    #endregion
}
#endregion

#region ConfiguratorExcelFileParameters
/// <summary>
/// A typed container for parameters. Each constructor only forwards to the matching
/// LeegooBuilderContainer constructor: empty, from a List, or from any sequence.
/// </summary>
public class ConfiguratorExcelFileParameters: LeegooBuilderContainer<ConfiguratorExcelFileParameter>
{
    public ConfiguratorExcelFileParameters()
        : base()
    {
    }

    public ConfiguratorExcelFileParameters(global::System.Collections.Generic.List<ConfiguratorExcelFileParameter> list)
        : base(list)
    {
    }

    public ConfiguratorExcelFileParameters(global::System.Collections.Generic.IEnumerable<ConfiguratorExcelFileParameter> collection)
        : base(collection)
    {
    }
}
#endregion
}
