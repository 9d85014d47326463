using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	/// <summary>
	/// There are no comments for LeegooBuilder.Common.DataTransferObjects.Entity.TemplateSetEntry in the schema.
	/// </summary>
	[ProtoContract]
	[DataContract(IsReference=true)]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("STAMM_DOC_SET_ENTRY")]
	public class TemplateSetEntry: INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region PropertyChanged
		/// <summary>
		/// Occurs when a property value is changing.
		/// </summary>
		public virtual event PropertyChangingEventHandler PropertyChanging;

		/// <summary>
		/// Raises the PropertyChanging event.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, emptyChangingEventArgs);
			}
		}

		private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		/// <summary>
		/// Raises the PropertyChanging event.
		/// </summary>
		/// <param name="propertyName">Name of a property that is changing.</param>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}

		/// <summary>
		/// Occurs when a property value changes.
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Raises the PropertyChanged event.
		/// </summary>
		/// <param name="propertyName">Name of a property that is changed.</param>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if((PropertyChanged != null))
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
		
		public TemplateSetEntry()
		{
			_Position = 0;
			_Children = new List<TemplateSetEntry>();
		}
	
		#region TemplateSetEntryID

		private System.Guid _TemplateSetEntryID;

		/// <summary>
		/// Primary key
		/// </summary>
		[SqlColumn("STAMM_DOC_SET_ENTRY_ID")]
		[Required]
		[Key]
		[DataMember]
		[ProtoMember(501)]
		public virtual System.Guid TemplateSetEntryID
		{
			get
			{
				return _TemplateSetEntryID;
			}
			set
			{
				if (_TemplateSetEntryID != value)
				{
					SendPropertyChanging("TemplateSetEntryID");
					_TemplateSetEntryID = value;
					SendPropertyChanged("TemplateSetEntryID");
				}
			}
		}
		#endregion
	
		#region TemplateSetID

		private System.Guid _TemplateSetID;

		/// <summary>
		/// There are no comments for TemplateSetID in the schema.
		/// </summary>
		[SqlColumn("STAMM_DOC_SET_HEADER_ID")]
		[Required]
		[DataMember]
		[ProtoMember(502)]
		public virtual System.Guid TemplateSetID
		{
			get
			{
				return _TemplateSetID;
			}
			set
			{
				if (_TemplateSetID != value)
				{
					SendPropertyChanging("TemplateSetID");
					_TemplateSetID = value;
					SendPropertyChanged("TemplateSetID");
				}
			}
		}
		#endregion
	
		#region TemplateID

		private System.Guid _TemplateID;

		/// <summary>
		/// There are no comments for TemplateID in the schema.
		/// </summary>
		[SqlColumn("STAMM_DOC_TEMPLATE_ID")]
		[Required]
		[DataMember]
		[ProtoMember(503)]
		public virtual System.Guid TemplateID
		{
			get
			{
				return _TemplateID;
			}
			set
			{
				if (_TemplateID != value)
				{
					SendPropertyChanging("TemplateID");
					_TemplateID = value;
					SendPropertyChanged("TemplateID");
				}
			}
		}
		#endregion
	
		#region ParentID

		private System.Nullable<System.Guid> _ParentID;

		/// <summary>
		/// There are no comments for ParentID in the schema.
		/// </summary>
		[SqlColumn("PARENT_ID")]
		[DataMember]
		[ProtoMember(504)]
		public virtual System.Nullable<System.Guid> ParentID
		{
			get
			{
				return _ParentID;
			}
			set
			{
				if (_ParentID != value)
				{
					SendPropertyChanging("ParentID");
					_ParentID = value;
					SendPropertyChanged("ParentID");
				}
			}
		}
		#endregion
	
		#region Position

		private int _Position;

		/// <summary>
		/// There are no comments for Position in the schema.
		/// </summary>
		[SqlColumn("POSITION")]
		[Required]
		[DataMember]
		[ProtoMember(505)]
		public virtual int Position
		{
			get
			{
				return _Position;
			}
			set
			{
				if (_Position != value)
				{
					SendPropertyChanging("Position");
					_Position = value;
					SendPropertyChanged("Position");
				}
			}
		}
		#endregion

		#region CreateDate

		private Nullable<System.DateTime> _CreateDate;
		/// <summary>
		/// There are no comments for CreateDate in the schema.
		/// </summary>
		[SqlColumn("REC_DATE")]
		[DataMember]
		[ProtoMember(506)]
		public virtual Nullable<System.DateTime> CreateDate
		{
			get
			{
				return _CreateDate;
			}
			set
			{
				if (_CreateDate != value)
				{
					SendPropertyChanging("CreateDate");
					_CreateDate = value;
					SendPropertyChanged("CreateDate");
				}
			}
		}
		#endregion

		#region ModifyDate

		private Nullable<System.DateTime> _ModifyDate;
		/// <summary>
		/// There are no comments for ModifyDate in the schema.
		/// </summary>
		[SqlColumn("CHG_DATE")]
		[DataMember]
		[ProtoMember(507)]
		public virtual Nullable<System.DateTime> ModifyDate
		{
			get
			{
				return _ModifyDate;
			}
			set
			{
				if (_ModifyDate != value)
				{
					SendPropertyChanging("ModifyDate");
					_ModifyDate = value;
					SendPropertyChanged("ModifyDate");
				}
			}
		}
		#endregion

		#region CreatorID

		private Nullable<System.Guid> _CreatorID;
		/// <summary>
		/// There are no comments for CreatorID in the schema.
		/// </summary>
		[SqlColumn("REC_USER")]
		[DataMember]
		[ProtoMember(508)]
		public virtual Nullable<System.Guid> CreatorID
		{
			get
			{
				return _CreatorID;
			}
			set
			{
				if (_CreatorID != value)
				{
					SendPropertyChanging("CreatorID");
					_CreatorID = value;
					SendPropertyChanged("CreatorID");
				}
			}
		}
		#endregion

		#region ModifierID

		private Nullable<System.Guid> _ModifierID;
		/// <summary>
		/// There are no comments for ModifierID in the schema.
		/// </summary>
		[SqlColumn("CHG_USER")]
		[DataMember]
		[ProtoMember(509)]
		public virtual Nullable<System.Guid> ModifierID
		{
			get
			{
				return _ModifierID;
			}
			set
			{
				if (_ModifierID != value)
				{
					SendPropertyChanging("ModifierID");
					_ModifierID = value;
					SendPropertyChanged("ModifierID");
				}
			}
		}
		#endregion
	
		#region Navigation Properties

		private Template _Template;
		/// <summary>
		/// There are no comments for Template in the schema.
		/// </summary>
		[DataMember]
		[ProtoMember(5010)]
		public virtual Template Template
		{
			get
			{
				return _Template;
			}
			set
			{
				if (_Template != value)
				{
					SendPropertyChanging("Template");
					_Template = value;
					SendPropertyChanged("Template");
				}
			}
		}
	
		private TemplateSet _TemplateSet;
		/// <summary>
		/// There are no comments for TemplateSet in the schema.
		/// </summary>
		[DataMember]
		[ProtoMember(5011)]
		public virtual TemplateSet TemplateSet
		{
			get
			{
				return _TemplateSet;
			}
			set
			{
				if (_TemplateSet != value)
				{
					SendPropertyChanging("TemplateSet");
					_TemplateSet = value;
					SendPropertyChanged("TemplateSet");
				}
			}
		}
	
		private IList<TemplateSetEntry> _Children;
		/// <summary>
		/// There are no comments for Children in the schema.
		/// </summary>
		[DataMember]
		[ProtoMember(5012)]
		public virtual IList<TemplateSetEntry> Children
		{
			get
			{
				return _Children;
			}
			set
			{
				_Children = value;
			}
		}
	
		private TemplateSetEntry _Parent;
		/// <summary>
		/// There are no comments for Parent in the schema.
		/// </summary>
		[DataMember]
		[ProtoMember(5013)]
		public virtual TemplateSetEntry Parent
		{
			get
			{
				return _Parent;
			}
			set
			{
				if (_Parent != value)
				{
					SendPropertyChanging("Parent");
					_Parent = value;
					SendPropertyChanged("Parent");
				}
			}
		}
		
	
		private LBUser _Creator;
		/// <summary>
		/// There are no comments for Creator in the schema.
		/// </summary>
		[DataMember]
		[ProtoMember(5014)]
		public virtual LBUser Creator
		{
			get
			{
				return _Creator;
			}
			set
			{
				if (_Creator != value)
				{
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
	
		private LBUser _Modifier;
		/// <summary>
		/// There are no comments for Modifier in the schema.
		/// </summary>
		[DataMember]
		[ProtoMember(5015)]
		public virtual LBUser Modifier
		{
			get
			{
				return _Modifier;
			}
			set
			{
				if (_Modifier != value)
				{
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
		
		#endregion
	}

}
