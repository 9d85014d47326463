using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("STAMM_DOC_SET_HEADER")]
	[DataContract(IsReference = true)]
	[ProtoContract]
	public class TemplateSet: ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ITemplate, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ILBEntity, ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces.ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <summary>A member-wise copy: references (data, collections, navigation properties) are shared with this object.</summary>
		public TemplateSet ShallowCopy() => (TemplateSet)MemberwiseClone();

	
		private string _description;
		private Image _thumbnail;
		private Guid _TemplateSetID;
		private string _Title;
		private string _Language;
		private bool _IsDisabled;
		private bool _IsSubsequent;
		private bool _HasSections;
		private int? _DocumentType;
		private string _DisplayCondition;
		private ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums.TemplateSetSwitch _Switches;
		private DateTime? _CreateDate;
		private DateTime? _ModifyDate;
		private Guid? _CreatorID;
		private Guid? _ModifierID;
		private IList<TemplateDescription> _Descriptions;
		private IList<TemplateSetEntry> _Entries;
		private LBUser _Creator;
		private LBUser _Modifier;
	
		[NotMapped]
		[IgnoreDataMember]
		public Guid ID
		{
			get => TemplateSetID;
			set => TemplateSetID = value;
		}

		[NotMapped]
		[IgnoreDataMember]
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				if(_description == value)
					return;
	
				SendPropertyChanging("Description");
				_description = value;
				SendPropertyChanged("Description");
			}
		}

		[NotMapped]
		[IgnoreDataMember]
		public Image Thumbnail
		{
			get => _thumbnail;
			set
			{
				if(ReferenceEquals(_thumbnail, value))
					return;
	
				SendPropertyChanging("Thumbnail");
				_thumbnail = value;
				SendPropertyChanged("Thumbnail");
			}
		}

		/// <summary>
		/// This determines wether a Scope of Service Index on a containing Offer Set is required.
		/// </summary>
		[IgnoreDataMember]
		[NotMapped]
		public bool NeedsScopeOfServiceIndex
		{
			get
			{
				return Switches.HasFlag(Enums.TemplateSetSwitch.NeedsScopeOfServiceIndex);
			}
			set
			{
				SendPropertyChanging("NeedsScopeOfServiceIndex");
				Switches = (Enums.TemplateSetSwitch)(value ? (int)Switches | (int)Enums.TemplateSetSwitch.NeedsScopeOfServiceIndex : (int)Switches & ~(int)Enums.TemplateSetSwitch.NeedsScopeOfServiceIndex);
				SendPropertyChanged("NeedsScopeOfServiceIndex");
			}
		}

		public TemplateSet()
		{
			_IsDisabled = false;
			_IsSubsequent = false;
			_HasSections = false;
			_Switches = (Enums.TemplateSetSwitch)Enum.Parse(typeof(Enums.TemplateSetSwitch), "0");
			_Descriptions = new List<TemplateDescription>();
			_Entries = new List<TemplateSetEntry>();
		}
	
		[SqlColumn("STAMM_DOC_SET_HEADER_ID")]
		[ProtoMember(501)]
		[System.ComponentModel.DataAnnotations.Key]
		[System.ComponentModel.DataAnnotations.Required]
		[DataMember]
		public virtual Guid TemplateSetID
		{
			get
			{
				return _TemplateSetID;
			}
			set
			{
				if(_TemplateSetID != value)
				{
					SendPropertyChanging("TemplateSetID");
					_TemplateSetID = value;
					SendPropertyChanged("TemplateSetID");
				}
			}
		}
	
		[SqlColumn("TITLE")]
		[ProtoMember(502)]
		[System.ComponentModel.DataAnnotations.StringLength(200)]
		[System.ComponentModel.DataAnnotations.Required]
		[DataMember]
		public virtual string Title
		{
			get
			{
				return _Title;
			}
			set
			{
				if(_Title != value)
				{
					SendPropertyChanging("Title");
					_Title = value;
					SendPropertyChanged("Title");
				}
			}
		}
	
		[SqlColumn("LANGUAGE")]
		[ProtoMember(503)]
		[System.ComponentModel.DataAnnotations.StringLength(10)]
		[DataMember]
		public virtual string Language
		{
			get
			{
				return _Language;
			}
			set
			{
				if(_Language != value)
				{
					SendPropertyChanging("Language");
					_Language = value;
					SendPropertyChanged("Language");
				}
			}
		}
	
		[SqlColumn("DISABLED")]
		[ProtoMember(504)]
		[System.ComponentModel.DataAnnotations.Required]
		[DataMember]
		public virtual bool IsDisabled
		{
			get
			{
				return _IsDisabled;
			}
			set
			{
				if(_IsDisabled != value)
				{
					SendPropertyChanging("IsDisabled");
					_IsDisabled = value;
					SendPropertyChanged("IsDisabled");
				}
			}
		}
	
		[SqlColumn("SUBSEQUENT")]
		[ProtoMember(505)]
		[System.ComponentModel.DataAnnotations.Required]
		[DataMember]
		public virtual bool IsSubsequent
		{
			get
			{
				return _IsSubsequent;
			}
			set
			{
				if(_IsSubsequent != value)
				{
					SendPropertyChanging("IsSubsequent");
					_IsSubsequent = value;
					SendPropertyChanged("IsSubsequent");
				}
			}
		}
	
		[SqlColumn("SECTIONS")]
		[ProtoMember(506)]
		[System.ComponentModel.DataAnnotations.Required]
		[DataMember]
		public virtual bool HasSections
		{
			get
			{
				return _HasSections;
			}
			set
			{
				if(_HasSections != value)
				{
					SendPropertyChanging("HasSections");
					_HasSections = value;
					SendPropertyChanged("HasSections");
				}
			}
		}
	
		[SqlColumn("DOCUMENTTYPE")]
		[ProtoMember(507)]
		[DataMember]
		public int? DocumentType
		{
			get
			{
				return _DocumentType;
			}
			set
			{
				if(_DocumentType != value)
				{
					SendPropertyChanging("DocumentType");
					_DocumentType = value;
					SendPropertyChanged("DocumentType");
				}
			}
		}
	
		[SqlColumn("DISPLAY_CONDITION")]
		[ProtoMember(508)]
		[DataMember]
		public string DisplayCondition
		{
			get
			{
				return _DisplayCondition;
			}
			set
			{
				if(_DisplayCondition != value)
				{
					SendPropertyChanging("DisplayCondition");
					_DisplayCondition = value;
					SendPropertyChanged("DisplayCondition");
				}
			}
		}
	
		[SqlColumn("SWITCHES")]
		[ProtoMember(509)]
		[System.ComponentModel.DataAnnotations.Required]
		[DataMember]
		public Enums.TemplateSetSwitch Switches
		{
			get
			{
				return _Switches;
			}
			set
			{
				if(_Switches != value)
				{
					SendPropertyChanging("Switches");
					_Switches = value;
					SendPropertyChanged("Switches");
				}
			}
		}
	
		[SqlColumn("REC_DATE")]
		[ProtoMember(510)]
		[DataMember]
		public virtual DateTime? CreateDate
		{
			get
			{
				return _CreateDate;
			}
			set
			{
				if(_CreateDate != value)
				{
					SendPropertyChanging("CreateDate");
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}
	
		[SqlColumn("CHG_DATE")]
		[ProtoMember(511)]
		[DataMember]
		public virtual DateTime? ModifyDate
		{
			get
			{
				return _ModifyDate;
			}
			set
			{
				if(_ModifyDate != value)
				{
					SendPropertyChanging("ModifyDate");
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
		}
	
		[SqlColumn("REC_USER")]
		[ProtoMember(512)]
		[DataMember]
		public virtual Guid? CreatorID
		{
			get
			{
				return _CreatorID;
			}
			set
			{
				if(_CreatorID != value)
				{
					SendPropertyChanging("CreatorID");
					_CreatorID = value;
					SendPropertyChanged("CreatorID");
				}
			}
		}
	
		[SqlColumn("CHG_USER")]
		[ProtoMember(513)]
		[DataMember]
		public virtual Guid? ModifierID
		{
			get
			{
				return _ModifierID;
			}
			set
			{
				if(_ModifierID != value)
				{
					SendPropertyChanging("ModifierID");
					_ModifierID = value;
					SendPropertyChanged("ModifierID");
				}
			}
		}
	
		[ProtoMember(5014)]
		[DataMember]
		public virtual IList<TemplateDescription> Descriptions
		{
			get
			{
				return _Descriptions;
			}
			set { _Descriptions = value; }
		}
	
		[ProtoMember(5015)]
		[DataMember]
		public virtual IList<TemplateSetEntry> Entries
		{
			get
			{
				return _Entries;
			}
			set { _Entries = value; }
		}
	
		[ProtoMember(5016)]
		[DataMember]
		public virtual LBUser Creator
		{
			get
			{
				return _Creator;
			}
			set
			{
				if(!ReferenceEquals(_Creator, value))
				{
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
	
		[ProtoMember(5017)]
		[DataMember]
		public virtual LBUser Modifier
		{
			get
			{
				return _Modifier;
			}
			set
			{
				if(!ReferenceEquals(_Modifier, value))
				{
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
	
		#region INotifyPropertyChanging
	
		public virtual event PropertyChangingEventHandler PropertyChanging;
	
		protected virtual void SendPropertyChanging()
		{
			if((PropertyChanging != null))
			{
				PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			if((PropertyChanging != null))
			{
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
	
		#endregion
	
		#region INotifyPropertyChanged
	
		public virtual event PropertyChangedEventHandler PropertyChanged;
	
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if((PropertyChanged != null))
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
				private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		#endregion
	}

}
