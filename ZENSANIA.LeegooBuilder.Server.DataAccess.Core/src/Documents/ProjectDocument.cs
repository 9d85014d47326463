/*
 * Holds one project document record, mapped column by column to a database table, together with
 * its stored file bytes and the containers that group such records. Every data property setter
 * follows the same order: raise PropertyChanging, record the old value on the change tracker,
 * assign the field, then raise PropertyChanged, which also marks the tracker state Modified. The
 * Project navigation property and the InternalProjectID foreign key keep each other in step, and
 * both skip that syncing while the object is being deserialized. ProjectDocumentsTree links
 * records through ProjectTextID and Parent, and it rewrites a record's Parent when that record is
 * added under another item.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents {
    // using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Files;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.Serialization;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    
    
    /// <summary>
    /// Entity with change tracking. Only members marked DataMember are serialized, so the Project
    /// reference and the repository are not sent; the ChangeTracker goes last because of its Order
    /// value.
    /// </summary>
    [IsScriptRelevantAttribute()]
    [DataContractAttribute()]
    [DatabaseTableMappingAttribute("KONFIG_TEXTPROJEKT")]
    public class ProjectDocument : ITreeStructureData, ICompressedFileData, IControlFields, IBaseControlFields, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Repository handed in by the second constructor or the ProjectDocumentsRepository
        /// property; the class only stores and returns it.
        /// </summary>
        IProjectDocumentsRepository projectDocumentsRepository;

        #region 原始字段
        /// <summary>
        /// The public backing fields carry the same column mappings as their properties. Writing a
        /// field directly skips the notifications, the original-value recording and the move to the
        /// Modified state.
        /// </summary>
        [DatabaseFieldMappingAttribute(
            DbField = "KONFIG_TEXTPROJEKT_ID",
            IsPrimaryKey = true
        )]
        public Guid _ProjectTextID;
    
        [DatabaseFieldMappingAttribute(
            DbField = "KONFIG_PROJEKT_ID"
        )]
        public Nullable<Guid> _InternalProjectID;
    
        [DatabaseFieldMappingAttribute(
            DbField = "POSI"
        )]
        public Nullable<int> _SequentialNumber;
    
        [DatabaseFieldMappingAttribute(
            DbField = "SPRACHE"
        )]
        [DatabaseFieldSizeAttribute(15)]
        public string _Language;
    
        [DatabaseFieldMappingAttribute(
            DbField = "BENENNUNG"
        )]
        [DatabaseFieldSizeAttribute(250)]
        public string _Description;
    
        [DatabaseFieldMappingAttribute(
            DbField = "BEMERKUNG"
        )]
        [DatabaseFieldSizeAttribute(250)]
        public string _Remark;
    
        [DatabaseFieldMappingAttribute(
            DbField = "STAMM_FIRMA_ID1"
        )]
        public Nullable<Guid> _Company1ID;
    
        [DatabaseFieldMappingAttribute(
            DbField = "STAMM_KONTAKT_ID1"
        )]
        public Nullable<Guid> _Person1ID;
    
        [DatabaseFieldMappingAttribute(
            DbField = "STAMM_FIRMA_ID2"
        )]
        public Nullable<Guid> _Company2ID;
    
        [DatabaseFieldMappingAttribute(
            DbField = "STAMM_KONTAKT_ID2"
        )]
        public Nullable<Guid> _Person2ID;
    
        [DatabaseFieldMappingAttribute(
            DbField = "FILEDATA"
        )]
        [DatabaseFieldSizeAttribute(-1)]
        public byte[] _Filedata;

        [DatabaseFieldMappingAttribute(
            DbField = "REC_DATE"
        )]
        public Nullable<DateTime> _CreateDate;
    
        [DatabaseFieldMappingAttribute(
            DbField = "CHG_DATE"
        )]
        public Nullable<DateTime> _ModifyDate;

        [DatabaseFieldMappingAttribute(
            DbField = "REC_USER"
        )]
        public Nullable<Guid> _Creator;
    
        [DatabaseFieldMappingAttribute(
            DbField = "CHG_USER"
        )]
        public Nullable<Guid> _Modifier;

        [DatabaseFieldMappingAttribute(
            DbField = "TYPE"
        )]
        public Nullable<int> _RecordType;
    
        [DatabaseFieldMappingAttribute(
            DbField = "PARENT"
        )]
        public Nullable<Guid> _Parent;

        [DatabaseFieldMappingAttribute(
            DbField = "COPYRELEVANT"
        )]
        public Nullable<int> _CopyRelevant;

        [DatabaseFieldMappingAttribute(
            DbField = "COMPRESSED"
        )]
        public Nullable<int> _Compressed;

        /// <summary>
        /// These two names have no column mapping, so they are never read from or written to the
        /// table. They are still serialized through the CreatorName and ModifierName properties.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        /// <summary>
        /// Cached related project that the Project property returns. It is cleared when
        /// InternalProjectID is set to a different project id, and it is never serialized.
        /// </summary>
        private Projects.Project _Project;

        #endregion

        #region 实现ICompressedFileData中定义的方法
        /// <summary>
        /// Boxes ProjectTextID, so callers get a Guid object, never null.
        /// </summary>
        public object KeyFieldValue {
            get {
                return this.ProjectTextID;
            }
        }

        /// <summary>
        /// Boxes Parent, so a record without a parent gives null.
        /// </summary>
        public object ParentFieldValue {
            get {
                return this.Parent;
            }
        }

        /// <summary>
        /// Forwards to Filedata, so writes through this interface still raise notifications and are
        /// tracked.
        /// </summary>
        public byte[] FileData
        {
            get
            {
                return this.Filedata;
            }
            set
            {
                this.Filedata = value;
            }
        }

        /// <summary>
        /// Must match the name of the Filedata property exactly; renaming that property without
        /// changing this string breaks any lookup by name.
        /// </summary>
        public string FileDataPropertyName {
            get {
                return "Filedata";
            }
        }
        #endregion

        #region 构造方法

        public ProjectDocument() : base()
        {
            
        }

        /// <summary>
        /// Chains to the parameterless constructor and then keeps the repository. The change
        /// tracker is still created lazily on first access.
        /// </summary>
        public ProjectDocument(IProjectDocumentsRepository projectDocumentsRepository) : this()
        {
            this.projectDocumentsRepository = projectDocumentsRepository;
        }

        public IProjectDocumentsRepository ProjectDocumentsRepository
        {
            get
            {
                return this.projectDocumentsRepository;
            }
            set
            {
                this.projectDocumentsRepository = value;
            }
        }

        #endregion

        #region 数据字段属性
        /// <summary>
        /// 对应数据库中字段 KONFIG_TEXTPROJEKT_ID
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "KONFIG_TEXTPROJEKT_ID",
            IsPrimaryKey = true
        )]
        public Guid ProjectTextID
        {
            get
            {
                return this._ProjectTextID;
            }
            set
            {
                // Same value means no events at all. PropertyChanging is raised before the key
                // check below.
                if ((this._ProjectTextID != value))
                {
                    this.SendPropertyChanging("ProjectTextID");
                    // Once tracking is on, the key can only change while the state is Added. For
                    // example, a record that was loaded and is now tracked as Unchanged or
                    // Modified throws here, and the field stays as it was.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new global::System.InvalidOperationException("The property 'ProjectTextID' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    this._ProjectTextID = value;
                    this.SendPropertyChanged("ProjectTextID");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 KONFIG_PROJEKT_ID
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "KONFIG_PROJEKT_ID"
        )]
        public Nullable<Guid> InternalProjectID
        {
            get
            {
                return this._InternalProjectID;
            }
            set
            {
                Nullable<Guid> oldValue = this._InternalProjectID;
                // A change means the nulls differ, or both have values and the values differ. For
                // example, null to null is no change, A to B is a change, and null to A is a
                // change through HasValue.
                if ((oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value)))
                {
                    this.SendPropertyChanging("InternalProjectID");
                    this.ChangeTracker.RecordOriginalValue("InternalProjectID", this._InternalProjectID);
                    // While deserializing, the cached Project is left alone, because the
                    // serialized members may arrive in any order.
                    if ((this.IsDeserializing == false))
                    {
                        // Drops a loaded Project whose id no longer matches, so the navigation and
                        // the key cannot point at different projects. The Project setter assigns
                        // _Project before it sets this key, so on that path the ids match and the
                        // project is kept.
                        if (((this.Project != null) 
                                    && (this.Project.InternalProjectID != value)))
                        {
                            this.Project = null;
                        }
                    }
                    this._InternalProjectID = value;
                    this.SendPropertyChanged("InternalProjectID");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 POSI
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "POSI"
        )]
        public Nullable<int> SequentialNumber
        {
            get
            {
                return this._SequentialNumber;
            }
            set
            {
                Nullable<int> oldValue = this._SequentialNumber;
                // Compares both the default-filled values and HasValue, so null counts as
                // different from 0. For example, null to 0 gives 0 == 0, but HasValue differs, so
                // it is a change; 3 to 3 is no change.
                if ((oldValue.GetValueOrDefault() != value.GetValueOrDefault() || oldValue.HasValue != value.HasValue))
                {
                    this.SendPropertyChanging("SequentialNumber");
                    this.ChangeTracker.RecordOriginalValue("SequentialNumber", this._SequentialNumber);
                    this._SequentialNumber = value;
                    this.SendPropertyChanged("SequentialNumber");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 SPRACHE
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "SPRACHE"
        )]
        [DatabaseFieldSizeAttribute(15)]
        public string Language
        {
            get
            {
                return this._Language;
            }
            set
            {
                // String != compares content, so assigning equal text raises nothing, while a
                // case-only difference counts as a change.
                if ((this._Language != value))
                {
                    this.SendPropertyChanging("Language");
                    this.ChangeTracker.RecordOriginalValue("Language", this._Language);
                    this._Language = value;
                    this.SendPropertyChanged("Language");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 BENENNUNG
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "BENENNUNG"
        )]
        [DatabaseFieldSizeAttribute(250)]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                if ((this._Description != value))
                {
                    this.SendPropertyChanging("Description");
                    this.ChangeTracker.RecordOriginalValue("Description", this._Description);
                    this._Description = value;
                    this.SendPropertyChanged("Description");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 BEMERKUNG
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "BEMERKUNG"
        )]
        [DatabaseFieldSizeAttribute(250)]
        public string Remark
        {
            get
            {
                return this._Remark;
            }
            set
            {
                if ((this._Remark != value))
                {
                    this.SendPropertyChanging("Remark");
                    this.ChangeTracker.RecordOriginalValue("Remark", this._Remark);
                    this._Remark = value;
                    this.SendPropertyChanged("Remark");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 STAMM_FIRMA_ID1
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "STAMM_FIRMA_ID1"
        )]
        public Nullable<Guid> Company1ID
        {
            get
            {
                return this._Company1ID;
            }
            set
            {
                Nullable<Guid> oldValue = this._Company1ID;
                if ((oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value)))
                {
                    this.SendPropertyChanging("Company1ID");
                    this.ChangeTracker.RecordOriginalValue("Company1ID", this._Company1ID);
                    this._Company1ID = value;
                    this.SendPropertyChanged("Company1ID");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 STAMM_KONTAKT_ID1
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "STAMM_KONTAKT_ID1"
        )]
        public Nullable<Guid> Person1ID
        {
            get
            {
                return this._Person1ID;
            }
            set
            {
                Nullable<Guid> oldValue = this._Person1ID;
                if ((oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value)))
                {
                    this.SendPropertyChanging("Person1ID");
                    this.ChangeTracker.RecordOriginalValue("Person1ID", this._Person1ID);
                    this._Person1ID = value;
                    this.SendPropertyChanged("Person1ID");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 STAMM_FIRMA_ID2
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "STAMM_FIRMA_ID2"
        )]
        public Nullable<Guid> Company2ID
        {
            get
            {
                return this._Company2ID;
            }
            set
            {
                Nullable<Guid> oldValue = this._Company2ID;
                if ((oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value)))
                {
                    this.SendPropertyChanging("Company2ID");
                    this.ChangeTracker.RecordOriginalValue("Company2ID", this._Company2ID);
                    this._Company2ID = value;
                    this.SendPropertyChanged("Company2ID");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 STAMM_KONTAKT_ID2
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "STAMM_KONTAKT_ID2"
        )]
        public Nullable<Guid> Person2ID
        {
            get
            {
                return this._Person2ID;
            }
            set
            {
                Nullable<Guid> oldValue = this._Person2ID;
                if ((oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value)))
                {
                    this.SendPropertyChanging("Person2ID");
                    this.ChangeTracker.RecordOriginalValue("Person2ID", this._Person2ID);
                    this._Person2ID = value;
                    this.SendPropertyChanged("Person2ID");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 FILEDATA
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "FILEDATA"
        )]
        [DatabaseFieldSizeAttribute(-1)]
        public byte[] Filedata
        {
            get
            {
                return this._Filedata;
            }
            set
            {
                // Arrays are compared by reference. Assigning the same array instance after
                // editing its bytes in place raises nothing, while a new array with identical
                // bytes counts as a change.
                if ((this._Filedata != value))
                {
                    this.SendPropertyChanging("Filedata");
                    this.ChangeTracker.RecordOriginalValue("Filedata", this._Filedata);
                    this._Filedata = value;
                    this.SendPropertyChanged("Filedata");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 REC_DATE
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "REC_DATE"
        )]
        public Nullable<DateTime> CreateDate
        {
            get
            {
                return this._CreateDate;
            }
            set
            {
                Nullable<DateTime> oldValue = this._CreateDate;
                if ((oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value)))
                {
                    this.SendPropertyChanging("CreateDate");
                    this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 CHG_DATE
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "CHG_DATE"
        )]
        public Nullable<DateTime> ModifyDate
        {
            get
            {
                return this._ModifyDate;
            }
            set
            {
                Nullable<DateTime> oldValue = this._ModifyDate;
                if ((oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value)))
                {
                    this.SendPropertyChanging("ModifyDate");
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 REC_USER
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "REC_USER"
        )]
        public Nullable<Guid> Creator
        {
            get
            {
                return this._Creator;
            }
            set
            {
                Nullable<Guid> oldValue = this._Creator;
                if ((oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value)))
                {
                    this.SendPropertyChanging("Creator");
                    this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 CHG_USER
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "CHG_USER"
        )]
        public Nullable<Guid> Modifier
        {
            get
            {
                return this._Modifier;
            }
            set
            {
                Nullable<Guid> oldValue = this._Modifier;
                if ((oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value)))
                {
                    this.SendPropertyChanging("Modifier");
                    this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 TYPE
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "TYPE"
        )]
        public Nullable<int> RecordType
        {
            get
            {
                return this._RecordType;
            }
            set
            {
                Nullable<int> oldValue = this._RecordType;
                if ((oldValue.GetValueOrDefault() != value.GetValueOrDefault() || oldValue.HasValue != value.HasValue))
                {
                    this.SendPropertyChanging("RecordType");
                    this.ChangeTracker.RecordOriginalValue("RecordType", this._RecordType);
                    this._RecordType = value;
                    this.SendPropertyChanged("RecordType");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 PARENT
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "PARENT"
        )]
        public Nullable<Guid> Parent
        {
            get
            {
                return this._Parent;
            }
            set
            {
                Nullable<Guid> oldValue = this._Parent;
                // Parent is the tree link that ProjectDocumentsTree writes when a child is added.
                // Changing it here records the old parent and marks the record Modified.
                if (oldValue.HasValue != value.HasValue || (oldValue.HasValue && oldValue.GetValueOrDefault() != value))
                {
                    this.SendPropertyChanging("Parent");
                    this.ChangeTracker.RecordOriginalValue("Parent", this._Parent);
                    this._Parent = value;
                    this.SendPropertyChanged("Parent");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 COPYRELEVANT
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "COPYRELEVANT"
        )]
        public Nullable<int> CopyRelevant
        {
            get
            {
                return this._CopyRelevant;
            }
            set
            {
                Nullable<int> oldValue = this._CopyRelevant;
                if ((oldValue.GetValueOrDefault() != value.GetValueOrDefault() || oldValue.HasValue != value.HasValue))
                {
                    this.SendPropertyChanging("CopyRelevant");
                    this.ChangeTracker.RecordOriginalValue("CopyRelevant", this._CopyRelevant);
                    this._CopyRelevant = value;
                    this.SendPropertyChanged("CopyRelevant");
                }
            }
        }

        /// <summary>
        /// 对应数据库中字段 COMPRESSED
        /// </summary>
        [DataMemberAttribute()]
        [DatabaseFieldMappingAttribute(
            DbField = "COMPRESSED"
        )]
        public Nullable<int> Compressed
        {
            get
            {
                return this._Compressed;
            }
            set
            {
                Nullable<int> oldValue = this._Compressed;
                if ((oldValue.GetValueOrDefault() != value.GetValueOrDefault() || oldValue.HasValue != value.HasValue))
                {
                    this.SendPropertyChanging("Compressed");
                    this.ChangeTracker.RecordOriginalValue("Compressed", this._Compressed);
                    this._Compressed = value;
                    this.SendPropertyChanged("Compressed");
                }
            }
        }

        /// <summary>
        /// Serialized but not mapped. It is still tracked, so setting it also moves the state to
        /// Modified.
        /// </summary>
        [DataMemberAttribute()]
        public string CreatorName {
            get {
                return this._CreatorName;
            }
            set {
                if ((this._CreatorName != value)) {
                    this.SendPropertyChanging("CreatorName");
                    this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
        }

        [DataMemberAttribute()]
        public string ModifierName {
            get {
                return this._ModifierName;
            }
            set {
                if ((this._ModifierName != value)) {
                    this.SendPropertyChanging("ModifierName");
                    this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
                    this.SendPropertyChanged("ModifierName");
                }
            }
        }
        #endregion

        #region 导航属性
        /// <summary>
        /// Project setter. It assigns the reference and copies the project's id into
        /// InternalProjectID, or clears the id when given null. It also tracks the old reference,
        /// then raises the navigation-specific notification, which does not by itself mark the
        /// record Modified.
        /// </summary>
        public virtual Projects.Project Project
        {
            get
            {
                return this._Project;
            }
            set
            {
                if ((this._Project != value))
                {
                    this.SendPropertyChanging("Project");
                    // The old reference is kept so it can be recorded as the original value once
                    // the new one is in place.
                    Projects.Project oldValue = this._Project;
                    // The field must be set before the key is written below. Otherwise the
                    // InternalProjectID setter would see a stale Project with a different id and
                    // set it back to null.
                    this._Project = value;
                    if ((this.IsDeserializing == false))
                    {
                        // Reads through the property, which returns the field that was just
                        // assigned.
                        if ((this.Project != null))
                        {
                            this.InternalProjectID = this._Project.InternalProjectID;
                        }
                        else
                        {
                            // Clearing the project clears the key. The key setter finds Project
                            // null and does not recurse.
                            this.InternalProjectID = default(Nullable<Guid>);
                        }
                        if (this.ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the new project is the one recorded as original, the recorded
                            // entry is dropped instead of stored. For example, changing the
                            // project from P to Q records P, and changing it back to P removes
                            // that entry.
                            if (this.ChangeTracker.OriginalValues.ContainsKey("Project") && this.ChangeTracker.OriginalValues["Project"] == this.Project)
                            {
                                this.ChangeTracker.OriginalValues.Remove("Project");
                            }
                            else
                            {
                                this.ChangeTracker.RecordOriginalValue("Project", oldValue);
                            }
                            // Turns on tracking for a newly attached project that has none yet.
                            if ((this.Project != null) && (this.Project.ChangeTracker.ChangeTrackingEnabled == false))
                            {
                                this.Project.StartTracking();
                            }
                        }
                    }
                    // Raised even while deserializing. It does not go through SendPropertyChanged,
                    // so assigning Project alone leaves the state unchanged; only a real change of
                    // InternalProjectID marks the record Modified.
                    this.SendNavigationPropertyChanged("Project");
                }
            }
        }
        #endregion

        #region Changed-Tracked Notification Support Types and Methods
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Called when when a scalar or complex property value changed -- this excludes navigation properties.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Added and Deleted are kept, so edits to a new record still insert it and edits to a
            // deleted record do not bring it back. Any other state becomes Modified, even with
            // tracking off.
            if ((ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called when any property value is changing -- this includes navigation properties.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            // Raised for both scalar and navigation properties, always before the field is
            // written.
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Called when when any navigation property value changed.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            // Raises only PropertyChanged and leaves the tracker state alone.
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
        #region Changed-Tracked Collection Support Types and Methods
        [DataMemberAttribute(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access and subscribed right away, so every getter path returns
                // a tracker with the handler attached.
                if ((this._changeTracker == null))
                {
                    this._changeTracker = new ObjectChangeTracker(this);
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set
            {
                // Unsubscribes from the tracker being replaced before subscribing to the new one,
                // so the handler is never attached twice or left on a tracker that was swapped
                // out.
                if ((this._changeTracker != null))
                {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if ((this._changeTracker != null))
                {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        /// <summary>
        /// Backing field that the serialization callbacks read directly, so they do not create a
        /// tracker as a side effect.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Implementation of the ObjectStateChanging event handler.
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #endregion

        #region Serialization Handling
        [OnSerializingAttribute()]
        public void OnSerializingMethod(StreamingContext context)
        {
            // No tracker means no recorded original values, so there is nothing to strip and none
            // is created.
            if (_changeTracker == null)
            {
                return;
            }
            // Keys are gathered first and removed afterwards, because removing from a dictionary
            // while enumerating it throws. Original values that are tracked entities, such as the
            // old Project recorded by that setter, are removed before serializing.
            List<string> specialOriginalValueKeys = new List<string>();
            foreach (KeyValuePair<string, object> kvp in ChangeTracker.OriginalValues)
            {
                if (kvp.Value is IObjectWithChangeTracker)
                {
                    specialOriginalValueKeys.Add(kvp.Key);
                }
            }

            specialOriginalValueKeys.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True from the deserializing callback until the deserialized callback. The Project and
        /// InternalProjectID setters check it to skip their cross-syncing.
        /// </summary>
        protected Boolean IsDeserializing { get; private set; }

        [OnDeserializing()]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        [OnDeserializedAttribute()]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Expects the tracker to have been restored with the object, since the field is used
            // directly. It reattaches the tracker to this instance, ends the deserializing phase
            // and then turns tracking on.
            this._changeTracker.Owner = this;
            IsDeserializing = false;
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        /// <summary>
        /// Nesting depth of BeginUpdate calls, together with the tracking flag saved by the
        /// outermost call.
        /// </summary>
        int lockUpdate = 0;
        bool oldChangeTrackingEnabled;
        /// <summary>
        /// Only the outermost call saves the current tracking flag and stops tracking. For example,
        /// Begin takes the count from 0 to 1 and saves the flag, and a nested Begin takes it from 1
        /// to 2 and does nothing more.
        /// </summary>
        public virtual void BeginUpdate() {
            if(lockUpdate++ == 0) {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Each call must pair with one BeginUpdate. Only the call that brings the count back to 0
        /// restores the saved flag; continuing the example, End goes from 2 to 1 with no effect,
        /// and End from 1 to 0 restores it.
        /// </summary>
        public virtual void EndUpdate() {
            if(--this.lockUpdate == 0) {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate is still open.
        /// </summary>
        public Boolean IsLockUpdate {
            get { return lockUpdate != 0; }
        }
    }


    /// <summary>
    /// Collection of project documents. Each constructor passes its list or sequence on to the base
    /// container.
    /// </summary>
    public class ProjectDocuments : LeegooBuilderContainer<ProjectDocument>{

        public ProjectDocuments()
        {

        }

        public ProjectDocuments(List<ProjectDocument> list) : base(list)
        {

        }

        public ProjectDocuments(IEnumerable<ProjectDocument> collection) : base(collection)
        {

        }

    }

    
    /// <summary>
    /// Tree of project documents whose parent links come from ProjectTextID and Parent.
    /// </summary>
    public class ProjectDocumentsTree : TreeStructure<ProjectDocument> {
        
        public ProjectDocumentsTree() {
        }
        
        public ProjectDocumentsTree(ProjectDocument rootItemValue) : 
                base(rootItemValue) {
        }

        /// <summary>
        /// Builds the whole tree from a flat list. The creator is given the names of the key
        /// property and the parent property, and the bulk build is bracketed by BeginInit and
        /// EndInit.
        /// </summary>
        public ProjectDocumentsTree(IList<ProjectDocument> list) {
            this.BeginInit();
            // These strings must match the property names on ProjectDocument.
            TreeStructureCreator treeStructureCreator = new TreeStructureCreator("ProjectTextID", "Parent");
            treeStructureCreator.CreateAllTreeStructureItems(this, list);
            this.EndInit();
        }

        protected override void OnValueChanged(TreeStructureEventArgs<ProjectDocument> e) {
            if(IsDeserializing) {
                return;
            }
            if(IsLoading) {
                return;
            }
        }
        /// <summary>
        /// Skips changes made while deserializing or loading, so Parent values that were just read
        /// in are not rewritten or marked Modified.
        /// </summary>
        protected override void OnTreeItemChanged(TreeStructureEventArgs<ProjectDocument> e) {
            if(this.IsDeserializing) {
                return;
            }
            if(this.IsLoading) {
                return;
            }

            TreeStructureItem<ProjectDocument> item = e.TreeItem;
            switch(e.Change) {
                case ETreeItemEvent.ChildAdded:
                    // Stores the parent's key on the new child, so its Parent always names the
                    // item it was added under. For example, adding X under an item whose
                    // ProjectTextID is G sets X.Parent to G through the tracked setter.
                    item.Children[e.Index].Value.Parent = item.Value.ProjectTextID;
                    break;
                // Removals and other tree changes leave Parent as it is.
                default: break;
            }
        }
    }

 }
