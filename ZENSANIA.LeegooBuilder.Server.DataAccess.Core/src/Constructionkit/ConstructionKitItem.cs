/*
 * Holds one row of a construction kit structure. The public underscore fields carry the database
 * column mapping, and the properties of the same names add change notification and original-value
 * recording through an ObjectChangeTracker. Navigation properties (Element, ConstructionKitHeader,
 * ReferenceItem) keep their matching ID fields in step with the referenced object. The
 * IsDeserializing flag switches off that syncing and the derived side effects (title and status
 * reactions) while a serialized item is being rebuilt. BeginUpdate and EndUpdate nest around work
 * that must run with tracking stopped, and they must be called in pairs.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Linq;
    using global::System.Runtime.Serialization;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
    // using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Helpers;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

    /// <summary>
    /// Each mapped column appears twice: as a public underscore field with the mapping attribute,
    /// and as a [DataMember] property with the same mapping. Writing an underscore field directly
    /// skips the PropertyChanging and PropertyChanged events, the original-value recording and the
    /// Modified state that the property setter provides.
    /// </summary>
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("STAMM_BAUKASTEN")]
    public class ConstructionKitItem : IConstructionKitItem, ICreatorModifier, IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IControlFields, IBaseControlFields
    {
        #region Properties

        /// <summary>
        /// Primary key of the row. Once tracking is on, its property setter rejects changes unless
        /// the tracker state is Added, and unlike the other setters it records no original value.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_ID", IsPrimaryKey = true)]
        public global::System.Guid _MasterStructureItemID;
        [DatabaseFieldMapping(DbField = "BGRNR")]
        [DatabaseFieldSize(25)]
        public string _CatalogueID;
        [DatabaseFieldMapping(DbField = "POSI")]
        public Nullable<int> _SequentialNumber;
        /// <summary>
        /// A null parent marks the item as the root of its structure. IsRoot, GetIconIndex and
        /// ForeignRootElement all depend on this.
        /// </summary>
        [DatabaseFieldMapping(DbField = "PAREN")]
        public Nullable<global::System.Guid> _ParentItemID;
        /// <summary>
        /// Kept in step with ReferenceItem. Assigning ReferenceItem writes this ID, and assigning a
        /// different ID here drops a ReferenceItem that no longer matches.
        /// </summary>
        [DatabaseFieldMapping(DbField = "ALTERN")]
        public Nullable<global::System.Guid> _AlternativeItemID;
        [DatabaseFieldMapping(DbField = "MENGE")]
        public Nullable<double> _Quantity;
        /// <summary>
        /// Kept in step with Element in the same two-way manner as AlternativeItemID and
        /// ReferenceItem.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Nullable<global::System.Guid> _InternalElementID;
        /// <summary>
        /// Kept in step with ConstructionKitHeader. ForeignRootElement also compares it with the
        /// element's own MasterStructureID.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTENKP_ID")]
        public Nullable<global::System.Guid> _MasterStructureID;
        /// <summary>
        /// IsFuturePosition compares this value with DateTime.Today. A null value makes the lifted
        /// comparison false, so an item without a start date never counts as future.
        /// </summary>
        [DatabaseFieldMapping(DbField = "GUEVON")]
        public Nullable<global::System.DateTime> _DateValidFrom;
        [DatabaseFieldMapping(DbField = "GUEBIS")]
        public Nullable<global::System.DateTime> _DateValidTo;
        /// <summary>
        /// Flag columns such as this one are stored as nullable ints rather than bools, so null, 0
        /// and other values stay distinct.
        /// </summary>
        [DatabaseFieldMapping(DbField = "ALWAYS")]
        public Nullable<int> _IsAlwaysSelected;
        [DatabaseFieldMapping(DbField = "CONFIR_")]
        public Nullable<int> _MustBeConfirmed;
        [DatabaseFieldMapping(DbField = "RULETXT")]
        [DatabaseFieldSize(255)]
        public string _RuleText;
        [DatabaseFieldMapping(DbField = "MENGEHERKUNFT")]
        public Nullable<int> _DifferingQuantitySource;
        /// <summary>
        /// IsTitle is true only for values greater than 0. Null and 0 both read as not a title, and
        /// changing this value through its property triggers OnIsTitleItemChanged.
        /// </summary>
        [DatabaseFieldMapping(DbField = "ISTITLE")]
        public Nullable<int> _IsTitleItem;
        /// <summary>
        /// The raw int behind RelevanceType. The enum property only casts, so a stored number with
        /// no matching enum member is passed through unchanged.
        /// </summary>
        [DatabaseFieldMapping(DbField = "RELEVANTTYP")]
        public Nullable<int> _Relevance;
        [DatabaseFieldMapping(DbField = "NOCOHERENCE")]
        public Nullable<int> _NoCoherence;
        [DatabaseFieldMapping(DbField = "SOURCING")]
        public Nullable<int> _HasSourcing;
        [DatabaseFieldMapping(DbField = "LFDNR")]
        [DatabaseFieldSize(10)]
        public string _LFDNR;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public Nullable<global::System.DateTime> _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public Nullable<global::System.DateTime> _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Nullable<global::System.Guid> _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Nullable<global::System.Guid> _Modifier;
        /// <summary>
        /// A one-character code. StatusType reads its first character's numeric code as the enum
        /// value and writes the enum value back as a single character.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STATUS")]
        [DatabaseFieldSize(1)]
        public string _Status;

        /// <summary>
        /// Has no database mapping, unlike the fields above. The CreatorName property is still
        /// serialized and still records original values.
        /// </summary>
        public string _CreatorName;

        public string _ModifierName;

        /// <summary>
        /// Backing fields for the navigation properties. None of them carries a database mapping.
        /// </summary>
        private RuleHeaders _RuleHeaders;
        private ConstructionKitCustomDefinitionValues _ConstructionKitCustomDefinitionValues;
        private ConstructionKit _AlternativeItems;
        private ConstructionKitItem _ReferenceItem;
        private ConstructionKitHeader _ConstructionKitHeader;
        private Element _Element;
        /// <summary>
        /// Created lazily by the ChangeTracker getter, which also subscribes
        /// HandleObjectStateChanging. OnDeserializedMethod reads this field directly.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// True only when an Element is attached and the item's own CatalogueID differs from the
        /// element's. For example, item "A" with element "B" gives true, and a null Element gives
        /// false whatever the item holds. A null item ID against a non-null element ID also counts
        /// as different.
        /// </summary>
        public bool CanRestoreCatalogueID
        {
            get
            {
                if (Element == null)
                    return false;

                if (CatalogueID == Element.CatalogueID)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Prefers the item's own catalogue ID and falls back to the element's. An empty string is
        /// treated like null, so "" falls through to Element. With no Element the result is null.
        /// </summary>
        public string CatalogueIDEffective 
        {
            get
            {
                if (!string.IsNullOrEmpty(CatalogueID))
                    return CatalogueID;

                return Element?.CatalogueID;
            }
        }

        /// <summary>
        /// Gets the custom definition values.
        /// </summary>
        /// <value>
        /// The custom definition values.
        /// </value>
        public ConstructionKitCustomDefinitionValues CustomDefinitionValues => ConstructionKitCustomDefinitionValues;

        /// <summary>
        /// Gets or sets the dependencies.
        /// </summary>
        /// <value>
        /// The dependencies.
        /// </value>
        public CombinationMatrixContraints Dependencies { get; set; }

        #region HasAlternativeItems

        /// <summary>
        /// Delegates to the tree node. TreeItem must be assigned before this is read, because
        /// nothing here guards against a null node.
        /// </summary>
        public bool HasAlternativeItems => TreeItem.HasAlternativeItems();

        #endregion

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description => Element?.DescriptionInLoginLanguage;

        /// <summary>
        /// Beschreibung in der Anmeldesprache ohne Zusatztext.
        /// </summary>
        /// <value>
        /// Die Beschreibung ohne Zusatztext.
        /// </value>
        public string DescriptionWithoutComment => Element?.DescriptionInLoginLanguageWithoutComment;

        /// <summary>
        /// Is the KitItem the root element?
        /// </summary>
        public bool IsRoot => !ParentItemID.HasValue;

        /// <summary>
        /// Is the KitItem a classification element?
        /// </summary>
        public bool IsClassification => Element?.IsClassification == true;

        /// <summary>
        /// Gets a value indicating whether the item only becomes valid after today.
        /// </summary>
        public bool IsFuturePosition => DateValidFrom > DateTime.Today;

        /// <summary>
        /// Gets a value indicating whether this instance is priced.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is priced; otherwise, <c>false</c>.
        /// </value>
        public bool IsPriced => Element?.IsPriced == true;

        /// <summary>
        /// Gets a value indicating whether this instance is pricelist.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is pricelist; otherwise, <c>false</c>.
        /// </value>
        public bool IsPriceList => Element?.IsPriceList == true;

        /// <summary>
        /// Is the KitItem a text element?
        /// </summary>
        public bool IsText => Element?.IsText == true;

        /// <summary>
        /// Position of this item in a tree of construction kit items. It is only set from outside
        /// through the TreeItem property.
        /// </summary>
        private TreeStructureItem<ConstructionKitItem> _TreeItem;
        /// <summary>
        /// Supplied either by the second constructor or through the ConstructionKitRepository
        /// property. It stays null when the parameterless constructor is used.
        /// </summary>
        private IConstructionKitRepository constructionKitRepository;
        /// <summary>
        /// Nesting depth of BeginUpdate calls. Only the transition from 0 to 1 and the transition
        /// back to 0 change the tracking state.
        /// </summary>
        private int lockUpdate;
        /// <summary>
        /// Tracking state captured at the outermost BeginUpdate and restored by the matching
        /// outermost EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Holds no data of its own. RefreshData toggles it only to produce PropertyChanged events
        /// named "RefreshDataSignal".
        /// </summary>
        private bool _RefreshDataSignal;
        /// <summary>
        /// Only a signal to trigger the data refresh process.
        /// </summary>
        /// <value>
        /// <c>true</c> if [refresh data signal]; otherwise, <c>false</c>.
        /// </value>
        public bool RefreshDataSignal
        {
            get => _RefreshDataSignal;

            set
            {
                // The setter does nothing when the value is unchanged. This is why RefreshData
                // resets the backing field directly, so that the next call is seen as a change
                // again.
                if (_RefreshDataSignal != value)
                {
                    // The notification is raised both before and after the assignment. Each
                    // SendPropertyChanged call also marks the tracker Modified unless the state is
                    // Added or Deleted.
                    this.SendPropertyChanged("RefreshDataSignal");
                    this._RefreshDataSignal = value;
                    this.SendPropertyChanged("RefreshDataSignal");
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the relevance.
        /// </summary>
        /// <value>
        /// The type of the relevance.
        /// </value>
        public RelevanceType? RelevanceType
        {
            // Null Relevance maps to a null RelevanceType and back. Otherwise the int and the enum
            // are converted by a plain cast in both directions.
            get => Relevance.HasValue ? (RelevanceType?)Relevance.Value : null;

            set => Relevance = value.HasValue? (int?)value.Value : null;
        }

        /// <summary>
        /// Gets or sets the type of the status.
        /// </summary>
        /// <value>
        /// The type of the status.
        /// </value>
        public ConstructionKitStatusType? StatusType
        {
            get
            {
                // Takes the character code of the first character as the enum value. For example,
                // a Status of "X" yields the enum value 88, and an empty or null Status yields
                // null.
                return string.IsNullOrEmpty(this.Status) ? null : (ConstructionKitStatusType?)(int)this.Status.FirstOrDefault();
            }

            set
            {
                // Writes the enum's numeric value back as a one-character string, and clears
                // Status on null. Because this goes through the Status setter, it also triggers
                // OnStatusChanged.
                this.Status = value.HasValue? Convert.ToString((char)value.Value) : null;
            }
        }

        /// <summary>
        /// Returns a string that represents this instance.
        /// </summary>
        /// <returns>
        /// A string that represents this instance.
        /// </returns>
        public override string ToString() => Description ?? base.ToString();

        /// <summary>
        /// Gets the index of the icon.
        /// </summary>
        /// <returns></returns>
        public int GetIconIndex()
        {
            // -1 means no icon, and it is kept when there is no Element to ask.
            var result = -1;

            if (Element != null)
            {
                // The element's own index is taken as given, including -1.
                result = Element.IconIndex;
            }

            // Fallback to root.
            if ((result == -1) && IsRoot)
            {
                // A root item whose element gives no icon (or that has no element) falls back to
                // index 0. For example, a root without an element gets 0, a non-root without an
                // element gets -1, and an element index of 5 stays 5.
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Refreshes the data.
        /// </summary>
        /// <param name="useChangeTracking">if set to <c>true</c> [use change tracking].</param>
        public void RefreshData(bool useChangeTracking)
        {
            // Without change tracking, the signal is sent inside BeginUpdate/EndUpdate, which stop
            // tracking for the duration and then restore the earlier state.
            if (!useChangeTracking)
                this.BeginUpdate();

            // Setting true raises the "RefreshDataSignal" notifications. The field is then set
            // back to false without any event, so the property always rests at false and every
            // call produces a fresh change.
            this.RefreshDataSignal = true;
            this._RefreshDataSignal = false;

            if (!useChangeTracking)
                this.EndUpdate();

            // Some properties are only fields but we need these properties as well.
            SignalAll();
        }

        /// <summary>
        /// Signals the update of some properties which are not supported with change tracking.
        /// </summary>
        private void SignalAll()
        {
            // These four properties are computed and have no setter of their own. Their listeners
            // therefore only learn of changes through this explicit broadcast, which is sent with
            // tracking stopped.
            BeginUpdate();

            // Each call goes through SendPropertyChanged, which also touches the tracker state.
            SendPropertyChanged("IsOption");
            SendPropertyChanged("IsMust");
            SendPropertyChanged("IsAlternative");
            SendPropertyChanged("HasAlternativeItems");

            EndUpdate();
        }

        /// <summary>
        /// Gets a value indicating whether this instance is alternative.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is alternative; otherwise, <c>false</c>.
        /// </value>
        public bool IsAlternative => StatusType == ConstructionKitStatusType.Alternative;

        /// <summary>
        /// Gets a value indicating whether this instance is mandatory.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is mandatory; otherwise, <c>false</c>.
        /// </value>
        public bool IsMust => StatusType == ConstructionKitStatusType.Must;

        /// <summary>
        /// Gets a value indicating whether this instance is option.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is option; otherwise, <c>false</c>.
        /// </value>
        public bool IsOption => StatusType == ConstructionKitStatusType.Option;

        /// <summary>
        /// Gets a value indicating whether this instance is title.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is title; otherwise, <c>false</c>.
        /// </value>
        public bool IsTitle => this.IsTitleItem > 0;

        /// <summary>
        /// Gets a value indicating whether this instance is a foreign root element.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is a foreign root element; otherwise, <c>false</c>.
        /// </value>
        public bool ForeignRootElement
        {
            get
            {
                // Only a root item with an attached Element can be foreign.
                if (IsRoot && Element != null)
                {
                    // True when the element belongs to another master structure. For example,
                    // element structure G1 against item structure G2 gives true, and a null
                    // element structure ID gives false.
                    if (Element.MasterStructureID != null && Element.MasterStructureID != MasterStructureID)
                        return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Gets or sets the tree node.
        /// </summary>
        /// <value>
        /// The tree node.
        /// </value>
        public TreeStructureItem<ConstructionKitItem> TreeItem
        {
            get { return _TreeItem; }

            set { _TreeItem = value; }
        }
        #endregion

        #region ICreatorModifier
        /// <summary>
        /// Alias for Creator, used by ICreatorModifier. Setting it raises notifications named
        /// "Creator", not "CreatorID".
        /// </summary>
        public Guid? CreatorID
        {
            get
            {
                return Creator;
            }
            set
            {
                Creator = value;
            }
        }

        /// <summary>
        /// Alias for Modifier, with notifications named "Modifier".
        /// </summary>
        public Guid? ModifierID
        {
            get
            {
                return Modifier;
            }
            set
            {
                Modifier = value;
            }
        }
        #endregion

        /// <summary>
        /// Leaves the repository null. It can be supplied later through ConstructionKitRepository.
        /// </summary>
        public ConstructionKitItem()
        {
        }

        /// <summary>
        /// Chains to the parameterless constructor and only stores the repository.
        /// </summary>
        public ConstructionKitItem(IConstructionKitRepository constructionKitRepository) : this()
        {
            this.constructionKitRepository = constructionKitRepository;
        }

        public IConstructionKitRepository ConstructionKitRepository
        {
            get { return constructionKitRepository; }
            set { constructionKitRepository = value; }
        }

        #region Mapped properties

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTEN_ID", IsPrimaryKey = true)]
        public global::System.Guid MasterStructureItemID
        {
            get { return _MasterStructureItemID; }
            set
            {
                if (_MasterStructureItemID != value)
                {
                    // PropertyChanging is raised before the key check. Listeners therefore see a
                    // Changing event even when the exception below follows and the value stays as
                    // it was.
                    SendPropertyChanging("MasterStructureItemID");
                    // Key changes are allowed only while tracking is off or the item is still in
                    // the Added state.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                    {
                        throw new InvalidOperationException("The property 'MasterStructureItemID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    _MasterStructureItemID = value;
                    SendPropertyChanged("MasterStructureItemID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "BGRNR")]
        [DatabaseFieldSize(25)]
        public string CatalogueID
        {
            get { return _CatalogueID; }
            set
            {
                // Mapped setters all follow this order: compare, raise Changing, record the old
                // value in the tracker, assign, then raise Changed. The old value must be recorded
                // before the assignment so that the original is kept.
                if (_CatalogueID != value)
                {
                    SendPropertyChanging("CatalogueID");
                    ChangeTracker.RecordOriginalValue("CatalogueID", _CatalogueID);
                    _CatalogueID = value;
                    SendPropertyChanged("CatalogueID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "POSI")]
        public Nullable<int> SequentialNumber
        {
            get { return _SequentialNumber; }
            set
            {
                // Lifted nullable comparison, so null and 0 count as different values and
                // switching between them is tracked.
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "PAREN")]
        public Nullable<global::System.Guid> ParentItemID
        {
            get { return _ParentItemID; }
            set
            {
                if (_ParentItemID != value)
                {
                    SendPropertyChanging("ParentItemID");
                    ChangeTracker.RecordOriginalValue("ParentItemID", _ParentItemID);
                    _ParentItemID = value;
                    SendPropertyChanged("ParentItemID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "ALTERN")]
        public Nullable<global::System.Guid> AlternativeItemID
        {
            get { return _AlternativeItemID; }
            set
            {
                if (_AlternativeItemID != value)
                {
                    SendPropertyChanging("AlternativeItemID");
                    ChangeTracker.RecordOriginalValue("AlternativeItemID", _AlternativeItemID);
                    // A ReferenceItem whose key no longer matches the new ID is dropped, except
                    // during deserialization, where both sides arrive independently. Dropping it
                    // re-enters this setter with null through the ReferenceItem setter when the
                    // stored ID is not already null. The field is then briefly null, with its own
                    // events, before this call stores the new value.
                    if (!IsDeserializing && ReferenceItem != null && ReferenceItem.MasterStructureItemID != value)
                    {
                        ReferenceItem = null;
                    }
                    _AlternativeItemID = value;
                    SendPropertyChanged("AlternativeItemID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "MENGE")]
        public Nullable<double> Quantity
        {
            get { return _Quantity; }
            set
            {
                // Exact double comparison, so even tiny differences count as a change.
                if (_Quantity != value)
                {
                    SendPropertyChanging("Quantity");
                    ChangeTracker.RecordOriginalValue("Quantity", _Quantity);
                    _Quantity = value;
                    SendPropertyChanged("Quantity");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BASE_ID")]
        public Nullable<global::System.Guid> InternalElementID
        {
            get { return _InternalElementID; }
            set
            {
                if (_InternalElementID != value)
                {
                    SendPropertyChanging("InternalElementID");
                    ChangeTracker.RecordOriginalValue("InternalElementID", _InternalElementID);
                    // Same rule as AlternativeItemID: a mismatching Element is detached. This
                    // briefly writes null into this field through the Element setter before the
                    // new ID is stored.
                    if (!IsDeserializing && Element != null && Element.InternalElementID != value)
                    {
                        Element = null;
                    }
                    _InternalElementID = value;
                    SendPropertyChanged("InternalElementID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "STAMM_BAUKASTENKP_ID")]
        public Nullable<global::System.Guid> MasterStructureID
        {
            get { return _MasterStructureID; }
            set
            {
                if (_MasterStructureID != value)
                {
                    SendPropertyChanging("MasterStructureID");
                    ChangeTracker.RecordOriginalValue("MasterStructureID", _MasterStructureID);
                    // Drops a header that belongs to a different structure ID. Its setter
                    // re-enters this setter with null in the same way.
                    if (!IsDeserializing && this.ConstructionKitHeader != null && this.ConstructionKitHeader.MasterStructureID != value)
                    {
                        this.ConstructionKitHeader = null;
                    }
                    _MasterStructureID = value;
                    SendPropertyChanged("MasterStructureID");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "GUEVON")]
        public Nullable<global::System.DateTime> DateValidFrom
        {
            get { return _DateValidFrom; }
            set
            {
                if (_DateValidFrom != value)
                {
                    SendPropertyChanging("DateValidFrom");
                    ChangeTracker.RecordOriginalValue("DateValidFrom", _DateValidFrom);
                    _DateValidFrom = value;
                    SendPropertyChanged("DateValidFrom");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "GUEBIS")]
        public Nullable<global::System.DateTime> DateValidTo
        {
            get { return _DateValidTo; }
            set
            {
                if (_DateValidTo != value)
                {
                    SendPropertyChanging("DateValidTo");
                    ChangeTracker.RecordOriginalValue("DateValidTo", _DateValidTo);
                    _DateValidTo = value;
                    SendPropertyChanged("DateValidTo");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "ALWAYS")]
        public Nullable<int> IsAlwaysSelected
        {
            get { return _IsAlwaysSelected; }
            set
            {
                if (_IsAlwaysSelected != value)
                {
                    SendPropertyChanging("IsAlwaysSelected");
                    ChangeTracker.RecordOriginalValue("IsAlwaysSelected", _IsAlwaysSelected);
                    _IsAlwaysSelected = value;
                    SendPropertyChanged("IsAlwaysSelected");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "CONFIR_")]
        public Nullable<int> MustBeConfirmed
        {
            get { return _MustBeConfirmed; }
            set
            {
                if (_MustBeConfirmed != value)
                {
                    SendPropertyChanging("MustBeConfirmed");
                    ChangeTracker.RecordOriginalValue("MustBeConfirmed", _MustBeConfirmed);
                    _MustBeConfirmed = value;
                    SendPropertyChanged("MustBeConfirmed");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "RULETXT")]
        [DatabaseFieldSize(255)]
        public string RuleText
        {
            get { return _RuleText; }
            set
            {
                if (_RuleText != value)
                {
                    SendPropertyChanging("RuleText");
                    ChangeTracker.RecordOriginalValue("RuleText", _RuleText);
                    _RuleText = value;
                    SendPropertyChanged("RuleText");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "MENGEHERKUNFT")]
        public Nullable<int> DifferingQuantitySource
        {
            get { return _DifferingQuantitySource; }
            set
            {
                if (_DifferingQuantitySource != value)
                {
                    SendPropertyChanging("DifferingQuantitySource");
                    ChangeTracker.RecordOriginalValue("DifferingQuantitySource", _DifferingQuantitySource);
                    _DifferingQuantitySource = value;
                    SendPropertyChanged("DifferingQuantitySource");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "ISTITLE")]
        public Nullable<int> IsTitleItem
        {
            get { return _IsTitleItem; }
            set
            {
                if (_IsTitleItem != value)
                {
                    SendPropertyChanging("IsTitleItem");
                    ChangeTracker.RecordOriginalValue("IsTitleItem", _IsTitleItem);
                    _IsTitleItem = value;
                    SendPropertyChanged("IsTitleItem");
                    // Runs after the Changed event, so IsTitle already reflects the new value when
                    // the dependent fields are adjusted.
                    OnIsTitleItemChanged();
                }
            }
        }

        /// <summary>
        /// Adjusts status, relevance and quantity when the title flag changes.
        /// </summary>
        private void OnIsTitleItemChanged()
        {
            // Skipped while deserializing, so the stored status, relevance and quantity are loaded
            // as they are and not recomputed halfway through the load.
            if (IsDeserializing)
                return;

            // A title carries no status. Any non-title, including one that just stopped being a
            // title, is forced to Must, which overwrites a previous Option or Alternative. This
            // goes through StatusType and Status, so OnStatusChanged and SignalAll also run.
            StatusType = IsTitle ? null : (ConstructionKitStatusType?)ConstructionKitStatusType.Must;
            // Titles are forced to PriceListAndConfigurator. For non-titles the current value is
            // assigned back, and the equality check in the Relevance setter makes that a no-op.
            this.RelevanceType = IsTitle ? ZENSANIA.LeegooBuilder.Server.DataAccess.Core.RelevanceType.PriceListAndConfigurator : this.RelevanceType;
            // Titles get quantity 1. For example, changing IsTitleItem from 0 to 1 leaves Status
            // null, relevance PriceListAndConfigurator and Quantity 1, while changing it from 1 to
            // 0 sets Status to Must and keeps relevance and quantity.
            Quantity = IsTitle ? 1 : Quantity;
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "RELEVANTTYP")]
        public Nullable<int> Relevance
        {
            get { return _Relevance; }
            set
            {
                if (_Relevance != value)
                {
                    SendPropertyChanging("Relevance");
                    ChangeTracker.RecordOriginalValue("Relevance", _Relevance);
                    _Relevance = value;
                    SendPropertyChanged("Relevance");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "NOCOHERENCE")]
        public Nullable<int> NoCoherence
        {
            get { return _NoCoherence; }
            set
            {
                if (_NoCoherence != value)
                {
                    SendPropertyChanging("NoCoherence");
                    ChangeTracker.RecordOriginalValue("NoCoherence", _NoCoherence);
                    _NoCoherence = value;
                    SendPropertyChanged("NoCoherence");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "SOURCING")]
        public Nullable<int> HasSourcing
        {
            get { return _HasSourcing; }
            set
            {
                if (_HasSourcing != value)
                {
                    SendPropertyChanging("HasSourcing");
                    ChangeTracker.RecordOriginalValue("HasSourcing", _HasSourcing);
                    _HasSourcing = value;
                    SendPropertyChanged("HasSourcing");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "LFDNR")]
        [DatabaseFieldSize(10)]
        public string LFDNR
        {
            get { return _LFDNR; }
            set
            {
                if (_LFDNR != value)
                {
                    SendPropertyChanging("LFDNR");
                    ChangeTracker.RecordOriginalValue("LFDNR", _LFDNR);
                    _LFDNR = value;
                    SendPropertyChanged("LFDNR");
                }
            }
        }

        [DataMember]
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public Nullable<global::System.DateTime> CreateDate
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
        public Nullable<global::System.DateTime> ModifyDate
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
        public Nullable<global::System.Guid> Creator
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
        public Nullable<global::System.Guid> Modifier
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

        [DataMember]
        [DatabaseFieldMapping(DbField = "STATUS")]
        [DatabaseFieldSize(1)]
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
                    // Called after the Changed event, so SignalAll reports IsOption, IsMust and
                    // IsAlternative against the new status.
                    OnStatusChanged();
                }
            }
        }

        private void OnStatusChanged()
        {
            // Suppressed during deserialization. At that point the Status setter is only restoring
            // stored data.
            if (IsDeserializing)
                return;

            SignalAll();
        }

        /// <summary>
        /// Serialized and tracked like the mapped properties, but without a database field mapping.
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

        #region Navigation properties

        /// <summary>
        /// Navigation setters like this one compare by reference and record no original value.
        /// SendNavigationPropertyChanged does not mark the item Modified. This one also has no
        /// [DataMember], so it is not serialized.
        /// </summary>
        public virtual RuleHeaders RuleHeaders
        {
            get { return _RuleHeaders; }
            set
            {
                if (!ReferenceEquals(_RuleHeaders, value))
                {
                    SendPropertyChanging("RuleHeaders");
                    _RuleHeaders = value;
                    SendNavigationPropertyChanged("RuleHeaders");
                }
            }
        }

        /// <summary>
        /// Serialized with the item. It is also exposed read-only as CustomDefinitionValues.
        /// </summary>
        [DataMember]
        public virtual ConstructionKitCustomDefinitionValues ConstructionKitCustomDefinitionValues
        {
            get { return _ConstructionKitCustomDefinitionValues; }
            set
            {
                if (!ReferenceEquals(_ConstructionKitCustomDefinitionValues, value))
                {
                    SendPropertyChanging("ConstructionKitCustomDefinitionValues");
                    _ConstructionKitCustomDefinitionValues = value;
                    SendNavigationPropertyChanged("ConstructionKitCustomDefinitionValues");
                }
            }
        }

        /// <summary>
        /// Not serialized, and not synced with any ID field.
        /// </summary>
        public virtual ConstructionKit AlternativeItems
        {
            get { return _AlternativeItems; }
            set
            {
                if (!ReferenceEquals(_AlternativeItems, value))
                {
                    SendPropertyChanging("AlternativeItems");
                    _AlternativeItems = value;
                    SendNavigationPropertyChanged("AlternativeItems");
                }
            }
        }

        /// <summary>
        /// Assigning the referenced item also writes AlternativeItemID, records the previous
        /// reference for change tracking and starts tracking the new item.
        /// </summary>
        public virtual ConstructionKitItem ReferenceItem
        {
            get { return _ReferenceItem; }
            set
            {
                if (!ReferenceEquals(_ReferenceItem, value))
                {
                    SendPropertyChanging("ReferenceItem");
                    // Captured before the overwrite, because it is the value the tracker must
                    // remember.
                    var previousValue = _ReferenceItem;
                    _ReferenceItem = value;
                    if (!IsDeserializing)
                    {
                        // Keeps the ID field in step with the object. For non-null values, the
                        // AlternativeItemID setter then finds a matching ReferenceItem and does
                        // not clear it again.
                        if (ReferenceItem != null)
                            AlternativeItemID = _ReferenceItem.MasterStructureItemID;
                        else
                            AlternativeItemID = null;

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the recorded original is the object now being assigned, the
                            // change is a revert and the record is removed. For example, A to B
                            // records A, and B back to A finds A and removes the entry.
                            if (ChangeTracker.OriginalValues.ContainsKey("ReferenceItem") && ChangeTracker.OriginalValues["ReferenceItem"] == ReferenceItem)
                                ChangeTracker.OriginalValues.Remove("ReferenceItem");
                            else
                                ChangeTracker.RecordOriginalValue("ReferenceItem", previousValue);

                            // Starts tracking the newly referenced item if needed, so that later
                            // edits to it are recorded too.
                            if (ReferenceItem != null && !ReferenceItem.ChangeTracker.ChangeTrackingEnabled)
                                ReferenceItem.StartTracking();
                        }
                    }
                    // Raised last, after the ID and tracker have been updated. Listeners therefore
                    // see a consistent state.
                    SendNavigationPropertyChanged("ReferenceItem");
                }
            }
        }

        public virtual ConstructionKitHeader ConstructionKitHeader
        {
            get { return _ConstructionKitHeader; }
            set
            {
                if (!ReferenceEquals(_ConstructionKitHeader, value))
                {
                    SendPropertyChanging("ConstructionKitHeader");
                    // Same pattern as ReferenceItem, here syncing MasterStructureID.
                    var previousValue = _ConstructionKitHeader;
                    _ConstructionKitHeader = value;
                    if (!IsDeserializing)
                    {
                        if (this.ConstructionKitHeader != null)
                            MasterStructureID = _ConstructionKitHeader.MasterStructureID;
                        else
                            MasterStructureID = null;

                        // Revert detection and tracking of the new header work exactly as in
                        // ReferenceItem.
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            if (ChangeTracker.OriginalValues.ContainsKey("ConstructionKitHeader") && ChangeTracker.OriginalValues["ConstructionKitHeader"] == this.ConstructionKitHeader)
                                ChangeTracker.OriginalValues.Remove("ConstructionKitHeader");
                            else
                                ChangeTracker.RecordOriginalValue("ConstructionKitHeader", previousValue);

                            if (this.ConstructionKitHeader != null && !this.ConstructionKitHeader.ChangeTracker.ChangeTrackingEnabled)
                                this.ConstructionKitHeader.StartTracking();
                        }
                    }
                    SendNavigationPropertyChanged("ConstructionKitHeader");
                }
            }
        }

        [DataMember]
        public virtual Element Element
        {
            get { return _Element; }
            set
            {
                if (!ReferenceEquals(_Element, value))
                {
                    // Same pattern, syncing InternalElementID. Unlike ReferenceItem and
                    // ConstructionKitHeader, Element is serialized with the item.
                    SendPropertyChanging("Element");
                    var previousValue = _Element;
                    _Element = value;
                    if (!IsDeserializing)
                    {
                        if (Element != null)
                            InternalElementID = _Element.InternalElementID;
                        else
                            InternalElementID = null;

                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // A return to the originally recorded element removes the record;
                            // otherwise the previous element is kept as the original.
                            if (ChangeTracker.OriginalValues.ContainsKey("Element") && ChangeTracker.OriginalValues["Element"] == Element)
                                ChangeTracker.OriginalValues.Remove("Element");
                            else
                                ChangeTracker.RecordOriginalValue("Element", previousValue);

                            if (Element != null && !Element.ChangeTracker.ChangeTrackingEnabled)
                                Element.StartTracking();
                        }
                    }
                    SendNavigationPropertyChanged("Element");
                }
            }
        }

        #endregion

        #region ChangeTracking

        /// <summary>
        /// Explicit accessors forward to the private event field, so only this class raises it
        /// through SendPropertyChanged and SendNavigationPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Any scalar change moves an Unchanged or Modified item to Modified. An Added or
            // Deleted state is left alone, so new and removed rows keep their meaning.
            if (ChangeTracker.State != ObjectState.Added && ChangeTracker.State != ObjectState.Deleted)
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            // Raised after the state update, so handlers already see the item marked Modified.
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Only raises the event. Navigation changes affect the state only through the ID setters
        /// they call.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangingEventHandler PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        private event PropertyChangingEventHandler _propertyChanging;

        protected virtual void SendPropertyChanging(string propertyName)
        {
            _propertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }

        /// <summary>
        /// Order 1000 places the tracker after the other data members when serialized.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access and owned by this item, with the state-changing handler
                // attached at the same moment.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Replacing the tracker moves the event subscription from the old instance to the new
            // one. Assigning null simply detaches it.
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

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // Nothing to trim if no tracker was ever created.
            if (_changeTracker == null)
                return;

            // Keys are collected first and removed afterwards, so the original-value collection is
            // not changed while it is being enumerated.
            var keysToRemove = new List<string>();
            foreach (var originalValue in ChangeTracker.OriginalValues)
            {
                // Tracked objects such as a previous Element or ReferenceItem are dropped before
                // serialization. Only plain original values are written out.
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    keysToRemove.Add(originalValue.Key);
                }
            }

            keysToRemove.ForEach(key => ChangeTracker.OriginalValues.Remove(key));
        }

        /// <summary>
        /// True between the OnDeserializing and OnDeserialized callbacks. Setters use it to skip
        /// ID/object syncing and the title and status side effects.
        /// </summary>
        protected bool IsDeserializing { get; private set; }

        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is restored, so every setter called during the load sees it.
            IsDeserializing = true;
        }

        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Relies on the tracker having been restored by deserialization, because the field is
            // used directly. The owner is then pointed back at this rebuilt instance.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            // Tracking is switched on after every deserialization, whatever its state was when the
            // item was serialized.
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves the tracking state and stops tracking. For example,
            // with Begin, Begin, End, End, tracking is restored only at the second End.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        public virtual void EndUpdate()
        {
            // Restores the saved state when the count drops back to 0. Each EndUpdate must match
            // an earlier BeginUpdate.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        /// <summary>
        /// True while at least one BeginUpdate is still open.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;

        #endregion
    }
}
