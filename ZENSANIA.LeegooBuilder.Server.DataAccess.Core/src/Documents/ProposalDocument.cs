/*
 * Holds one stored document record that belongs to a proposal and records its own changes so they
 * can be sent to clients and saved back. Each mapped column has a public field plus a serialized
 * property whose setter raises PropertyChanging, passes the old value to the ObjectChangeTracker,
 * stores the value and raises PropertyChanged, which also marks the tracker Modified. The Proposal
 * and RegionProfile links are kept in step with the InternalProposalID and ProfileID keys in both
 * directions. Serialization callbacks pause that key syncing while the object is rebuilt, then
 * switch tracking on. BeginUpdate and EndUpdate nest so tracking stays paused across a batch of
 * edits.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    /// <summary>Represents the class for entity 'ProposalDocument'. </summary>
    [IsScriptRelevant]
    [DataContract]
    [DatabaseTableMapping("KONFIG_TEXTBELEG")]
    public class ProposalDocument : ITreeStructureData, ICompressedFileData, IObjectWithChangeTracker, INotifyPropertyChanged, INotifyPropertyChanging, IControlFields, IBaseControlFields
    {
        #region Class Member Declarations
        /// <summary>
        /// Backs IsActive; like the other unmapped members up to Profile it has no DataMember, so
        /// the data contract serializer neither writes nor restores it.
        /// </summary>
        private bool isActive;
        private bool isMultipleHeaderAllowed;
        /// <summary>
        /// Repository handed in by the second constructor or the ProposalDocumentsRepository
        /// property; nothing in this class calls it.
        /// </summary>
        private IProposalDocumentsRepository proposalDocumentsRepository;

        /// <summary>
        /// The public underscore fields carry the column mappings; writing one directly skips the
        /// change events, the key guard and the original-value record that the matching property
        /// setter performs.
        /// </summary>
        [DatabaseFieldMapping(DbField = "KONFIG_TEXTBELEG_ID", IsPrimaryKey = true)]
        public Guid _ProposalTextID;
        [DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID")]
        public Guid? _InternalProposalID;
        [DatabaseFieldMapping(DbField = "POSI")]
        public int? _SequentialNumber;
        [DatabaseFieldMapping(DbField = "SPRACHE"), DatabaseFieldSize(15)]
        public string _Language;
        [DatabaseFieldMapping(DbField = "VORLAGENAME"), DatabaseFieldSize(50)]
        public string _TemplateName;
        [DatabaseFieldMapping(DbField = "VORLAGENSET"), DatabaseFieldSize(50)]
        public string _TemplateSet;
        [DatabaseFieldMapping(DbField = "VORLAGETYP"), DatabaseFieldSize(1)]
        public string _TemplateType;
        [DatabaseFieldMapping(DbField = "DOKART")]
        public int? _DocType;
        [DatabaseFieldMapping(DbField = "BENENNUNG"), DatabaseFieldSize(250)]
        public string _Description;
        [DatabaseFieldMapping(DbField = "BEMERKUNG"), DatabaseFieldSize(250)]
        public string _Remark;
        [DatabaseFieldMapping(DbField = "STATFRG")]
        public int? _IsReleased;
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID1")]
        public Guid? _Company1ID;
        [DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID1")]
        public Guid? _Person1ID;
        [DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID2")]
        public Guid? _Company2ID;
        [DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID2")]
        public Guid? _Person2ID;
        [DatabaseFieldMapping(DbField = "SUBSEQUENT")]
        public int? _CanDoSubsequentialGenerationOfDocuments;
        [DatabaseFieldMapping(DbField = "FILEDATA"), DatabaseFieldSize(-1)]
        public byte[] _Filedata;
        [DatabaseFieldMapping(DbField = "REC_DATE")]
        public DateTime? _CreateDate;
        [DatabaseFieldMapping(DbField = "CHG_DATE")]
        public DateTime? _ModifyDate;
        [DatabaseFieldMapping(DbField = "REC_USER")]
        public Guid? _Creator;
        [DatabaseFieldMapping(DbField = "CHG_USER")]
        public Guid? _Modifier;
        [DatabaseFieldMapping(DbField = "TYPE")]
        public int? _RecordType;
        [DatabaseFieldMapping(DbField = "PARENT")]
        public Guid? _Parent;
        [DatabaseFieldMapping(DbField = "COPYRELEVANT")]
        public int? _CopyRelevant;
        [DatabaseFieldMapping(DbField = "COMPRESSED")]
        public int? _Compressed;
        [DatabaseFieldMapping(DbField = "SPRACHE2"), DatabaseFieldSize(15)]
        public string _SecondLanguage;
        [DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
        public Guid? _ProfileID;
        /// <summary>
        /// Creator and modifier names have no column mapping but are serialized through their
        /// DataMember properties.
        /// </summary>
        public string _CreatorName;
        public string _ModifierName;

        /// <summary>
        /// Created on first read of ChangeTracker, or replaced by the tracker read from the stream
        /// during deserialization.
        /// </summary>
        private ObjectChangeTracker _changeTracker;
        #endregion

        #region Class Property Declarations
        /// <summary>
        /// Boxes the Guid key so tree-building code can compare records without knowing this type.
        /// </summary>
        public object KeyFieldValue { get { return ProposalTextID; } }

        /// <summary>
        /// Returns the Parent Guid, null for a record with no parent.
        /// </summary>
        public object ParentFieldValue { get { return Parent; } }

        public bool IsActive
        {
            get { return isActive; }
            set { isActive = value; SendPropertyChanged("IsActive"); }
        }

        public bool IsMultipleHeaderAllowed
        {
            get { return isMultipleHeaderAllowed; }
            set { isMultipleHeaderAllowed = value; SendPropertyChanged("IsMultipleHeaderAllowed"); }
        }

        /// <summary>
        /// The four header and footer arrays are plain auto-properties: setting them raises no
        /// events and leaves the tracker state unchanged.
        /// </summary>
        public byte[] FirstHeaderByteArray { get; set; }

        public byte[] HeaderByteArray { get; set; }

        public byte[] FirstFooterByteArray { get; set; }

        public byte[] FooterByteArray { get; set; }

        public string Profile { get; set; }

        #endregion

        #region Class Property Declarations

        /// <summary>
        /// Only the stored value 1 gives true; null reads as 0, so null, 0 or 2 all give false.
        /// </summary>
        public bool IsSubSequent
        {
            get { return CanDoSubsequentialGenerationOfDocuments.GetValueOrDefault() == 1; }
        }

        /// <summary>
        /// Routes the compressed-file contract through Filedata, so writes through it are
        /// change-tracked too.
        /// </summary>
        public byte[] FileData { get { return Filedata; } set { Filedata = value; } }

        /// <summary>
        /// Must match the Filedata property name exactly, since that name is what the change events
        /// and original-value records use.
        /// </summary>
        public string FileDataPropertyName { get { return "Filedata"; } }
        #endregion

        #region Class Property Declarations
        ///<summary>The entity relation object.</summary>
        private Proposal _Proposal;

        ///<summary>The relationship between the ProposalDocument and the entity Proposal.</summary>
        public virtual Proposal Proposal
        {
            get { return _Proposal; }
            set
            {
                // Assigning the object already linked does nothing: no events, no key update.
                if (_Proposal != value)
                {
                    SendPropertyChanging("Proposal");
                    // Kept so the tracker can record what the link was before this assignment.
                    Proposal previousValue = _Proposal;
                    _Proposal = value;
                    // While deserializing, the key arrives as its own member, so it is not
                    // overwritten here.
                    if (!IsDeserializing)
                    {
                        // Reads the property, which already returns the new value. Setting
                        // InternalProposalID to the linked proposal's own ID passes the check in
                        // that setter, so the link is not undone.
                        if (Proposal != null)
                        {
                            InternalProposalID = _Proposal.InternalProposalID;
                        }
                        else
                        {
                            InternalProposalID = null;
                        }
                        // Link history is only kept while tracking is on; the scalar setters, by
                        // contrast, call RecordOriginalValue unconditionally.
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // If the link is set back to the object stored as its original, the
                            // stored entry is dropped, so a change that was reverted no longer
                            // shows as a change.
                            if (ChangeTracker.OriginalValues.ContainsKey("Proposal") && ChangeTracker.OriginalValues["Proposal"] == Proposal)
                            {
                                ChangeTracker.OriginalValues.Remove("Proposal");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("Proposal", previousValue);
                            }
                            // A newly linked proposal that is not yet tracking is started, so
                            // edits made to it through this link are recorded as well.
                            if (Proposal != null && !Proposal.ChangeTracker.ChangeTrackingEnabled)
                            {
                                Proposal.StartTracking();
                            }
                        }
                    }
                    // Unlike SendPropertyChanged this leaves the tracker state alone; the state
                    // still becomes Modified through the key assignment above.
                    SendNavigationPropertyChanged("Proposal");
                }
            }
        }

        ///<summary>The entity relation object.</summary>
        private RegionProfile _RegionProfile;

        ///<summary>The relationship between the ProposalDocument and the entity RegionProfile.</summary>
        public virtual RegionProfile RegionProfile
        {
            // Same pattern as Proposal, with ProfileID as the key kept in step.
            get { return _RegionProfile; }
            set
            {
                if (_RegionProfile != value)
                {
                    SendPropertyChanging("RegionProfile");
                    RegionProfile previousValue = _RegionProfile;
                    _RegionProfile = value;
                    if (!IsDeserializing)
                    {
                        if (RegionProfile != null)
                        {
                            // ProfileID's setter sees the matching ID and keeps this link.
                            ProfileID = _RegionProfile.ProfileID;
                        }
                        else
                        {
                            ProfileID = null;
                        }
                        if (ChangeTracker.ChangeTrackingEnabled)
                        {
                            // A reverted link removes the stored original instead of recording it
                            // again.
                            if (ChangeTracker.OriginalValues.ContainsKey("RegionProfile") && ChangeTracker.OriginalValues["RegionProfile"] == RegionProfile)
                            {
                                ChangeTracker.OriginalValues.Remove("RegionProfile");
                            }
                            else
                            {
                                ChangeTracker.RecordOriginalValue("RegionProfile", previousValue);
                            }
                            // Starts tracking on a linked profile that is not tracking yet.
                            if (RegionProfile != null && !RegionProfile.ChangeTracker.ChangeTrackingEnabled)
                            {
                                RegionProfile.StartTracking();
                            }
                        }
                    }
                    // Raises the change event without changing the tracker state.
                    SendNavigationPropertyChanged("RegionProfile");
                }
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// The parameterless constructor serves code that builds the entity without a repository;
        /// the serializer itself does not run constructors.
        /// </summary>
        public ProposalDocument() { }

        /// <summary>
        /// Chains to the empty constructor and keeps the repository for later use.
        /// </summary>
        public ProposalDocument(IProposalDocumentsRepository proposalDocumentsRepository) : this()
        {
            this.proposalDocumentsRepository = proposalDocumentsRepository;
        }

        /// <summary>
        /// Allows the repository to be attached or swapped after construction, for instance on an
        /// instance that was deserialized.
        /// </summary>
        public IProposalDocumentsRepository ProposalDocumentsRepository
        {
            get { return proposalDocumentsRepository; }
            set { proposalDocumentsRepository = value; }
        }
        #endregion

        #region Property Field

        /// <summary>
        /// Maps the same column as _ProposalTextID; this property is the serialized, guarded way to
        /// write it.
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "KONFIG_TEXTBELEG_ID", IsPrimaryKey = true)]
        public Guid ProposalTextID
        {
            get { return _ProposalTextID; }
            set
            {
                if (_ProposalTextID != value)
                {
                    SendPropertyChanging("ProposalTextID");

                    // The key may change only while tracking is off or the record is still Added.
                    // For example, a new record can get its Guid before its first save, but a
                    // loaded record that is being tracked throws here, before any value is stored.
                    if (ChangeTracker.ChangeTrackingEnabled && ChangeTracker.State != ObjectState.Added)
                        throw new InvalidOperationException(
                            "The property 'ProposalTextID' is part of the object's key and cannot be changed. Changes to key properties can only be made when the object is not being tracked or is in the Added state.");

                    _ProposalTextID = value;
                    // Marks the object Modified unless it is Added or Deleted.
                    SendPropertyChanged("ProposalTextID");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "KONFIG_BELEG_ID")]
        public Guid? InternalProposalID
        {
            get { return _InternalProposalID; }
            set
            {
                if (_InternalProposalID != value)
                {
                    SendPropertyChanging("InternalProposalID");
                    // The old ID is passed to the tracker before the Proposal link may be cleared
                    // below.
                    ChangeTracker.RecordOriginalValue("InternalProposalID", _InternalProposalID);
                    if (!IsDeserializing)
                    {
                        // A linked proposal whose ID differs from the new key is dropped. Clearing
                        // it re-enters this setter with null, and only afterwards is the new value
                        // stored, so changing the key from X to Y leaves Y with no link and raises
                        // InternalProposalID twice, first for null and then for Y.
                        if (Proposal != null && Proposal.InternalProposalID != value)
                            Proposal = null;
                    }
                    // Stored after the link check, so the re-entrant null assignment is
                    // overwritten by the requested value.
                    _InternalProposalID = value;
                    SendPropertyChanged("InternalProposalID");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "POSI")]
        public int? SequentialNumber
        {
            get { return _SequentialNumber; }
            set
            {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    // Every remaining scalar setter follows this order: PropertyChanging, pass the
                    // old value to the tracker, store, then PropertyChanged.
                    ChangeTracker.RecordOriginalValue("SequentialNumber", _SequentialNumber);
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "SPRACHE"), DatabaseFieldSize(15)]
        public string Language
        {
            get { return _Language; }
            set
            {
                if (_Language != value)
                {
                    SendPropertyChanging("Language");
                    // String inequality compares content, so assigning an equal string raises no
                    // events.
                    ChangeTracker.RecordOriginalValue("Language", _Language);
                    _Language = value;
                    SendPropertyChanged("Language");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "VORLAGENAME"), DatabaseFieldSize(50)]
        public string TemplateName
        {
            get { return _TemplateName; }
            set
            {
                if (_TemplateName != value)
                {
                    SendPropertyChanging("TemplateName");
                    ChangeTracker.RecordOriginalValue("TemplateName", _TemplateName);
                    _TemplateName = value;
                    SendPropertyChanged("TemplateName");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "VORLAGENSET"), DatabaseFieldSize(50)]
        public string TemplateSet
        {
            get { return _TemplateSet; }
            set
            {
                if (_TemplateSet != value)
                {
                    SendPropertyChanging("TemplateSet");
                    ChangeTracker.RecordOriginalValue("TemplateSet", _TemplateSet);
                    _TemplateSet = value;
                    SendPropertyChanged("TemplateSet");
                }
            }
        }

        /// <summary>
        /// Size 1 allows a single character; the limit comes from the mapping attribute and is not
        /// checked by this setter.
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "VORLAGETYP"), DatabaseFieldSize(1)]
        public string TemplateType
        {
            get { return _TemplateType; }
            set
            {
                if (_TemplateType != value)
                {
                    SendPropertyChanging("TemplateType");
                    ChangeTracker.RecordOriginalValue("TemplateType", _TemplateType);
                    _TemplateType = value;
                    SendPropertyChanged("TemplateType");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "DOKART")]
        public int? DocType
        {
            get { return _DocType; }
            set
            {
                if (_DocType != value)
                {
                    SendPropertyChanging("DocType");
                    ChangeTracker.RecordOriginalValue("DocType", _DocType);
                    _DocType = value;
                    SendPropertyChanged("DocType");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "BENENNUNG"), DatabaseFieldSize(250)]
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

        [DataMember, DatabaseFieldMapping(DbField = "BEMERKUNG"), DatabaseFieldSize(250)]
        public string Remark
        {
            get { return _Remark; }
            set
            {
                if (_Remark != value)
                {
                    SendPropertyChanging("Remark");
                    ChangeTracker.RecordOriginalValue("Remark", _Remark);
                    _Remark = value;
                    SendPropertyChanged("Remark");
                }
            }
        }

        /// <summary>
        /// Stored as a nullable int rather than a bool; no value range is checked here.
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "STATFRG")]
        public int? IsReleased
        {
            get { return _IsReleased; }
            set
            {
                if (_IsReleased != value)
                {
                    SendPropertyChanging("IsReleased");
                    ChangeTracker.RecordOriginalValue("IsReleased", _IsReleased);
                    _IsReleased = value;
                    SendPropertyChanged("IsReleased");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID1")]
        public Guid? Company1ID
        {
            get { return _Company1ID; }
            set
            {
                if (_Company1ID != value)
                {
                    SendPropertyChanging("Company1ID");
                    ChangeTracker.RecordOriginalValue("Company1ID", _Company1ID);
                    _Company1ID = value;
                    SendPropertyChanged("Company1ID");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID1")]
        public Guid? Person1ID
        {
            get { return _Person1ID; }
            set
            {
                if (_Person1ID != value)
                {
                    SendPropertyChanging("Person1ID");
                    ChangeTracker.RecordOriginalValue("Person1ID", _Person1ID);
                    _Person1ID = value;
                    SendPropertyChanged("Person1ID");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "STAMM_FIRMA_ID2")]
        public Guid? Company2ID
        {
            get { return _Company2ID; }
            set
            {
                if (_Company2ID != value)
                {
                    SendPropertyChanging("Company2ID");
                    ChangeTracker.RecordOriginalValue("Company2ID", _Company2ID);
                    _Company2ID = value;
                    SendPropertyChanged("Company2ID");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "STAMM_KONTAKT_ID2")]
        public Guid? Person2ID
        {
            get { return _Person2ID; }
            set
            {
                if (_Person2ID != value)
                {
                    SendPropertyChanging("Person2ID");
                    ChangeTracker.RecordOriginalValue("Person2ID", _Person2ID);
                    _Person2ID = value;
                    SendPropertyChanged("Person2ID");
                }
            }
        }

        /// <summary>
        /// Read as a flag by IsSubSequent, where only 1 counts as set.
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "SUBSEQUENT")]
        public int? CanDoSubsequentialGenerationOfDocuments
        {
            get { return _CanDoSubsequentialGenerationOfDocuments; }
            set
            {
                if (_CanDoSubsequentialGenerationOfDocuments != value)
                {
                    SendPropertyChanging("CanDoSubsequentialGenerationOfDocuments");
                    ChangeTracker.RecordOriginalValue("CanDoSubsequentialGenerationOfDocuments", _CanDoSubsequentialGenerationOfDocuments);
                    _CanDoSubsequentialGenerationOfDocuments = value;
                    SendPropertyChanged("CanDoSubsequentialGenerationOfDocuments");
                }
            }
        }

        /// <summary>
        /// Arrays compare by reference: a new array with the same bytes counts as a change, while
        /// editing the current array in place raises no events and records nothing.
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "FILEDATA"), DatabaseFieldSize(-1)]
        public byte[] Filedata
        {
            get { return _Filedata; }
            set
            {
                if (_Filedata != value)
                {
                    SendPropertyChanging("Filedata");
                    // The whole previous array is handed to the tracker as the original value.
                    ChangeTracker.RecordOriginalValue("Filedata", _Filedata);
                    _Filedata = value;
                    SendPropertyChanged("Filedata");
                }
            }
        }

        /// <summary>
        /// The audit date and user properties are plain tracked values; nothing in this class fills
        /// them in.
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "REC_DATE")]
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

        [DataMember, DatabaseFieldMapping(DbField = "TYPE")]
        public int? RecordType
        {
            get { return _RecordType; }
            set
            {
                if (_RecordType != value)
                {
                    SendPropertyChanging("RecordType");
                    ChangeTracker.RecordOriginalValue("RecordType", _RecordType);
                    _RecordType = value;
                    SendPropertyChanged("RecordType");
                }
            }
        }

        /// <summary>
        /// Read back through ParentFieldValue for the tree structure.
        /// </summary>
        [DataMember, DatabaseFieldMapping(DbField = "PARENT")]
        public Guid? Parent
        {
            get { return _Parent; }
            set
            {
                if (_Parent != value)
                {
                    SendPropertyChanging("Parent");
                    ChangeTracker.RecordOriginalValue("Parent", _Parent);
                    _Parent = value;
                    SendPropertyChanged("Parent");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "COPYRELEVANT")]
        public int? CopyRelevant
        {
            get { return _CopyRelevant; }
            set
            {
                if (_CopyRelevant != value)
                {
                    SendPropertyChanging("CopyRelevant");
                    ChangeTracker.RecordOriginalValue("CopyRelevant", _CopyRelevant);
                    _CopyRelevant = value;
                    SendPropertyChanged("CopyRelevant");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "COMPRESSED")]
        public int? Compressed
        {
            get { return _Compressed; }
            set
            {
                if (_Compressed != value)
                {
                    SendPropertyChanging("Compressed");
                    ChangeTracker.RecordOriginalValue("Compressed", _Compressed);
                    _Compressed = value;
                    SendPropertyChanged("Compressed");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "SPRACHE2"), DatabaseFieldSize(15)]
        public string SecondLanguage
        {
            get { return _SecondLanguage; }
            set
            {
                if (_SecondLanguage != value)
                {
                    SendPropertyChanging("SecondLanguage");
                    ChangeTracker.RecordOriginalValue("SecondLanguage", _SecondLanguage);
                    _SecondLanguage = value;
                    SendPropertyChanged("SecondLanguage");
                }
            }
        }

        [DataMember, DatabaseFieldMapping(DbField = "SYS_PROFILE_ID")]
        public Guid? ProfileID
        {
            get { return _ProfileID; }
            set
            {
                if (_ProfileID != value)
                {
                    SendPropertyChanging("ProfileID");
                    ChangeTracker.RecordOriginalValue("ProfileID", _ProfileID);
                    // During deserialization, ProfileID and RegionProfile are restored
                    // independently, so no unlinking happens.
                    if (!IsDeserializing)
                    {
                        // A linked profile with a different ID is dropped; that setter re-enters
                        // this one with null before the new value is finally stored here.
                        if (RegionProfile != null && RegionProfile.ProfileID != value)
                            RegionProfile = null;
                    }
                    _ProfileID = value;
                    SendPropertyChanged("ProfileID");
                }
            }
        }

        /// <summary>
        /// No column mapping, so the database mapping ignores it, yet it travels with the data
        /// contract.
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

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Property writes flip Unchanged to Modified, but an Added or Deleted record keeps its
        /// state so it is still inserted or removed.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (this.ChangeTracker.State != ObjectState.Added && this.ChangeTracker.State != ObjectState.Deleted)
                this.ChangeTracker.State = ObjectState.Modified;
            // The handler is read from the event field and null-checked, so raising it with no
            // subscribers does nothing.
            if (this.PropertyChanged != null)
            { this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }

        /// <summary>
        /// Used for link changes, which should not by themselves mark the record Modified.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (this.PropertyChanged != null)
            { this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName)); }
        }

        #endregion

        #region IPropertyChanging Members

        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// Raised before the value changes, so listeners can still read the old value.
        /// </summary>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        #region IObjectWithChangeTracker Members
        /// <summary>
        /// Gets or sets the change-tracking object created during deserialization.
        /// </summary>
        /// <value>The change-tracking object.</value>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // First access creates a tracker for this object, so any setter call can create one as
            // a side effect.
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    // Subscribes the state-change handler; the setter below keeps that
                    // subscription limited to the current tracker.
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            // Replacing the tracker, as the serializer does, moves the handler from the old
            // tracker to the new one, so the discarded tracker no longer reaches this object.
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

        /// <summary>
        /// Handles the ObjectStateChanging event of the _changeTracker control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ObjectStateChangingEventArgs"/> instance containing the event data.</param>
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Called during serialization of this object graph.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnSerializing]
        public void OnSerializingMethod(StreamingContext context)
        {
            // With no tracker there is nothing to trim, and returning early avoids creating one
            // through the getter.
            if (_changeTracker == null)
                return;
            // Keys are gathered first because removing entries while enumerating the dictionary
            // would throw.
            List<string> propertiesToRemove = new List<string>();
            foreach (KeyValuePair<string, object> originalValue in ChangeTracker.OriginalValues)
            {
                // Linked entities stored as originals by the Proposal and RegionProfile setters
                // are dropped, so the whole related object is not written as history. The removal
                // affects the live tracker, not just the serialized copy.
                if (originalValue.Value is IObjectWithChangeTracker)
                {
                    propertiesToRemove.Add(originalValue.Key);
                }
            }
            propertiesToRemove.ForEach(x => ChangeTracker.OriginalValues.Remove(x));
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deserializing.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is deserializing; otherwise, <c>false</c>.
        /// </value>
        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Called during deserialization of this object graph before any other deserialization occurs.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            // Set before any member is read back, so the setters skip the key and link syncing
            // while the stream is applied.
            IsDeserializing = true;
        }

        /// <summary>
        /// Called after the deserialization of this object graph has completed.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // ChangeTracker has Order 1000, so it is read last; the tracker taken from the stream
            // is pointed back at this instance before tracking is switched on.
            _changeTracker.Owner = this;
            // From here on, setters sync keys and links again.
            IsDeserializing = false;
            // A deserialized object always comes out tracking, whatever its setting was when it
            // was serialized.
            this.ChangeTracker.ChangeTrackingEnabled = true;
        }
        #endregion

        /// <summary>
        /// Nesting depth of BeginUpdate calls; zero means no batch is open.
        /// </summary>
        private int lockUpdate = 0;
        /// <summary>
        /// Tracking setting saved by the outermost BeginUpdate and restored by the matching final
        /// EndUpdate.
        /// </summary>
        private bool oldChangeTrackingEnabled;

        public virtual void BeginUpdate()
        {
            // Only the outermost call saves and stops tracking. For example, Begin, Begin, End
            // leaves the depth at 1 and tracking off; the second End brings it to 0 and restores
            // the saved setting.
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
        public virtual void EndUpdate()
        {
            // Decrements first, so only the call that brings the depth back to zero restores
            // tracking.
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }
        /// <summary>
        /// True while any BeginUpdate is still open, so callers can tell that edits are not being
        /// recorded.
        /// </summary>
        public bool IsLockUpdate => lockUpdate != 0;
    }
}
