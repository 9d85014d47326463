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
	[SqlTable("KONFIG_MATERIALDATA")]
	public class ConfigMaterialDataItem : IConfigMaterialDataItem
	{

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		private System.Guid _ComponentMaterialDataID;

		private System.Nullable<System.Guid> _ComponentID;

		private System.Nullable<System.Int32> _SequentialNumber;

		private System.String _MaterialDataID;

		private System.String _Description;

		private System.String _Remark;

		private System.Nullable<System.Double> _Quantity;

		private System.Nullable<System.DateTime> _CreateDate;

		private System.Nullable<System.DateTime> _ModifyDate;

		private System.Nullable<System.Guid> _CreatorID;

		private System.Nullable<System.Guid> _ModifierID;

		private ConfigurationItem _ConfigurationItem;

		private LBUser _Creator;

		private LBUser _Modifier;

		public ConfigMaterialDataItem()
		{ }

		[SqlColumn("KONFIG_MATERIALDATA_ID")]
		[Key]
		[Required]
		[DataMember]
		[ProtoMember(501)]
		public virtual System.Guid ComponentMaterialDataID
		{
			get
			{
				return this._ComponentMaterialDataID;
			}
			set
			{
				if (this._ComponentMaterialDataID != value)
				{
					this.SendPropertyChanging(nameof(ComponentMaterialDataID));
					this._ComponentMaterialDataID = value;
					this.SendPropertyChanged(nameof(ComponentMaterialDataID));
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

		[SqlColumn("LFD")]
		[DataMember]
		[ProtoMember(503)]
		public virtual System.Nullable<System.Int32> SequentialNumber
		{
			get
			{
				return this._SequentialNumber;
			}
			set
			{
				if (this._SequentialNumber != value)
				{
					this.SendPropertyChanging(nameof(SequentialNumber));
					this._SequentialNumber = value;
					this.SendPropertyChanged(nameof(SequentialNumber));
				}
			}
		}

		[SqlColumn("ID")]
		[StringLength(25)]
		[DataMember]
		[ProtoMember(504)]
		public virtual System.String MaterialDataID
		{
			get
			{
				return this._MaterialDataID;
			}
			set
			{
				if (this._MaterialDataID != value)
				{
					this.SendPropertyChanging(nameof(MaterialDataID));
					this._MaterialDataID = value;
					this.SendPropertyChanged(nameof(MaterialDataID));
				}
			}
		}

		[SqlColumn("BENENNUNG")]
		[StringLength(255)]
		[DataMember]
		[ProtoMember(505)]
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

		[SqlColumn("BEMERKUNG")]
		[StringLength(255)]
		[DataMember]
		[ProtoMember(506)]
		public virtual System.String Remark
		{
			get
			{
				return this._Remark;
			}
			set
			{
				if (this._Remark != value)
				{
					this.SendPropertyChanging(nameof(Remark));
					this._Remark = value;
					this.SendPropertyChanged(nameof(Remark));
				}
			}
		}

		[SqlColumn("MENGE")]
		[DataMember]
		[ProtoMember(507)]
		public virtual System.Nullable<System.Double> Quantity
		{
			get
			{
				return this._Quantity;
			}
			set
			{
				if (this._Quantity != value)
				{
					this.SendPropertyChanging(nameof(Quantity));
					this._Quantity = value;
					this.SendPropertyChanged(nameof(Quantity));
				}
			}
		}

		[SqlColumn("REC_DATE")]
		[DataMember]
		[ProtoMember(508)]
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
		[ProtoMember(509)]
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
		[ProtoMember(510)]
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
		[ProtoMember(511)]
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
		[ProtoMember(5012)]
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
