using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("STAMM_DOC_TRANSLATION")]
	[DataContract(IsReference = true)]
	[ProtoContract]
	public class TemplateDescription: INotifyPropertyChanging, INotifyPropertyChanged
	{
	
		private Guid _TemplateDescriptionID;
		private Guid? _TemplateID;
		private Guid? _TemplateSetID;
		private DateTime? _CreateDate;
		private DateTime? _ModifyDate;
		private Guid? _CreatorID;
		private Guid? _ModifierID;
		private string _Text;
		private string _Language;
		private LBUser _Creator;
		private LBUser _Modifier;
	
		public TemplateDescription()
		{
		}
	
		[SqlColumn("STAMM_DOC_TRANSLATION_ID")]
		[ProtoMember(501)]
		[System.ComponentModel.DataAnnotations.Key]
		[System.ComponentModel.DataAnnotations.Required]
		[DataMember]
		public virtual Guid TemplateDescriptionID
		{
			get
			{
				return _TemplateDescriptionID;
			}
			set
			{
				if(_TemplateDescriptionID != value)
				{
					SendPropertyChanging("TemplateDescriptionID");
					_TemplateDescriptionID = value;
					SendPropertyChanged("TemplateDescriptionID");
				}
			}
		}
	
		[SqlColumn("STAMM_DOC_TEMPLATE_ID")]
		[ProtoMember(502)]
		[DataMember]
		public virtual Guid? TemplateID
		{
			get
			{
				return _TemplateID;
			}
			set
			{
				if(_TemplateID != value)
				{
					SendPropertyChanging("TemplateID");
					_TemplateID = value;
					SendPropertyChanged("TemplateID");
				}
			}
		}
	
		[SqlColumn("STAMM_DOC_SET_HEADER_ID")]
		[ProtoMember(503)]
		[DataMember]
		public virtual Guid? TemplateSetID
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
	
		[SqlColumn("REC_DATE")]
		[ProtoMember(504)]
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
		[ProtoMember(505)]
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
		[ProtoMember(506)]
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
		[ProtoMember(507)]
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
	
		[SqlColumn("TEXT")]
		[ProtoMember(508)]
		[System.ComponentModel.DataAnnotations.StringLength(200)]
		[DataMember]
		public virtual string Text
		{
			get
			{
				return _Text;
			}
			set
			{
				if(_Text != value)
				{
					SendPropertyChanging("Text");
					_Text = value;
					SendPropertyChanged("Text");
				}
			}
		}
	
		[SqlColumn("LANGUAGE")]
		[ProtoMember(509)]
		[System.ComponentModel.DataAnnotations.StringLength(50)]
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
	
		[ProtoMember(5010)]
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
	
		[ProtoMember(5011)]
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
