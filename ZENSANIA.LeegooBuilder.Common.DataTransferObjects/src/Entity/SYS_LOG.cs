#region Using Directives

using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

#endregion

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	#region Entities

	/// <summary>
	/// No description available
	/// </summary>
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[DataContract(IsReference = true)]
	[ProtoContract]
	[SqlTable("SYS_LOG")]
	public class SYS_LOG : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region SYS_LOG
		
		public SYS_LOG()
		{
		}

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.Key]
		[System.ComponentModel.DataAnnotations.Required, SqlColumn("SYS_LOG_ID")]
		[DataMember]
		[ProtoMember(501)]
		public virtual System.Guid SYS_LOG_ID
		{
			get { return _SYS_LOG_ID; }
			set
			{
				if (_SYS_LOG_ID != value)
				{
					SendPropertyChanging("SYS_LOG_ID");
					_SYS_LOG_ID = value;
					SendPropertyChanged("SYS_LOG_ID");
				}
			}
		}
		private System.Guid _SYS_LOG_ID;

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.StringLength(50)]
		[SqlColumn("EVENT")]
		[DataMember]
		[ProtoMember(502)]
		public virtual string EVENT
		{
			get { return _EVENT; }
			set
			{
				if (_EVENT != value)
				{
					SendPropertyChanging("EVENT");
					_EVENT = value;
					SendPropertyChanged("EVENT");
				}
			}
		}
		private string _EVENT;

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.StringLength(1000)]
		[SqlColumn("DATA_1")]
		[DataMember]
		[ProtoMember(503)]
		public virtual string DATA_1
		{
			get { return _DATA_1; }
			set
			{
				if (_DATA_1 != value)
				{
					SendPropertyChanging("DATA_1");
					_DATA_1 = value;
					SendPropertyChanged("DATA_1");
				}
			}
		}
		private string _DATA_1;

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.StringLength(1000)]
		[SqlColumn("DATA_2")]
		[DataMember]
		[ProtoMember(504)]
		public virtual string DATA_2
		{
			get { return _DATA_2; }
			set
			{
				if (_DATA_2 != value)
				{
					SendPropertyChanging("DATA_2");
					_DATA_2 = value;
					SendPropertyChanged("DATA_2");
				}
			}
		}
		private string _DATA_2;

		/// <summary>
		/// No description available
		/// </summary>
		[SqlColumn("REC_DATE")]
		[DataMember]
		[ProtoMember(505)]
		public virtual System.Nullable<System.DateTime> REC_DATE
		{
			get { return _REC_DATE; }
			set
			{
				if (_REC_DATE != value)
				{
					SendPropertyChanging("REC_DATE");
					_REC_DATE = value;
					SendPropertyChanged("REC_DATE");
				}
			}
		}
		private System.Nullable<System.DateTime> _REC_DATE;

		/// <summary>
		/// No description available
		/// </summary>
		[SqlColumn("CHG_DATE")]
		[DataMember]
		[ProtoMember(506)]
		public virtual System.Nullable<System.DateTime> CHG_DATE
		{
			get { return _CHG_DATE; }
			set
			{
				if (_CHG_DATE != value)
				{
					SendPropertyChanging("CHG_DATE");
					_CHG_DATE = value;
					SendPropertyChanged("CHG_DATE");
				}
			}
		}
		private System.Nullable<System.DateTime> _CHG_DATE;

		/// <summary>
		/// No description available
		/// </summary>
		[SqlColumn("REC_USER")]
		[DataMember]
		[ProtoMember(507)]
		public virtual System.Nullable<System.Guid> REC_USER
		{
			get { return _REC_USER; }
			set
			{
				if (_REC_USER != value)
				{
					SendPropertyChanging("REC_USER");
					_REC_USER = value;
					SendPropertyChanged("REC_USER");
				}
			}
		}
		private System.Nullable<System.Guid> _REC_USER;

		/// <summary>
		/// No description available
		/// </summary>
		[SqlColumn("CHG_USER")]
		[DataMember]
		[ProtoMember(508)]
		public virtual System.Nullable<System.Guid> CHG_USER
		{
			get { return _CHG_USER; }
			set
			{
				if (_CHG_USER != value)
				{
					SendPropertyChanging("CHG_USER");
					_CHG_USER = value;
					SendPropertyChanged("CHG_USER");
				}
			}
		}
		private System.Nullable<System.Guid> _CHG_USER;

	#endregion

		#region Associations

		/// <summary>
		/// No description available
		/// </summary>
		[DataMember]
		[ProtoMember(5009)]
		public virtual LBUser Creator
		{
			get { return _Creator; }
			set
			{
				if (ReferenceEquals(_Creator, value) == false)
				{
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
		private LBUser _Creator;

		/// <summary>
		/// No description available
		/// </summary>
		[DataMember]
		[ProtoMember(5010)]
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
			set
			{
				if (ReferenceEquals(_Modifier, value) == false)
				{
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}
		private LBUser _Modifier;

		#endregion

		#region Notify property changing/changed

		public virtual event PropertyChangingEventHandler PropertyChanging;

		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if (handler != null)
				handler(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanging(string propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if (handler != null)
				handler(this, new PropertyChangingEventArgs(propertyName));
		}

		protected virtual void SendPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		#endregion
	}

	#endregion
}
