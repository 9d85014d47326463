using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;
using MoreLinq;


namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	/// <summary>
	/// No documentation available.
	/// </summary>
	[Serializable]
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
	[DataContract(IsReference=true)]
	[ProtoContract]
	[SqlTable("KONFIG_ENTRY")]
	public class ConfigEntry : IConfigEntry
	{

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private System.Guid _EntryID;

		private System.Nullable<System.Guid> _ComponentID;

		private System.Nullable<System.DateTime> _CheckoutDate;

		private System.Nullable<System.Guid> _CheckoutUserID;

		private System.Nullable<System.Int32> _Status;

		private System.String _Description;

		private System.Nullable<System.DateTime> _CreateDate;

		private System.Nullable<System.DateTime> _ModifyDate;

		private System.Nullable<System.Guid> _CreatorID;

		private System.Nullable<System.Guid> _ModifierID;

		private ConfigurationItem _ConfigurationItem;

		private LBUser _CheckoutUser;

		private LBUser _Creator;

		private LBUser _Modifier;

		public ConfigEntry()
		{ }

		[SqlColumn("KONFIG_ENTRY_ID")]
		[Key]
		[Required]
		[DataMember]
		[ProtoMember(501)]
		public virtual System.Guid EntryID
		{
			get
			{
				return this._EntryID;
			}
			set
			{
				if (this._EntryID != value)
				{
					this.SendPropertyChanging(nameof(EntryID));
					this._EntryID = value;
					this.SendPropertyChanged(nameof(EntryID));
				}
			}
		}

		[SqlColumn("KONFIG_BASE_ID")]
		[DataMember]
		[ProtoMember(502)]
		public virtual System.Nullable<System.Guid> ComponentID
		{
			get
			{
				return this._ComponentID;
			}
			set
			{
				if (this._ComponentID != value)
				{
					this.SendPropertyChanging(nameof(ComponentID));
					this._ComponentID = value;
					this.SendPropertyChanged(nameof(ComponentID));
				}
			}
		}

		[SqlColumn("DATST")]
		[DataMember]
		[ProtoMember(503)]
		public virtual System.Nullable<System.DateTime> CheckoutDate
		{
			get
			{
				return this._CheckoutDate;
			}
			set
			{
				if (this._CheckoutDate != value)
				{
					this.SendPropertyChanging(nameof(CheckoutDate));
					this._CheckoutDate = value;
					this.SendPropertyChanged(nameof(CheckoutDate));
				}
			}
		}

		[SqlColumn("SYS_BENUTZER_ID")]
		[DataMember]
		[ProtoMember(504)]
		public virtual System.Nullable<System.Guid> CheckoutUserID
		{
			get
			{
				return this._CheckoutUserID;
			}
			set
			{
				if (this._CheckoutUserID != value)
				{
					this.SendPropertyChanging(nameof(CheckoutUserID));
					this._CheckoutUserID = value;
					this.SendPropertyChanged(nameof(CheckoutUserID));
				}
			}
		}

		[SqlColumn("STATUS")]
		[DataMember]
		[ProtoMember(505)]
		public virtual System.Nullable<System.Int32> Status
		{
			get
			{
				return this._Status;
			}
			set
			{
				if (this._Status != value)
				{
					this.SendPropertyChanging(nameof(Status));
					this._Status = value;
					this.SendPropertyChanged(nameof(Status));
				}
			}
		}

		[SqlColumn("DESCRIPTION")]
		[StringLength(500)]
		[DataMember]
		[ProtoMember(506)]
		public virtual System.String Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if (this._Description != value)
				{
					this.SendPropertyChanging(nameof(Description));
					this._Description = value;
					this.SendPropertyChanged(nameof(Description));
				}
			}
		}

		[SqlColumn("REC_DATE")]
		[DataMember]
		[ProtoMember(507)]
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
					this.SendPropertyChanging(nameof(CreateDate));
					this._CreateDate = value;
					this.SendPropertyChanged(nameof(CreateDate));
				}
			}
		}

		[SqlColumn("CHG_DATE")]
		[DataMember]
		[ProtoMember(508)]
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
					this.SendPropertyChanging(nameof(ModifyDate));
					this._ModifyDate = value;
					this.SendPropertyChanged(nameof(ModifyDate));
				}
			}
		}

		[SqlColumn("REC_USER")]
		[DataMember]
		[ProtoMember(509)]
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
					this.SendPropertyChanging(nameof(CreatorID));
					this._CreatorID = value;
					this.SendPropertyChanged(nameof(CreatorID));
				}
			}
		}

		[SqlColumn("CHG_USER")]
		[DataMember]
		[ProtoMember(510)]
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
					this.SendPropertyChanging(nameof(ModifierID));
					this._ModifierID = value;
					this.SendPropertyChanged(nameof(ModifierID));
				}
			}
		}

		[DataMember]
		[ProtoMember(5011)]
		public virtual ConfigurationItem ConfigurationItem
		{
			get
			{
				return this._ConfigurationItem;
			}
			set
			{
				if (this._ConfigurationItem != value)
				{
					this.SendPropertyChanging(nameof(ConfigurationItem));
					this._ConfigurationItem = value;
					this.SendPropertyChanged(nameof(ConfigurationItem));
				}
			}
		}

		[DataMember]
		[ProtoMember(5012)]
		public virtual LBUser CheckoutUser
		{
			get
			{
				return this._CheckoutUser;
			}
			set
			{
				if (this._CheckoutUser != value)
				{
					this.SendPropertyChanging(nameof(CheckoutUser));
					this._CheckoutUser = value;
					this.SendPropertyChanged(nameof(CheckoutUser));
				}
			}
		}

		[DataMember]
		[ProtoMember(5013)]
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
					this.SendPropertyChanging(nameof(Creator));
					this._Creator = value;
					this.SendPropertyChanged(nameof(Creator));
				}
			}
		}

		[DataMember]
		[ProtoMember(5014)]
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
					this.SendPropertyChanging(nameof(Modifier));
					this._Modifier = value;
					this.SendPropertyChanged(nameof(Modifier));
				}
			}
		}

		public virtual event PropertyChangingEventHandler PropertyChanging;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			var onChangePropertyChanging = this.PropertyChanging;
			onChangePropertyChanging?.Invoke(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanging(String propertyName)
		{
			var onChangePropertyChanging = this.PropertyChanging;
			onChangePropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
		}

		protected virtual void SendPropertyChanged(String propertyName)
		{
			var onChangePropertyChanged = this.PropertyChanged;
			onChangePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
