using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[DataContract(IsReference = true)]
	[ProtoContract]
	[SqlTable("SYS_BENUTZER_LOGIN")]
	public class LBUserLogin : ILBEntity, ICreatorModifier, ILBUserLogin, INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Constructors

		public LBUserLogin()
		{
		}
		#endregion

		#region Properties

		private Guid _LBUserLoginID;
		[SqlColumn("SYS_BENUTZER_LOGIN_ID")]
		[ProtoMember(501)]
		[Key]
		[Required]
		[DataMember]
		public virtual Guid LBUserLoginID
		{
			get { return _LBUserLoginID; }
			set
			{
				if (_LBUserLoginID != value)
				{
					SendPropertyChanging("LBUserLoginID");
					_LBUserLoginID = value;
					SendPropertyChanged("LBUserLoginID");
				}
			}
		}
	
		private Guid? _LBUserID;
		[SqlColumn("SYS_BENUTZER_ID")]
		[ProtoMember(502)]
		[DataMember]
		public virtual Guid? LBUserID
		{
			get { return _LBUserID; }
			set
			{
				if (_LBUserID != value)
				{
					SendPropertyChanging("LBUserID");
					_LBUserID = value;
					SendPropertyChanged("LBUserID");
				}
			}
		}
	
		private DateTime? _LoginDate;
		[SqlColumn("LOGIN_DATE")]
		[ProtoMember(503)]
		[DataMember]
		public virtual DateTime? LoginDate
		{
			get { return _LoginDate; }
			set
			{
				if (_LoginDate != value)
				{
					SendPropertyChanging("LoginDate");
					_LoginDate = value;
					SendPropertyChanged("LoginDate");
				}
			}
		}
	
		private string _Checksum;
		[SqlColumn("CHECKSUM")]
		[ProtoMember(504)]
		[StringLength(100)]
		[DataMember]
		public virtual string Checksum
		{
			get { return _Checksum; }
			set
			{
				if (_Checksum != value)
				{
					SendPropertyChanging("Checksum");
					_Checksum = value;
					SendPropertyChanged("Checksum");
				}
			}
		}
	
		private DateTime? _CreateDate;
		[SqlColumn("REC_DATE")]
		[ProtoMember(505)]
		[DataMember]
		public virtual DateTime? CreateDate
		{
			get { return _CreateDate; }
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
	
		private DateTime? _ModifyDate;
		[SqlColumn("CHG_DATE")]
		[ProtoMember(506)]
		[DataMember]
		public virtual DateTime? ModifyDate
		{
			get { return _ModifyDate; }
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
	
		private Guid? _CreatorID;
		[SqlColumn("REC_USER")]
		[ProtoMember(507)]
		[DataMember]
		public virtual Guid? CreatorID
		{
			get { return _CreatorID; }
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
	
		private Guid? _ModifierID;
		[SqlColumn("CHG_USER")]
		[ProtoMember(508)]
		[DataMember]
		public virtual Guid? ModifierID
		{
			get { return _ModifierID; }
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
	
		private LoginAnalysisType? _Type;
		[SqlColumn("TYPE")]
		[ProtoMember(509)]
		[DataMember]
		public virtual LoginAnalysisType? Type
		{
			get { return _Type; }
			set
			{
				if (_Type != value)
				{
					SendPropertyChanging("Type");
					_Type = value;
					SendPropertyChanged("Type");
				}
			}
		}	

		private LBUser _LBUser;
		[ProtoMember(5010)]
		[DataMember]	
		public virtual LBUser LBUser
		{
			get { return _LBUser; }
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
		[ProtoMember(5011)]
		[DataMember]				
		public virtual LBUser Creator
		{
			get { return _Creator; }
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
		[ProtoMember(5012)]
		[DataMember]				
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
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

		#region Events

		public virtual event PropertyChangingEventHandler PropertyChanging;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Notifies that value of some property is going to be changed.
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = PropertyChanging;
			if (handler != null)
				handler(this, emptyChangingEventArgs);
		}

		/// <summary>
		/// Notifies that value of the property <paramref name="propertyName"/> is going to be changed.
		/// </summary>
		/// <param name="propertyName">Property that value is going to be changed.</param>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = PropertyChanging;
			if (handler != null)
				handler(this, new PropertyChangingEventArgs(propertyName));
		}

		/// <summary>
		/// Notifies that value of the property <paramref name="propertyName"/> has been changed.
		/// </summary>
		/// <param name="propertyName">Property that value has been changed.</param>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		#endregion

		#region Fields

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		#endregion
	}

}
