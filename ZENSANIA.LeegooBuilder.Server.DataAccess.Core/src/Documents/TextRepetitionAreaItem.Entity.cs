/*
 * Holds one row of the STAMM_DGTEXTWDH table as a serializable, change-tracked object. Each column
 * has a public underscore field that carries its DatabaseFieldMapping and, where given, a width.
 * It also has a DataMember property whose setter acts only when the value differs: it raises
 * PropertyChanging, records the old value in ChangeTracker, assigns the field and raises
 * PropertyChanged through SendPropertyChanged. The key setter skips the original-value step and
 * throws once tracking is on outside the Added state. The three constructors differ in what they
 * set: nothing, the repository, or RepresentationFlags built from a configuration tree.
 */
using System;
using System.Collections.Generic;
// using RENNOLIX.DataAccess;

using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;


namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    #region DataContractAttribute

    // Serialized by DataContractSerializer, so only members marked DataMember cross the wire. The
    // public underscore fields and RepresentationFlags are not marked and are not transferred.
    [global::System.Runtime.Serialization.DataContractAttribute]

    #endregion

    #region Class-Attributes

public partial class TextRepetitionAreaItem
    {
        #region Fields

        /// <summary>
        /// The public backing fields are written directly by the mapper when a row is loaded.
        /// Writing them bypasses the setters, so no change events fire and no original values are
        /// recorded.
        /// </summary>
        [DatabaseFieldMapping(DbField = "STAMM_DGTEXTWDH_ID", IsPrimaryKey = true)]
        public global::System.Guid _TextRepetitionTypeID;
        /// <summary>
        /// Nullable int columns map to int?. A missing value in the row stays null rather than
        /// becoming 0.
        /// </summary>
        [DatabaseFieldMapping(DbField = "WDHART")]
        public int? _Type;
        /// <summary>
        /// Null and the empty string are distinct values for this field. Setting Description from
        /// null to "" passes the setter's inequality check, hands null to RecordOriginalValue and
        /// raises both events.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BENENNUNG"), DatabaseFieldSizeAttribute(60)]
        public string _Description;
        /// <summary>
        /// The eleven option fields are only stored and compared as plain text in this class. Apart
        /// from _Option10, which HasScopeOfServiceIndex reads, no member here interprets their
        /// content.
        /// </summary>
        [DatabaseFieldMapping(DbField = "OPTION1"), DatabaseFieldSizeAttribute(50)]
        public string _Option1;
        [DatabaseFieldMapping(DbField = "OPTION2"), DatabaseFieldSizeAttribute(50)]
        public string _Option2;
        /// <summary>
        /// Each option field is independent of the others. Writing one neither reads nor resets
        /// another, and when it is changed through its setter it gets its own entry under its own
        /// property name.
        /// </summary>
        [DatabaseFieldMapping(DbField = "OPTION3"), DatabaseFieldSizeAttribute(50)]
        public string _Option3;
        [DatabaseFieldMapping(DbField = "OPTION4"), DatabaseFieldSizeAttribute(50)]
        public string _Option4;
        [DatabaseFieldMapping(DbField = "OPTION5"), DatabaseFieldSizeAttribute(50)]
        public string _Option5;
        [DatabaseFieldMapping(DbField = "OPTION6"), DatabaseFieldSizeAttribute(50)]
        public string _Option6;
        [DatabaseFieldMapping(DbField = "OPTION7"), DatabaseFieldSizeAttribute(50)]
        public string _Option7;
        [DatabaseFieldMapping(DbField = "OPTION8"), DatabaseFieldSizeAttribute(50)]
        public string _Option8;
        [DatabaseFieldMapping(DbField = "OPTION9"), DatabaseFieldSizeAttribute(50)]
        public string _Option9;
        /// <summary>
        /// Writing this field directly changes the result of HasScopeOfServiceIndex at once, for
        /// example from false to true when "0" becomes "1". No original is recorded and no event is
        /// raised.
        /// </summary>
        [DatabaseFieldMapping(DbField = "OPTION10"), DatabaseFieldSizeAttribute(50)]
        public string _Option10;
        [DatabaseFieldMapping(DbField = "OPTION11"), DatabaseFieldSizeAttribute(50)]
        public string _Option11;
        /// <summary>
        /// OutputLevel, ShowLevelOnly and OutputIncludeLevel are two-character text columns, not
        /// numbers. Compare them as strings.
        /// </summary>
        [DatabaseFieldMapping(DbField = "LEVEL"), DatabaseFieldSizeAttribute(2)]
        public string _OutputLevel;
        /// <summary>
        /// Because this is text, "1" and "01" are different values here. Replacing one with the
        /// other through ShowLevelOnly counts as a change.
        /// </summary>
        [DatabaseFieldMapping(DbField = "OLEVEL"), DatabaseFieldSizeAttribute(2)]
        public string _ShowLevelOnly;
        /// <summary>
        /// This column holds a single character. Longer values exceed the declared field size.
        /// </summary>
        [DatabaseFieldMapping(DbField = "AOSELECT"), DatabaseFieldSizeAttribute(1)]
        public string _ShowAOSelect;
        /// <summary>
        /// This setting is stored as text of up to three characters rather than as a number or
        /// bool. Any test of it has to compare strings, and null stays a separate state from "".
        /// </summary>
        [DatabaseFieldMapping(DbField = "DEL_ATTRIB"), DatabaseFieldSizeAttribute(3)]
        public string _DeleteEmptyAttributeRow;
        [DatabaseFieldMapping(DbField = "BELEGART")]
        public int? _ProposalType;
        /// <summary>
        /// Like every int? column here, this has three distinct stored states: null, 0 and any
        /// other number. Nothing in this class reduces them to a bool, so readers must handle
        /// HasValue being false.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KALKFLAG")]
        public int? _ShowIfPriceFlag;
        [DatabaseFieldMapping(DbField = "VIEWONLY")]
        public int? _PrintViewOnlyAttribute;
        /// <summary>
        /// The operand is kept as up to three characters of text and is never parsed or checked in
        /// this class. The setter only compares the whole string by value.
        /// </summary>
        [DatabaseFieldMapping(DbField = "OPERAND"), DatabaseFieldSizeAttribute(3)]
        public string _OperandForAttributeQuery;
        [DatabaseFieldMapping(DbField = "IFLANGTEXT")]
        public int? _ShowIfLangTextExists;
        /// <summary>
        /// This has the same two-character text form as _OutputLevel, so the same rule applies: a
        /// space-padded value and an unpadded one are different.
        /// </summary>
        [DatabaseFieldMapping(DbField = "AUSGLEVATTRIB"), DatabaseFieldSizeAttribute(2)]
        public string _OutputLevelOfAttribute;
        [DatabaseFieldMapping(DbField = "SHOWINCOTERMS")]
        public int? _ExecuteIfShowIncoTerms;
        [DatabaseFieldMapping(DbField = "SHOWDISCOUNT")]
        public int? _ExecuteIfShowDiscount;
        [DatabaseFieldMapping(DbField = "SHOWTAX")]
        public int? _ExecuteIfShowTax;
        [DatabaseFieldMapping(DbField = "SHOWSUBBEN")]
        public int? _ShowSubDescription;
        [DatabaseFieldMapping(DbField = "GRUPPIERUNG"), DatabaseFieldSizeAttribute(40)]
        public string _ShowIfGroupCharacteristic;
        /// <summary>
        /// The value is held as text, not as a number. "5" and "5.0" are different to the setter,
        /// and assigning one over the other records a change.
        /// </summary>
        [DatabaseFieldMapping(DbField = "EFIELDVALUE"), DatabaseFieldSizeAttribute(10)]
        public string _CalculationFieldValue;
        [DatabaseFieldMapping(DbField = "EFIELD"), DatabaseFieldSizeAttribute(30)]
        public string _CalculationField;
        [DatabaseFieldMapping(DbField = "EOPERAND"), DatabaseFieldSizeAttribute(3)]
        public string _OperandForCalculationFieldQuery;
        [DatabaseFieldMapping(DbField = "HASPOSNO")]
        public int? _ShowIfPosno;
        [DatabaseFieldMapping(DbField = "INKLUSIVLEVEL"), DatabaseFieldSizeAttribute(2)]
        public string _OutputIncludeLevel;
        /// <summary>
        /// This is held as int? like the other display switches. 0 and null are kept apart, so a
        /// row that never had a value differs from one explicitly set to 0.
        /// </summary>
        [DatabaseFieldMapping(DbField = "VIEW_INPUT_STATUS")]
        public int? _ShowAttributeWithInputStatus;
        [DatabaseFieldMapping(DbField = "VIEW_REQUIREMENT_CLASS")]
        public int? _ShowAttributeWithRequirementClass;
        /// <summary>
        /// FileData and Comment are declared with size -1 and hold raw bytes. Whether they are
        /// compressed is signalled separately by the Compressed column.
        /// </summary>
        [DatabaseFieldMapping(DbField = "FILEDATA"), DatabaseFieldSizeAttribute(-1)]
        public byte[] _FileData;
        /// <summary>
        /// Null is kept as its own state rather than becoming DateTime.MinValue, so a missing
        /// creation date shows up as HasValue false.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.DateTime? _ModifyDate;
        /// <summary>
        /// Null and Guid.Empty are different values in this Guid? column. Setting Creator from null
        /// to Guid.Empty passes the inequality check and is recorded as an edit.
        /// </summary>
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Guid? _Modifier;
        /// <summary>
        /// The class never inspects, compresses or decompresses these bytes. It only stores the
        /// array reference and compares it.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KOMMENTAR"), DatabaseFieldSizeAttribute(-1)]
        public byte[] _Comment;
        /// <summary>
        /// Apart from the Compressed property, no member in this class reads this value. Neither
        /// the FileData setter nor the Comment setter consults it.
        /// </summary>
        [DatabaseFieldMapping(DbField = "COMPRESSED")]
        public int? _Compressed;
        /// <summary>
        /// WhbStartConditions is limited to 400 characters. Any text combining several conditions
        /// has to fit within that length.
        /// </summary>
        [DatabaseFieldMapping(DbField = "WHBSTART_CONDITIONS"), DatabaseFieldSizeAttribute(400)]
        public string _WhbStartConditions;
        /// <summary>
        /// This free text is limited to 200 characters by the column attribute. Nothing here trims
        /// it or checks its length before storing it.
        /// </summary>
        [DatabaseFieldMapping(DbField = "BEMERKUNG"), DatabaseFieldSizeAttribute(200)]
        public string _Remark;
        /// <summary>
        /// Code that writes this field directly changes IsAndLinking at once, for example to false
        /// for a value of 1. No event is raised and no original is recorded.
        /// </summary>
        [DatabaseFieldMapping(DbField = "VERKNUEPFUNG")]
        public int? _Linking;
        /// <summary>
        /// No member of this class reads this int? except the EntryComponentAlways property.
        /// </summary>
        [DatabaseFieldMapping(DbField = "ENTRYCOMPONENTALWAYS")]
        public int? _EntryComponentAlways;
        /// <summary>
        /// CreatorName and ModifierName have no column mapping. They are filled alongside the row,
        /// yet their setters still record originals and mark the object Modified.
        /// </summary>
        public string _CreatorName;
        /// <summary>
        /// Writing this field directly changes ModifierName silently. Only assignments through the
        /// ModifierName property hand the old text to the tracker and raise events.
        /// </summary>
        public string _ModifierName;

        #endregion

        #region Properties

       
        /// <summary>
        /// This is set only by the repository constructor or the property below. The configuration
        /// constructor leaves it null.
        /// </summary>
        private ITextRepetitionAreasRepository textRepetitionAreasRepository;
        /// <summary>
        /// The key is the component ID, and the flag's KONFIG_BASE_ID holds the same ID, so a
        /// lookup and its stored flag always agree.
        /// </summary>
        public Dictionary<Guid, RepresentationFlag> RepresentationFlags { get; set; }
        /// <summary>
        /// This constructor does not chain to this(). The repository stays null, and the change
        /// tracker is created lazily on first access.
        /// </summary>
        public TextRepetitionAreaItem(ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.Configuration configuration)
        {
            // A flag is created for every node in the configuration tree, and each starts with
            // printing switched off.
            Dictionary<Guid, RepresentationFlag> representationFlags = new Dictionary<Guid, RepresentationFlag>();
            // Nodes are visited depth first from the root tree item. Dictionary order is insertion
            // order in practice, but callers should look flags up by ID.
            foreach (var item in configuration.Root.RootTreeItem.DepthFirstTreeItemEnumerator)
            {
                // Null nodes and nodes without a value are skipped, so those components get no
                // flag, and looking them up by ID will fail.
                if (item != null && item.Value != null)
                {
                    // The object initializer sets both members before the Add below, so the
                    // dictionary never holds a flag whose KONFIG_BASE_ID is unset. When
                    // construction succeeds, the number of flags equals the number of visited
                    // nodes that have a value.
                    RepresentationFlag flag = new RepresentationFlag() { 
                        KONFIG_BASE_ID = item.Value.ComponentID,
                        PrintComponentFlag = false
                    };
                    // Dictionary.Add throws ArgumentException if two tree nodes share one
                    // ComponentID. A duplicate component in the tree therefore aborts
                    // construction.
                    representationFlags.Add(item.Value.ComponentID, flag);
                }
            }
            // The filled dictionary is assigned only once the whole walk succeeds. If Add throws
            // partway, RepresentationFlags stays unset.
            RepresentationFlags = representationFlags;
        }
        /// <summary>
        /// This is a plain auto-property with no change tracking. Setting it neither marks the
        /// object Modified nor raises events.
        /// </summary>
        public int whbSplitCount { get; set; }
        /// <summary>
        /// True only when Option10 is non-empty and its first character is "1". For example, "10"
        /// gives true, "01" gives false, and null or "" gives false. Substring is safe here because
        /// the emptiness check comes first.
        /// </summary>
        public bool HasScopeOfServiceIndex => !string.IsNullOrEmpty(Option10) && Option10.Substring(0, 1) == "1";

        /// <summary>
        /// Liefert wahr, wenn Index auf UND gesetzt ist
        /// </summary>
        public bool IsAndLinking => !Linking.HasValue || Linking == 0;

        #region Administration
        /// <summary>
        /// This returns the name of the FileData property as a string. If the property is renamed,
        /// this literal must change with it.
        /// </summary>
        public string FileDataPropertyName => "FileData";
        /// <summary>
        /// Every field keeps its default: Guid.Empty for the key, null for strings, int? columns
        /// and dates, and null for both the repository and RepresentationFlags. No change tracker
        /// exists until one is read.
        /// </summary>
        public TextRepetitionAreaItem() : base() { }
        /// <summary>
        /// Chains to the parameterless constructor, so RepresentationFlags is not built here and
        /// stays null.
        /// </summary>
        public TextRepetitionAreaItem(ITextRepetitionAreasRepository textRepetitionAreasRepository): this()
        {
            // The reference is stored as given, including null. This constructor does not touch
            // the change tracker, so no original value is recorded and the state is not changed.
            this.textRepetitionAreasRepository = textRepetitionAreasRepository;
        }
        /// <summary>
        /// The repository is neither a DataMember nor mapped to a column, so it is not carried
        /// through serialization. A deserialized item has no repository until one is assigned here.
        /// </summary>
        public ITextRepetitionAreasRepository TextRepetitionAreasRepository
        {
            // The field is returned as is. For items built with the parameterless or configuration
            // constructor it stays null until it is set.
            get => textRepetitionAreasRepository;
            // This is a plain assignment with no events and no tracking. Replacing or clearing the
            // repository never marks the item Modified.
            set => textRepetitionAreasRepository = value;
        }
        #endregion

        #region PrimaryKeyProperties

        #region DataMember

        /// <summary>
        /// DataMember members without an Order are read before ChangeTracker, which has Order 1000.
        /// When a non-empty key arrives during deserialization, this setter's read of ChangeTracker
        /// therefore creates a fresh tracker. The deserialized tracker then replaces it through the
        /// ChangeTracker setter.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]

        #endregion

        [DatabaseFieldMapping(DbField = "STAMM_DGTEXTWDH_ID", IsPrimaryKey = true)]
        public global::System.Guid TextRepetitionTypeID
        {
            // Reading the key never touches ChangeTracker, so a getter call alone creates no
            // tracker.
            get
            {
                return this._TextRepetitionTypeID;
            }
            // Worked case: a new item holding Guid.Empty is given a fresh Guid. The values differ,
            // so the tracker is consulted, and the assignment goes through only if tracking is off
            // or the state is Added.
            set
            {
                // The setter returns early when the value is unchanged. Reassigning the same key
                // is therefore allowed even while the object is tracked.
                if ((this._TextRepetitionTypeID != value))
                {
                    // PropertyChanging is raised before the key check. Listeners can see a
                    // changing notification for a key change that is then rejected.
                    this.SendPropertyChanging("TextRepetitionTypeID");
                    // Reading ChangeTracker creates a tracker if none exists yet. A fresh
                    // tracker's enabled flag and state decide whether the key may change here.
                    if ((this.ChangeTracker.ChangeTrackingEnabled && (this.ChangeTracker.State != ObjectState.Added)))
                    {
                        // Once tracking is on, the key may change only while the object is in the
                        // Added state. Loaded or modified rows keep their key.
                        throw new global::System.InvalidOperationException("The property \'TextRepetitionTypeID\' is part of the object\'s key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");
                    }
                    // Unlike the other setters, the key setter does not record an original value.
                    // The old key is not kept for the change set.
                    this._TextRepetitionTypeID = value;
                    // SendPropertyChanged marks the object Modified unless it is Added or Deleted,
                    // so a key change on an untracked, unchanged object sets its state to
                    // Modified.
                    this.SendPropertyChanged("TextRepetitionTypeID");
                }
            }
        }

        #endregion

        #region ReferenceProperties

        #region DataMember

        /// <summary>
        /// Members without an Order are written before ChangeTracker and, among themselves, in
        /// alphabetical order of their names. Type is therefore not necessarily serialized in the
        /// order shown here.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "WDHART")]
        public int? Type
        {
            // As with every getter here, the field is returned directly. A read creates no tracker
            // and raises no event.
            get
            {
                return this._Type;
            }
            // Worked case: on an Unchanged item, setting Type from 3 to 5 raises PropertyChanging,
            // hands 3 to RecordOriginalValue, stores 5 and then raises PropertyChanged. Setting 5
            // again stops at this check and does nothing.
            set
            {
                // Nullable comparison treats null and null as equal and null and 0 as different.
                // Going from null to 0 counts as a change.
                if ((this._Type != value))
                {
                    // Every tracked setter follows the same order: raise changing, record the old
                    // value, assign, then raise changed. The old value must be recorded before the
                    // assignment, or the tracker would store the new value as the original.
                    this.SendPropertyChanging("Type");
                    // RecordOriginalValue receives the value from before this edit. Whether
                    // repeated edits keep the first original is decided inside
                    // ObjectChangeTracker.
                    this.ChangeTracker.RecordOriginalValue("Type", this._Type);
                    // The field changes between the two events. A PropertyChanging handler that
                    // reads Type sees the old value, and a PropertyChanged handler sees the new
                    // one.
                    this._Type = value;
                    // The same literal name goes to both events and to RecordOriginalValue.
                    // Renaming the property without updating all three would leave listeners and
                    // the tracker keyed to the old name.
                    this.SendPropertyChanged("Type");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "BENENNUNG"), DatabaseFieldSizeAttribute(60)]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                // String comparison is by value, so assigning an equal string, even a different
                // instance, raises no events.
                if ((this._Description != value))
                {
                    // If a PropertyChanging handler throws here, nothing has been recorded or
                    // assigned yet. Description and the tracker keep their previous contents.
                    this.SendPropertyChanging("Description");
                    // Description is mapped to a 60-character column. The setter does not check
                    // length, so longer text is only caught when the row is saved.
                    this.ChangeTracker.RecordOriginalValue("Description", this._Description);
                    this._Description = value;
                    // If a PropertyChanged handler throws, the field and the recorded original are
                    // already updated. The edit stands even though the exception reaches the
                    // caller.
                    this.SendPropertyChanged("Description");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION1"), DatabaseFieldSizeAttribute(50)]
        public string Option1
        {
            get
            {
                return this._Option1;
            }
            set
            {
                // Ordinal string comparison decides here, so a change of case alone, such as "a"
                // to "A", counts as an edit and is recorded.
                if ((this._Option1 != value))
                {
                    this.SendPropertyChanging("Option1");
                    // Option1 through Option11 all share one 50-character limit and identical
                    // tracking. Keep them in step when changing one.
                    this.ChangeTracker.RecordOriginalValue("Option1", this._Option1);
                    this._Option1 = value;
                    this.SendPropertyChanged("Option1");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION2"), DatabaseFieldSizeAttribute(50)]
        public string Option2
        {
            get
            {
                return this._Option2;
            }
            set
            {
                if ((this._Option2 != value))
                {
                    this.SendPropertyChanging("Option2");
                    // Each option records under its own name, so OriginalValues can hold an entry
                    // for Option2 while Option1 has none.
                    this.ChangeTracker.RecordOriginalValue("Option2", this._Option2);
                    this._Option2 = value;
                    this.SendPropertyChanged("Option2");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION3"), DatabaseFieldSizeAttribute(50)]
        public string Option3
        {
            get
            {
                return this._Option3;
            }
            set
            {
                if ((this._Option3 != value))
                {
                    this.SendPropertyChanging("Option3");
                    this.ChangeTracker.RecordOriginalValue("Option3", this._Option3);
                    this._Option3 = value;
                    this.SendPropertyChanged("Option3");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION4"), DatabaseFieldSizeAttribute(50)]
        public string Option4
        {
            get
            {
                return this._Option4;
            }
            set
            {
                if ((this._Option4 != value))
                {
                    this.SendPropertyChanging("Option4");
                    this.ChangeTracker.RecordOriginalValue("Option4", this._Option4);
                    // Setting this from "x" to null is a change like any other. Null is stored as
                    // the new value and "x" is handed to RecordOriginalValue.
                    this._Option4 = value;
                    this.SendPropertyChanged("Option4");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION5"), DatabaseFieldSizeAttribute(50)]
        public string Option5
        {
            get
            {
                return this._Option5;
            }
            set
            {
                if ((this._Option5 != value))
                {
                    this.SendPropertyChanging("Option5");
                    this.ChangeTracker.RecordOriginalValue("Option5", this._Option5);
                    this._Option5 = value;
                    this.SendPropertyChanged("Option5");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION6"), DatabaseFieldSizeAttribute(50)]
        public string Option6
        {
            get
            {
                return this._Option6;
            }
            set
            {
                if ((this._Option6 != value))
                {
                    this.SendPropertyChanging("Option6");
                    this.ChangeTracker.RecordOriginalValue("Option6", this._Option6);
                    this._Option6 = value;
                    this.SendPropertyChanged("Option6");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION7"), DatabaseFieldSizeAttribute(50)]
        public string Option7
        {
            get
            {
                return this._Option7;
            }
            set
            {
                if ((this._Option7 != value))
                {
                    this.SendPropertyChanging("Option7");
                    this.ChangeTracker.RecordOriginalValue("Option7", this._Option7);
                    this._Option7 = value;
                    this.SendPropertyChanged("Option7");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION8"), DatabaseFieldSizeAttribute(50)]
        public string Option8
        {
            get
            {
                return this._Option8;
            }
            set
            {
                if ((this._Option8 != value))
                {
                    this.SendPropertyChanging("Option8");
                    this.ChangeTracker.RecordOriginalValue("Option8", this._Option8);
                    this._Option8 = value;
                    this.SendPropertyChanged("Option8");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION9"), DatabaseFieldSizeAttribute(50)]
        public string Option9
        {
            get
            {
                return this._Option9;
            }
            set
            {
                if ((this._Option9 != value))
                {
                    this.SendPropertyChanging("Option9");
                    this.ChangeTracker.RecordOriginalValue("Option9", this._Option9);
                    this._Option9 = value;
                    this.SendPropertyChanged("Option9");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION10"), DatabaseFieldSizeAttribute(50)]
        public string Option10
        {
            get
            {
                return this._Option10;
            }
            set
            {
                if ((this._Option10 != value))
                {
                    this.SendPropertyChanging("Option10");
                    // Option10 also drives HasScopeOfServiceIndex. Changing its first character
                    // flips that flag, but no change event is raised for HasScopeOfServiceIndex.
                    this.ChangeTracker.RecordOriginalValue("Option10", this._Option10);
                    // The field is updated before PropertyChanged is raised, so a handler for
                    // "Option10" already reads the new HasScopeOfServiceIndex. A listener that
                    // shows that flag can refresh when it sees "Option10".
                    this._Option10 = value;
                    this.SendPropertyChanged("Option10");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPTION11"), DatabaseFieldSizeAttribute(50)]
        public string Option11
        {
            get
            {
                return this._Option11;
            }
            set
            {
                if ((this._Option11 != value))
                {
                    this.SendPropertyChanging("Option11");
                    this.ChangeTracker.RecordOriginalValue("Option11", this._Option11);
                    this._Option11 = value;
                    this.SendPropertyChanged("Option11");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "LEVEL"), DatabaseFieldSizeAttribute(2)]
        public string OutputLevel
        {
            get
            {
                return this._OutputLevel;
            }
            set
            {
                // The check is ordinal, so "1" and "1 " with a trailing space are different levels
                // here. The padded value is stored as given.
                if ((this._OutputLevel != value))
                {
                    this.SendPropertyChanging("OutputLevel");
                    this.ChangeTracker.RecordOriginalValue("OutputLevel", this._OutputLevel);
                    this._OutputLevel = value;
                    this.SendPropertyChanged("OutputLevel");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OLEVEL"), DatabaseFieldSizeAttribute(2)]
        public string ShowLevelOnly
        {
            get
            {
                return this._ShowLevelOnly;
            }
            set
            {
                if ((this._ShowLevelOnly != value))
                {
                    this.SendPropertyChanging("ShowLevelOnly");
                    this.ChangeTracker.RecordOriginalValue("ShowLevelOnly", this._ShowLevelOnly);
                    this._ShowLevelOnly = value;
                    this.SendPropertyChanged("ShowLevelOnly");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "AOSELECT"), DatabaseFieldSizeAttribute(1)]
        public string ShowAOSelect
        {
            get
            {
                return this._ShowAOSelect;
            }
            set
            {
                // The equality check and the assignment accept a string of any length. The width
                // of one applies only to the column attribute.
                if ((this._ShowAOSelect != value))
                {
                    this.SendPropertyChanging("ShowAOSelect");
                    this.ChangeTracker.RecordOriginalValue("ShowAOSelect", this._ShowAOSelect);
                    this._ShowAOSelect = value;
                    this.SendPropertyChanged("ShowAOSelect");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "DEL_ATTRIB"), DatabaseFieldSizeAttribute(3)]
        public string DeleteEmptyAttributeRow
        {
            get
            {
                return this._DeleteEmptyAttributeRow;
            }
            set
            {
                if ((this._DeleteEmptyAttributeRow != value))
                {
                    this.SendPropertyChanging("DeleteEmptyAttributeRow");
                    // As with the other text columns, the old value may be null.
                    // RecordOriginalValue receives it as it is.
                    this.ChangeTracker.RecordOriginalValue("DeleteEmptyAttributeRow", this._DeleteEmptyAttributeRow);
                    this._DeleteEmptyAttributeRow = value;
                    this.SendPropertyChanged("DeleteEmptyAttributeRow");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "BELEGART")]
        public int? ProposalType
        {
            get
            {
                return this._ProposalType;
            }
            set
            {
                // For int?, going from 5 to 5 is no change, while going from null to 5 or from 5
                // to null is. Only the changing cases reach the events and the tracker.
                if ((this._ProposalType != value))
                {
                    this.SendPropertyChanging("ProposalType");
                    this.ChangeTracker.RecordOriginalValue("ProposalType", this._ProposalType);
                    this._ProposalType = value;
                    this.SendPropertyChanged("ProposalType");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "KALKFLAG")]
        public int? ShowIfPriceFlag
        {
            get
            {
                return this._ShowIfPriceFlag;
            }
            set
            {
                if ((this._ShowIfPriceFlag != value))
                {
                    this.SendPropertyChanging("ShowIfPriceFlag");
                    // The lifted != operator treats null and null as equal, so assigning null over
                    // null returns before any event.
                    this.ChangeTracker.RecordOriginalValue("ShowIfPriceFlag", this._ShowIfPriceFlag);
                    this._ShowIfPriceFlag = value;
                    this.SendPropertyChanged("ShowIfPriceFlag");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "VIEWONLY")]
        public int? PrintViewOnlyAttribute
        {
            get
            {
                return this._PrintViewOnlyAttribute;
            }
            set
            {
                if ((this._PrintViewOnlyAttribute != value))
                {
                    this.SendPropertyChanging("PrintViewOnlyAttribute");
                    this.ChangeTracker.RecordOriginalValue("PrintViewOnlyAttribute", this._PrintViewOnlyAttribute);
                    this._PrintViewOnlyAttribute = value;
                    this.SendPropertyChanged("PrintViewOnlyAttribute");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "OPERAND"), DatabaseFieldSizeAttribute(3)]
        public string OperandForAttributeQuery
        {
            get
            {
                return this._OperandForAttributeQuery;
            }
            set
            {
                if ((this._OperandForAttributeQuery != value))
                {
                    this.SendPropertyChanging("OperandForAttributeQuery");
                    this.ChangeTracker.RecordOriginalValue("OperandForAttributeQuery", this._OperandForAttributeQuery);
                    this._OperandForAttributeQuery = value;
                    this.SendPropertyChanged("OperandForAttributeQuery");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "IFLANGTEXT")]
        public int? ShowIfLangTextExists
        {
            get
            {
                return this._ShowIfLangTextExists;
            }
            set
            {
                if ((this._ShowIfLangTextExists != value))
                {
                    this.SendPropertyChanging("ShowIfLangTextExists");
                    this.ChangeTracker.RecordOriginalValue("ShowIfLangTextExists", this._ShowIfLangTextExists);
                    this._ShowIfLangTextExists = value;
                    this.SendPropertyChanged("ShowIfLangTextExists");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "AUSGLEVATTRIB"), DatabaseFieldSizeAttribute(2)]
        public string OutputLevelOfAttribute
        {
            get
            {
                return this._OutputLevelOfAttribute;
            }
            set
            {
                if ((this._OutputLevelOfAttribute != value))
                {
                    this.SendPropertyChanging("OutputLevelOfAttribute");
                    this.ChangeTracker.RecordOriginalValue("OutputLevelOfAttribute", this._OutputLevelOfAttribute);
                    this._OutputLevelOfAttribute = value;
                    this.SendPropertyChanged("OutputLevelOfAttribute");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "SHOWINCOTERMS")]
        public int? ExecuteIfShowIncoTerms
        {
            get
            {
                return this._ExecuteIfShowIncoTerms;
            }
            set
            {
                if ((this._ExecuteIfShowIncoTerms != value))
                {
                    // The three ExecuteIfShow switches are set independently. No setter here reads
                    // or adjusts another, so combinations are stored exactly as assigned.
                    this.SendPropertyChanging("ExecuteIfShowIncoTerms");
                    this.ChangeTracker.RecordOriginalValue("ExecuteIfShowIncoTerms", this._ExecuteIfShowIncoTerms);
                    this._ExecuteIfShowIncoTerms = value;
                    this.SendPropertyChanged("ExecuteIfShowIncoTerms");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "SHOWDISCOUNT")]
        public int? ExecuteIfShowDiscount
        {
            get
            {
                return this._ExecuteIfShowDiscount;
            }
            set
            {
                if ((this._ExecuteIfShowDiscount != value))
                {
                    this.SendPropertyChanging("ExecuteIfShowDiscount");
                    this.ChangeTracker.RecordOriginalValue("ExecuteIfShowDiscount", this._ExecuteIfShowDiscount);
                    this._ExecuteIfShowDiscount = value;
                    this.SendPropertyChanged("ExecuteIfShowDiscount");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "SHOWTAX")]
        public int? ExecuteIfShowTax
        {
            get
            {
                return this._ExecuteIfShowTax;
            }
            set
            {
                if ((this._ExecuteIfShowTax != value))
                {
                    this.SendPropertyChanging("ExecuteIfShowTax");
                    this.ChangeTracker.RecordOriginalValue("ExecuteIfShowTax", this._ExecuteIfShowTax);
                    this._ExecuteIfShowTax = value;
                    this.SendPropertyChanged("ExecuteIfShowTax");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "SHOWSUBBEN")]
        public int? ShowSubDescription
        {
            get
            {
                return this._ShowSubDescription;
            }
            set
            {
                if ((this._ShowSubDescription != value))
                {
                    this.SendPropertyChanging("ShowSubDescription");
                    this.ChangeTracker.RecordOriginalValue("ShowSubDescription", this._ShowSubDescription);
                    this._ShowSubDescription = value;
                    this.SendPropertyChanged("ShowSubDescription");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "GRUPPIERUNG"), DatabaseFieldSizeAttribute(40)]
        public string ShowIfGroupCharacteristic
        {
            get
            {
                return this._ShowIfGroupCharacteristic;
            }
            set
            {
                if ((this._ShowIfGroupCharacteristic != value))
                {
                    // A grouping value of up to 40 characters is compared as a whole string. A
                    // change of case or whitespace alone records an edit.
                    this.SendPropertyChanging("ShowIfGroupCharacteristic");
                    this.ChangeTracker.RecordOriginalValue("ShowIfGroupCharacteristic", this._ShowIfGroupCharacteristic);
                    this._ShowIfGroupCharacteristic = value;
                    this.SendPropertyChanged("ShowIfGroupCharacteristic");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "EFIELDVALUE"), DatabaseFieldSizeAttribute(10)]
        public string CalculationFieldValue
        {
            get
            {
                return this._CalculationFieldValue;
            }
            set
            {
                if ((this._CalculationFieldValue != value))
                {
                    // CalculationFieldValue, CalculationField and OperandForCalculationFieldQuery
                    // are each tracked separately. One can change without the others, and each
                    // keeps its own original.
                    this.SendPropertyChanging("CalculationFieldValue");
                    this.ChangeTracker.RecordOriginalValue("CalculationFieldValue", this._CalculationFieldValue);
                    this._CalculationFieldValue = value;
                    this.SendPropertyChanged("CalculationFieldValue");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "EFIELD"), DatabaseFieldSizeAttribute(30)]
        public string CalculationField
        {
            get
            {
                return this._CalculationField;
            }
            set
            {
                if ((this._CalculationField != value))
                {
                    this.SendPropertyChanging("CalculationField");
                    this.ChangeTracker.RecordOriginalValue("CalculationField", this._CalculationField);
                    this._CalculationField = value;
                    this.SendPropertyChanged("CalculationField");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "EOPERAND"), DatabaseFieldSizeAttribute(3)]
        public string OperandForCalculationFieldQuery
        {
            get
            {
                return this._OperandForCalculationFieldQuery;
            }
            set
            {
                if ((this._OperandForCalculationFieldQuery != value))
                {
                    this.SendPropertyChanging("OperandForCalculationFieldQuery");
                    this.ChangeTracker.RecordOriginalValue("OperandForCalculationFieldQuery", this._OperandForCalculationFieldQuery);
                    this._OperandForCalculationFieldQuery = value;
                    this.SendPropertyChanged("OperandForCalculationFieldQuery");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "HASPOSNO")]
        public int? ShowIfPosno
        {
            get
            {
                return this._ShowIfPosno;
            }
            set
            {
                if ((this._ShowIfPosno != value))
                {
                    this.SendPropertyChanging("ShowIfPosno");
                    this.ChangeTracker.RecordOriginalValue("ShowIfPosno", this._ShowIfPosno);
                    this._ShowIfPosno = value;
                    this.SendPropertyChanged("ShowIfPosno");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "INKLUSIVLEVEL"), DatabaseFieldSizeAttribute(2)]
        public string OutputIncludeLevel
        {
            get
            {
                return this._OutputIncludeLevel;
            }
            set
            {
                if ((this._OutputIncludeLevel != value))
                {
                    this.SendPropertyChanging("OutputIncludeLevel");
                    this.ChangeTracker.RecordOriginalValue("OutputIncludeLevel", this._OutputIncludeLevel);
                    this._OutputIncludeLevel = value;
                    this.SendPropertyChanged("OutputIncludeLevel");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "VIEW_INPUT_STATUS")]
        public int? ShowAttributeWithInputStatus
        {
            get
            {
                return this._ShowAttributeWithInputStatus;
            }
            set
            {
                if ((this._ShowAttributeWithInputStatus != value))
                {
                    this.SendPropertyChanging("ShowAttributeWithInputStatus");
                    this.ChangeTracker.RecordOriginalValue("ShowAttributeWithInputStatus", this._ShowAttributeWithInputStatus);
                    this._ShowAttributeWithInputStatus = value;
                    this.SendPropertyChanged("ShowAttributeWithInputStatus");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "VIEW_REQUIREMENT_CLASS")]
        public int? ShowAttributeWithRequirementClass
        {
            get
            {
                return this._ShowAttributeWithRequirementClass;
            }
            set
            {
                if ((this._ShowAttributeWithRequirementClass != value))
                {
                    this.SendPropertyChanging("ShowAttributeWithRequirementClass");
                    this.ChangeTracker.RecordOriginalValue("ShowAttributeWithRequirementClass", this._ShowAttributeWithRequirementClass);
                    this._ShowAttributeWithRequirementClass = value;
                    this.SendPropertyChanged("ShowAttributeWithRequirementClass");
                }
            }
        }

        #region DataMember

        /// <summary>
        /// The whole byte array is a DataMember, so it is included in full every time the item is
        /// serialized.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "FILEDATA"), DatabaseFieldSizeAttribute(-1)]
        public byte[] FileData
        {
            get
            {
                return this._FileData;
            }
            set
            {
                // byte[] is compared by reference. A new array with identical content still counts
                // as a change, while editing the existing array in place fires no events and
                // records nothing.
                if ((this._FileData != value))
                {
                    // FileData still returns the old array at this point, so a PropertyChanging
                    // handler can read the previous bytes through it.
                    this.SendPropertyChanging("FileData");
                    // The stored original is the old array reference. Later in-place edits to that
                    // array would alter the recorded original as well.
                    this.ChangeTracker.RecordOriginalValue("FileData", this._FileData);
                    // Only the reference is stored, so from here on the caller and the item share
                    // one array.
                    this._FileData = value;
                    this.SendPropertyChanged("FileData");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public global::System.DateTime? CreateDate
        {
            get
            {
                return this._CreateDate;
            }
            set
            {
                // DateTime equality compares ticks and ignores Kind. A value with the same ticks
                // but a different Kind is treated as unchanged and is not stored.
                if ((this._CreateDate != value))
                {
                    this.SendPropertyChanging("CreateDate");
                    // CreateDate, ModifyDate, Creator and Modifier are tracked like user fields.
                    // Setting them also marks the object Modified.
                    this.ChangeTracker.RecordOriginalValue("CreateDate", this._CreateDate);
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public global::System.DateTime? ModifyDate
        {
            get
            {
                return this._ModifyDate;
            }
            set
            {
                if ((this._ModifyDate != value))
                {
                    this.SendPropertyChanging("ModifyDate");
                    // RecordOriginalValue receives the previous stamp, including null when the
                    // item had never been stamped.
                    this.ChangeTracker.RecordOriginalValue("ModifyDate", this._ModifyDate);
                    // When ModifyDate is set as part of an edit that also changes other columns,
                    // it records its own original. The tracker then holds the previous stamp
                    // alongside the other originals.
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public global::System.Guid? Creator
        {
            get
            {
                return this._Creator;
            }
            set
            {
                // Guid? comparison treats values as equal only when both are null or both hold the
                // same Guid. An assignment from null to any value always passes this check.
                if ((this._Creator != value))
                {
                    this.SendPropertyChanging("Creator");
                    this.ChangeTracker.RecordOriginalValue("Creator", this._Creator);
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public global::System.Guid? Modifier
        {
            get
            {
                return this._Modifier;
            }
            set
            {
                if ((this._Modifier != value))
                {
                    this.SendPropertyChanging("Modifier");
                    // Modifier and ModifierName are tracked independently. Setting the Guid does
                    // not fill or clear the name, and setting the name does not touch the Guid.
                    this.ChangeTracker.RecordOriginalValue("Modifier", this._Modifier);
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "KOMMENTAR"), DatabaseFieldSizeAttribute(-1)]
        public byte[] Comment
        {
            get
            {
                return this._Comment;
            }
            set
            {
                // Comment follows FileData's reference comparison: an in-place edit of the bytes
                // is not detected.
                if ((this._Comment != value))
                {
                    this.SendPropertyChanging("Comment");
                    this.ChangeTracker.RecordOriginalValue("Comment", this._Comment);
                    this._Comment = value;
                    this.SendPropertyChanged("Comment");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "COMPRESSED")]
        public int? Compressed
        {
            get
            {
                return this._Compressed;
            }
            set
            {
                // Compressed is tracked independently of FileData and Comment. Changing one of
                // them does not update this flag.
                if ((this._Compressed != value))
                {
                    // Going from null to 0 is a change for this int?, even though neither value is
                    // interpreted here.
                    this.SendPropertyChanging("Compressed");
                    this.ChangeTracker.RecordOriginalValue("Compressed", this._Compressed);
                    this._Compressed = value;
                    this.SendPropertyChanged("Compressed");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "WHBSTART_CONDITIONS"), DatabaseFieldSizeAttribute(400)]
        public string WhbStartConditions
        {
            get
            {
                return this._WhbStartConditions;
            }
            set
            {
                // The check compares the whole string. Editing one condition inside the text
                // therefore replaces the entire previous string and hands all of it to
                // RecordOriginalValue.
                if ((this._WhbStartConditions != value))
                {
                    this.SendPropertyChanging("WhbStartConditions");
                    this.ChangeTracker.RecordOriginalValue("WhbStartConditions", this._WhbStartConditions);
                    this._WhbStartConditions = value;
                    this.SendPropertyChanged("WhbStartConditions");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "BEMERKUNG"), DatabaseFieldSizeAttribute(200)]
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

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "VERKNUEPFUNG")]
        public int? Linking
        {
            get
            {
                return this._Linking;
            }
            set
            {
                // Linking also drives IsAndLinking: null or 0 means AND, and any other value does
                // not. Setting it from null to 0 records a change even though IsAndLinking stays
                // true.
                if ((this._Linking != value))
                {
                    this.SendPropertyChanging("Linking");
                    this.ChangeTracker.RecordOriginalValue("Linking", this._Linking);
                    this._Linking = value;
                    // No event is raised for IsAndLinking, so a listener that shows it has to
                    // react to "Linking".
                    this.SendPropertyChanged("Linking");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        [DatabaseFieldMapping(DbField = "ENTRYCOMPONENTALWAYS")]
        public int? EntryComponentAlways
        {
            get
            {
                return this._EntryComponentAlways;
            }
            set
            {
                if ((this._EntryComponentAlways != value))
                {
                    this.SendPropertyChanging("EntryComponentAlways");
                    this.ChangeTracker.RecordOriginalValue("EntryComponentAlways", this._EntryComponentAlways);
                    this._EntryComponentAlways = value;
                    this.SendPropertyChanged("EntryComponentAlways");
                }
            }
        }

        #region DataMember

        /// <summary>
        /// CreatorName is a DataMember although it has no column mapping, so the name is serialized
        /// together with the mapped data.
        /// </summary>
        [global::System.Runtime.Serialization.DataMember]

        #endregion
        public string CreatorName
        {
            get
            {
                return this._CreatorName;
            }
            set
            {
                // Like the mapped properties, this records an original value and marks the object
                // Modified, even though no column backs it.
                if ((this._CreatorName != value))
                {
                    this.SendPropertyChanging("CreatorName");
                    this.ChangeTracker.RecordOriginalValue("CreatorName", this._CreatorName);
                    this._CreatorName = value;
                    this.SendPropertyChanged("CreatorName");
                }
            }
        }

        #region DataMember

        [global::System.Runtime.Serialization.DataMember]

        #endregion
        public string ModifierName
        {
            get
            {
                return this._ModifierName;
            }
            set
            {
                if ((this._ModifierName != value))
                {
                    // If no tracker exists yet, reading ChangeTracker on the next line creates
                    // one. Filling ModifierName through the property is enough to give the item a
                    // tracker and change its state.
                    this.SendPropertyChanging("ModifierName");
                    this.ChangeTracker.RecordOriginalValue("ModifierName", this._ModifierName);
                    this._ModifierName = value;
                    // When CreatorName and ModifierName are both filled through their properties,
                    // the tracker ends up holding originals for them even though neither has a
                    // column mapping.
                    this.SendPropertyChanged("ModifierName");
                }
            }
        }

        #endregion

        #endregion
    }

    #endregion
}
