/*
 * Two change-notifying entities share the table KONFIG_DOC_BELEG and its key column:
 * ProposalDocument holds a document's metadata, tree links and owner references, and
 * ProposalDocumentData holds only the stored bytes. Each mapped setter compares the new value with
 * the field and returns without effect when they are equal. Otherwise it raises PropertyChanging,
 * assigns the field, then raises PropertyChanged. The region marked as extension adds unmapped
 * members derived from mapped ones. ID and IsCopyRelevant write through the mapped setters, so
 * their changes also raise the events of the properties they wrap.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// IsReference=true makes data contract serialization keep object identity, so the Parent and
    /// Children links that point back at each other are written as references instead of being
    /// followed endlessly.
    /// </summary>
    [Serializable]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
	[SqlTable("KONFIG_DOC_BELEG")]
	[DataContractAttribute(IsReference=true)]
    [ProtoContractAttribute()]
	public class ProposalDocument : IDocument, ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
	{
        #region === Private fields extension ===

        /// <summary>
        /// Backs FileType, which has no SQL column and no protobuf tag, so its value travels only
        /// through data contract serialization.
        /// </summary>
        private DocumentFileType _fileType;

        #endregion

		#region Private fields for properties

		private System.Guid _ProposalDocumentID;

		private System.Guid _ProposalID;

		private string _Title;

		private string _Language;

		private string _Language2;

		private string _Profile;

		private DocumentOrigin _Origin;

		private DocumentCategory _Category;

		private string _Extension;

		/// <summary>
		/// Nullable, so a document can exist without a parent id; the value is not kept in step
		/// with Parent.
		/// </summary>
		private System.Nullable<System.Guid> _ParentID;

		private System.Nullable<int> _DocumentType;

		/// <summary>
		/// Bit flags; the constructor starts it at None and IsCopyRelevant reads and writes one bit
		/// of it.
		/// </summary>
		private DocumentSwitch _Switches;

		private System.Nullable<System.DateTime> _CreateDate;

		private System.Nullable<System.DateTime> _ModifyDate;

		private System.Nullable<System.Guid> _CreatorID;

		private System.Nullable<System.Guid> _ModifierID;

		private IList<ProposalDocument> _Children;

		private ProposalDocument _Parent;

		private Proposal _Proposal;

		private ProposalDocumentData _Data;

		private LBUser _Creator;

		private LBUser _Modifier;

		#endregion

        #region === Property extension ===

        /// <summary>
        /// Alias for the key; a set goes through the ProposalDocumentID setter, so listeners see
        /// the name ProposalDocumentID, not ID, and the value is not serialized a second time.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public Guid ID { get => this.ProposalDocumentID; set => this.ProposalDocumentID = value; }

        /// <summary>
        /// Computed on each read and never raises change events; a null CreateDate gives null, and
        /// a value of Unspecified kind is treated as UTC by ToLocalTime, so 12:00 stored becomes
        /// 13:00 on a machine one hour east of UTC.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public DateTime? CreateDateLocal => this.CreateDate?.ToLocalTime();

        [NotMapped]
        [IgnoreDataMember]
        public DateTime? ModifyDateLocal => this.ModifyDate?.ToLocalTime();

        [NotMapped]
        [DataMember]
        public DocumentFileType FileType
        {
            // Only this property reads or writes the field, so nothing else changes it silently.
            get => this._fileType;
            set
            {
                // Equal enum values return early, so listeners hear only of real changes.
                if (this._fileType == value) return;
                    
                this.SendPropertyChanging(nameof(this.FileType));
                this._fileType = value;
                this.SendPropertyChanged(nameof(this.FileType));
            }
        }

        /// <summary>
        /// View of the CopyRelevant bit in Switches; it has no field of its own and is excluded
        /// from data contract serialization because Switches already carries the bit.
        /// </summary>
        [NotMapped]
        [IgnoreDataMember]
        public bool IsCopyRelevant
        {
            get { return this.Switches.HasFlag(DocumentSwitch.CopyRelevant); }
            set
            {
                // Both events are raised even when the bit already has the requested value.
                // Starting from None, setting true gives IsCopyRelevant changing, then Switches
                // changing and changed, then IsCopyRelevant changed. Setting true again leaves
                // Switches equal, so only the two IsCopyRelevant events fire.
                this.SendPropertyChanging(nameof(this.IsCopyRelevant));
                // Sets or clears only the CopyRelevant bit and keeps every other flag as it was.
                this.Switches = value ? this.Switches | DocumentSwitch.CopyRelevant : this.Switches & ~DocumentSwitch.CopyRelevant;
                this.SendPropertyChanged(nameof(this.IsCopyRelevant));
            }
        }

        #endregion

        /// <summary>
        /// Protobuf tags 501 to 516 number the columns and 5017 to 5022 the associations; a tag
        /// must stay unique and unchanged, or data written earlier is read into the wrong member.
        /// </summary>
        [DataMember]
		[ProtoMemberAttribute(501)]
		[SqlColumn("KONFIG_DOC_BELEG_ID")]
		[Key]
		[Required]
		public virtual System.Guid ProposalDocumentID
		{
			get
			{
				return this._ProposalDocumentID;
			}
			set
			{
				if (this._ProposalDocumentID != value)
				{
					this.SendPropertyChanging(nameof(this.ProposalDocumentID));
					this._ProposalDocumentID = value;
					this.SendPropertyChanged(nameof(this.ProposalDocumentID));
				}
			}
		}
		
		/// <summary>
		/// Key of the owning proposal; it is not synchronized with the Proposal navigation
		/// property, so a caller that changes one must set the other.
		/// </summary>
		[DataMember]
		[ProtoMemberAttribute(502)]
		[SqlColumn("KONFIG_BELEG_ID")]
		[Required]
		public virtual System.Guid ProposalID
		{
			get
			{
				return this._ProposalID;
			}
			set
			{
				if (this._ProposalID != value)
				{
					this.SendPropertyChanging(nameof(this.ProposalID));
					this._ProposalID = value;
					this.SendPropertyChanged(nameof(this.ProposalID));
				}
			}
		}
		
		/// <summary>
		/// Required and StringLength(200) are checked only by code that runs data annotation
		/// validation; the setter accepts null and longer strings.
		/// </summary>
		[DataMember]
		[ProtoMemberAttribute(503)]
		[SqlColumn("TITLE")]
		[StringLength(200)]
		[Required]
		public virtual string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				// String != compares contents, so assigning an equal string held in another
				// instance raises no events.
				if (this._Title != value)
				{
					this.SendPropertyChanging(nameof(this.Title));
					this._Title = value;
					this.SendPropertyChanged(nameof(this.Title));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(504)]
		[SqlColumn("LANGUAGE")]
		[StringLength(50)]
		public virtual string Language
		{
			get
			{
				return this._Language;
			}
			set
			{
				if (this._Language != value)
				{
					this.SendPropertyChanging(nameof(this.Language));
					this._Language = value;
					this.SendPropertyChanged(nameof(this.Language));
				}
			}
		}
		
		/// <summary>
		/// Unlike most mapped properties, this one and Profile, DocumentType and Switches are not
		/// virtual, so a derived class cannot override them.
		/// </summary>
		[DataMember]
		[ProtoMemberAttribute(505)]
		[SqlColumn("LANGUAGE2")]
		[StringLength(50)]
		public string Language2
		{
			get
			{
				return this._Language2;
			}
			set
			{
				if (this._Language2 != value)
				{
					this.SendPropertyChanging(nameof(this.Language2));
					this._Language2 = value;
					this.SendPropertyChanged(nameof(this.Language2));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(506)]
		[SqlColumn("PROFILE")]
		[StringLength(50)]
		public string Profile
		{
			get
			{
				return this._Profile;
			}
			set
			{
				if (this._Profile != value)
				{
					this.SendPropertyChanging(nameof(this.Profile));
					this._Profile = value;
					this.SendPropertyChanged(nameof(this.Profile));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(507)]
		[SqlColumn("ORIGIN")]
		[Required]
		public virtual DocumentOrigin Origin
		{
			get
			{
				return this._Origin;
			}
			set
			{
				if (this._Origin != value)
				{
					this.SendPropertyChanging(nameof(this.Origin));
					this._Origin = value;
					this.SendPropertyChanged(nameof(this.Origin));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(508)]
		[SqlColumn("CATEGORY")]
		[Required]
		public virtual DocumentCategory Category
		{
			get
			{
				return this._Category;
			}
			set
			{
				if (this._Category != value)
				{
					this.SendPropertyChanging(nameof(this.Category));
					this._Category = value;
					this.SendPropertyChanged(nameof(this.Category));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(509)]
		[SqlColumn("EXT")]
		[StringLength(10)]
		public virtual string Extension
		{
			get
			{
				return this._Extension;
			}
			set
			{
				if (this._Extension != value)
				{
					this.SendPropertyChanging(nameof(this.Extension));
					this._Extension = value;
					this.SendPropertyChanged(nameof(this.Extension));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(510)]
		[SqlColumn("PARENT_ID")]
		public virtual System.Nullable<System.Guid> ParentID
		{
			get
			{
				return this._ParentID;
			}
			set
			{
				if (this._ParentID != value)
				{
					this.SendPropertyChanging(nameof(this.ParentID));
					this._ParentID = value;
					this.SendPropertyChanged(nameof(this.ParentID));
				}
			}
		}
		
		/// <summary>
		/// A plain nullable int, unlike the enum-typed Origin and Category, so any integer or null
		/// is accepted.
		/// </summary>
		[DataMember]
		[ProtoMemberAttribute(511)]
		[SqlColumn("DOCUMENTTYPE")]
		public System.Nullable<int> DocumentType
		{
			get
			{
				return this._DocumentType;
			}
			set
			{
				if (this._DocumentType != value)
				{
					this.SendPropertyChanging(nameof(this.DocumentType));
					this._DocumentType = value;
					this.SendPropertyChanged(nameof(this.DocumentType));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(512)]
		[SqlColumn("SWITCHES")]
		[Required]
		public DocumentSwitch Switches
		{
			get
			{
				return this._Switches;
			}
			set
			{
				if (this._Switches != value)
				{
					this.SendPropertyChanging(nameof(this.Switches));
					this._Switches = value;
					this.SendPropertyChanged(nameof(this.Switches));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(513)]
		[SqlColumn("REC_DATE")]
		public virtual System.Nullable<System.DateTime> CreateDate
		{
			get
			{
				return this._CreateDate;
			}
			set
			{
				if (this._CreateDate != value)
				{
					this.SendPropertyChanging(nameof(this.CreateDate));
					this._CreateDate = value;
					this.SendPropertyChanged(nameof(this.CreateDate));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(514)]
		[SqlColumn("CHG_DATE")]
		public virtual System.Nullable<System.DateTime> ModifyDate
		{
			get
			{
				return this._ModifyDate;
			}
			set
			{
				if (this._ModifyDate != value)
				{
					this.SendPropertyChanging(nameof(this.ModifyDate));
					this._ModifyDate = value;
					this.SendPropertyChanged(nameof(this.ModifyDate));
				}
			}
		}
		
		/// <summary>
		/// Creator and modifier ids are kept apart from the Creator and Modifier objects; setting
		/// one does not update the other.
		/// </summary>
		[DataMember]
		[ProtoMemberAttribute(515)]
		[SqlColumn("REC_USER")]
		public virtual System.Nullable<System.Guid> CreatorID
		{
			get
			{
				return this._CreatorID;
			}
			set
			{
				if (this._CreatorID != value)
				{
					this.SendPropertyChanging(nameof(this.CreatorID));
					this._CreatorID = value;
					this.SendPropertyChanged(nameof(this.CreatorID));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(516)]
		[SqlColumn("CHG_USER")]
		public virtual System.Nullable<System.Guid> ModifierID
		{
			get
			{
				return this._ModifierID;
			}
			set
			{
				if (this._ModifierID != value)
				{
					this.SendPropertyChanging(nameof(this.ModifierID));
					this._ModifierID = value;
					this.SendPropertyChanged(nameof(this.ModifierID));
				}
			}
		}
		
		#region Associations
		
		/// <summary>
		/// The only property without an equality check or change events, and it accepts null.
		/// Replacing the list, or adding to it, tells no listener; the constructor supplies an
		/// empty list.
		/// </summary>
		[DataMember]
		[ProtoMemberAttribute(5017)]
		public virtual IList<ProposalDocument> Children
		{
			get => _Children;
			set => _Children = value;
		}
		
		[DataMember]
		[ProtoMemberAttribute(5018)]
		public virtual ProposalDocument Parent
		{
			get
			{
				return this._Parent;
			}
			set
			{
				// Compares references, because ProposalDocument does not override equality, so
				// only another instance counts as a change.
				if (this._Parent != value)
				{
					this.SendPropertyChanging(nameof(this.Parent));
					this._Parent = value;
					this.SendPropertyChanged(nameof(this.Parent));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(5019)]
		public virtual Proposal Proposal
		{
			get
			{
				return this._Proposal;
			}
			set
			{
				if (this._Proposal != value)
				{
					this.SendPropertyChanging(nameof(this.Proposal));
					this._Proposal = value;
					this.SendPropertyChanged(nameof(this.Proposal));
				}
			}
		}
		
		/// <summary>
		/// Points to the object mapped to the same table and key that holds the document bytes.
		/// </summary>
		[DataMember]
		[ProtoMemberAttribute(5020)]
		public virtual ProposalDocumentData Data
		{
			get
			{
				return this._Data;
			}
			set
			{
				if (this._Data != value)
				{
					this.SendPropertyChanging(nameof(this.Data));
					this._Data = value;
					this.SendPropertyChanged(nameof(this.Data));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(5021)]
		public virtual LBUser Creator
		{
			get
			{
				return this._Creator;
			}
			set
			{
				if (this._Creator != value)
				{
					this.SendPropertyChanging(nameof(this.Creator));
					this._Creator = value;
					this.SendPropertyChanged(nameof(this.Creator));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(5022)]
		public virtual LBUser Modifier
		{
			get
			{
				return this._Modifier;
			}
			set
			{
				if (this._Modifier != value)
				{
					this.SendPropertyChanging(nameof(this.Modifier));
					this._Modifier = value;
					this.SendPropertyChanged(nameof(this.Modifier));
				}
			}
		}

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with no flags and an empty child list, so Children is not null until a caller
        /// sets it to null.
        /// </summary>
        public ProposalDocument()
		{
			this._Switches = DocumentSwitch.None;
			this._Children = new List<ProposalDocument>();
		}

		#endregion
		
		#region Notify property changing/changed events

		public virtual event PropertyChangingEventHandler PropertyChanging;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Sends the shared args that carry an empty property name; none of the setters in this
		/// class call this overload.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			// With no subscribers the event field is null and nothing is raised.
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Created once and reused for every parameterless SendPropertyChanging call instead of
		/// making new args each time.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		#endregion
	}

	/// <summary>
	/// Carries only the key and the raw bytes of a document. It is mapped to the same table as
	/// ProposalDocument and has no extension members.
	/// </summary>
	[Serializable]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
	[SqlTable("KONFIG_DOC_BELEG")]
	[DataContractAttribute(IsReference=true)]
    [ProtoContractAttribute()]
	public class ProposalDocumentData : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Private fields for properties
		
		private System.Guid _ProposalDocumentID;
		
		private byte[] _Bytes;
		#endregion
		
		#region Properties
		
		/// <summary>
		/// Must hold the same value as the ProposalDocumentID of the document these bytes belong
		/// to, because both classes use that column as their key.
		/// </summary>
		[DataMember]
		[ProtoMemberAttribute(501)]
		[SqlColumn("KONFIG_DOC_BELEG_ID")]
		[Key]
		[Required]
		public virtual System.Guid ProposalDocumentID
		{
			get
			{
				return this._ProposalDocumentID;
			}
			set
			{
				if (this._ProposalDocumentID != value)
				{
					this.SendPropertyChanging(nameof(this.ProposalDocumentID));
					this._ProposalDocumentID = value;
					this.SendPropertyChanged(nameof(this.ProposalDocumentID));
				}
			}
		}
		
		[DataMember]
		[ProtoMemberAttribute(502)]
		[SqlColumn("DOCUMENT_DATA")]
		public virtual byte[] Bytes
		{
			get
			{
				return this._Bytes;
			}
			set
			{
				// Arrays compare by reference. A new array with the same contents still raises
				// both events, while bytes changed inside the current array raise none.
				if (this._Bytes != value)
				{
					this.SendPropertyChanging(nameof(this.Bytes));
					this._Bytes = value;
					this.SendPropertyChanged(nameof(this.Bytes));
				}
			}
		}

        #endregion

        #region Constructors

        /// <summary>
        /// Calls the parameterless constructor first, then assigns through the setter; a new object
        /// has no subscribers yet, so no events are seen.
        /// </summary>
        public ProposalDocumentData(byte[] bytes) : this()
		{
            this.Bytes = bytes;
		}

		public ProposalDocumentData()
		{
		}

		#endregion
		
		#region Notify property changing/changed events

		public virtual event PropertyChangingEventHandler PropertyChanging;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if ((this.PropertyChanging != null))
			{
				this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			if ((this.PropertyChanged != null))
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Works like its twin in ProposalDocument: one shared instance with an empty name.
		/// </summary>
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		#endregion
	}
}
