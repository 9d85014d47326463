using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
  [System.Serializable]
  [System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
  [SqlTable(@"FO_CONFIGURATOR_DATACARD")]
  [DataContract(IsReference = true)]
  [ProtoContract]
  public class FO_CONFIGURATOR_DATACARD : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
  {
    private System.Guid _FO_CONFIGURATOR_DATACARD_ID;
    private System.Guid _FO_CONFIGURATORKP_ID;
    private int? _LFD;
    private System.Guid? _FO_MERKMALDEF_ID;
    private System.DateTime? _REC_DATE;
    private System.DateTime? _CHG_DATE;
    private System.Guid? _REC_USER;
    private System.Guid? _CHG_USER;
    private FO_CONFIGURATORKP _FO_CONFIGURATORKP;
    private FO_MERKMALDEF _FO_MERKMALDEF;
    private IList<FO_CONFIGURATOR_DATACARDDICTIONARY> _FO_CONFIGURATOR_DATACARDDICTIONARY;
    private LBUser _Creator;
    private LBUser _Modifier;

    public FO_CONFIGURATOR_DATACARD()
    {
      _FO_CONFIGURATOR_DATACARDDICTIONARY = new List<FO_CONFIGURATOR_DATACARDDICTIONARY>();
    }

    [SqlColumn("FO_CONFIGURATOR_DATACARD_ID")][ProtoMember(501)][Key][Required][DataMember]
		public virtual System.Guid FO_CONFIGURATOR_DATACARD_ID
		{
			get {
				return _FO_CONFIGURATOR_DATACARD_ID;
			}
			set {
				if(_FO_CONFIGURATOR_DATACARD_ID != value)
    		{
				  SendPropertyChanging("FO_CONFIGURATOR_DATACARD_ID");
				  _FO_CONFIGURATOR_DATACARD_ID = value;
				  SendPropertyChanged("FO_CONFIGURATOR_DATACARD_ID");
				}
			}
		}

    [SqlColumn("FO_CONFIGURATORKP_ID")][ProtoMember(502)][Required][DataMember]
		public virtual System.Guid FO_CONFIGURATORKP_ID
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

    [SqlColumn("LFD")][ProtoMember(503)][DataMember]
		public virtual int? LFD
		{
			get {
				return _LFD;
			}
			set {
				if(_LFD != value)
    		{
				  SendPropertyChanging("LFD");
				  _LFD = value;
				  SendPropertyChanged("LFD");
				}
			}
		}

    [SqlColumn("FO_MERKMALDEF_ID")][ProtoMember(504)][DataMember]
		public virtual System.Guid? FO_MERKMALDEF_ID
		{
			get {
				return _FO_MERKMALDEF_ID;
			}
			set {
				if(_FO_MERKMALDEF_ID != value)
    		{
				  SendPropertyChanging("FO_MERKMALDEF_ID");
				  _FO_MERKMALDEF_ID = value;
				  SendPropertyChanged("FO_MERKMALDEF_ID");
				}
			}
		}

    [SqlColumn("REC_DATE")][ProtoMember(505)][DataMember]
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

    [SqlColumn("CHG_DATE")][ProtoMember(506)][DataMember]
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

    [SqlColumn("REC_USER")][ProtoMember(507)][DataMember]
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

    [SqlColumn("CHG_USER")][ProtoMember(508)][DataMember]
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

    [ProtoMember(5009)][DataMember]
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

    [ProtoMember(5010)][DataMember]
		public virtual FO_MERKMALDEF FO_MERKMALDEF
		{
			get {
				return _FO_MERKMALDEF;
			}
			set {
				if(_FO_MERKMALDEF != value)
    		{
				  SendPropertyChanging("FO_MERKMALDEF");
				  _FO_MERKMALDEF = value;
				  SendPropertyChanged("FO_MERKMALDEF");
				}
			}
		}

    [ProtoMember(5011)][DataMember]
    public virtual IList<FO_CONFIGURATOR_DATACARDDICTIONARY> FO_CONFIGURATOR_DATACARDDICTIONARY
    {
      get { return _FO_CONFIGURATOR_DATACARDDICTIONARY; }
      set { _FO_CONFIGURATOR_DATACARDDICTIONARY = value; }
    }

    [ProtoMember(5012)][DataMember]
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

    [ProtoMember(5013)][DataMember]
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
