using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
[SqlTable("FO_LOOKUP")]
[GeneratedCode("Devart Entity Developer", "")]
[Serializable()]
[DataContract(IsReference = true)]
[ProtoContract()]
public class FO_LOOKUP: INotifyPropertyChanging, INotifyPropertyChanged{

    #region Primitive Properties

	private System.Guid _FO_LOOKUP_ID;
	[SqlColumn("FO_LOOKUP_ID")]
    [ProtoMember(501)]
    [Key]
    [Required()]
	[DataMember]
	public virtual System.Guid FO_LOOKUP_ID
	{
		get { return _FO_LOOKUP_ID; }
		set 
		{
			if(_FO_LOOKUP_ID != value)
			{
				SendPropertyChanging("FO_LOOKUP_ID");
				_FO_LOOKUP_ID = value;
				SendPropertyChanged("FO_LOOKUP_ID");
			}
		}
	}
	

	private string _LFDNR;
	[SqlColumn("LFDNR")]
    [ProtoMember(502)]
	[StringLength(10)]
	[DataMember]
	public virtual string LFDNR
	{
		get { return _LFDNR; }
		set 
		{
			if(_LFDNR != value)
			{
				SendPropertyChanging("LFDNR");
				_LFDNR = value;
				SendPropertyChanged("LFDNR");
			}
		}
	}
	

	private System.Nullable<System.Guid> _FO_CONFIGURATORKP_ID;
	[SqlColumn("FO_CONFIGURATORKP_ID")]
    [ProtoMember(503)]
	[DataMember]
	public virtual System.Nullable<System.Guid> FO_CONFIGURATORKP_ID
	{
		get { return _FO_CONFIGURATORKP_ID; }
		set 
		{
			if(_FO_CONFIGURATORKP_ID != value)
			{
				SendPropertyChanging("FO_CONFIGURATORKP_ID");
				_FO_CONFIGURATORKP_ID = value;
				SendPropertyChanged("FO_CONFIGURATORKP_ID");
			}
		}
	}
	

	private string _NAME;
	[SqlColumn("NAME")]
    [ProtoMember(504)]
	[StringLength(50)]
	[DataMember]
	public virtual string NAME
	{
		get { return _NAME; }
		set 
		{
			if(_NAME != value)
			{
				SendPropertyChanging("NAME");
				_NAME = value;
				SendPropertyChanged("NAME");
			}
		}
	}
	

	private string _STATEMENT;
	[SqlColumn("STATEMENT")]
    [ProtoMember(505)]
	[DataMember]
	public virtual string STATEMENT
	{
		get { return _STATEMENT; }
		set 
		{
			if(_STATEMENT != value)
			{
				SendPropertyChanging("STATEMENT");
				_STATEMENT = value;
				SendPropertyChanged("STATEMENT");
			}
		}
	}
	

	private string _COMMENT;
	[SqlColumn("COMMENT")]
    [ProtoMember(506)]
	[StringLength(500)]
	[DataMember]
	public virtual string COMMENT
	{
		get { return _COMMENT; }
		set 
		{
			if(_COMMENT != value)
			{
				SendPropertyChanging("COMMENT");
				_COMMENT = value;
				SendPropertyChanged("COMMENT");
			}
		}
	}
	

	private string _ELSEVAL;
	[SqlColumn("ELSEVAL")]
    [ProtoMember(507)]
	[StringLength(50)]
	[DataMember]
	public virtual string ELSEVAL
	{
		get { return _ELSEVAL; }
		set 
		{
			if(_ELSEVAL != value)
			{
				SendPropertyChanging("ELSEVAL");
				_ELSEVAL = value;
				SendPropertyChanged("ELSEVAL");
			}
		}
	}
	

	private System.Nullable<int> _SINGLEVALUE;
	[SqlColumn("SINGLEVALUE")]
    [ProtoMember(508)]
	[DataMember]
	public virtual System.Nullable<int> SINGLEVALUE
	{
		get { return _SINGLEVALUE; }
		set 
		{
			if(_SINGLEVALUE != value)
			{
				SendPropertyChanging("SINGLEVALUE");
				_SINGLEVALUE = value;
				SendPropertyChanged("SINGLEVALUE");
			}
		}
	}
	

