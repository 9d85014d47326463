using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Types;
using System;
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	/// <summary>
	/// There are no comments for LeegooBuilder.Common.DataTransferObjects.Entity.UserSettingItem in the schema.
	/// </summary>
	[ProtoContract]
	[DataContract(IsReference=true)]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("SYS_USERSETTINGS")]
	public class UserSettingItem: ILBEntity, ICreatorModifier, IUserSettingItem, INotifyPropertyChanging, INotifyPropertyChanged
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
		
		public UserSettingItem()
		{
		}
	
		#region UserSettingID

		private System.Guid _UserSettingID;

		/// <summary>
		/// Primary key
		/// </summary>
		[SqlColumn("SYS_USERSETTINGS_ID")]
		[Required]
		[Key]
		[DataMember]
		[ProtoMember(501)]
		public virtual System.Guid UserSettingID
		{
			get
			{
				return _UserSettingID;
			}
			set
			{
				if (_UserSettingID != value)
				{
					SendPropertyChanging("UserSettingID");
					_UserSettingID = value;
					SendPropertyChanged("UserSettingID");
				}
			}
		}
		#endregion
	
		#region UserID

		private System.Guid _UserID;

		/// <summary>
		/// There are no comments for UserID in the schema.
		/// </summary>
		[SqlColumn("SYS_BENUTZER_ID")]
		[Required]
		[DataMember]
		[ProtoMember(502)]
		public virtual System.Guid UserID
		{
			get
			{
				return _UserID;
			}
			set
			{
				if (_UserID != value)
				{
					SendPropertyChanging("UserID");
					_UserID = value;
					SendPropertyChanged("UserID");
				}
			}
		}
		#endregion
	
		#region UserSettingParameter

		private string _UserSettingParameter;

		/// <summary>
		/// There are no comments for UserSettingParameter in the schema.
		/// </summary>
		[SqlColumn("PARAMETER")]
		[StringLength(1000)]
		[DataMember]
		[ProtoMember(503)]
		public virtual string UserSettingParameter
		{
			get
			{
				return _UserSettingParameter;
			}
			set
			{
				if (_UserSettingParameter != value)
				{
					SendPropertyChanging("UserSettingParameter");
					_UserSettingParameter = value;
					SendPropertyChanged("UserSettingParameter");
				}
			}
		}
		#endregion
	
		#region UserSettingValue

		private string _UserSettingValue;

		/// <summary>
		/// There are no comments for UserSettingValue in the schema.
		/// </summary>
		[SqlColumn("VALUE")]
		[DataMember]
		[ProtoMember(504)]
		public virtual string UserSettingValue
		{
			get
			{
				return _UserSettingValue;
			}
			set
			{
				if (_UserSettingValue != value)
				{
					SendPropertyChanging("UserSettingValue");
					_UserSettingValue = value;
					SendPropertyChanged("UserSettingValue");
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
		[ProtoMember(505)]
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
		[ProtoMember(506)]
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
		[ProtoMember(507)]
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
		[ProtoMember(508)]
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

		#region Context

		private string _Context;

		/// <summary>
		/// There are no comments for Context in the schema.
		/// </summary>
		[SqlColumn("KONTEXT")]
		[StringLength(100)]
		[DataMember]
		[ProtoMember(509)]
		public virtual string Context
		{
			get
			{
				return _Context;
			}
			set
			{
				if (_Context != value)
				{
					SendPropertyChanging("Context");
					_Context = value;
					SendPropertyChanged("Context");
				}
			}
		}
		#endregion
	
		#region Navigation Properties

		private LBUser _LBUser;
		/// <summary>
		/// There are no comments for LBUser in the schema.
		/// </summary>
		[DataMember]
		[ProtoMember(5010)]
		public virtual LBUser LBUser
		{
			get
			{
				return _LBUser;
			}
			set
			{
				if (_LBUser != value)
				{
					SendPropertyChanging("LBUser");
					_LBUser = value;
					SendPropertyChanged("LBUser");
				}
			}
		}
	
		private LBUser _Creator;
		/// <summary>
		/// There are no comments for Creator in the schema.
		/// </summary>
		[DataMember]
		[ProtoMember(5011)]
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
		[ProtoMember(5012)]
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
