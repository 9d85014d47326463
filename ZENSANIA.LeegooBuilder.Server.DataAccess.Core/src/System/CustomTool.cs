/*
 * Change-tracked entity for one SYS_TOOLS row, serialized as a data contract and mapped column by
 * column through DatabaseFieldMapping attributes. Each scalar setter ignores equal values, raises
 * PropertyChanging, records the old value with the ObjectChangeTracker, stores the new one and
 * raises PropertyChanged, which also moves the tracker state to Modified. Three navigation
 * properties stay in step with their ID properties: setting a navigation copies its ID, and
 * setting an ID that differs drops the mismatching navigation. This syncing is skipped while
 * deserializing, and tracking is switched on once the object is complete. BeginUpdate and
 * EndUpdate bracket bulk edits with tracking paused and support nesting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.DataTransfer.Attributes;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    [DataContract]
    [DatabaseTableMapping("SYS_TOOLS")]
    public class CustomTool : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Only stored here and exposed through CustomToolsRepository.
        /// </summary>
        private ICustomToolsRepository customToolsRepository;

        /// <summary>
        /// Backing fields are public and carry the same column mappings as their properties;
        /// writing them directly bypasses notifications, original-value recording and state
        /// changes.
        /// </summary>
        [DatabaseFieldMapping(DbField="SYS_TOOLS_ID", IsPrimaryKey=true)]
        public Guid _ToolID;
        [DatabaseFieldMapping(DbField="SYS_APPLICATIONS_ID")]
        public Guid? _ApplicationID;
        [DatabaseFieldMapping(DbField="SYS_SCRIPTS_ID")]
        public Guid? _SciptID;
        [DatabaseFieldMapping(DbField="LFD")]
        public int? _SequentialNumber;
        [DatabaseFieldMapping(DbField="PROGRAMM")]
        public int? _ProgramFlag;
        [DatabaseFieldMapping(DbField="REC_DATE")]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField="CHG_DATE")]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField="REC_USER")]
        public Guid? _Creator;
        [DatabaseFieldMapping(DbField="CHG_USER")]
        public Guid? _Modifier;
        [DatabaseFieldMapping(DbField="PARENT")]
        public Guid? _ParentID;
        [DatabaseFieldMapping(DbField="TYPE")]
        public int? _Type;
        [DatabaseFieldMapping(DbField="STAMM_IMAGES_ID")]
        public Guid? _ImageID;
        [DatabaseFieldMapping(DbField="BASEDATAMODIFICATION")]
        public int? _BasedataModification;
        [DatabaseFieldMapping(DbField="CONFIGURATIONDATAMODIFICATION")]
        public int? _ConfigurationdataModification;
        [DatabaseFieldMapping(DbField="COMMANDTYPE")]
        public int? _CommandType;
        [DatabaseFieldMapping(DbField="COMMANDPARAMETERS")]
        [DatabaseFieldSize(-1)]
        public string _CommandParameters;
        [DatabaseFieldMapping(DbField="MODAL")]
        public int? _Modal;
        [DatabaseFieldMapping(DbField="ISSTATIC")]
        public int? _IsStatic;
        [DatabaseFieldMapping(DbField="ALLOWINCONTEXTMENU")]
        public int? _AllowInContextMenu;
        /// <summary>
        /// Display names without a column mapping; they are carried as data members through their
        /// properties only.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;
        /// <summary>
        /// Navigation backing fields; the first three are kept consistent with ImageID,
        /// ApplicationID and SciptID by the setters below.
        /// </summary>
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem _StammImageItem;
        private CustomApplication _CustomApplication;
        private ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.CustomScriptDto _Customscript;
        private CustomToolRights _CustomToolRights;
        private ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.CustomToolsDictionary _Dictionary;
        private CustomToolsSchemas _CustomToolsSchemas;

        /// <summary>
        /// Boolean view over IsStatic: only the value 1 reads as true, so null, 0 or any other
        /// number reads false; writing stores 1 or 0.
        /// </summary>
        public bool IsStaticBool
        {
            get { return this.IsStatic == 1; }
            set
            {
                this.IsStatic = value ? 1 : 0;

                // Raised even when IsStatic already held the written value, and like every
                // SendPropertyChanged call it moves a tracked object that is neither Added nor
                // Deleted to Modified.
                this.SendPropertyChanged("IsStaticBool");
            }
        }

        /// <summary>
        /// Same 1-or-0 mapping as IsStaticBool, applied to AllowInContextMenu.
        /// </summary>
        public bool AllowInContextMenuBool
        {
            get { return this.AllowInContextMenu == 1; }
            set
            {
                this.AllowInContextMenu = value ? 1 : 0;

                this.SendPropertyChanged("AllowInContextMenuBool");
            }
        }

        /// <summary>
        /// Both constructors run OnCreated, so a new instance starts with a non-null
        /// CustomToolRights.
        /// </summary>
        public CustomTool()
        {
            OnCreated();
        }

        private void OnCreated()
        {
            CustomToolRights = new CustomToolRights();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the rights object exists before the
        /// repository is stored.
        /// </summary>
        public CustomTool(ICustomToolsRepository customToolsRepository)
            : this()
        {
            this.customToolsRepository = customToolsRepository;
        }

        public ICustomToolsRepository CustomToolsRepository
        {
            get { return this.customToolsRepository; }
            set { this.customToolsRepository = value; }
        }

        /// <summary>
        /// Primary key; unlike the other scalar properties it records no original value.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_TOOLS_ID", IsPrimaryKey = true)]
        public Guid ToolID
        {
            get { return this._ToolID; }
            set
            {
                if (this._ToolID != value)
                {
                    this.SendPropertyChanging("ToolID");
                    // A tracked object that is not in the Added state rejects a new key: the
                    // exception comes after PropertyChanging was raised, and the old ID stays in
                    // place. Untracked or Added objects accept the change.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added)))
                    {
                        throw new InvalidOperationException("The property \'ToolID\' is part of the object\'s key and cannot be changed." +
                                " Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }

                    this._ToolID = value;
                    this.SendPropertyChanged("ToolID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_APPLICATIONS_ID")]
        public Guid? ApplicationID
        {
            get { return this._ApplicationID; }
            set
            {
                if (this._ApplicationID != value)
                {
                    this.SendPropertyChanging("ApplicationID");
                    // Recorded before the field is overwritten, since the old value is lost
                    // afterwards.
                    this.ChangeTracker.RecordOriginalValue("ApplicationID", this._ApplicationID);
                    // Skipped during deserialization, when members arrive in serializer order and
                    // an ID and its navigation need not agree yet.
                    if (!IsDeserializing)
                    {
                        if ((this.CustomApplication != null))
                        {
                            // Example: CustomApplication has ID A and ApplicationID is set to B.
                            // The navigation is cleared, and its setter calls back into this
                            // setter with null, which stores null and raises its own events. The
                            // outer call then stores B. Setting A again keeps the navigation.
                            if ((this.CustomApplication.ApplicationID != value))
                            {
                                this.CustomApplication = null;
                            }
                        }
                    }

                    this._ApplicationID = value;
                    this.SendPropertyChanged("ApplicationID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_SCRIPTS_ID")]
        public Guid? SciptID
        {
            get { return this._SciptID; }
            set
            {
                if (this._SciptID != value)
                {
                    this.SendPropertyChanging("SciptID");
                    // Recorded before the field is overwritten, since the old value is lost
                    // afterwards.
                    this.ChangeTracker.RecordOriginalValue("SciptID", this._SciptID);
                    if (!IsDeserializing)
                    {
                        if ((this.Customscript != null))
                        {
                            // Same rule as ApplicationID, compared against ScriptsKpId: a script
                            // with a different ID is cleared, which re-enters this setter with
                            // null before the new value is stored.
                            if ((this.Customscript.ScriptsKpId != value))
                            {
                                this.Customscript = null;
                            }
                        }
                    }

                    this._SciptID = value;
                    this.SendPropertyChanged("SciptID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "LFD")]
        public int? SequentialNumber
        {
            get { return this._SequentialNumber; }
            set
            {
                // Lifted nullable comparison: null against null counts as equal, so repeating a
                // value raises no events, records nothing and leaves the tracker state alone.
                if (this._SequentialNumber != value)
                {
                    this.SendPropertyChanging("SequentialNumber");
                    this.ChangeTracker.RecordOriginalValue("SequentialNumber", this._SequentialNumber);

                    this._SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PROGRAMM")]
        public int? ProgramFlag
        {
            get { return this._ProgramFlag; }
            set
            {
                if (this._ProgramFlag != value)
                {
                    this.SendPropertyChanging("ProgramFlag");
                    this.ChangeTracker.RecordOriginalValue("ProgramFlag", this._ProgramFlag);

                    this._ProgramFlag = value;
                    this.SendPropertyChanged("ProgramFlag");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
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
        public DateTime? ModifyDate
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
        public Guid? Creator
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
        public Guid? Modifier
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
        [DatabaseFieldMapping(DbField = "PARENT")]
        public Guid? ParentID
        {
            get { return this._ParentID; }
            set
            {
                if (this._ParentID != value)
                {
                    this.SendPropertyChanging("ParentID");
                    this.ChangeTracker.RecordOriginalValue("ParentID", this._ParentID);

                    this._ParentID = value;
                    this.SendPropertyChanged("ParentID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "TYPE")]
        public int? Type
        {
            get { return this._Type; }
            set
            {
                if (this._Type != value)
                {
                    this.SendPropertyChanging("Type");
                    this.ChangeTracker.RecordOriginalValue("Type", this._Type);

                    this._Type = value;
                    this.SendPropertyChanged("Type");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_IMAGES_ID")]
        public Guid? ImageID
        {
            get { return this._ImageID; }
            set
            {
                if (this._ImageID != value)
                {
                    this.SendPropertyChanging("ImageID");
                    this.ChangeTracker.RecordOriginalValue("ImageID", this._ImageID);
                    if (!IsDeserializing)
                    {
                        if ((this.StammImageItem != null))
                        {
                            // Same rule as ApplicationID, using the image item's ImageID.
                            if ((this.StammImageItem.ImageID != value))
                            {
                                this.StammImageItem = null;
                            }
                        }
                    }

                    this._ImageID = value;
                    this.SendPropertyChanged("ImageID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "BASEDATAMODIFICATION")]
        public int? BasedataModification
        {
            get { return this._BasedataModification; }
            set
            {
                if (this._BasedataModification != value)
                {
                    this.SendPropertyChanging("BasedataModification");
                    this.ChangeTracker.RecordOriginalValue("BasedataModification", this._BasedataModification);

                    this._BasedataModification = value;
                    this.SendPropertyChanged("BasedataModification");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CONFIGURATIONDATAMODIFICATION")]
        public int? ConfigurationdataModification
        {
            get { return this._ConfigurationdataModification; }
            set
            {
                if (this._ConfigurationdataModification != value)
                {
                    this.SendPropertyChanging("ConfigurationdataModification");
                    this.ChangeTracker.RecordOriginalValue("ConfigurationdataModification", this._ConfigurationdataModification);

                    this._ConfigurationdataModification = value;
                    this.SendPropertyChanged("ConfigurationdataModification");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "COMMANDTYPE")]
        public int? CommandType
        {
            get { return this._CommandType; }
            set
            {
                if (this._CommandType != value)
                {
                    this.SendPropertyChanging("CommandType");
                    this.ChangeTracker.RecordOriginalValue("CommandType", this._CommandType);

                    this._CommandType = value;
                    this.SendPropertyChanged("CommandType");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "COMMANDPARAMETERS")]
        [DatabaseFieldSize(-1)]
        public string CommandParameters
        {
            get { return this._CommandParameters; }
            set
            {
                // Strings compare by value here, so assigning an equal string is a no-op.
                if (this._CommandParameters != value)
                {
                    this.SendPropertyChanging("CommandParameters");
                    this.ChangeTracker.RecordOriginalValue("CommandParameters", this._CommandParameters);

                    this._CommandParameters = value;
                    this.SendPropertyChanged("CommandParameters");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "MODAL")]
        public int? Modal
        {
            get { return this._Modal; }
            set
            {
                if (this._Modal != value)
                {
                    this.SendPropertyChanging("Modal");
                    this.ChangeTracker.RecordOriginalValue("Modal", this._Modal);

                    this._Modal = value;
                    this.SendPropertyChanged("Modal");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "ISSTATIC")]
        public int? IsStatic
        {
            get { return this._IsStatic; }
            set
            {
                if (this._IsStatic != value)
                {
                    this.SendPropertyChanging("IsStatic");
                    this.ChangeTracker.RecordOriginalValue("IsStatic", this._IsStatic);

                    this._IsStatic = value;
                    this.SendPropertyChanged("IsStatic");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "ALLOWINCONTEXTMENU")]
        public int? AllowInContextMenu
        {
            get { return this._AllowInContextMenu; }
            set
            {
                if (this._AllowInContextMenu != value)
                {
                    this.SendPropertyChanging("AllowInContextMenu");
                    this.ChangeTracker.RecordOriginalValue("AllowInContextMenu", this._AllowInContextMenu);

                    this._AllowInContextMenu = value;
                    this.SendPropertyChanged("AllowInContextMenu");
                }
            }
        }

        /// <summary>
        /// Not mapped to a column, yet changes are still recorded and mark the object Modified.
        /// </summary>
        [DataMember]
        public string CreatorName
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
        public string ModifierName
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
        /// Navigation to the image item, kept in step with ImageID.
        /// </summary>
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images.StammImageItem StammImageItem
        {
            get { return this._StammImageItem; }
            set
            {
                if (this._StammImageItem != value)
                {
                    this.SendPropertyChanging("StammImageItem");
                    // Kept so the replaced navigation can be recorded as the original value.
                    var previousValue = this._StammImageItem;
                    // The field is assigned before ImageID is updated. The ImageID setter
                    // therefore sees a navigation whose ID already matches and does not clear it
                    // again.
                    this._StammImageItem = value;
                    if (!IsDeserializing)
                    {
                        // A non-null item pushes its ImageID into the foreign key, and a null item
                        // clears it, recording the key change through the ImageID setter.
                        if ((this.StammImageItem != null))
                        {
                            this.ImageID = _StammImageItem.ImageID;
                        }
                        else
                        {
                            this.ImageID = null;
                        }

                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the recorded original is the value now assigned, the change is a
                            // revert and the entry is removed. Otherwise the previous navigation
                            // is passed to RecordOriginalValue.
                            if ((this.ChangeTracker.OriginalValues.ContainsKey("StammImageItem") && (this.ChangeTracker.OriginalValues["StammImageItem"] == this.StammImageItem)))
                            {
                                this.ChangeTracker.OriginalValues.Remove("StammImageItem");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("StammImageItem", previousValue);
                            }
                            // An attached item that is not tracking yet is started, so its own
                            // edits are recorded as well.
                            if ((this.StammImageItem != null) && !this.StammImageItem.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.StammImageItem.StartTracking();
                            }
                        }
                    }

                    // Navigation notification leaves the tracker state unchanged; any state change
                    // came from the ID setter above.
                    this.SendNavigationPropertyChanged("StammImageItem");
                }
            }
        }

        /// <summary>
        /// Same steps as StammImageItem, synchronising ApplicationID with the application's
        /// ApplicationID.
        /// </summary>
        public virtual CustomApplication CustomApplication
        {
            get { return this._CustomApplication; }
            set
            {
                if (this._CustomApplication != value)
                {
                    this.SendPropertyChanging("CustomApplication");
                    var previousValue = this._CustomApplication;
                    this._CustomApplication = value;
                    if (!IsDeserializing)
                    {
                        if ((this.CustomApplication != null))
                        {
                            this.ApplicationID = _CustomApplication.ApplicationID;
                        }
                        else
                        {
                            this.ApplicationID = null;
                        }

                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            if ((this.ChangeTracker.OriginalValues.ContainsKey("CustomApplication") && (this.ChangeTracker.OriginalValues["CustomApplication"] == this.CustomApplication)))
                            {
                                this.ChangeTracker.OriginalValues.Remove("CustomApplication");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("CustomApplication", previousValue);
                            }
                            if ((this.CustomApplication != null) && !this.CustomApplication.ChangeTracker.ChangeTrackingEnabled)
                            {
                                this.CustomApplication.StartTracking();
                            }
                        }
                    }
                    this.SendNavigationPropertyChanged("CustomApplication");
                }
            }
        }

        /// <summary>
        /// Same synchronisation with SciptID through ScriptsKpId and the same original-value
        /// bookkeeping. Unlike the other two navigations, it does not start tracking on the
        /// assigned script.
        /// </summary>
        public virtual ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts.CustomScriptDto Customscript
        {
            get { return this._Customscript; }
            set
            {
                if (this._Customscript != value)
                {
                    this.SendPropertyChanging("Customscript");
                    var previousValue = this._Customscript;
                    this._Customscript = value;
                    if (!IsDeserializing)
                    {
                        if ((this.Customscript != null))
                        {
                            this.SciptID = _Customscript.ScriptsKpId;
                        }
                        else
                        {
                            this.SciptID = null;
                        }

                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            if ((this.ChangeTracker.OriginalValues.ContainsKey("Customscript") && (this.ChangeTracker.OriginalValues["Customscript"] == this.Customscript)))
                            {
                                this.ChangeTracker.OriginalValues.Remove("Customscript");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("Customscript", previousValue);
                            }
                        }
                    }

                    this.SendNavigationPropertyChanged("Customscript");
                }
            }
        }

        /// <summary>
        /// Plain navigation with no ID to sync and no original-value recording; replacing it raises
        /// the two events but leaves the tracker state unchanged.
        /// </summary>
        public virtual CustomToolRights CustomToolRights
        {
            get { return this._CustomToolRights; }
            set
            {
                if ((this._CustomToolRights != value))
                {
                    this.SendPropertyChanging("CustomToolRights");
                    this._CustomToolRights = value;
                    this.SendNavigationPropertyChanged("CustomToolRights");
                }
            }
        }

        /// <summary>
        /// Same plain navigation pattern as CustomToolRights.
        /// </summary>
        public virtual ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary.CustomToolsDictionary Dictionary
        {
            get { return this._Dictionary; }
            set
            {
                if ((this._Dictionary != value))
                {
                    this.SendPropertyChanging("Dictionary");
                    this._Dictionary = value;
                    this.SendNavigationPropertyChanged("Dictionary");
                }
            }
        }

        /// <summary>
        /// Same plain navigation pattern as CustomToolRights.
        /// </summary>
        public virtual CustomToolsSchemas CustomToolsSchemas
        {
            get { return this._CustomToolsSchemas; }
            set
            {
                if ((this._CustomToolsSchemas != value))
                {
                    this.SendPropertyChanging("CustomToolsSchemas");
                    this._CustomToolsSchemas = value;
                    this.SendNavigationPropertyChanged("CustomToolsSchemas");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Every scalar change ends here. Added and Deleted are kept so an insert stays an insert
        /// and a delete stays a delete. Any other state becomes Modified before listeners are
        /// notified.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.ChangeTracker.State != ObjectState.Added) 
                        && (this.ChangeTracker.State != ObjectState.Deleted))
            {
                this.ChangeTracker.State = ObjectState.Modified;
            }

            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Notifies listeners without touching the tracker state, so navigation changes alone do
        /// not mark the object Modified.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised before the field changes, so listeners still see the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Order 1000 places the tracker after the members with no explicit order, so it is written
        /// and read last. Scalar setters that run earlier during deserialization may create a
        /// tracker through the lazy getter, and the deserialized tracker then replaces it.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created lazily on first access and subscribed at once, so this getter never
                // returns null.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return _changeTracker;
            }

            set
            {
                // Unsubscribes from the replaced tracker before subscribing to the new one, so a
                // discarded tracker keeps no handler on this object. Null is accepted and leaves
                // no subscription.
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }

                _changeTracker = value;

                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        /// <summary>
        /// Excluded as a field; the tracker is serialized through the ChangeTracker property
        /// instead.
        /// </summary>
        [NonSerialized]
        private ObjectChangeTracker _changeTracker;

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #region ChangeTracking
        #pragma warning disable 419

        /// <summary>
        /// Removes references to other tracked objects from the original values before serialization.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Checks the field rather than the property so serializing does not create a tracker.
            // Keys are collected first because removing dictionary entries while enumerating it
            // would break the enumeration.
            if (_changeTracker != null)
            {
                var referenceProperties = new List<string>();
                foreach (var originalValue in ChangeTracker.OriginalValues)
                    if (originalValue.Value is IObjectWithChangeTracker)
                        referenceProperties.Add(originalValue.Key);
                referenceProperties.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
            }
        }

        /// <summary>
        /// True from OnDeserializing until OnDeserialized; the ID and navigation setters test it to
        /// skip cross-syncing and navigation bookkeeping.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Points the deserialized tracker back at this instance. It then clears the flag and
            // enables tracking, so edits after deserialization are recorded.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;

        }
        #pragma warning restore 419
        #endregion

        #region Derived

        /// <summary>
        /// Nesting depth of BeginUpdate calls; tracking stays paused while it is above zero.
        /// </summary>
        int lockUpdate;
        /// <summary>
        /// Tracking flag captured by the outermost BeginUpdate and restored by the matching
        /// EndUpdate.
        /// </summary>
        bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the flag and stops tracking. Begin, Begin, End, End
            // moves the counter 0, 1, 2, 1, 0, and the flag is restored only on the last End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                // Restores whatever the outermost BeginUpdate saved, so tracking that was off
                // before the bracket stays off after it.
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);                
            }
        }

        /// <summary>
        /// True while any BeginUpdate call is still waiting for its EndUpdate.
        /// </summary>
        public bool IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }

        #endregion Derived
    }
}