	private System.Nullable<int> _NOCACHE;
	[SqlColumn("NOCACHE")]
    [ProtoMember(509)]
	[DataMember]
	public virtual System.Nullable<int> NOCACHE
	{
		get { return _NOCACHE; }
		set 
		{
			if(_NOCACHE != value)
			{
				SendPropertyChanging("NOCACHE");
				_NOCACHE = value;
				SendPropertyChanged("NOCACHE");
			}
		}
	}
	

	private System.Nullable<System.DateTime> _REC_DATE;
	[SqlColumn("REC_DATE")]
    [ProtoMember(510)]
	[DataMember]
	public virtual System.Nullable<System.DateTime> REC_DATE
	{
		get { return _REC_DATE; }
		set 
		{
			if(_REC_DATE != value)
			{
				SendPropertyChanging("REC_DATE");
				_REC_DATE = value;
				SendPropertyChanged("REC_DATE");
			}
		}
	}
	

	private System.Nullable<System.DateTime> _CHG_DATE;
	[SqlColumn("CHG_DATE")]
    [ProtoMember(511)]
	[DataMember]
	public virtual System.Nullable<System.DateTime> CHG_DATE
	{
		get { return _CHG_DATE; }
		set 
		{
			if(_CHG_DATE != value)
			{
				SendPropertyChanging("CHG_DATE");
				_CHG_DATE = value;
				SendPropertyChanged("CHG_DATE");
			}
		}
	}
	

	private System.Nullable<System.Guid> _REC_USER;
	[SqlColumn("REC_USER")]
    [ProtoMember(512)]
	[DataMember]
	public virtual System.Nullable<System.Guid> REC_USER
	{
		get { return _REC_USER; }
		set 
		{
			if(_REC_USER != value)
			{
				SendPropertyChanging("REC_USER");
				_REC_USER = value;
				SendPropertyChanged("REC_USER");
			}
		}
	}
	

	private System.Nullable<System.Guid> _CHG_USER;
	[SqlColumn("CHG_USER")]
    [ProtoMember(513)]
	[DataMember]
	public virtual System.Nullable<System.Guid> CHG_USER
	{
		get { return _CHG_USER; }
		set 
		{
			if(_CHG_USER != value)
			{
				SendPropertyChanging("CHG_USER");
				_CHG_USER = value;
				SendPropertyChanged("CHG_USER");
			}
		}
	}
	
    #endregion
    #region Navigation Properties
	
	private FO_CONFIGURATORKP _FO_CONFIGURATORKP;
    [ProtoMember(5014)]
	[DataMember]
	public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP
	{
		get { return _FO_CONFIGURATORKP; }
		set 
		{
			if(_FO_CONFIGURATORKP != value)
			{
				SendPropertyChanging("FO_CONFIGURATORKP");
				_FO_CONFIGURATORKP = value;
				SendPropertyChanged("FO_CONFIGURATORKP");
			}
		}
	}

	
	
	private LBUser _Creator;
    [ProtoMember(5015)]
	[DataMember]
	public virtual LBUser Creator
	{
		get { return _Creator; }
		set 
		{
			if(_Creator != value)
			{
				SendPropertyChanging("Creator");
				_Creator = value;
				SendPropertyChanged("Creator");
			}
		}
	}

	
	
	private LBUser _Modifier;
    [ProtoMember(5016)]
	[DataMember]
	public virtual LBUser Modifier
	{
		get { return _Modifier; }
		set 
		{
			if(_Modifier != value)
			{
				SendPropertyChanging("Modifier");
				_Modifier = value;
				SendPropertyChanged("Modifier");
			}
		}
	}

	
    #endregion


    #region ChangeEvents

    private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
	
	public virtual event PropertyChangingEventHandler PropertyChanging;
	
	protected virtual void SendPropertyChanging()
	{
		if ((PropertyChanging != null))
		{
			PropertyChanging(this, emptyChangingEventArgs);
		}
	}
	
	protected virtual void SendPropertyChanging(String propertyName)
	{
		if ((PropertyChanging != null))
		{
			PropertyChanging(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
		}
	}
	
	public virtual event PropertyChangedEventHandler PropertyChanged;

	protected virtual void SendPropertyChanged(String propertyName)
	{
		if ((PropertyChanged != null))
		{
			PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
	}

    #endregion

}
}
