using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.CodeDom.Compiler;
using ProtoBuf;


namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// There are no comments for Custom.Entity.STAMM_DGTEMPLATEKP in the schema.
    /// </summary>
    [GeneratedCode("Devart Entity Developer", "")]
    [Serializable]
    [DataContract(IsReference=true)]
    [SqlTable("STAMM_DGTEMPLATEKP")]
    [ProtoContract]
    public class STAMM_DGTEMPLATEKP : INotifyPropertyChanging, INotifyPropertyChanged
    {
    	public STAMM_DGTEMPLATEKP()
    	{
    		this._STAMM_DGCOMMENT = new List<STAMM_DGCOMMENT>();
    		this._STAMM_DGTEMPLATE = new List<STAMM_DGTEMPLATE>();
    		this._STAMM_DGTEMPLATEKPMATRIX = new List<STAMM_DGTEMPLATEKPMATRIX>();
    	}
    
    	private Guid _STAMM_DGTEMPLATEKP_ID;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKP_ID in the schema.
    	/// </summary>
    	[SqlColumn("STAMM_DGTEMPLATEKP_ID")]
    	[DataMember]
    	[Key]
    	[Required]
    	[ProtoMember(501)]
    	public virtual Guid STAMM_DGTEMPLATEKP_ID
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
    
    	private string _SPRACHE;
    
    	/// <summary>
    	/// There are no comments for SPRACHE in the schema.
    	/// </summary>
    	[SqlColumn("SPRACHE")]
    	[DataMember]
    	[StringLength(15)]
    	[ProtoMember(502)]
    	public virtual string SPRACHE
    	{
    		get
    		{
    			return this._SPRACHE;
    		}
    		set
    		{
    			if (this._SPRACHE != value)
    			{
    				this.SendPropertyChanging("SPRACHE");
    				this._SPRACHE = value;
    				this.SendPropertyChanged("SPRACHE");
    			}
    		}
    	}
    
    	private string _NAME;
    
    	/// <summary>
    	/// There are no comments for NAME in the schema.
    	/// </summary>
    	[SqlColumn("NAME")]
    	[DataMember]
    	[StringLength(50)]
    	[ProtoMember(503)]
    	public virtual string NAME
    	{
    		get
    		{
    			return this._NAME;
    		}
    		set
    		{
    			if (this._NAME != value)
    			{
    				this.SendPropertyChanging("NAME");
    				this._NAME = value;
    				this.SendPropertyChanged("NAME");
    			}
    		}
    	}
    
    	private Guid? _STAMM_DGTEXTMODULE_ID;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEXTMODULE_ID in the schema.
    	/// </summary>
    	[SqlColumn("STAMM_DGTEXTMODULE_ID")]
    	[DataMember]
    	[ProtoMember(504)]
    	public virtual Guid? STAMM_DGTEXTMODULE_ID
    	{
    		get
    		{
    			return this._STAMM_DGTEXTMODULE_ID;
    		}
    		set
    		{
    			if (this._STAMM_DGTEXTMODULE_ID != value)
    			{
    				this.SendPropertyChanging("STAMM_DGTEXTMODULE_ID");
    				this._STAMM_DGTEXTMODULE_ID = value;
    				this.SendPropertyChanged("STAMM_DGTEXTMODULE_ID");
    			}
    		}
    	}
    
    	private string _BENENNUNG;
    
    	/// <summary>
    	/// There are no comments for BENENNUNG in the schema.
    	/// </summary>
    	[SqlColumn("BENENNUNG")]
    	[DataMember]
    	[StringLength(255)]
    	[ProtoMember(505)]
    	public virtual string BENENNUNG
    	{
    		get
    		{
    			return this._BENENNUNG;
    		}
    		set
    		{
    			if (this._BENENNUNG != value)
    			{
    				this.SendPropertyChanging("BENENNUNG");
    				this._BENENNUNG = value;
    				this.SendPropertyChanged("BENENNUNG");
    			}
    		}
    	}
    
    	private Guid? _SYS_PROFILE_ID;
    
    	/// <summary>
    	/// There are no comments for SYS_PROFILE_ID in the schema.
    	/// </summary>
    	[SqlColumn("SYS_PROFILE_ID")]
    	[DataMember]
    	[ProtoMember(506)]
    	public virtual Guid? SYS_PROFILE_ID
    	{
    		get
    		{
    			return this._SYS_PROFILE_ID;
    		}
    		set
    		{
    			if (this._SYS_PROFILE_ID != value)
    			{
    				this.SendPropertyChanging("SYS_PROFILE_ID");
    				this._SYS_PROFILE_ID = value;
    				this.SendPropertyChanged("SYS_PROFILE_ID");
    			}
    		}
    	}
    
    	private int? _SUBSEQUENT;
    
    	/// <summary>
    	/// There are no comments for SUBSEQUENT in the schema.
    	/// </summary>
    	[SqlColumn("SUBSEQUENT")]
    	[DataMember]
    	[ProtoMember(507)]
    	public virtual int? SUBSEQUENT
    	{
    		get
    		{
    			return this._SUBSEQUENT;
    		}
    		set
    		{
    			if (this._SUBSEQUENT != value)
    			{
    				this.SendPropertyChanging("SUBSEQUENT");
    				this._SUBSEQUENT = value;
    				this.SendPropertyChanged("SUBSEQUENT");
    			}
    		}
    	}
    
    	private int? _SECTION;
    
    	/// <summary>
    	/// There are no comments for SECTION in the schema.
    	/// </summary>
    	[SqlColumn("SECTION")]
    	[DataMember]
    	[ProtoMember(508)]
    	public virtual int? SECTION
    	{
    		get
    		{
    			return this._SECTION;
    		}
    		set
    		{
    			if (this._SECTION != value)
    			{
    				this.SendPropertyChanging("SECTION");
    				this._SECTION = value;
    				this.SendPropertyChanged("SECTION");
    			}
    		}
    	}
    
    	private int? _LOCKING;
    
    	/// <summary>
    	/// There are no comments for LOCKING in the schema.
    	/// </summary>
    	[SqlColumn("LOCKING")]
    	[DataMember]
    	[ProtoMember(509)]
    	public virtual int? LOCKING
    	{
    		get
    		{
    			return this._LOCKING;
    		}
    		set
    		{
    			if (this._LOCKING != value)
    			{
    				this.SendPropertyChanging("LOCKING");
    				this._LOCKING = value;
    				this.SendPropertyChanged("LOCKING");
    			}
    		}
    	}
    
    	private DateTime? _REC_DATE;
    
    	/// <summary>
    	/// There are no comments for REC_DATE in the schema.
    	/// </summary>
    	[SqlColumn("REC_DATE")]
    	[DataMember]
    	[ProtoMember(510)]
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
    	[ProtoMember(511)]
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
    	[ProtoMember(512)]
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
    	[ProtoMember(513)]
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
    
    	private string _STRID;
    
    	/// <summary>
    	/// There are no comments for STRID in the schema.
    	/// </summary>
    	[SqlColumn("STRID")]
    	[DataMember]
    	[StringLength(10)]
    	[ProtoMember(514)]
    	public virtual string STRID
    	{
    		get
    		{
    			return this._STRID;
    		}
    		set
    		{
    			if (this._STRID != value)
    			{
    				this.SendPropertyChanging("STRID");
    				this._STRID = value;
    				this.SendPropertyChanged("STRID");
    			}
    		}
    	}
    
    	private IList<STAMM_DGCOMMENT> _STAMM_DGCOMMENT;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKP_STAMM_DGCOMMENT in the schema.
    	/// </summary>
    	[ProtoMember(5015)]
    	[DataMember]
    	public virtual IList<STAMM_DGCOMMENT> STAMM_DGCOMMENT
    	{
    		get
    		{
    			return this._STAMM_DGCOMMENT;
    		}
    		set
    		{
    			this._STAMM_DGCOMMENT = value;
    		}
    	}
    
    	private IList<STAMM_DGTEMPLATE> _STAMM_DGTEMPLATE;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKP_STAMM_DGTEMPLATE in the schema.
    	/// </summary>
    	[ProtoMember(5016)]
    	[DataMember]
    	public virtual IList<STAMM_DGTEMPLATE> STAMM_DGTEMPLATE
    	{
    		get
    		{
    			return this._STAMM_DGTEMPLATE;
    		}
    		set
    		{
    			this._STAMM_DGTEMPLATE = value;
    		}
    	}
    
    	private STAMM_DGTEXTMODULE _STAMM_DGTEXTMODULE;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKP_STAMM_DGTEXTMODULE in the schema.
    	/// </summary>
    	[ProtoMember(5017)]
    	[DataMember]
    	public virtual STAMM_DGTEXTMODULE STAMM_DGTEXTMODULE
    	{
    		get
    		{
    			return this._STAMM_DGTEXTMODULE;
    		}
    		set
    		{
    			if (this._STAMM_DGTEXTMODULE != value)
    			{
    				this.SendPropertyChanging("STAMM_DGTEXTMODULE");
    				this._STAMM_DGTEXTMODULE = value;
    				this.SendPropertyChanged("STAMM_DGTEXTMODULE");
    			}
    		}
    	}
    
    	private RegionProfile _SYS_PROFILE;
    
    	/// <summary>
    	/// There are no comments for SYS_PROFILE in the schema.
    	/// </summary>
    	[ProtoMember(5018)]
    	[DataMember]
    	public virtual RegionProfile SYS_PROFILE
    	{
    		get
    		{
    			return this._SYS_PROFILE;
    		}
    		set
    		{
    			if (this._SYS_PROFILE != value)
    			{
    				this.SendPropertyChanging("SYS_PROFILE");
    				this._SYS_PROFILE = value;
    				this.SendPropertyChanged("SYS_PROFILE");
    			}
    		}
    	}
    
    	private IList<STAMM_DGTEMPLATEKPMATRIX> _STAMM_DGTEMPLATEKPMATRIX;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKP_STAMM_DGTEMPLATEKPMATRIX in the schema.
    	/// </summary>
    	[ProtoMember(5019)]
    	[DataMember]
    	public virtual IList<STAMM_DGTEMPLATEKPMATRIX> STAMM_DGTEMPLATEKPMATRIX
    	{
    		get
    		{
    			return this._STAMM_DGTEMPLATEKPMATRIX;
    		}
    		set
    		{
    			this._STAMM_DGTEMPLATEKPMATRIX = value;
    		}
    	}
    
    	private LBUser _Creator;
    
    	/// <summary>
    	/// There are no comments for STAMM_DGTEMPLATEKP_Creator in the schema.
    	/// </summary>
    	[ProtoMember(5020)]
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
    	/// There are no comments for STAMM_DGTEMPLATEKP_Modifier in the schema.
    	/// </summary>
    	[ProtoMember(5021)]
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
