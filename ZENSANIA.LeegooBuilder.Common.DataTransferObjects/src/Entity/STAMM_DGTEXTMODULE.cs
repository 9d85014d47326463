#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	using System;
	using System.ComponentModel;
	using System.Collections;
	using System.Collections.Generic;
	using ProtoBuf;
	// using ExportEntity;
	using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
	using System.ComponentModel.DataAnnotations;
	using System.CodeDom.Compiler;

	/// <summary>
	/// Класс, представляющий сущность STAMM_DGTEXTMODULE (Текст модули, типа Ziffer, SERIELEBRIEF und AUSGANGSBRIEF).
	/// </summary>
	[System.Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	
	[System.Runtime.Serialization.DataContract(IsReference=true)]
	[ProtoContract]	
	[SqlTable("STAMM_DGTEXTMODULE")]
	public class STAMM_DGTEXTMODULE: INotifyPropertyChanging, INotifyPropertyChanged
	{	
		public STAMM_DGTEXTMODULE()
		{
			_COMPRESSED = 0;
			_STAMM_DGCOMMENT = new List<STAMM_DGCOMMENT>();
			_STAMM_DGTEMPLATE = new List<STAMM_DGTEMPLATE>();
			_STAMM_DGTEMPLATEKP = new List<STAMM_DGTEMPLATEKP>();
		}
		
		/// <summary>
		/// Идентификатор текстового модуля. Первичный ключ.
		/// </summary>
		[SqlColumn("STAMM_DGTEXTMODULE_ID")]
		[ProtoMember(501)]
		[Required]
		[Key]
		[System.Runtime.Serialization.DataMember]
		public virtual System.Guid STAMM_DGTEXTMODULE_ID
		{
			get { return _STAMM_DGTEXTMODULE_ID; }
			set
			{
				if (_STAMM_DGTEXTMODULE_ID != value)
				{
					SendPropertyChanging("STAMM_DGTEXTMODULE_ID");
					_STAMM_DGTEXTMODULE_ID = value;
					SendPropertyChanged("STAMM_DGTEXTMODULE_ID");
				}
			}
		}
		
		/// <summary>
		/// Язык.
		/// </summary>
		[SqlColumn("SPRACHE")]
		[ProtoMember(502)]
		[StringLength(15)]
		[System.Runtime.Serialization.DataMember]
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
		
		[SqlColumn("DOKART")]
		[ProtoMember(503)]
		[System.Runtime.Serialization.DataMember]
		public virtual System.Nullable<int> DOKART
		{
			get { return _DOKART; }
			set
			{
				if (_DOKART != value)
				{
					SendPropertyChanging("DOKART");
					_DOKART = value;
					SendPropertyChanged("DOKART");
				}
			}
		}
		
		/// <summary>
		/// Описание текстового модуля.
		/// </summary>
		[SqlColumn("BENENNUNG")]
		[ProtoMember(504)]
		[StringLength(50)]
		[System.Runtime.Serialization.DataMember]
		public virtual string BENENNUNG
		{
			get { return _BENENNUNG; }
			set
			{
				if (_BENENNUNG != value)
				{
					SendPropertyChanging("BENENNUNG");
					_BENENNUNG = value;
					SendPropertyChanged("BENENNUNG");
				}
			}
		}
		
		[SqlColumn("BEMERKUNG")]
		[ProtoMember(505)]
		[StringLength(200)]
		[System.Runtime.Serialization.DataMember]
		public virtual string BEMERKUNG
		{
			get { return _BEMERKUNG; }
			set
			{
				if (_BEMERKUNG != value)
				{
					SendPropertyChanging("BEMERKUNG");
					_BEMERKUNG = value;
					SendPropertyChanged("BEMERKUNG");
				}
			}
		}
		
		[SqlColumn("FILEDATA")]
		[ProtoMember(506)]
		[System.Runtime.Serialization.DataMember]
		public virtual byte[] FILEDATA
		{
			get { return _FILEDATA; }
			set
			{
				if (_FILEDATA != value)
				{
					SendPropertyChanging("FILEDATA");
					_FILEDATA = value;
					SendPropertyChanged("FILEDATA");
				}
			}
		}
		
		[SqlColumn("SYS_PROFILE_ID")]
		[ProtoMember(507)]
		[System.Runtime.Serialization.DataMember]
		public virtual System.Nullable<System.Guid> SYS_PROFILE_ID
		{
			get { return _SYS_PROFILE_ID; }
			set
			{
				if (_SYS_PROFILE_ID != value)
				{
					SendPropertyChanging("SYS_PROFILE_ID");
					_SYS_PROFILE_ID = value;
					SendPropertyChanged("SYS_PROFILE_ID");
				}
			}
		}
		
		[SqlColumn("SUBSEQUENT")]
		[ProtoMember(508)]
		[System.Runtime.Serialization.DataMember]
		public virtual System.Nullable<int> SUBSEQUENT
		{
			get { return _SUBSEQUENT; }
			set
			{
				if (_SUBSEQUENT != value)
				{
					SendPropertyChanging("SUBSEQUENT");
					_SUBSEQUENT = value;
					SendPropertyChanged("SUBSEQUENT");
				}
			}
		}
		
		/// <summary>
		/// Дата создания.
		/// </summary>
		[SqlColumn("REC_DATE")]
		[ProtoMember(509)]
		[System.Runtime.Serialization.DataMember]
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
		
		/// <summary>
		/// Дата последнего редактирования.
		/// </summary>
		[SqlColumn("CHG_DATE")]
		[ProtoMember(510)]
		[System.Runtime.Serialization.DataMember]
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
		
		/// <summary>
		/// Создатель. Ссылка на таблицу LBUsers.
		/// </summary>
		[SqlColumn("REC_USER")]
		[ProtoMember(511)]
		[System.Runtime.Serialization.DataMember]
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
		
		/// <summary>
		/// Редактор. Ссылка на таблицу LBUsers.
		/// </summary>
		[SqlColumn("CHG_USER")]
		[ProtoMember(512)]
		[System.Runtime.Serialization.DataMember]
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
		
		[SqlColumn("FILEEXT")]
		[ProtoMember(513)]
		[StringLength(6)]
		[System.Runtime.Serialization.DataMember]
		public virtual string FILEEXT
		{
			get { return _FILEEXT; }
			set
			{
				if (_FILEEXT != value)
				{
					SendPropertyChanging("FILEEXT");
					_FILEEXT = value;
					SendPropertyChanged("FILEEXT");
				}
			}
		}
		
		/// <summary>
		/// Внутренний номер текста. (Например, A000001).
		/// </summary>
		[SqlColumn("LFDNR")]
		[ProtoMember(514)]
		[StringLength(10)]
		[System.Runtime.Serialization.DataMember]
		public virtual string LFDNR
		{
			get { return _LFDNR; }
			set
			{
				if (_LFDNR != value)
				{
					SendPropertyChanging("LFDNR");
					_LFDNR = value;
					SendPropertyChanged("LFDNR");
				}
			}
		}
		
		[SqlColumn("MULTIPLECALLABLEFLAG")]
		[ProtoMember(515)]
		[StringLength(1)]
		[System.Runtime.Serialization.DataMember]
		public virtual string MULTIPLECALLABLEFLAG
		{
			get { return _MULTIPLECALLABLEFLAG; }
			set
			{
				if (_MULTIPLECALLABLEFLAG != value)
				{
					SendPropertyChanging("MULTIPLECALLABLEFLAG");
					_MULTIPLECALLABLEFLAG = value;
					SendPropertyChanged("MULTIPLECALLABLEFLAG");
				}
			}
		}
		
		/// <summary>
		/// Файловое хранилище сжато. 0 - не сжато. 1 - сжато.
		/// </summary>
		[SqlColumn("COMPRESSED")]
		[ProtoMember(516)]
		[System.Runtime.Serialization.DataMember]
		public virtual System.Nullable<int> COMPRESSED
		{
			get { return _COMPRESSED; }
			set
			{
				if (_COMPRESSED != value)
				{
					SendPropertyChanging("COMPRESSED");
					_COMPRESSED = value;
					SendPropertyChanged("COMPRESSED");
				}
			}
		}
		
		[ProtoMember(5017)]
		[System.Runtime.Serialization.DataMember]
		public virtual IList<STAMM_DGCOMMENT> STAMM_DGCOMMENT
		{
			get { return _STAMM_DGCOMMENT; }
			set { _STAMM_DGCOMMENT = value; }
		}
		
		[ProtoMember(5018)]
		[System.Runtime.Serialization.DataMember]
		public virtual IList<STAMM_DGTEMPLATE> STAMM_DGTEMPLATE
		{
			get { return _STAMM_DGTEMPLATE; }
			set { _STAMM_DGTEMPLATE = value; }
		}
		
		[ProtoMember(5019)]
		[System.Runtime.Serialization.DataMember]
		public virtual IList<STAMM_DGTEMPLATEKP> STAMM_DGTEMPLATEKP
		{
			get { return _STAMM_DGTEMPLATEKP; }
			set { _STAMM_DGTEMPLATEKP = value; }
		}
		
		[ProtoMember(5020)]
		[System.Runtime.Serialization.DataMember]
		public virtual RegionProfile SYS_PROFILE
		{
			get { return _SYS_PROFILE; }
			set
			{
				if (!ReferenceEquals(_SYS_PROFILE, value))
				{
					SendPropertyChanging("SYS_PROFILE");
					_SYS_PROFILE = value;
					SendPropertyChanged("SYS_PROFILE");
				}
			}
		}
		
		[ProtoMember(5021)]
		[System.Runtime.Serialization.DataMember]
		public virtual LBUser Creator
		{
			get { return _Creator; }
			set
			{
				if (!ReferenceEquals(_Creator, value))
				{
					SendPropertyChanging("Creator");
					_Creator = value;
					SendPropertyChanged("Creator");
				}
			}
		}
		
		[ProtoMember(5022)]
		[System.Runtime.Serialization.DataMember]
		public virtual LBUser Modifier
		{
			get { return _Modifier; }
			set
			{
				if (!ReferenceEquals(_Modifier, value))
				{
					SendPropertyChanging("Modifier");
					_Modifier = value;
					SendPropertyChanged("Modifier");
				}
			}
		}

		/// <summary>
		/// Событие, вызываемое при изменении свойства
		/// </summary>
		public virtual event PropertyChangingEventHandler PropertyChanging;
		/// <summary>
		/// Событие, вызываемое при изменении свойства
		/// </summary>
		public virtual event PropertyChangedEventHandler PropertyChanged;
		
		/// <summary>
		/// Метод, используемый при возникновении события <see cref="PropertyChanging"/>
		/// </summary>
		protected virtual void SendPropertyChanging()
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, emptyChangingEventArgs);
			}
		}
		
		/// <summary>
		/// Метод, используемый при возникновении события <see cref="PropertyChanging"/>
		/// </summary>
		protected virtual void SendPropertyChanging(String propertyName)
		{
			if ((PropertyChanging != null))
			{
				PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		/// <summary>
		/// Метод, используемый при возникновении события <see cref="PropertyChanged"/>
		/// </summary>
		protected virtual void SendPropertyChanged(String propertyName)
		{
			if ((PropertyChanged != null))
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

private System.Guid _STAMM_DGTEXTMODULE_ID;
private string _SPRACHE;
private System.Nullable<int> _DOKART;
private string _BENENNUNG;
private string _BEMERKUNG;
private byte[] _FILEDATA;
private System.Nullable<System.Guid> _SYS_PROFILE_ID;
private System.Nullable<int> _SUBSEQUENT;
private System.Nullable<System.DateTime> _REC_DATE;
private System.Nullable<System.DateTime> _CHG_DATE;
private System.Nullable<System.Guid> _REC_USER;
private System.Nullable<System.Guid> _CHG_USER;
private string _FILEEXT;
private string _LFDNR;
private string _MULTIPLECALLABLEFLAG;
private System.Nullable<int> _COMPRESSED;
private IList<STAMM_DGCOMMENT> _STAMM_DGCOMMENT;
private IList<STAMM_DGTEMPLATE> _STAMM_DGTEMPLATE;
private IList<STAMM_DGTEMPLATEKP> _STAMM_DGTEMPLATEKP;
private RegionProfile _SYS_PROFILE;
private LBUser _Creator;
private LBUser _Modifier;
	}
}

#pragma warning restore 1591
