using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.CodeDom.Compiler;
using ProtoBuf;


namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// There are no comments for Custom.Entity.STAMM_DGTEMPLATEKPMATRIX in the schema.
    /// </summary>
    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable]
    [DataContract(IsReference=true)]
    [SqlTable("STAMM_DGTEMPLATEKPMATRIX")]
    [ProtoContract]
    public class STAMM_DGTEMPLATEKPMATRIX : INotifyPropertyChanging, INotifyPropertyChanged
    {
    	public STAMM_DGTEMPLATEKPMATRIX()
    	{
    	}
    
    	private Guid _STAMM_DGTEMPLATEKPMATRIX_ID;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKPMATRIX_ID in the schema.
    	/// </summary>
    	[SqlColumn("STAMM_DGTEMPLATEKPMATRIX_ID")]
    	[DataMember]
    	[Key]
    	[Required]
    	[ProtoMember(501)]
    	public virtual Guid STAMM_DGTEMPLATEKPMATRIX_ID
    	{
    		get
    		{
    			return this._STAMM_DGTEMPLATEKPMATRIX_ID;
    		}
    		set
    		{
    			if (this._STAMM_DGTEMPLATEKPMATRIX_ID != value)
    			{
    				this.SendPropertyChanging("STAMM_DGTEMPLATEKPMATRIX_ID");
    				this._STAMM_DGTEMPLATEKPMATRIX_ID = value;
    				this.SendPropertyChanged("STAMM_DGTEMPLATEKPMATRIX_ID");
    			}
    		}
    	}
    
    	private Guid? _STAMM_DGTEMPLATEKP_ID;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKP_ID in the schema.
    	/// </summary>
    	[SqlColumn("STAMM_DGTEMPLATEKP_ID")]
    	[DataMember]
    	[ProtoMember(502)]
    	public virtual Guid? STAMM_DGTEMPLATEKP_ID
    	{
    		get
    		{
    			return this._STAMM_DGTEMPLATEKP_ID;
    		}
    		set
    		{
    			if (this._STAMM_DGTEMPLATEKP_ID != value)
    			{
    				this.SendPropertyChanging("STAMM_DGTEMPLATEKP_ID");
    				this._STAMM_DGTEMPLATEKP_ID = value;
    				this.SendPropertyChanged("STAMM_DGTEMPLATEKP_ID");
    			}
    		}
    	}
    
    	private int? _BUSIFIELD;
    
    	/// <summary>
    	/// There are no comments for BUSIFIELD in the schema.
    	/// </summary>
    	[SqlColumn("BUSIFIELD")]
    	[DataMember]
    	[ProtoMember(503)]
    	public virtual int? BUSIFIELD
    	{
    		get
    		{
    			return this._BUSIFIELD;
    		}
    		set
    		{
    			if (this._BUSIFIELD != value)
    			{
    				this.SendPropertyChanging("BUSIFIELD");
    				this._BUSIFIELD = value;
    				this.SendPropertyChanged("BUSIFIELD");
    			}
    		}
    	}
    
    	private Guid? _STAMM_FIRMA_ID;
    
    	/// <summary>
    	/// There are no comments for STAMM_FIRMA_ID in the schema.
    	/// </summary>
    	[SqlColumn("STAMM_FIRMA_ID")]
    	[DataMember]
    	[ProtoMember(504)]
    	public virtual Guid? STAMM_FIRMA_ID
    	{
    		get
    		{
    			return this._STAMM_FIRMA_ID;
    		}
    		set
    		{
    			if (this._STAMM_FIRMA_ID != value)
    			{
    				this.SendPropertyChanging("STAMM_FIRMA_ID");
    				this._STAMM_FIRMA_ID = value;
    				this.SendPropertyChanged("STAMM_FIRMA_ID");
    			}
    		}
    	}
    
    	private DateTime? _REC_DATE;
    
    	/// <summary>
    	/// There are no comments for REC_DATE in the schema.
    	/// </summary>
    	[SqlColumn("REC_DATE")]
    	[DataMember]
    	[ProtoMember(505)]
    	public virtual DateTime? REC_DATE
    	{
    		get
    		{
    			return this._REC_DATE;
    		}
    		set
    		{
    			if (this._REC_DATE != value)
    			{
    				this.SendPropertyChanging("REC_DATE");
    				this._REC_DATE = value;
    				this.SendPropertyChanged("REC_DATE");
    			}
    		}
    	}
    
    	private DateTime? _CHG_DATE;
    
    	/// <summary>
    	/// There are no comments for CHG_DATE in the schema.
    	/// </summary>
    	[SqlColumn("CHG_DATE")]
    	[DataMember]
    	[ProtoMember(506)]
    	public virtual DateTime? CHG_DATE
    	{
    		get
    		{
    			return this._CHG_DATE;
    		}
    		set
    		{
    			if (this._CHG_DATE != value)
    			{
    				this.SendPropertyChanging("CHG_DATE");
    				this._CHG_DATE = value;
    				this.SendPropertyChanged("CHG_DATE");
    			}
    		}
    	}
    
    	private Guid? _REC_USER;
    
    	/// <summary>
    	/// There are no comments for REC_USER in the schema.
    	/// </summary>
    	[SqlColumn("REC_USER")]
    	[DataMember]
    	[ProtoMember(507)]
    	public virtual Guid? REC_USER
    	{
    		get
    		{
    			return this._REC_USER;
    		}
    		set
    		{
    			if (this._REC_USER != value)
    			{
    				this.SendPropertyChanging("REC_USER");
    				this._REC_USER = value;
    				this.SendPropertyChanged("REC_USER");
    			}
    		}
    	}
    
    	private Guid? _CHG_USER;
    
    	/// <summary>
    	/// There are no comments for CHG_USER in the schema.
    	/// </summary>
    	[SqlColumn("CHG_USER")]
    	[DataMember]
    	[ProtoMember(508)]
    	public virtual Guid? CHG_USER
    	{
    		get
    		{
    			return this._CHG_USER;
    		}
    		set
    		{
    			if (this._CHG_USER != value)
    			{
    				this.SendPropertyChanging("CHG_USER");
    				this._CHG_USER = value;
    				this.SendPropertyChanged("CHG_USER");
    			}
    		}
    	}
    
    	private CompanyItem _STAMM_FIRMA;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKPMATRIX_STAMM_FIRMA in the schema.
    	/// </summary>
    	[ProtoMember(5009)]
    	[DataMember]
    	public virtual CompanyItem STAMM_FIRMA
    	{
    		get
    		{
    			return this._STAMM_FIRMA;
    		}
    		set
    		{
    			if (this._STAMM_FIRMA != value)
    			{
    				this.SendPropertyChanging("STAMM_FIRMA");
    				this._STAMM_FIRMA = value;
    				this.SendPropertyChanged("STAMM_FIRMA");
    			}
    		}
    	}
    
    	private STAMM_DGTEMPLATEKP _STAMM_DGTEMPLATEKP;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKPMATRIX_STAMM_DGTEMPLATEKP in the schema.
    	/// </summary>
    	[ProtoMember(5010)]
    	[DataMember]
    	public virtual STAMM_DGTEMPLATEKP STAMM_DGTEMPLATEKP
    	{
    		get
    		{
    			return this._STAMM_DGTEMPLATEKP;
    		}
    		set
    		{
    			if (this._STAMM_DGTEMPLATEKP != value)
    			{
    				this.SendPropertyChanging("STAMM_DGTEMPLATEKP");
    				this._STAMM_DGTEMPLATEKP = value;
    				this.SendPropertyChanged("STAMM_DGTEMPLATEKP");
    			}
    		}
    	}
    
    	private LBUser _Creator;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKPMATRIX_Creator in the schema.
    	/// </summary>
    	[ProtoMember(5011)]
    	[DataMember]
    	public virtual LBUser Creator
    	{
    		get
    		{
    			return this._Creator;
    		}
    		set
    		{
    			if (this._Creator != value)
    			{
    				this.SendPropertyChanging("Creator");
    				this._Creator = value;
    				this.SendPropertyChanged("Creator");
    			}
    		}
    	}
    
    	private LBUser _Modifier;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKPMATRIX_Modifier in the schema.
    	/// </summary>
    	[ProtoMember(5012)]
    	[DataMember]
    	public virtual LBUser Modifier
    	{
    		get
    		{
    			return this._Modifier;
    		}
    		set
    		{
    			if (this._Modifier != value)
    			{
    				this.SendPropertyChanging("Modifier");
    				this._Modifier = value;
    				this.SendPropertyChanged("Modifier");
    			}
    		}
    	}
    	#region INotifyPropertyChanging Members
    
    	private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    
    	public virtual event PropertyChangingEventHandler PropertyChanging;
    
    	protected virtual void SendPropertyChanging()
    	{
    		PropertyChangingEventHandler handler = this.PropertyChanging;
    		if (handler != null)
    		{
    			handler(this, emptyChangingEventArgs);
    		}
    	}
    
    	protected virtual void SendPropertyChanging(String propertyName)
    	{
    		PropertyChangingEventHandler handler = this.PropertyChanging;
    		if (handler != null)
    		{
    			handler(this, new PropertyChangingEventArgs(propertyName));
    		}
    	}
    
    	#endregion
    
    	#region INotifyPropertyChanged Members
    
    	public virtual event PropertyChangedEventHandler PropertyChanged;
    
    	protected virtual void SendPropertyChanged(String propertyName)
    	{
    		PropertyChangedEventHandler handler = this.PropertyChanged;
    		if (handler != null)
    		{
    			handler(this, new PropertyChangedEventArgs(propertyName));
    		}
    	}
    
    	#endregion
    }
}
