/*
 * Maps one row of SYS_CUSTOMIZEPO, a field entry of a system view linked to a SystemViewSchema
 * header, and tracks edits to it. Each mapped setter ignores an equal value; otherwise it raises
 * PropertyChanging, records the old value, stores the new one and raises PropertyChanged.
 * PropertyChanged marks the object Modified unless it is Added or Deleted. Several setters chain
 * further work: FieldName, Status and SysCodeFunctionType announce derived flags, while IsViewOnly
 * and EditableAfterRelease clear each other. Description, Tooltip and LanguageCustomTableHeader
 * are in-memory extras with no column. Serialization callbacks prune related-object originals and
 * re-enable tracking after reading, and BeginUpdate and EndUpdate suspend tracking for nested
 * batches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    #region SystemView
    /// <summary>
    /// IsReadOnly, IsSpecial, SysCodeFunction and IsSysCodeColumn are recomputed from the stored
    /// columns on every read. They have neither a column mapping nor a data member.
    /// </summary>
    [DataContract]
    [DatabaseTableMapping("SYS_CUSTOMIZEPO")]
    public class SystemView : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        /// <summary>
        /// Backing fields for Description, LanguageCustomTableHeader and Tooltip. None has a column
        /// mapping or a data member, so their values exist only in memory.
        /// </summary>
        private string description;
        private LanguageCustomTableHeaderItem languageCustomTableHeader;
        private string tooltip;
        /// <summary>
        /// Stored by the repository constructor and exposed through the SystemViewsRepository
        /// property.
        /// </summary>
        private ISystemViewsRepository systemViewsRepository;
        /// <summary>
        /// These public backing fields share their column mappings with the properties below.
        /// Writing them directly skips tracking, notifications and the rules chained into the
        /// setters.
        /// </summary>
        [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEPO_ID", IsPrimaryKey = true)]
        public Guid _SystemViewItemID;
        [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEKP_ID")]
        public Guid? _SystemViewHeaderID;
        [DatabaseFieldMapping(DbField = "MODNAME")]
        [DatabaseFieldSize(50)]
        public string _ModuleName;
        [DatabaseFieldMapping(DbField = "TABNAME")]
        [DatabaseFieldSize(50)]
        public string _ReferenceName;
        [DatabaseFieldMapping(DbField = "FIELDNAME")]
        [DatabaseFieldSize(500)]
        public string _FieldName;
        [DatabaseFieldMapping(DbField = "STATUS")]
        [DatabaseFieldSize(5)]
        public string _Status;
        [DatabaseFieldMapping(DbField = "POSI")]
        public int? _SequentialNumber;
        [DatabaseFieldMapping(DbField = "VIEWONLY")]
        public int? _IsViewOnly;
        [DatabaseFieldMapping(DbField = "ANWEISUNG")]
        [DatabaseFieldSize(50)]
        public string _PricingRequirement;
        [DatabaseFieldMapping(DbField = "NACHKOMMASTELLEN")]
        public int? _Digits;
        [DatabaseFieldMapping(DbField = "VIEWCODE")]
        [DatabaseFieldSize(5)]
        public string _PricingDialogView;
        /// <summary>
        /// Holds the data type as a name string; the DataType property converts between this string
        /// and the FieldDataType enum.
        /// </summary>
        [DatabaseFieldMapping(DbField = "DATATYP")]
        [DatabaseFieldSize(50)]
        public string _DataType;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        [DatabaseFieldMapping(DbField = "TABNO")]
        public int? _ReferenceNumber;
        [DatabaseFieldMapping(DbField = "FIXED")]
        public int? _Fixed;
        [DatabaseFieldMapping(DbField = "FIELDCATEGORY")]
        public int? _FieldCategory;
        [DatabaseFieldMapping(DbField = "COMMENT")]
        [DatabaseFieldSize(500)]
        public string _Comment;
        [DatabaseFieldMapping(DbField = "ALIGNMENT")]
        public int? _Alignment;
        [DatabaseFieldMapping(DbField = "FONTFORMAT")]
        [DatabaseFieldSize(-1)]
        public string _FontFormat;
        [DatabaseFieldMapping(DbField = "REQUIRED")]
        public int? _Required;
        [DatabaseFieldMapping(DbField = "TITLE")]
        public int? _Title;
        [DatabaseFieldMapping(DbField = "EDITAFTERRELEASE")]
        public int? _EditableAfterRelease;
        [DatabaseFieldMapping(DbField = "SYSCODE_FUNC_TYPE")]
        public int? _SysCodeFunctionType;
        [DatabaseFieldMapping(DbField = "FONT_ATTRIBUTES")]
        [DatabaseFieldSize(-1)]
        public string _FontAttributes;
        /// <summary>
        /// Display names with no column mapping, carried as data members through their properties.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;
        /// <summary>
        /// Backing field for the header navigation property; it is not serialized.
        /// </summary>
        private SystemViewSchema _SystemViewHeader;

        /// <summary>
        /// True only when Status equals SystemViewHelper.FullReadOnly. OnStatusChanged raises a
        /// change notice for it whenever Status changes.
        /// </summary>
        public bool IsReadOnly { 
            get 
            {
                if (Status == SystemViewHelper.FullReadOnly)
                    return true;
                 return false; 
            } 
            set
            { 
                // Do Nothing
            }
        }

        /// <summary>
        /// Converts the stored SysCodeFunctionType code through SystemViewHelper on every read.
        /// IsSysCodeColumn is true for any result other than None.
        /// </summary>
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.SysCodeFunctionsType SysCodeFunction { get { return SystemViewHelper.ToSysCodeFunction(SysCodeFunctionType); } }

        public Boolean IsSysCodeColumn { get { return SysCodeFunction != ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.SysCodeFunctionsType.None; } }

        /// <summary>
        /// Marker rows are recognised by the literal field names NewColumn and EmptyField. A title
        /// line is any row whose Title is above zero; a null Title fails the lifted comparison and
        /// does not count.
        /// </summary>
        public Boolean IsSpecailNewColumn { get { return FieldName == "NewColumn"; } }
        public Boolean IsSpecailEmptyField { get { return FieldName == "EmptyField"; } }
        public Boolean IsSpecailTitleLine { get { return Title > 0; } }
        /// <summary>
        /// True when any of the three markers applies; assignments to it are ignored. A FieldName
        /// change raises a notice for it through OnFieldNameChanged.
        /// </summary>
        public Boolean IsSpecial { 
            get
            {
                return (IsSpecailNewColumn || IsSpecailEmptyField || IsSpecailTitleLine);
            } 
            set
            {
            
            }
        }

        /// <summary>
        /// Joins ReferenceName and FieldName with a dot, for example "TAB1.COL1". A null part
        /// becomes empty, so a null FieldName gives "TAB1.".
        /// </summary>
        public override string ToString()
        {
            return ReferenceName + "." + FieldName;
        }

        /// <summary>
        /// Returns the given term if there is one, else FieldName, else an empty string, so the
        /// result is never null.
        /// </summary>
        public string GetTermID(string term = null)
        {
            return term ?? FieldName ?? "";
        }

        /// <summary>
        /// Unlike the mapped properties, these three setters skip the equality check and use
        /// SendNavigationPropertyChanged. Every assignment raises PropertyChanged, but none marks
        /// the object Modified.
        /// </summary>
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                SendNavigationPropertyChanged("Description");
            }
        }

        public LanguageCustomTableHeaderItem LanguageCustomTableHeader
        {
            get { return languageCustomTableHeader; }
            set
            {
                languageCustomTableHeader = value;
                SendNavigationPropertyChanged("LanguageCustomTableHeader");
            }
        }

        public string Tooltip
        {
            get { return tooltip; }
            set
            {
                tooltip = value;
                SendNavigationPropertyChanged("Tooltip");
            }
        }


        #region Basic Methods

        public SystemView()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor and only stores the repository.
        /// </summary>
        public SystemView(ISystemViewsRepository systemViewsRepository) : this()
        {
            this.systemViewsRepository = systemViewsRepository;
        }

        public ISystemViewsRepository SystemViewsRepository
        {
            get { return systemViewsRepository; }
            set { systemViewsRepository = value; }
        }

        #endregion

        #region Primitive Properties

        /// <summary>
        /// Primary key. Once tracking is on, it may change only while the object is Added;
        /// otherwise the setter throws after PropertyChanging has been raised. It records no
        /// original value.
        /// </summary>
        [DataMember]
        [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEPO_ID", IsPrimaryKey = true)]
        public Guid SystemViewItemID
        {
            get { return _SystemViewItemID; }
            set
            {
                if (_SystemViewItemID != value)
                {
                    SendPropertyChanging("SystemViewItemID");
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'SystemViewItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _SystemViewItemID = value;
                    SendPropertyChanged("SystemViewItemID");
                }
            }
        }
        /// <summary>
        /// Nullable foreign key to the header. Outside deserialization, an attached header with
        /// another ID is detached first. Detaching runs the navigation setter, which sets this key
        /// to null in a nested call; the outer setter then stores the requested value. For example,
        /// with header A attached, setting B moves the key from A to null to B, raises
        /// PropertyChanged twice and leaves no header.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "SYS_CUSTOMIZEKP_ID")]
        public Guid? SystemViewHeaderID
        {
            get { return _SystemViewHeaderID; }
            set
            {
                if (_SystemViewHeaderID != value)
                {
                    SendPropertyChanging("SystemViewHeaderID");
                    ChangeTracker.RecordOriginalValue("SystemViewHeaderID", _SystemViewHeaderID);
                    if (!IsDeserializing)
                    {
                        if (SystemViewHeader != null && SystemViewHeader.SystemViewHeaderID != value)
                        {
                            SystemViewHeader = null;
                        }
                    }
                    _SystemViewHeaderID = value;
                    SendPropertyChanged("SystemViewHeaderID");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "MODNAME")]
        [DatabaseFieldSize(50)]
        public string ModuleName
        {
            get { return _ModuleName; }
            set
            {
                if (_ModuleName != value)
                {
                    SendPropertyChanging("ModuleName");
                    ChangeTracker.RecordOriginalValue("ModuleName", _ModuleName);
                    _ModuleName = value;
                    SendPropertyChanged("ModuleName");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "TABNAME")]
        [DatabaseFieldSize(50)]
        public string ReferenceName
        {
            get { return _ReferenceName; }
            set
            {
                if (_ReferenceName != value)
                {
                    SendPropertyChanging("ReferenceName");
                    ChangeTracker.RecordOriginalValue("ReferenceName", _ReferenceName);
                    _ReferenceName = value;
                    SendPropertyChanged("ReferenceName");
                }
            }
        }
        /// <summary>
        /// After its own notice, OnFieldNameChanged announces IsSpecial, because two of its markers
        /// depend on this value.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "FIELDNAME")]
        [DatabaseFieldSize(500)]
        public string FieldName
        {
            get { return _FieldName; }
            set
            {
                if (_FieldName != value)
                {
                    SendPropertyChanging("FieldName");
                    ChangeTracker.RecordOriginalValue("FieldName", _FieldName);
                    _FieldName = value;
                    SendPropertyChanged("FieldName");
                    OnFieldNameChanged();
                }
            }
        }
        /// <summary>
        /// Going through SendPropertyChanged also applies the Modified rule, which the FieldName
        /// change has already met.
        /// </summary>
        private void OnFieldNameChanged()
        {
            SendPropertyChanged("IsSpecial");
        }
        /// <summary>
        /// Five-character status code. OnStatusChanged then announces IsReadOnly, which is derived
        /// from this value.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "STATUS")]
        [DatabaseFieldSize(5)]
        public string Status
        {
            get { return _Status; }
            set
            {
                if (_Status != value)
                {
                    SendPropertyChanging("Status");
                    ChangeTracker.RecordOriginalValue("Status", _Status);
                    _Status = value;
                    SendPropertyChanged("Status");
                    OnStatusChanged();
                }
            }
        }
        private void OnStatusChanged()
        {
            SendPropertyChanged("IsReadOnly");
        }
        /// <summary>
        /// POSI position value; it is stored as given, with no ordering or range check here.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "POSI")]
        public int? SequentialNumber
        {
            get { return _SequentialNumber; }
            set
            {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }
        /// <summary>
        /// A nonzero value sets EditableAfterRelease to 0 through OnIsViewOnlyChanged. The paired
        /// rule on EditableAfterRelease does the reverse.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "VIEWONLY")]
        public int? IsViewOnly
        {
            get { return _IsViewOnly; }
            set
            {
                if (_IsViewOnly != value)
                {
                    SendPropertyChanging("IsViewOnly");
                    ChangeTracker.RecordOriginalValue("IsViewOnly", _IsViewOnly);
                    _IsViewOnly = value;
                    SendPropertyChanged("IsViewOnly");
                    OnIsViewOnlyChanged();
                }
            }
        }
        /// <summary>
        /// Convert.ToBoolean treats a boxed nonzero int as true and null as false. So IsViewOnly =
        /// 1 forces EditableAfterRelease to 0, while 0 or null leaves it unchanged.
        /// </summary>
        private void OnIsViewOnlyChanged()
        {
            if (Convert.ToBoolean(IsViewOnly))
            {
                EditableAfterRelease = 0;
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "ANWEISUNG")]
        [DatabaseFieldSize(50)]
        public string PricingRequirement
        {
            get { return _PricingRequirement; }
            set
            {
                if (_PricingRequirement != value)
                {
                    SendPropertyChanging("PricingRequirement");
                    ChangeTracker.RecordOriginalValue("PricingRequirement", _PricingRequirement);
                    _PricingRequirement = value;
                    SendPropertyChanged("PricingRequirement");
                }
            }
        }
        /// <summary>
        /// Number of decimal digits, stored unchecked; null is allowed.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "NACHKOMMASTELLEN")]
        public int? Digits
        {
            get { return _Digits; }
            set
            {
                if (_Digits != value)
                {
                    SendPropertyChanging("Digits");
                    ChangeTracker.RecordOriginalValue("Digits", _Digits);
                    _Digits = value;
                    SendPropertyChanged("Digits");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "VIEWCODE")]
        [DatabaseFieldSize(5)]
        public string PricingDialogView
        {
            get { return _PricingDialogView; }
            set
            {
                if (_PricingDialogView != value)
                {
                    SendPropertyChanging("PricingDialogView");
                    ChangeTracker.RecordOriginalValue("PricingDialogView", _PricingDialogView);
                    _PricingDialogView = value;
                    SendPropertyChanged("PricingDialogView");
                }
            }
        }
        /// <summary>
        /// Stored as the enum's name. The setter turns a value into its ToString text, or null, and
        /// compares strings, so assigning the same enum value fires nothing. The recorded original
        /// is the previous string, not an enum value. Every read converts back through
        /// FieldDataTypeHelper.FieldDataTypeByName.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "DATATYP")]
        [DatabaseFieldSize(50)]
        public ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.FieldDataType? DataType
        {
            get { return FieldDataTypeHelper.FieldDataTypeByName(_DataType); }
            set
            {
                string fieldDataType = value.HasValue ? value.ToString() : null;
                if (_DataType != fieldDataType)
                {
                    SendPropertyChanging("DataType");
                    ChangeTracker.RecordOriginalValue("DataType", _DataType);
                    _DataType = fieldDataType;
                    SendPropertyChanged("DataType");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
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
        [DataMember]

        [DatabaseFieldMapping(DbField = "REC_USER")]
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
        [DataMember]

        [DatabaseFieldMapping(DbField = "CHG_USER")]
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
        /// <summary>
        /// Numeric companion to ReferenceName; the two are set independently and not checked
        /// against each other here.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "TABNO")]
        public int? ReferenceNumber
        {
            get { return _ReferenceNumber; }
            set
            {
                if (_ReferenceNumber != value)
                {
                    SendPropertyChanging("ReferenceNumber");
                    ChangeTracker.RecordOriginalValue("ReferenceNumber", _ReferenceNumber);
                    _ReferenceNumber = value;
                    SendPropertyChanged("ReferenceNumber");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "FIXED")]
        public int? Fixed
        {
            get { return _Fixed; }
            set
            {
                if (_Fixed != value)
                {
                    SendPropertyChanging("Fixed");
                    ChangeTracker.RecordOriginalValue("Fixed", _Fixed);
                    _Fixed = value;
                    SendPropertyChanged("Fixed");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "FIELDCATEGORY")]
        public int? FieldCategory
        {
            get { return _FieldCategory; }
            set
            {
                if (_FieldCategory != value)
                {
                    SendPropertyChanging("FieldCategory");
                    ChangeTracker.RecordOriginalValue("FieldCategory", _FieldCategory);
                    _FieldCategory = value;
                    SendPropertyChanged("FieldCategory");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "COMMENT")]
        [DatabaseFieldSize(500)]
        public string Comment
        {
            get { return _Comment; }
            set
            {
                if (_Comment != value)
                {
                    SendPropertyChanging("Comment");
                    ChangeTracker.RecordOriginalValue("Comment", _Comment);
                    _Comment = value;
                    SendPropertyChanged("Comment");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "ALIGNMENT")]
        public int? Alignment
        {
            get { return _Alignment; }
            set
            {
                if (_Alignment != value)
                {
                    SendPropertyChanging("Alignment");
                    ChangeTracker.RecordOriginalValue("Alignment", _Alignment);
                    _Alignment = value;
                    SendPropertyChanged("Alignment");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "FONTFORMAT")]
        [DatabaseFieldSize(-1)]
        public string FontFormat
        {
            get { return _FontFormat; }
            set
            {
                if (_FontFormat != value)
                {
                    SendPropertyChanging("FontFormat");
                    ChangeTracker.RecordOriginalValue("FontFormat", _FontFormat);
                    _FontFormat = value;
                    SendPropertyChanged("FontFormat");
                }
            }
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "REQUIRED")]
        public int? Required
        {
            get { return _Required; }
            set
            {
                if (_Required != value)
                {
                    SendPropertyChanging("Required");
                    ChangeTracker.RecordOriginalValue("Required", _Required);
                    _Required = value;
                    SendPropertyChanged("Required");
                }
            }
        }
        /// <summary>
        /// Any value above zero makes the row a title line for IsSpecial.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "TITLE")]
        public int? Title
        {
            get { return _Title; }
            set
            {
                if (_Title != value)
                {
                    SendPropertyChanging("Title");
                    ChangeTracker.RecordOriginalValue("Title", _Title);
                    _Title = value;
                    SendPropertyChanged("Title");
                }
            }
        }
        /// <summary>
        /// A nonzero value sets IsViewOnly to 0 through OnEditableAfterReleaseChanged.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "EDITAFTERRELEASE")]
        public int? EditableAfterRelease
        {
            get { return _EditableAfterRelease; }
            set
            {
                if (_EditableAfterRelease != value)
                {
                    SendPropertyChanging("EditableAfterRelease");
                    ChangeTracker.RecordOriginalValue("EditableAfterRelease", _EditableAfterRelease);
                    _EditableAfterRelease = value;
                    SendPropertyChanged("EditableAfterRelease");
                    OnEditableAfterReleaseChanged();
                }
            }
        }
        /// <summary>
        /// Mirror of OnIsViewOnlyChanged. For example, EditableAfterRelease = 1 sets IsViewOnly to
        /// 0; that setter runs OnIsViewOnlyChanged, which reads 0 as false and stops. Through these
        /// setters the pair therefore never loops and never ends with both flags nonzero.
        /// </summary>
        private void OnEditableAfterReleaseChanged()
        {
            if (Convert.ToBoolean(EditableAfterRelease))
            {
                IsViewOnly = 0;
            }
        }
        /// <summary>
        /// Numeric code read by SystemViewHelper.ToSysCodeFunction. OnSysCodeFunctionTypeChanged
        /// then announces both derived properties.
        /// </summary>
        [DataMember]

        [DatabaseFieldMapping(DbField = "SYSCODE_FUNC_TYPE")]
        public int? SysCodeFunctionType
        {
            get { return _SysCodeFunctionType; }
            set
            {
                if (_SysCodeFunctionType != value)
                {
                    SendPropertyChanging("SysCodeFunctionType");
                    ChangeTracker.RecordOriginalValue("SysCodeFunctionType", _SysCodeFunctionType);
                    _SysCodeFunctionType = value;
                    SendPropertyChanged("SysCodeFunctionType");
                    OnSysCodeFunctionTypeChanged();
                }
            }
        }
        /// <summary>
        /// Both notices go through SendPropertyChanged, so they also apply the Modified rule.
        /// </summary>
        private void OnSysCodeFunctionTypeChanged()
        {
            SendPropertyChanged("SysCodeFunction");
            SendPropertyChanged("IsSysCodeColumn");
        }
        [DataMember]

        [DatabaseFieldMapping(DbField = "FONT_ATTRIBUTES")]
        [DatabaseFieldSize(-1)]
        public string FontAttributes
        {
            get { return _FontAttributes; }
            set
            {
                if (_FontAttributes != value)
                {
                    SendPropertyChanging("FontAttributes");
                    ChangeTracker.RecordOriginalValue("FontAttributes", _FontAttributes);
                    _FontAttributes = value;
                    SendPropertyChanged("FontAttributes");
                }
            }
        }
        /// <summary>
        /// Has no column mapping, yet setting it records an original value and marks the object
        /// Modified.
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
        #endregion

        #region Navigation Properties
        /// <summary>
        /// The new header is stored before the key is synced, so the nested SystemViewHeaderID
        /// setter sees a matching header and leaves it attached. Because the key is nullable here,
        /// assigning null also clears the key.
        /// </summary>
        public virtual SystemViewSchema SystemViewHeader
        {
            get { return _SystemViewHeader; }
            set
            {
                if (!ReferenceEquals(_SystemViewHeader, value))
                {
                    SendPropertyChanging("SystemViewHeader");
                    var previousValue = _SystemViewHeader;
                    _SystemViewHeader = value;
                    if (!IsDeserializing)
                    {
                        if (SystemViewHeader != null)
                        {
                            SystemViewHeaderID = _SystemViewHeader.SystemViewHeaderID;
                        }
                        else
                        {
                            SystemViewHeaderID = null;
                        }
                        // Records the replaced header as an original value. Setting it back to the
                        // recorded original removes that entry, so a sequence A to B to A leaves
                        // no pending navigation change.
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("SystemViewHeader") && ChangeTracker.OriginalValues["SystemViewHeader"] == SystemViewHeader)
                            {
                                ChangeTracker.OriginalValues.Remove("SystemViewHeader");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("SystemViewHeader", previousValue);
                            }
                            // A newly attached header whose tracking is off gets StartTracking, so
                            // edits made through it are recorded.
                            if (SystemViewHeader != null && !SystemViewHeader.ChangeTracker.ChangeTrackingEnabled)
                            {
                                SystemViewHeader.StartTracking();
                            }
                        }
                    }
                    // Uses the navigation notifier, which does not touch the state; any state
                    // change has already come from the key setter.
                    SendNavigationPropertyChanged("SystemViewHeader");
                }
            }
        }
        #endregion

        #region ChangeTracking

        #region INotifyPropertyChanged Members

        /// <summary>
        /// This event is raised when a new value has been set for a property
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Explicit accessors forward subscriptions to the private _propertyChanged event,
            // which the two Send methods raise.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Method that performs the property change event propagation for updates to non-navigation properties
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Any state other than Added or Deleted becomes Modified, so an insert or delete is
            // not turned into an update.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Method that performs the property change event propagation for updates to navigation properties
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region INotifyPropertyChanging Members

        /// <summary>
        /// This event is raised when a new value has been set for a property
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging
        {
            // Forwards subscriptions to _propertyChanging, which SendPropertyChanging raises
            // before each mapped value changes.
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }
        private event PropertyChangingEventHandler _propertyChanging;

        /// <summary>
        /// Method that performs the property changing event propagation
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Order 1000 puts the tracker after every data member that has no explicit order.
        /// </summary>
        [DataMember(Order=1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // On first access, creates a tracker owned by this object and subscribes the state
            // handler.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Moves the handler subscription from the old tracker to the new one, so a replaced
            // tracker stops calling back into this object.
            set
            {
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
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// This method is called after an object has been changed and passes an
        /// event argument indicating whether the state of the object is changing
        /// </summary>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        /// <summary>
        /// This method is called by the framework when the containing object is being
        /// serialized. In it we set a flag on the parent object indicating that a
        /// child of its object graph (i.e., an object with a serialization path to the parent)
        /// is currently being serialized.
        /// </summary>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // If the change tracker is null at this point, we know we didn't 
            // serialize this object directly from the object context, so we 
            // just return immediately. 
            if (_changeTracker == null) return;

            // Otherwise, we should remove any original values that represent
            // related objects because they will be populated in the new object
            // on the receiving end.  The related objects will have already been
            // serialized by this point because they are oncontacted before this object.
            List<String> originalValuesToRemove = new List<String>();
            // Keys are gathered in this pass and removed in the next, rather than inside the
            // foreach.
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    originalValuesToRemove.Add(originalValue.Key);
                }
            }
            originalValuesToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// True only between the deserializing and deserialized callbacks. The key and navigation
        /// setters read it to skip syncing while members are filled in.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// The flag is cleared before tracking is enabled, so from here on the setters both sync
        /// the header and record changes.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Set the ChangeTracker back into the object since it doesn't get serialized
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }


        #endregion

        #region lock boost up

        /// <summary>
        /// Opens a nested update scope; only the outermost call saves the tracking setting and
        /// stops tracking. For example, Begin, Begin, End, End moves lockUpdate through 1, 2, 1, 0,
        /// and only the last End restores the setting.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// The call that brings the counter back to zero restores the setting saved by the
        /// outermost BeginUpdate.
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// Nesting depth, plus the tracking setting saved when the depth left zero; all scopes on
        /// this instance share them.
        /// </summary>
        int lockUpdate;
        bool oldChangeTrackingEnabled;

        /// <summary>
        /// True while at least one BeginUpdate has not yet been matched by an EndUpdate.
        /// </summary>
        public Boolean IsLockUpdate
        {
            get { return lockUpdate != 0; }
        }

        #endregion

    }
    #endregion
}
