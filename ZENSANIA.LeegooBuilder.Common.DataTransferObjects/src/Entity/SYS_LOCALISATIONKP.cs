#region Using Directives

using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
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
	[SqlTable("SYS_LOCALISATIONKP")]
	public class SYS_LOCALISATIONKP : INotifyPropertyChanging, INotifyPropertyChanged
	{
		#region SYS_LOCALISATIONKP
		
		public SYS_LOCALISATIONKP()
		{
			this._SYS_LOCALISATION = new List<SYS_LOCALISATION>();
		}

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.Key]
		[System.ComponentModel.DataAnnotations.Required, SqlColumn("SYS_LOCALISATIONKP_ID")]
		[DataMember]
		[ProtoMember(501)]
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
		[System.ComponentModel.DataAnnotations.StringLength(500)]
		[SqlColumn("TERM_ID")]
		[DataMember]
		[ProtoMember(502)]
		public virtual string TERM_ID
		{
			get { return _TERM_ID; }
			set
			{
				if (_TERM_ID != value)
				{
					SendPropertyChanging("TERM_ID");
					_TERM_ID = value;
					SendPropertyChanged("TERM_ID");
				}
			}
		}
		private string _TERM_ID;

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.StringLength(20)]
		[SqlColumn("OBJ_TYP")]
		[DataMember]
		[ProtoMember(503)]
		public virtual string OBJ_TYP
		{
			get { return _OBJ_TYP; }
			set
			{
				if (_OBJ_TYP != value)
				{
					SendPropertyChanging("OBJ_TYP");
					_OBJ_TYP = value;
					SendPropertyChanged("OBJ_TYP");
				}
			}
		}
		private string _OBJ_TYP;

		/// <summary>
		/// No description available
		/// </summary>
		[System.ComponentModel.DataAnnotations.StringLength(10)]
		[SqlColumn("PROPERTY")]
		[DataMember]
		[ProtoMember(504)]
		public virtual string PROPERTY
		{
			get { return _PROPERTY; }
			set
			{
				if (_PROPERTY != value)
				{
					SendPropertyChanging("PROPERTY");
					_PROPERTY = value;
					SendPropertyChanged("PROPERTY");
				}
			}
		}
		private string _PROPERTY;

		/// <summary>
		/// No description available
		/// </summary>
		[SqlColumn("TRANSLATE_NOT")]
		[DataMember]
		[ProtoMember(505)]
		public virtual System.Nullable<int> TRANSLATE_NOT
		{
			get { return _TRANSLATE_NOT; }
			set
			{
				if (_TRANSLATE_NOT != value)
				{
					SendPropertyChanging("TRANSLATE_NOT");
					_TRANSLATE_NOT = value;
					SendPropertyChanged("TRANSLATE_NOT");
				}
			}
		}
		private System.Nullable<int> _TRANSLATE_NOT;

		/// <summary>
		/// No description available
		/// </summary>
		[SqlColumn("REC_DATE")]
		[DataMember]
		[ProtoMember(506)]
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
		[ProtoMember(507)]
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
		[ProtoMember(508)]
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
		[ProtoMember(509)]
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
		[SqlColumn("FUNCTION_NO")]
		[DataMember]
		[ProtoMember(510)]
		public virtual System.Nullable<int> FUNCTION_NO
		{
			get { return _FUNCTION_NO; }
			set
			{
				if (_FUNCTION_NO != value)
				{
					SendPropertyChanging("FUNCTION_NO");
					_FUNCTION_NO = value;
					SendPropertyChanged("FUNCTION_NO");
				}
			}
		}
		private System.Nullable<int> _FUNCTION_NO;

	#endregion

		#region Associations

		/// <summary>
		/// No description available
		/// </summary>
		[DataMember]
		[ProtoMember(5011)]
		public virtual IList<SYS_LOCALISATION> SYS_LOCALISATION
		{
			get { return this._SYS_LOCALISATION; }
			set { this._SYS_LOCALISATION = value; }
		}
		private IList<SYS_LOCALISATION> _SYS_LOCALISATION;

		/// <summary>
		/// No description available
		/// </summary>
		[DataMember]
		[ProtoMember(5012)]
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
		[ProtoMember(5013)]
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
