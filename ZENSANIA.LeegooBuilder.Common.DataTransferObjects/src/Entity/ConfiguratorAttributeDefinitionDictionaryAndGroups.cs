namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Data.Common;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using ProtoBuf;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

    #region Entities

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [System.Serializable]
    [DataContract(IsReference = true)]
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlTable("FO_MERKMALDEFDICTIONARY")]
    [ProtoContract]
    public partial class FO_MERKMALDEFDICTIONARY : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates an instance of FO_MERKMALDEFDICTIONARY class.
        /// </summary>
        public FO_MERKMALDEFDICTIONARY()
        {
        }
    	private System.Guid _FO_MERKMALDEFDICTIONARY_ID;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("FO_MERKMALDEFDICTIONARY_ID")]
    	[ProtoMember(501)]
    	[DataMember]
    	[Key()]
    	[Required()]
    	public virtual System.Guid FO_MERKMALDEFDICTIONARY_ID
    	{
    		get { return _FO_MERKMALDEFDICTIONARY_ID; }
    		set 
    		{ 
    			if (_FO_MERKMALDEFDICTIONARY_ID != value)
    			{
    				SendPropertyChanging("FO_MERKMALDEFDICTIONARY_ID");
    				_FO_MERKMALDEFDICTIONARY_ID = value;
    				SendPropertyChanged("FO_MERKMALDEFDICTIONARY_ID");
    			}
    		}
    	}
    	
    	private System.Nullable<System.Guid> _FO_MERKMALDEF_ID;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("FO_MERKMALDEF_ID")]
    	[ProtoMember(502)]
    	[DataMember]
    	public virtual System.Nullable<System.Guid> FO_MERKMALDEF_ID
    	{
    		get { return _FO_MERKMALDEF_ID; }
    		set 
    		{ 
    			if (_FO_MERKMALDEF_ID != value)
    			{
    				SendPropertyChanging("FO_MERKMALDEF_ID");
    				_FO_MERKMALDEF_ID = value;
    				SendPropertyChanged("FO_MERKMALDEF_ID");
    			}
    		}
    	}
    	
    	private string _SPRACHE;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SPRACHE")]
    	[ProtoMember(503)]
    	[DataMember]
    	[StringLength(15)]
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
    	
    	private string _OBJTEXT;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("OBJTEXT")]
    	[ProtoMember(504)]
    	[DataMember]
    	[StringLength(255)]
    	public virtual string OBJTEXT
    	{
    		get { return _OBJTEXT; }
    		set 
    		{ 
    			if (_OBJTEXT != value)
    			{
    				SendPropertyChanging("OBJTEXT");
    				_OBJTEXT = value;
    				SendPropertyChanged("OBJTEXT");
    			}
    		}
    	}
    	
    	private System.Nullable<System.DateTime> _REC_DATE;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_DATE")]
    	[ProtoMember(505)]
    	[DataMember]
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
    	
    	private System.Nullable<System.DateTime> _CHG_DATE;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_DATE")]
    	[ProtoMember(506)]
    	[DataMember]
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
    	
    	private System.Nullable<System.Guid> _REC_USER;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_USER")]
    	[ProtoMember(507)]
    	[DataMember]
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
    	
    	private System.Nullable<System.Guid> _CHG_USER;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_USER")]
    	[ProtoMember(508)]
    	[DataMember]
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
    	
    	
    	private FO_MERKMALDEF _FO_MERKMALDEF;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5009)]
    	[DataMember]
    	public virtual FO_MERKMALDEF FO_MERKMALDEF
    	{
    		get { return _FO_MERKMALDEF; }
    		set 
    		{ 
    			if (_FO_MERKMALDEF != value)
    			{
    				SendPropertyChanging("FO_MERKMALDEF");
    				_FO_MERKMALDEF = value;
    				SendPropertyChanged("FO_MERKMALDEF");
    			}
    		}
    	}
    	private LBUser _Creator;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5010)]
    	[DataMember]
    	public virtual LBUser Creator
    	{
    		get { return _Creator; }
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
    	private LBUser _Modifier;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5011)]
    	[DataMember]
    	public virtual LBUser Modifier
    	{
    		get { return _Modifier; }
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
    
        #region INotifyPropertyChanging
    
        /// <summary>
        /// Property value is changing.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
    
        /// <summary>
        /// Sends <see cref="PropertyChanging"/> notification with empty value.
        /// </summary>
    	protected virtual void SendPropertyChanging()
        {
            System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
            if ((handler != null))
            {
                handler(this, emptyChangingEventArgs);
            }
        }
    
        /// <summary>
        /// Sends <see cref="PropertyChanging"/> notification.
        /// </summary>
        /// <param name="propertyName">The name of a changing property.</param>
    	[DebuggerStepThrough()]
    	protected virtual void SendPropertyChanging(string propertyName)
        {
            System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
    
        #endregion
    
        #region INotifyPropertyChanged
    
        /// <summary>
        /// Property value has been changed.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        /// <summary>
        /// Sends <see cref="PropertyChanged"/> notification.
        /// </summary>
        /// <param name="propertyName">The name of a changed property.</param>
    	[DebuggerStepThrough()]
    	protected virtual void SendPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        #endregion
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [System.Serializable]
    [DataContract(IsReference = true)]
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlTable("FO_MERKMALGRP")]
    [ProtoContract]
    public class FO_MERKMALGRP : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates an instance of FO_MERKMALGRP class.
        /// </summary>
        public FO_MERKMALGRP()
        {
    		this._FO_MERKMALDEF = new List<FO_MERKMALDEF>();
    		this._FO_MERKMALGRP_PARENT1 = new List<FO_MERKMALGRP>();
    		this._FO_MERKMALGRPDICTIONARY = new List<FO_MERKMALGRPDICTIONARY>();
        }
    	private System.Guid _FO_MERKMALGRP_ID;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("FO_MERKMALGRP_ID")]
    	[ProtoMember(501)]
    	[DataMember]
    	[Key()]
    	[Required()]
    	public virtual System.Guid FO_MERKMALGRP_ID
    	{
    		get { return _FO_MERKMALGRP_ID; }
    		set 
    		{ 
    			if (_FO_MERKMALGRP_ID != value)
    			{
    				SendPropertyChanging("FO_MERKMALGRP_ID");
    				_FO_MERKMALGRP_ID = value;
    				SendPropertyChanged("FO_MERKMALGRP_ID");
    			}
    		}
    	}
    	
    	private System.Nullable<System.Guid> _FO_CONFIGURATORKP_ID;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("FO_CONFIGURATORKP_ID")]
    	[ProtoMember(502)]
    	[DataMember]
    	public virtual System.Nullable<System.Guid> FO_CONFIGURATORKP_ID
    	{
    		get { return _FO_CONFIGURATORKP_ID; }
    		set 
    		{ 
    			if (_FO_CONFIGURATORKP_ID != value)
    			{
    				SendPropertyChanging("FO_CONFIGURATORKP_ID");
    				_FO_CONFIGURATORKP_ID = value;
    				SendPropertyChanged("FO_CONFIGURATORKP_ID");
    			}
    		}
    	}
    	
    	private System.Nullable<int> _LFD;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("LFD")]
    	[ProtoMember(503)]
    	[DataMember]
    	public virtual System.Nullable<int> LFD
    	{
    		get { return _LFD; }
    		set 
    		{ 
    			if (_LFD != value)
    			{
    				SendPropertyChanging("LFD");
    				_LFD = value;
    				SendPropertyChanged("LFD");
    			}
    		}
    	}
    	
    	private string _NAME;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("NAME")]
    	[ProtoMember(504)]
    	[DataMember]
    	[StringLength(50)]
    	public virtual string NAME
    	{
    		get { return _NAME; }
    		set 
    		{ 
    			if (_NAME != value)
    			{
    				SendPropertyChanging("NAME");
    				_NAME = value;
    				SendPropertyChanged("NAME");
    			}
    		}
    	}
    	
    	private System.Nullable<System.Guid> _PARENT;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PARENT")]
    	[ProtoMember(505)]
    	[DataMember]
    	public virtual System.Nullable<System.Guid> PARENT
    	{
    		get { return _PARENT; }
    		set 
    		{ 
    			if (_PARENT != value)
    			{
    				SendPropertyChanging("PARENT");
    				_PARENT = value;
    				SendPropertyChanged("PARENT");
    			}
    		}
    	}
    	
    	private System.Nullable<System.DateTime> _REC_DATE;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_DATE")]
    	[ProtoMember(506)]
    	[DataMember]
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
    	
    	private System.Nullable<System.DateTime> _CHG_DATE;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_DATE")]
    	[ProtoMember(507)]
    	[DataMember]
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
    	
    	private System.Nullable<System.Guid> _REC_USER;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_USER")]
    	[ProtoMember(508)]
    	[DataMember]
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
    	
    	private System.Nullable<System.Guid> _CHG_USER;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_USER")]
    	[ProtoMember(509)]
    	[DataMember]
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
    	
    	
    	private IList<FO_MERKMALDEF> _FO_MERKMALDEF;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5010)]
    	[DataMember]
    	public virtual IList<FO_MERKMALDEF> FO_MERKMALDEF
    	{
    		get { return _FO_MERKMALDEF; }
    		set {_FO_MERKMALDEF = value;}
    	}
    	private FO_CONFIGURATORKP _FO_CONFIGURATORKP;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5011)]
    	[DataMember]
    	public virtual FO_CONFIGURATORKP FO_CONFIGURATORKP
    	{
    		get { return _FO_CONFIGURATORKP; }
    		set 
    		{ 
    			if (_FO_CONFIGURATORKP != value)
    			{
    				SendPropertyChanging("FO_CONFIGURATORKP");
    				_FO_CONFIGURATORKP = value;
    				SendPropertyChanged("FO_CONFIGURATORKP");
    			}
    		}
    	}
    	
    	private IList<FO_MERKMALGRP> _FO_MERKMALGRP_PARENT1;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5012)]
    	[DataMember]
    	public virtual IList<FO_MERKMALGRP> FO_MERKMALGRP_PARENT1
    	{
    		get { return _FO_MERKMALGRP_PARENT1; }
    		set {_FO_MERKMALGRP_PARENT1 = value;}
    	}
    	private FO_MERKMALGRP _FO_MERKMALGRP_PARENT;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5013)]
    	[DataMember]
    	public virtual FO_MERKMALGRP FO_MERKMALGRP_PARENT
    	{
    		get { return _FO_MERKMALGRP_PARENT; }
    		set 
    		{ 
    			if (_FO_MERKMALGRP_PARENT != value)
    			{
    				SendPropertyChanging("FO_MERKMALGRP_PARENT");
    				_FO_MERKMALGRP_PARENT = value;
    				SendPropertyChanged("FO_MERKMALGRP_PARENT");
    			}
    		}
    	}
    	
    	private IList<FO_MERKMALGRPDICTIONARY> _FO_MERKMALGRPDICTIONARY;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5014)]
    	[DataMember]
    	public virtual IList<FO_MERKMALGRPDICTIONARY> FO_MERKMALGRPDICTIONARY
    	{
    		get { return _FO_MERKMALGRPDICTIONARY; }
    		set {_FO_MERKMALGRPDICTIONARY = value;}
    	}
    	private LBUser _Creator;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5015)]
    	[DataMember]
    	public virtual LBUser Creator
    	{
    		get { return _Creator; }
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
    	private LBUser _Modifier;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5016)]
    	[DataMember]
    	public virtual LBUser Modifier
    	{
    		get { return _Modifier; }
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
    
        #region INotifyPropertyChanging
    
        /// <summary>
        /// Property value is changing.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
    
        /// <summary>
        /// Sends <see cref="PropertyChanging"/> notification with empty value.
        /// </summary>
    	protected virtual void SendPropertyChanging()
        {
            System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
            if ((handler != null))
            {
                handler(this, emptyChangingEventArgs);
            }
        }
    
        /// <summary>
        /// Sends <see cref="PropertyChanging"/> notification.
        /// </summary>
        /// <param name="propertyName">The name of a changing property.</param>
    	[DebuggerStepThrough()]
    	protected virtual void SendPropertyChanging(string propertyName)
        {
            System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
    
        #endregion
    
        #region INotifyPropertyChanged
    
        /// <summary>
        /// Property value has been changed.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        /// <summary>
        /// Sends <see cref="PropertyChanged"/> notification.
        /// </summary>
        /// <param name="propertyName">The name of a changed property.</param>
    	[DebuggerStepThrough()]
    	protected virtual void SendPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        #endregion
    }

    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [System.Serializable]
    [DataContract(IsReference = true)]
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlTable("FO_MERKMALGRPDICTIONARY")]
    [ProtoContract]
    public class FO_MERKMALGRPDICTIONARY : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Creates an instance of FO_MERKMALGRPDICTIONARY class.
        /// </summary>
        public FO_MERKMALGRPDICTIONARY()
        {
        }
    	private System.Guid _FO_MERKMALGRPDICTIONARY_ID;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("FO_MERKMALGRPDICTIONARY_ID")]
    	[ProtoMember(501)]
    	[DataMember]
    	[Key()]
    	[Required()]
    	public virtual System.Guid FO_MERKMALGRPDICTIONARY_ID
    	{
    		get { return _FO_MERKMALGRPDICTIONARY_ID; }
    		set 
    		{ 
    			if (_FO_MERKMALGRPDICTIONARY_ID != value)
    			{
    				SendPropertyChanging("FO_MERKMALGRPDICTIONARY_ID");
    				_FO_MERKMALGRPDICTIONARY_ID = value;
    				SendPropertyChanged("FO_MERKMALGRPDICTIONARY_ID");
    			}
    		}
    	}
    	
    	private System.Nullable<System.Guid> _FO_MERKMALGRP_ID;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("FO_MERKMALGRP_ID")]
    	[ProtoMember(502)]
    	[DataMember]
    	public virtual System.Nullable<System.Guid> FO_MERKMALGRP_ID
    	{
    		get { return _FO_MERKMALGRP_ID; }
    		set 
    		{ 
    			if (_FO_MERKMALGRP_ID != value)
    			{
    				SendPropertyChanging("FO_MERKMALGRP_ID");
    				_FO_MERKMALGRP_ID = value;
    				SendPropertyChanged("FO_MERKMALGRP_ID");
    			}
    		}
    	}
    	
    	private string _SPRACHE;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SPRACHE")]
    	[ProtoMember(503)]
    	[DataMember]
    	[StringLength(15)]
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
    	
    	private string _OBJTEXT;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("OBJTEXT")]
    	[ProtoMember(504)]
    	[DataMember]
    	[StringLength(255)]
    	public virtual string OBJTEXT
    	{
    		get { return _OBJTEXT; }
    		set 
    		{ 
    			if (_OBJTEXT != value)
    			{
    				SendPropertyChanging("OBJTEXT");
    				_OBJTEXT = value;
    				SendPropertyChanged("OBJTEXT");
    			}
    		}
    	}
    	
    	private System.Nullable<System.DateTime> _REC_DATE;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_DATE")]
    	[ProtoMember(505)]
    	[DataMember]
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
    	
    	private System.Nullable<System.DateTime> _CHG_DATE;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_DATE")]
    	[ProtoMember(506)]
    	[DataMember]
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
    	
    	private System.Nullable<System.Guid> _REC_USER;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_USER")]
    	[ProtoMember(507)]
    	[DataMember]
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
    	
    	private System.Nullable<System.Guid> _CHG_USER;
    	[ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_USER")]
    	[ProtoMember(508)]
    	[DataMember]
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
    	
    	
    	private FO_MERKMALGRP _FO_MERKMALGRP;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5009)]
    	[DataMember]
    	public virtual FO_MERKMALGRP FO_MERKMALGRP
    	{
    		get { return _FO_MERKMALGRP; }
    		set 
    		{ 
    			if (_FO_MERKMALGRP != value)
    			{
    				SendPropertyChanging("FO_MERKMALGRP");
    				_FO_MERKMALGRP = value;
    				SendPropertyChanged("FO_MERKMALGRP");
    			}
    		}
    	}
    	private LBUser _Creator;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5010)]
    	[DataMember]
    	public virtual LBUser Creator
    	{
    		get { return _Creator; }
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
    	private LBUser _Modifier;
    	/// <summary>
    	/// No Metadata Documentation available.
    	/// </summary>
    	[ProtoMember(5011)]
    	[DataMember]
    	public virtual LBUser Modifier
    	{
    		get { return _Modifier; }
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
    
        #region INotifyPropertyChanging
    
        /// <summary>
        /// Property value is changing.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(string.Empty);
    
        /// <summary>
        /// Sends <see cref="PropertyChanging"/> notification with empty value.
        /// </summary>
    	protected virtual void SendPropertyChanging()
        {
            System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
            if ((handler != null))
            {
                handler(this, emptyChangingEventArgs);
            }
        }
    
        /// <summary>
        /// Sends <see cref="PropertyChanging"/> notification.
        /// </summary>
        /// <param name="propertyName">The name of a changing property.</param>
    	[DebuggerStepThrough()]
    	protected virtual void SendPropertyChanging(string propertyName)
        {
            System.ComponentModel.PropertyChangingEventHandler handler = PropertyChanging;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }
    
        #endregion
    
        #region INotifyPropertyChanged
    
        /// <summary>
        /// Property value has been changed.
        /// </summary>
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    
        /// <summary>
        /// Sends <see cref="PropertyChanged"/> notification.
        /// </summary>
        /// <param name="propertyName">The name of a changed property.</param>
    	[DebuggerStepThrough()]
    	protected virtual void SendPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if ((handler != null))
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        #endregion
    }
    
    #endregion
}
#pragma warning restore 1591
