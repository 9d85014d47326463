using ProtoBuf;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	/// <summary>
	/// No Description provided for Table(SYS_CUSTOMIZEPO)
	/// </summary>
	[GeneratedCode("Devart Entity Developer", "")]
	[Serializable]
	[DataContract(IsReference = true)]
	[ProtoContract]
	[SqlTable("SYS_CUSTOMIZEPO")]
	public class SystemViewItem : IViewColumnDefinition, INotifyPropertyChanging, INotifyPropertyChanged
	{

	#region Class-Specific Properties

		[NotMapped, IgnoreDataMember, ProtoIgnore]
		public string DataGrp { get; set; }

		[NotMapped, DataMember, ProtoMember(401)]
		public string HeaderText { get; set; }

		[NotMapped, IgnoreDataMember, ProtoIgnore]
		public int MaxLength { get; set; }

		[NotMapped, IgnoreDataMember, ProtoIgnore]
		public PropertyInfo PropertyInfo { get; set; }

		[NotMapped, DataMember, ProtoMember(402)]
		public SysCodePropertyCategory? SysCodeCategory { get; set; }

		[NotMapped, DataMember, ProtoMember(403)]
		public string SysCodeDataGroup { get; set; }

		[NotMapped, IgnoreDataMember, ProtoIgnore]
		public SysCodeFunctionsType SysCodeFunction
		{
			get
			{
				return Enum.TryParse(SysCodeFunctionType.GetValueOrDefault().ToString(), out SysCodeFunctionsType value)
					? value
					: SysCodeFunctionsType.None;
			}
			set { SysCodeFunctionType = (int)value != 0 ? (int)value : default(int?); }
		}

		[NotMapped, DataMember, ProtoMember(404)]
		public string Tooltip { get; set; }

		[NotMapped, DataMember(Order=1001), ProtoMember(1001)]
		public double FontSize { get; set; }

		[NotMapped, DataMember(Order=1002), ProtoMember(1002)]
		public bool IsFontBold { get; set; }

		[NotMapped, DataMember(Order=1003), ProtoMember(1003)]
		public bool IsFontItalic { get; set; }

		[NotMapped, DataMember(Order=1004), ProtoMember(1004)]
		public bool IsFontUnderline { get; set; }

		[NotMapped, IgnoreDataMember, ProtoIgnore]
		public double Width { get; set; }

		[DataMember, ProtoMember(405)]
		FieldCategory IViewColumnDefinition.FieldCategory
		{
			get { return (FieldCategory)FieldCategory.GetValueOrDefault(1); }
			set { FieldCategory = (int)value; }
		}

		[DataMember, ProtoMember(406)]
		FieldDataType? IViewColumnDefinition.FieldDataType
		{
			get { return DataType; }
			set { DataType = value; }
		}

		[DataMember, ProtoMember(408)]
		Guid IViewColumnDefinition.Id
		{
			get { return SystemViewItemID; }
			set { SystemViewItemID = value; }
		}

		[DataMember, ProtoMember(409)]
		bool IViewColumnDefinition.IsViewOnly
		{
			get { return IsViewOnly.GetValueOrDefault(); }
			set { IsViewOnly = value; }
		}

		[DataMember, ProtoMember(410)]
		string IViewColumnDefinition.Rule
		{
			get { return PricingRequirement; }
			set { PricingRequirement = value; }
		}

		[DataMember, ProtoMember(411)]
		string IViewColumnDefinition.ToolTip
		{
			get { return Tooltip ?? string.Empty; }
			set { Tooltip = value; }
		}

		Type IViewColumnDefinition.DataType
		{
			get { return GetClrType(DataType); }
			set { DataType = GetFieldDataType(value); }
		}

		private static Type GetClrType(FieldDataType? fieldDataType)
		{
			return fieldDataType switch
			{
				FieldDataType.Boolean => typeof(bool),
				FieldDataType.BooleanNullable => typeof(bool?),
				FieldDataType.Byte => typeof(byte),
				FieldDataType.ByteNullable => typeof(byte?),
				FieldDataType.Char => typeof(char),
				FieldDataType.CharNullable => typeof(char?),
				FieldDataType.Date => typeof(DateTime),
				FieldDataType.DateNullable => typeof(DateTime?),
				FieldDataType.DateTime => typeof(DateTime),
				FieldDataType.DateTimeNullable => typeof(DateTime?),
				FieldDataType.Decimal => typeof(decimal),
				FieldDataType.DecimalNullable => typeof(decimal?),
				FieldDataType.Double => typeof(double),
				FieldDataType.DoubleNullable => typeof(double?),
				FieldDataType.Guid => typeof(Guid),
				FieldDataType.GuidNullable => typeof(Guid?),
				FieldDataType.Int16 => typeof(short),
				FieldDataType.Int16Nullable => typeof(short?),
				FieldDataType.Int32 => typeof(int),
				FieldDataType.Int32Nullable => typeof(int?),
				FieldDataType.Int64 => typeof(long),
				FieldDataType.Int64Nullable => typeof(long?),
				FieldDataType.SByte => typeof(sbyte),
				FieldDataType.SByteNullable => typeof(sbyte?),
				FieldDataType.Single => typeof(float),
				FieldDataType.SingleNullable => typeof(float?),
				FieldDataType.String => typeof(string),
				FieldDataType.UInt16 => typeof(ushort),
				FieldDataType.UInt16Nullable => typeof(ushort?),
				FieldDataType.UInt32 => typeof(uint),
				FieldDataType.UInt32Nullable => typeof(uint?),
				FieldDataType.UInt64 => typeof(ulong),
				FieldDataType.UInt64Nullable => typeof(ulong?),
				_ => default
			};
		}

		private static FieldDataType? GetFieldDataType(Type type)
		{
			if (type == default(Type)) return default;
			if (type == typeof(bool)) return FieldDataType.Boolean;
			if (type == typeof(bool?)) return FieldDataType.BooleanNullable;
			if (type == typeof(byte)) return FieldDataType.Byte;
			if (type == typeof(byte?)) return FieldDataType.ByteNullable;
			if (type == typeof(char)) return FieldDataType.Char;
			if (type == typeof(char?)) return FieldDataType.CharNullable;
			if (type == typeof(DateTime)) return FieldDataType.DateTime;
			if (type == typeof(DateTime?)) return FieldDataType.DateTimeNullable;
			if (type == typeof(decimal)) return FieldDataType.Decimal;
			if (type == typeof(decimal?)) return FieldDataType.DecimalNullable;
			if (type == typeof(double)) return FieldDataType.Double;
			if (type == typeof(double?)) return FieldDataType.DoubleNullable;
			if (type == typeof(Guid)) return FieldDataType.Guid;
			if (type == typeof(Guid?)) return FieldDataType.GuidNullable;
			if (type == typeof(short)) return FieldDataType.Int16;
			if (type == typeof(short?)) return FieldDataType.Int16Nullable;
			if (type == typeof(int)) return FieldDataType.Int32;
			if (type == typeof(int?)) return FieldDataType.Int32Nullable;
			if (type == typeof(long)) return FieldDataType.Int64;
			if (type == typeof(long?)) return FieldDataType.Int64Nullable;
			if (type == typeof(sbyte)) return FieldDataType.SByte;
			if (type == typeof(sbyte?)) return FieldDataType.SByteNullable;
			if (type == typeof(float)) return FieldDataType.Single;
			if (type == typeof(float?)) return FieldDataType.SingleNullable;
			if (type == typeof(string)) return FieldDataType.String;
			if (type == typeof(ushort)) return FieldDataType.UInt16;
			if (type == typeof(ushort?)) return FieldDataType.UInt16Nullable;
			if (type == typeof(uint)) return FieldDataType.UInt32;
			if (type == typeof(uint?)) return FieldDataType.UInt32Nullable;
			if (type == typeof(ulong)) return FieldDataType.UInt64;
			if (type == typeof(ulong?)) return FieldDataType.UInt64Nullable;

			return default;
		}

	#endregion

	#region Constructors

		public SystemViewItem() { }

	#endregion
	
	#region Public Properties

	#pragma warning disable 1591
	[SqlColumn("SYS_CUSTOMIZEPO_ID")]
	[Required]
	[Key]
	[ProtoMember(501)]
	[DataMember]
	public virtual System.Guid SystemViewItemID
	{
		get { return _SystemViewItemID; }
		set
		{
			if (_SystemViewItemID != value)
			{
				SendPropertyChanging(nameof(SystemViewItemID));
				_SystemViewItemID = value;
				SendPropertyChanged(nameof(SystemViewItemID));
			}
		}
	}
	[SqlColumn("SYS_CUSTOMIZEKP_ID")]
	[ProtoMember(502)]
	[DataMember]
	public virtual System.Nullable<System.Guid> SystemViewHeaderID
	{
		get { return _SystemViewHeaderID; }
		set
		{
			if (_SystemViewHeaderID != value)
			{
				SendPropertyChanging(nameof(SystemViewHeaderID));
				_SystemViewHeaderID = value;
				SendPropertyChanged(nameof(SystemViewHeaderID));
			}
		}
	}
	[SqlColumn("MODNAME")]
	[StringLength(50)]
	[ProtoMember(503)]
	[DataMember]
	public virtual string ModuleName
	{
		get { return _ModuleName; }
		set
		{
			if (_ModuleName != value)
			{
				SendPropertyChanging(nameof(ModuleName));
				_ModuleName = value;
				SendPropertyChanged(nameof(ModuleName));
			}
		}
	}
	[SqlColumn("TABNAME")]
	[StringLength(50)]
	[ProtoMember(504)]
	[DataMember]
	public virtual string ReferenceName
	{
		get { return _ReferenceName; }
		set
		{
			if (_ReferenceName != value)
			{
				SendPropertyChanging(nameof(ReferenceName));
				_ReferenceName = value;
				SendPropertyChanged(nameof(ReferenceName));
			}
		}
	}
	[SqlColumn("FIELDNAME")]
	[StringLength(500)]
	[ProtoMember(505)]
	[DataMember]
	public virtual string FieldName
	{
		get { return _FieldName; }
		set
		{
			if (_FieldName != value)
			{
				SendPropertyChanging(nameof(FieldName));
				_FieldName = value;
				SendPropertyChanged(nameof(FieldName));
			}
		}
	}
	[SqlColumn("STATUS")]
	[StringLength(5)]
	[ProtoMember(506)]
	[DataMember]
	public virtual string Status
	{
		get { return _Status; }
		set
		{
			if (_Status != value)
			{
				SendPropertyChanging(nameof(Status));
				_Status = value;
				SendPropertyChanged(nameof(Status));
			}
		}
	}
	[SqlColumn("POSI")]
	[ProtoMember(507)]
	[DataMember]
	public virtual System.Nullable<int> SequentialNumber
	{
		get { return _SequentialNumber; }
		set
		{
			if (_SequentialNumber != value)
			{
				SendPropertyChanging(nameof(SequentialNumber));
				_SequentialNumber = value;
				SendPropertyChanged(nameof(SequentialNumber));
			}
		}
	}
	[SqlColumn("VIEWONLY")]
	[ProtoMember(508)]
	[DataMember]
	public virtual System.Nullable<bool> IsViewOnly
	{
		get { return _IsViewOnly; }
		set
		{
			if (_IsViewOnly != value)
			{
				SendPropertyChanging(nameof(IsViewOnly));
				_IsViewOnly = value;
				SendPropertyChanged(nameof(IsViewOnly));
			}
		}
	}
	[SqlColumn("ANWEISUNG")]
	[StringLength(50)]
	[ProtoMember(509)]
	[DataMember]
	public virtual string PricingRequirement
	{
		get { return _PricingRequirement; }
		set
		{
			if (_PricingRequirement != value)
			{
				SendPropertyChanging(nameof(PricingRequirement));
				_PricingRequirement = value;
				SendPropertyChanged(nameof(PricingRequirement));
			}
		}
	}
	[SqlColumn("NACHKOMMASTELLEN")]
	[ProtoMember(510)]
	[DataMember]
	public virtual System.Nullable<int> Digits
	{
		get { return _Digits; }
		set
		{
			if (_Digits != value)
			{
				SendPropertyChanging(nameof(Digits));
				_Digits = value;
				SendPropertyChanged(nameof(Digits));
			}
		}
	}
	[SqlColumn("VIEWCODE")]
	[StringLength(5)]
	[ProtoMember(511)]
	[DataMember]
	public virtual string PricingDialogView
	{
		get { return _PricingDialogView; }
		set
		{
			if (_PricingDialogView != value)
			{
				SendPropertyChanging(nameof(PricingDialogView));
				_PricingDialogView = value;
				SendPropertyChanged(nameof(PricingDialogView));
			}
		}
	}
	[SqlColumn("DATATYP")]
	[ProtoMember(512)]
	[DataMember]
	public virtual FieldDataType? DataType
	{
		get { return _DataType; }
		set
		{
			if (_DataType != value)
			{
				SendPropertyChanging(nameof(DataType));
				_DataType = value;
				SendPropertyChanged(nameof(DataType));
			}
		}
	}
	[SqlColumn("REC_DATE")]
	[ProtoMember(513)]
	[DataMember]
	public virtual System.Nullable<System.DateTime> CreateDate
	{
		get { return _CreateDate; }
		set
		{
			if (!Nullable.Equals(_CreateDate, value))
			{
				SendPropertyChanging(nameof(CreateDate));
				_CreateDate = value;
				SendPropertyChanged(nameof(CreateDate));
			}
		}
	}
	[SqlColumn("CHG_DATE")]
	[ProtoMember(514)]
	[DataMember]
	public virtual System.Nullable<System.DateTime> ModifyDate
	{
		get { return _ModifyDate; }
		set
		{
			if (_ModifyDate != value)
			{
				SendPropertyChanging(nameof(ModifyDate));
				_ModifyDate = value;
				SendPropertyChanged(nameof(ModifyDate));
			}
		}
	}
	[SqlColumn("REC_USER")]
	[ProtoMember(515)]
	[DataMember]
	public virtual System.Nullable<System.Guid> CreatorID
	{
		get { return _CreatorID; }
		set
		{
			if (_CreatorID != value)
			{
				SendPropertyChanging(nameof(CreatorID));
				_CreatorID = value;
				SendPropertyChanged(nameof(CreatorID));
			}
		}
	}
	[SqlColumn("CHG_USER")]
	[ProtoMember(516)]
	[DataMember]
	public virtual System.Nullable<System.Guid> ModifierID
	{
		get { return _ModifierID; }
		set
		{
			if (_ModifierID != value)
			{
				SendPropertyChanging(nameof(ModifierID));
				_ModifierID = value;
				SendPropertyChanged(nameof(ModifierID));
			}
		}
	}
	[SqlColumn("TABNO")]
	[ProtoMember(517)]
	[DataMember]
	public virtual System.Nullable<int> ReferenceNumber
	{
		get { return _ReferenceNumber; }
		set
		{
			if (_ReferenceNumber != value)
			{
				SendPropertyChanging(nameof(ReferenceNumber));
				_ReferenceNumber = value;
				SendPropertyChanged(nameof(ReferenceNumber));
			}
		}
	}
	[SqlColumn("FIXED")]
	[ProtoMember(518)]
	[DataMember]
	public virtual System.Nullable<Enums.ColumnFixation> Fixed
	{
		get { return _Fixed; }
		set
		{
			if (_Fixed != value)
			{
				SendPropertyChanging(nameof(Fixed));
				_Fixed = value;
				SendPropertyChanged(nameof(Fixed));
			}
		}
	}
	[SqlColumn("FIELDCATEGORY")]
	[ProtoMember(519)]
	[DataMember]
	public virtual System.Nullable<int> FieldCategory
	{
		get { return _FieldCategory; }
		set
		{
			if (_FieldCategory != value)
			{
				SendPropertyChanging(nameof(FieldCategory));
				_FieldCategory = value;
				SendPropertyChanged(nameof(FieldCategory));
			}
		}
	}
	[SqlColumn("COMMENT")]
	[StringLength(500)]
	[ProtoMember(520)]
	[DataMember]
	public virtual string Comment
	{
		get { return _Comment; }
		set
		{
			if (_Comment != value)
			{
				SendPropertyChanging(nameof(Comment));
				_Comment = value;
				SendPropertyChanged(nameof(Comment));
			}
		}
	}
	[SqlColumn("ALIGNMENT")]
	[ProtoMember(521)]
	[DataMember]
	public virtual System.Nullable<int> Alignment
	{
		get { return _Alignment; }
		set
		{
			if (_Alignment != value)
			{
				SendPropertyChanging(nameof(Alignment));
				_Alignment = value;
				SendPropertyChanged(nameof(Alignment));
			}
		}
	}
	[SqlColumn("FONTFORMAT")]
	[ProtoMember(522)]
	[DataMember]
	public virtual string FontFormat
	{
		get { return _FontFormat; }
		set
		{
			if (_FontFormat != value)
			{
				SendPropertyChanging(nameof(FontFormat));
				_FontFormat = value;
				SendPropertyChanged(nameof(FontFormat));
			}
		}
	}
	[SqlColumn("REQUIRED")]
	[ProtoMember(523)]
	[DataMember]
	public virtual System.Nullable<int> Required
	{
		get { return _Required; }
		set
		{
			if (_Required != value)
			{
				SendPropertyChanging(nameof(Required));
				_Required = value;
				SendPropertyChanged(nameof(Required));
			}
		}
	}
	[SqlColumn("TITLE")]
	[ProtoMember(524)]
	[DataMember]
	public virtual System.Nullable<int> Title
	{
		get { return _Title; }
		set
		{
			if (_Title != value)
			{
				SendPropertyChanging(nameof(Title));
				_Title = value;
				SendPropertyChanged(nameof(Title));
			}
		}
	}
	[SqlColumn("EDITAFTERRELEASE")]
	[ProtoMember(525)]
	[DataMember]
	public virtual System.Nullable<bool> IsEditableAfterRelease
	{
		get { return _IsEditableAfterRelease; }
		set
		{
			if (_IsEditableAfterRelease != value)
			{
				SendPropertyChanging(nameof(IsEditableAfterRelease));
				_IsEditableAfterRelease = value;
				SendPropertyChanged(nameof(IsEditableAfterRelease));
			}
		}
	}
	[SqlColumn("SYSCODE_FUNC_TYPE")]
	[ProtoMember(526)]
	[DataMember]
	public virtual System.Nullable<int> SysCodeFunctionType
	{
		get { return _SysCodeFunctionType; }
		set
		{
			if (_SysCodeFunctionType != value)
			{
				SendPropertyChanging(nameof(SysCodeFunctionType));
				_SysCodeFunctionType = value;
				SendPropertyChanged(nameof(SysCodeFunctionType));
			}
		}
	}
	[SqlColumn("FONT_ATTRIBUTES")]
	[ProtoMember(527)]
	[DataMember]
	public virtual string FontAttributes
	{
		get { return _FontAttributes; }
		set
		{
			if (_FontAttributes != value)
			{
				SendPropertyChanging(nameof(FontAttributes));
				_FontAttributes = value;
				SendPropertyChanged(nameof(FontAttributes));
			}
		}
	}
	[ProtoMember(5028)]
	[DataMember]
	public virtual SystemViewHeader SystemViewHeader
	{
		get { return _SystemViewHeader; }
		set
		{
			if (!ReferenceEquals(_SystemViewHeader, value))
			{
				SendPropertyChanging(nameof(SystemViewHeader));
				_SystemViewHeader = value;
				SendPropertyChanged(nameof(SystemViewHeader));
			}
		}
	}
	[ProtoMember(5029)]
	[DataMember]
	public virtual LBUser Creator
	{
		get { return _Creator; }
		set
		{
			if (!ReferenceEquals(_Creator, value))
			{
				SendPropertyChanging(nameof(Creator));
				_Creator = value;
				SendPropertyChanged(nameof(Creator));
			}
		}
	}
	[ProtoMember(5030)]
	[DataMember]
	public virtual LBUser Modifier
	{
		get { return _Modifier; }
		set
		{
			if (!ReferenceEquals(_Modifier, value))
			{
				SendPropertyChanging(nameof(Modifier));
				_Modifier = value;
				SendPropertyChanged(nameof(Modifier));
			}
		}
	}
	#pragma warning restore 1591

	#region Private Fields
	private System.Guid _SystemViewItemID;
	private System.Nullable<System.Guid> _SystemViewHeaderID;
	private string _ModuleName;
	private string _ReferenceName;
	private string _FieldName;
	private string _Status;
	private System.Nullable<int> _SequentialNumber;
	private System.Nullable<bool> _IsViewOnly;
	private string _PricingRequirement;
	private System.Nullable<int> _Digits;
	private string _PricingDialogView;
	private FieldDataType? _DataType;
	private System.Nullable<System.DateTime> _CreateDate;
	private System.Nullable<System.DateTime> _ModifyDate;
	private System.Nullable<System.Guid> _CreatorID;
	private System.Nullable<System.Guid> _ModifierID;
	private System.Nullable<int> _ReferenceNumber;
	private System.Nullable<Enums.ColumnFixation> _Fixed;
	private System.Nullable<int> _FieldCategory;
	private string _Comment;
	private System.Nullable<int> _Alignment;
	private string _FontFormat;
	private System.Nullable<int> _Required;
	private System.Nullable<int> _Title;
	private System.Nullable<bool> _IsEditableAfterRelease;
	private System.Nullable<int> _SysCodeFunctionType;
	private string _FontAttributes;
	private SystemViewHeader _SystemViewHeader;
	private LBUser _Creator;
	private LBUser _Modifier;
	#endregion

	#endregion

	#region INotifyPropertyChanging & INotifyPropertyChanged Members

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(string.Empty);

		/// <inheritdoc />
		public virtual event PropertyChangingEventHandler PropertyChanging;

		/// <inheritdoc />
		public virtual event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Sends Changing Notification
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			PropertyChanging?.Invoke(this, emptyChangingEventArgs);
		}

		/// <summary>
		/// Sends Changing Notification by propertyName
		/// </summary>
		/// <param name="propertyName">Property Name</param>
		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
		}

		/// <summary>
		/// Sends Changed Notification 
		/// </summary>
		/// <param name="propertyName">Property Name</param>
		protected virtual void SendPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

	#endregion
	}
}
