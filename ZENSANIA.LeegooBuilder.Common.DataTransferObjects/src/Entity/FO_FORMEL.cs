using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  [System.Serializable]
  [System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
  [SqlTable(@"FO_FORMEL")]
  [DataContract(IsReference = true)]
  [ProtoContract]
  public class FO_FORMEL : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
  {
    private System.Guid _FO_FORMEL_ID;
    private System.Guid? _FO_CONFIGURATORKP_ID;
    private string _NAME;
    private string _FORMEL;
    private string _COMMENT_;
    private System.DateTime? _REC_DATE;
    private System.DateTime? _CHG_DATE;
    private System.Guid? _REC_USER;
    private System.Guid? _CHG_USER;
    private FO_CONFIGURATORKP _FO_CONFIGURATORKP;
    private LBUser _Creator;
    private LBUser _Modifier;

    public FO_FORMEL()
    {
    }

    [SqlColumn("FO_FORMEL_ID")][ProtoMember(501)][Key][Required][DataMember]
		public virtual System.Guid FO_FORMEL_ID
		{
			get {
				return _FO_FORMEL_ID;
			}
			set {
				if(_FO_FORMEL_ID != value)
    		{
				  SendPropertyChanging("FO_FORMEL_ID");
				  _FO_FORMEL_ID = value;
				  SendPropertyChanged("FO_FORMEL_ID");
				}
			}
		}

    [SqlColumn("FO_CONFIGURATORKP_ID")][ProtoMember(502)][DataMember]
		public virtual System.Guid? FO_CONFIGURATORKP_ID
		{
			get {
				return _FO_CONFIGURATORKP_ID;
			}
			set {
				if(_FO_CONFIGURATORKP_ID != value)
    		{
				  SendPropertyChanging("FO_CONFIGURATORKP_ID");
				  _FO_CONFIGURATORKP_ID = value;
				  SendPropertyChanged("FO_CONFIGURATORKP_ID");
				}
			}
		}

    [SqlColumn("NAME")][ProtoMember(503)][StringLength(50)][DataMember]
		public virtual string NAME
		{
			get {
				return _NAME;
			}
			set {
				if(_NAME != value)
    		{
				  SendPropertyChanging("NAME");
				  _NAME = value;
				  SendPropertyChanged("NAME");
				}
			}
		}

    [SqlColumn("FORMEL")][ProtoMember(504)][DataMember]
		public virtual string FORMEL
		{
			get {
				return _FORMEL;
			}
			set {
				if(_FORMEL != value)
    		{
				  SendPropertyChanging("FORMEL");
				  _FORMEL = value;
				  SendPropertyChanged("FORMEL");
				}
			}
		}

    [SqlColumn("COMMENT_")][ProtoMember(505)][StringLength(500)][DataMember]
		public virtual string COMMENT_
		{
			get {
				return _COMMENT_;
			}
			set {
				if(_COMMENT_ != value)
    		{
				  SendPropertyChanging("COMMENT_");
				  _COMMENT_ = value;
				  SendPropertyChanged("COMMENT_");
				}
			}
		}

    [SqlColumn("REC_DATE")][ProtoMember(506)][DataMember]
		public virtual System.DateTime? REC_DATE
		{
			get {
				return _REC_DATE;
			}
			set {
				if(_REC_DATE != value)
    		{
				  SendPropertyChanging("REC_DATE");
				  _REC_DATE = value;
				  SendPropertyChanged("REC_DATE");
				}
			}
		}

    [SqlColumn("CHG_DATE")][ProtoMember(507)][DataMember]
		public virtual System.DateTime? CHG_DATE
		{
			get {
				return _CHG_DATE;
			}
			set {
				if(_CHG_DATE != value)
    		{
				  SendPropertyChanging("CHG_DATE");
				  _CHG_DATE = value;
				  SendPropertyChanged("CHG_DATE");
				}
			}
		}

    [SqlColumn("REC_USER")][ProtoMember(508)][DataMember]
		public virtual System.Guid? REC_USER
		{
			get {
				return _REC_USER;
			}
			set {
				if(_REC_USER != value)
    		{
				  SendPropertyChanging("REC_USER");
				  _REC_USER = value;
				  SendPropertyChanged("REC_USER");
				}
			}
		}

    [SqlColumn("CHG_USER")][ProtoMember(509)][DataMember]
		public virtual System.Guid? CHG_USER
		{
			get {
				return _CHG_USER;
			}
			set {
				if(_CHG_USER != value)
    		{
				  SendPropertyChanging("CHG_USER");
				  _CHG_USER = value;
				  SendPropertyChanged("CHG_USER");
				}
			}
		}

    [ProtoMember(5010)][DataMember]
		public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP
		{
			get {
				return _FO_CONFIGURATORKP;
			}
			set {
				if(_FO_CONFIGURATORKP != value)
    		{
				  SendPropertyChanging("FO_CONFIGURATORKP");
				  _FO_CONFIGURATORKP = value;
				  SendPropertyChanged("FO_CONFIGURATORKP");
				}
			}
		}

    [ProtoMember(5011)][DataMember]
		public virtual LBUser Creator
		{
			get {
				return _Creator;
			}
			set {
				if(_Creator != value)
    		{
				  SendPropertyChanging("Creator");
				  _Creator = value;
				  SendPropertyChanged("Creator");
				}
			}
		}

    [ProtoMember(5012)][DataMember]
		public virtual LBUser Modifier
		{
			get {
				return _Modifier;
			}
			set {
				if(_Modifier != value)
    		{
				  SendPropertyChanging("Modifier");
				  _Modifier = value;
				  SendPropertyChanged("Modifier");
				}
			}
		}

    public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);

    protected virtual void SendPropertyChanging() 
    {
      System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
      if((handler != null))
      {
        handler(this, emptyChangingEventArgs);
      }
    }

    protected virtual void SendPropertyChanging(string propertyName) 
    {
      System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
      if((handler != null))
      {
        handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
      }
    }

    public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

    protected virtual void SendPropertyChanged(string propertyName) 
    {
      System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
      if((handler != null))
      {
        handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
      }
    }
  }
}
