#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
    using System.Text.Json.Serialization;
    
    using System.Runtime.Serialization;
	using ProtoBuf;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

	/// <summary>
	/// No Metadata Documentation available.
	/// </summary>
	[Serializable()]
	[System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("SYS_DATAGROUP")]
    [DataContract(IsReference=true)]
	[ProtoContract]
	public class SYS_DATAGROUP : INotifyPropertyChanging, INotifyPropertyChanged {
		#region Private Fields
		private Guid _SYS_DATAGROUP_ID;
		private string _DATAGRP;
		private int? _CUSTOMIZEFLAG;
		private DateTime? _REC_DATE;
		private DateTime? _CHG_DATE;
		private Guid? _REC_USER;
		private Guid? _CHG_USER;
		private string _MAPPINGFLAGS;
		private IList<SYS_CODES> _SYS_CODES;
		private IList<SYS_CODES_MAPPING> _SYS_CODES_MAPPING_REF_DATAGROUP_ID;
		private IList<SYS_CODES_MAPPING> _SYS_CODES_MAPPING_SYS_DATAGROUP_ID;
		private IList<SYS_DATAGROUPDICTIONARY> _SYS_DATAGROUPDICTIONARY;
		private LBUser _Creator;
		private LBUser _Modifier;
		#endregion // Private Fields

		#region Constructors
		public SYS_DATAGROUP()
		{
			_SYS_CODES = new List<SYS_CODES>();
			_SYS_CODES_MAPPING_REF_DATAGROUP_ID = new List<SYS_CODES_MAPPING>();
			_SYS_CODES_MAPPING_SYS_DATAGROUP_ID = new List<SYS_CODES_MAPPING>();
			_SYS_DATAGROUPDICTIONARY = new List<SYS_DATAGROUPDICTIONARY>();
			_CUSTOMIZEFLAG = 1;
		}

		#endregion // Constructors

	#region Properties
        [SqlColumn("SYS_DATAGROUP_ID")]
		[ProtoMember(501)]
		[Key]
		[Required]
		[DataMember]
		public virtual Guid SYS_DATAGROUP_ID
		{
			get
			{
				return _SYS_DATAGROUP_ID;
			}
			set
			{
				if (_SYS_DATAGROUP_ID != value)
				{
					SendPropertyChanging("SYS_DATAGROUP_ID");
					_SYS_DATAGROUP_ID = value;
					SendPropertyChanged("SYS_DATAGROUP_ID");
				}
			}
		}

        [SqlColumn("DATAGRP")]
		[ProtoMember(502)]
		[StringLength(50)]
		[DataMember]
		public virtual string DATAGRP
		{
			get
			{
				return _DATAGRP;
			}
			set
			{
				if (_DATAGRP != value)
				{
					SendPropertyChanging("DATAGRP");
					_DATAGRP = value;
					SendPropertyChanged("DATAGRP");
				}
			}
		}

        [SqlColumn("CUSTOMIZEFLAG")]
		[ProtoMember(503)]
		[DataMember]
		public virtual int? CUSTOMIZEFLAG
		{
			get
			{
				return _CUSTOMIZEFLAG;
			}
			set
			{
				if (_CUSTOMIZEFLAG != value)
				{
					SendPropertyChanging("CUSTOMIZEFLAG");
					_CUSTOMIZEFLAG = value;
					SendPropertyChanged("CUSTOMIZEFLAG");
				}
			}
		}

        [SqlColumn("REC_DATE")]
		[ProtoMember(504)]
		[DataMember]
		public virtual DateTime? REC_DATE
		{
			get
			{
				return _REC_DATE;
			}
			set
			{
				if (Nullable.Equals(_REC_DATE, value) == false)
				{
					SendPropertyChanging("REC_DATE");
					_REC_DATE = value;
					SendPropertyChanged("REC_DATE");
				}
			}
		}

        [SqlColumn("CHG_DATE")]
		[ProtoMember(505)]
		[DataMember]
		public virtual DateTime? CHG_DATE
		{
			get
			{
				return _CHG_DATE;
			}
			set
			{
				if (Nullable.Equals(_CHG_DATE, value) == false)
				{
					SendPropertyChanging("CHG_DATE");
					_CHG_DATE = value;
					SendPropertyChanged("CHG_DATE");
				}
			}
		}

        [SqlColumn("REC_USER")]
		[ProtoMember(506)]
		[DataMember]
		public virtual Guid? REC_USER
		{
			get
			{
				return _REC_USER;
			}
			set
			{
				if (Nullable.Equals(_REC_USER, value) == false)
				{
					SendPropertyChanging("REC_USER");
					_REC_USER = value;
					SendPropertyChanged("REC_USER");
				}
			}
		}

        [SqlColumn("CHG_USER")]
		[ProtoMember(507)]
		[DataMember]
		public virtual Guid? CHG_USER
		{
			get
			{
				return _CHG_USER;
			}
			set
			{
				if (Nullable.Equals(_CHG_USER, value) == false)
				{
					SendPropertyChanging("CHG_USER");
					_CHG_USER = value;
					SendPropertyChanged("CHG_USER");
				}
			}
		}

        [SqlColumn("MAPPINGFLAGS")]
		[ProtoMember(508)]
		[StringLength(20)]
		[DataMember]
		public virtual string MAPPINGFLAGS
		{
			get
			{
				return _MAPPINGFLAGS;
			}
			set
			{
				if (_MAPPINGFLAGS != value)
				{
					SendPropertyChanging("MAPPINGFLAGS");
					_MAPPINGFLAGS = value;
					SendPropertyChanged("MAPPINGFLAGS");
				}
			}
		}

		[ProtoMember(5009)]
		[DataMember]
		public virtual IList<SYS_CODES> SYS_CODES
		{
			get
			{
				return _SYS_CODES;
			}
			set
			{
				_SYS_CODES = value;
			}
		}

		[ProtoMember(5010)]
		[DataMember]
		public virtual IList<SYS_CODES_MAPPING> SYS_CODES_MAPPING_REF_DATAGROUP_ID
		{
			get
			{
				return _SYS_CODES_MAPPING_REF_DATAGROUP_ID;
			}
			set
			{
				_SYS_CODES_MAPPING_REF_DATAGROUP_ID = value;
			}
		}

		[ProtoMember(5011)]
		[DataMember]
		public virtual IList<SYS_CODES_MAPPING> SYS_CODES_MAPPING_SYS_DATAGROUP_ID
		{
			get
			{
				return _SYS_CODES_MAPPING_SYS_DATAGROUP_ID;
			}
			set
			{
				_SYS_CODES_MAPPING_SYS_DATAGROUP_ID = value;
			}
		}

		[ProtoMember(5012)]
		[DataMember]
		public virtual IList<SYS_DATAGROUPDICTIONARY> SYS_DATAGROUPDICTIONARY
		{
			get
			{
				return _SYS_DATAGROUPDICTIONARY;
			}
			set
			{
				_SYS_DATAGROUPDICTIONARY = value;
			}
		}

		[ProtoMember(5013)]
		[DataMember]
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

		[ProtoMember(5014)]
		[DataMember]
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
		#endregion // Properties
		#region Events

		public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;
		protected virtual void SendPropertyChanging()
		{
			if (PropertyChanging != null)
				PropertyChanging(this, emptyChangingEventArgs);
		}
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if (PropertyChanging != null)
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
		}
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		#endregion // Events
	}
}

#pragma warning restore 1591
