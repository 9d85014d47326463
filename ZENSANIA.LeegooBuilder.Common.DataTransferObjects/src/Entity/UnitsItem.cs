using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations.Schema;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	/// <summary>
	/// There are no comments for LeegooBuilder.Common.DataTransferObjects.Entity.UnitsItem in the schema.
	/// </summary>
	[ProtoContract]
	[DataContract(IsReference=true)]
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("SYS_UNITS")]
	public class UnitsItem: INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region Extensibility Method Definitions
	
		/// <summary>
		/// There are no comments for OnCreated in the schema.
		/// </summary>
		private void OnCreated()
		{
			PropertyChanged += (sender, args) =>
			{
				if (args.PropertyName!=nameof(Factor))
					return;
				SendPropertyChanged(nameof(ConvertTo));
				SendPropertyChanged(nameof(ConvertFrom));
			};
		}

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
		#endregion

		public UnitsItem()
		{
			OnCreated();
		}
	
		#region UnitsItemID

		private System.Guid _UnitsItemID;

		/// <summary>
		/// Primary key
		/// </summary>
		[SqlColumn("SYS_UNITS_ID")]
		[Required]
		[Key]
		[DataMember]
		[ProtoMember(501)]
		public virtual System.Guid UnitsItemID
		{
			get
			{
				return _UnitsItemID;
			}
			set
			{
				if (_UnitsItemID != value)
				{
					SendPropertyChanging("UnitsItemID");
					_UnitsItemID = value;
					SendPropertyChanged("UnitsItemID");
				}
			}
		}
		#endregion
	
		#region SysUnit

		private System.Nullable<int> _SysUnit;

		/// <summary>
		/// There are no comments for SysUnit in the schema.
		/// </summary>
		[SqlColumn("SYSEINH")]
		[DataMember]
		[ProtoMember(502)]
		public virtual Nullable<int> SysUnit
		{
			get
			{
				return _SysUnit;
			}
			set
			{
				if (_SysUnit != value)
				{
					SendPropertyChanging("SysUnit");
					_SysUnit = value;
					SendPropertyChanged("SysUnit");
				}
			}
		}
		#endregion
	
		#region SysUnit2

		private System.Nullable<int> _SysUnit2;

		/// <summary>
		/// There are no comments for SysUnit2 in the schema.
		/// </summary>
		[SqlColumn("SYSEINH2")]
		[DataMember]
		[ProtoMember(503)]
		public virtual Nullable<int> SysUnit2
		{
			get
			{
				return _SysUnit2;
			}
			set
			{
				if (_SysUnit2 != value)
				{
					SendPropertyChanging("SysUnit2");
					_SysUnit2 = value;
					SendPropertyChanged("SysUnit2");
				}
			}
		}
		#endregion
	
		#region Factor

		private System.Nullable<double> _Factor;

		/// <summary>
		/// There are no comments for Factor in the schema.
		/// </summary>
		[SqlColumn("FAKTOR")]
		[DataMember]
		[ProtoMember(504)]
		public virtual Nullable<double> Factor
		{
			get
			{
				return _Factor;
			}
			set
			{
				if (_Factor != value)
				{
					SendPropertyChanging("Factor");
					_Factor = value;
					SendPropertyChanged("Factor");
				}
			}
		}
		#endregion
	
		#region Format

		private string _Format;

		/// <summary>
		/// There are no comments for Format in the schema.
		/// </summary>
		[SqlColumn("FORMAT")]
		[StringLength(20)]
		[DataMember]
		[ProtoMember(505)]
		public virtual string Format
		{
			get
			{
				return _Format;
			}
			set
			{
				if (_Format != value)
				{
					SendPropertyChanging("Format");
					_Format = value;
					SendPropertyChanged("Format");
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

		private LBUser _Creator;
		/// <summary>
		/// There are no comments for Creator in the schema.
		/// </summary>
		[DataMember]
		[ProtoMember(5010)]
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
		[ProtoMember(5011)]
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
		[IgnoreDataMember]
		[NotMapped]
		public double ConvertTo => Factor*1 ?? 1;

		[IgnoreDataMember]
		[NotMapped]
		public double ConvertFrom => (1/(Factor == 0 ? 1 : Factor)) ?? 1;
	}

}
