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
	[SqlTable("SYS_LOCALISATION")]
	public class SYS_LOCALISATION : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region SYS_LOCALISATION
		
		public SYS_LOCALISATION()
		{
		}

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.Key]
		[System.ComponentModel.DataAnnotations.Required, SqlColumn("SYS_LOCALISATION_ID")]
		[DataMember]
		[ProtoMember(501)]
		public virtual System.Guid SYS_LOCALISATION_ID
		{
			get { return _SYS_LOCALISATION_ID; }
			set
			{
				if (_SYS_LOCALISATION_ID != value)
				{
					SendPropertyChanging("SYS_LOCALISATION_ID");
					_SYS_LOCALISATION_ID = value;
					SendPropertyChanged("SYS_LOCALISATION_ID");
				}
			}
		}
		private System.Guid _SYS_LOCALISATION_ID;

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.Required, SqlColumn("SYS_LOCALISATIONKP_ID")]
		[DataMember]
		[ProtoMember(502)]
		public virtual System.Guid SYS_LOCALISATIONKP_ID
		{
			get { return _SYS_LOCALISATIONKP_ID; }
			set
			{
				if (_SYS_LOCALISATIONKP_ID != value)
				{
					SendPropertyChanging("SYS_LOCALISATIONKP_ID");
					_SYS_LOCALISATIONKP_ID = value;
					SendPropertyChanged("SYS_LOCALISATIONKP_ID");
				}
			}
		}
		private System.Guid _SYS_LOCALISATIONKP_ID;

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.StringLength(15)]
		[SqlColumn("SPRACHE")]
		[DataMember]
		[ProtoMember(503)]
		public virtual string SPRACHE
		{
			get { return _SPRACHE; }
			set
			{
				if (_SPRACHE != value)
				{
					SendPropertyChanging("SPRACHE");
					_SPRACHE = value;
					SendPropertyChanged("SPRACHE");
				}
			}
		}
		private string _SPRACHE;

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.StringLength(2000)]
		[SqlColumn("TERM")]
		[DataMember]
		[ProtoMember(504)]
		public virtual string TERM
		{
			get { return _TERM; }
			set
			{
				if (_TERM != value)
				{
					SendPropertyChanging("TERM");
					_TERM = value;
					SendPropertyChanged("TERM");
				}
			}
		}
		private string _TERM;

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

		/// <summary>
		/// No description available
		/// </summary>
		[SqlColumn("STATUS")]
		[DataMember]
		[ProtoMember(509)]
		public virtual System.Nullable<int> STATUS
		{
			get { return _STATUS; }
			set
			{
				if (_STATUS != value)
				{
					SendPropertyChanging("STATUS");
					_STATUS = value;
					SendPropertyChanged("STATUS");
				}
			}
		}
		private System.Nullable<int> _STATUS;

	#endregion

		#region Associations

		/// <summary>
		/// No description available
		/// </summary>
		[DataMember]
		[ProtoMember(5010)]
		public virtual SYS_LOCALISATIONKP SYS_LOCALISATIONKP
		{
			get { return _SYS_LOCALISATIONKP; }
			set
			{
				if (ReferenceEquals(_SYS_LOCALISATIONKP, value) == false)
				{
					SendPropertyChanging("SYS_LOCALISATIONKP");
					_SYS_LOCALISATIONKP = value;
					SendPropertyChanged("SYS_LOCALISATIONKP");
				}
			}
		}
		private SYS_LOCALISATIONKP _SYS_LOCALISATIONKP;

		/// <summary>
		/// No description available
		/// </summary>
		[DataMember]
		[ProtoMember(5011)]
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
		[ProtoMember(5012)]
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
