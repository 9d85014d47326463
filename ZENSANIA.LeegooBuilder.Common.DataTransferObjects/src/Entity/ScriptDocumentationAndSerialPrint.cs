using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [DataContract(IsReference=true)]
    [Serializable]
    [ProtoContract()]
    [SqlTable("SYS_SCRIPTDOCUMENTATION")]
    public class ScriptDocumentation : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    
    	private Guid _ScriptDocumentationID;

    	private Guid _ScriptID;

    	private Guid _StoredFileID;

    	private DateTime? _CreateDate;

    	private DateTime? _ModifyDate;

    	private Guid? _CreatorID;

    	private Guid? _ModifierID;

    	private LBUser _Creator;

    	private LBUser _Modifier;

    	private SYS_SCRIPTSKP _Script;

    	private StoredFile _File;

        public ScriptDocumentation()
        {
        }
    
        [DataMember]
        [Required()]
        [Key()]
        [ProtoMember(501)]
        [SqlColumn("SYS_SCRIPTDOCUMENTATION_ID")]
        public Guid ScriptDocumentationID
        {
            get { return _ScriptDocumentationID; }
            set
            {
                if (_ScriptDocumentationID != value)
                {
                    SendPropertyChanging("ScriptDocumentationID");
                    _ScriptDocumentationID = value;
                    SendPropertyChanged("ScriptDocumentationID");
                }
            }
        }
    
        [DataMember]
        [Required()]
        [ProtoMember(502)]
        [SqlColumn("SYS_SCRIPTSKP_ID")]
        public virtual Guid ScriptID
        {
            get { return _ScriptID; }
            set
            {
                if (_ScriptID != value)
                {
                    SendPropertyChanging("ScriptID");
                    _ScriptID = value;
                    SendPropertyChanged("ScriptID");
                }
            }
        }
    
        [DataMember]
        [Required()]
        [ProtoMember(503)]
        [SqlColumn("SYS_FILES_ID")]
        public Guid StoredFileID
        {
            get { return _StoredFileID; }
            set
            {
                if (_StoredFileID != value)
                {
                    SendPropertyChanging("StoredFileID");
                    _StoredFileID = value;
                    SendPropertyChanged("StoredFileID");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(504)]
        [SqlColumn("REC_DATE")]
        public DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(505)]
        [SqlColumn("CHG_DATE")]
        public DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(506)]
        [SqlColumn("REC_USER")]
        public Guid? CreatorID
        {
            get { return _CreatorID; }
            set
            {
                if (_CreatorID != value)
                {
                    SendPropertyChanging("CreatorID");
                    _CreatorID = value;
                    SendPropertyChanged("CreatorID");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(507)]
        [SqlColumn("CHG_USER")]
        public Guid? ModifierID
        {
            get { return _ModifierID; }
            set
            {
                if (_ModifierID != value)
                {
                    SendPropertyChanging("ModifierID");
                    _ModifierID = value;
                    SendPropertyChanged("ModifierID");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(5008)]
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
    
        [DataMember]
        [ProtoMember(5009)]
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
    
        [DataMember]
        [ProtoMember(5010)]
        public virtual SYS_SCRIPTSKP Script
        {
            get { return _Script; }
            set
            {
                if (_Script != value)
                {
                    SendPropertyChanging("Script");
                    _Script = value;
                    SendPropertyChanged("Script");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(5011)]
        public virtual StoredFile File
        {
            get { return _File; }
            set
            {
                if (_File != value)
                {
                    SendPropertyChanging("File");
                    _File = value;
                    SendPropertyChanged("File");
                }
            }
        }
    
        public virtual event PropertyChangingEventHandler PropertyChanging;
        public virtual event PropertyChangedEventHandler PropertyChanged;
    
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
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [DataContract(IsReference=true)]
    [Serializable]
    [ProtoContract()]
    [SqlTable("STAMM_DOC_SERIAL")]
    public class SerialPrint : ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>A member-wise copy: references (data, collections, navigation properties) are shared with this object.</summary>
        public SerialPrint ShallowCopy() => (SerialPrint)MemberwiseClone();

         private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    
    	private Guid _SerialPrintID;

    	private string _Title;

    	private string _Description;

    	private SerialPrintKind _Kind;

    	private int _EntryPoint;

    	private string _OutputCondition;

    	private SerialPrintSwitch _Switches;

    	private DateTime? _CreateDate;

    	private DateTime? _ModifyDate;

    	private Guid? _CreatorID;

    	private Guid? _ModifierID;

    	private string _ComponentFilter;

    	private int _DefaultTextType;

    	private SerialPrintData _Data;

    	private LBUser _Creator;

    	private LBUser _Modifier;

		[NotMapped]
		[IgnoreDataMember]
		public Guid ID
		{
			get { return SerialPrintID; }
			set { SerialPrintID = value; }
		}

		[NotMapped]
		[IgnoreDataMember]
		public Guid? CustomEntryPoint { get; set; }

		[NotMapped]
		[IgnoreDataMember]
		public bool IsOutputConditionByScript
		{
			get
			{
				return Switches.HasFlag(SerialPrintSwitch.OutputConditionByScript);
			}
			set
			{
				SendPropertyChanging("IsOutputConditionByScript");

				if (value)
					Switches |= SerialPrintSwitch.OutputConditionByScript;
				else
					Switches &= ~SerialPrintSwitch.OutputConditionByScript;
				
				SendPropertyChanged("IsOutputConditionByScript");
			}
		}

		[NotMapped]
		[IgnoreDataMember]
		public bool IsComponentFilterByScript
		{
			get
			{
				return Switches.HasFlag(SerialPrintSwitch.ComponentFilterByScript);
			}
			set
			{
				SendPropertyChanging("IsComponentFilterByScript");

				if (value)
					Switches |= SerialPrintSwitch.ComponentFilterByScript;
				else
					Switches &= ~SerialPrintSwitch.ComponentFilterByScript;
				
				SendPropertyChanged("IsComponentFilterByScript");
			}
		}

		[NotMapped]
		[IgnoreDataMember]
		public bool UsesScopeOfServiceIndex
		{
			get
			{
				return Switches.HasFlag(SerialPrintSwitch.UsesScopeOfServiceIndex);
			}
			set
			{
				SendPropertyChanging("UsesScopeOfServiceIndex");

				if (value)
					Switches |= SerialPrintSwitch.UsesScopeOfServiceIndex;
				else
					Switches &= ~SerialPrintSwitch.UsesScopeOfServiceIndex;
				
				SendPropertyChanged("UsesScopeOfServiceIndex");
			}
		}

		[NotMapped]
		[IgnoreDataMember]
		public bool UsesChangeHistory
		{
			get
			{
				return Switches.HasFlag(SerialPrintSwitch.UsesChangeHistory);
			}
			set
			{
				SendPropertyChanging("UsesChangeHistory");

				if (value)
					Switches |= SerialPrintSwitch.UsesChangeHistory;
				else
					Switches &= ~SerialPrintSwitch.UsesChangeHistory;
				
				SendPropertyChanged("UsesChangeHistory");
			}
		}

		[NotMapped]
		[IgnoreDataMember]
		public bool Trim
		{
			get
			{
				return Switches.HasFlag(SerialPrintSwitch.Trim);
			}
			set
			{
				SendPropertyChanging("Trim");

				if (value)
					Switches |= SerialPrintSwitch.Trim;
				else
					Switches &= ~SerialPrintSwitch.Trim;
				
				SendPropertyChanged("Trim");
			}
		}

		[NotMapped]
		[IgnoreDataMember]
		public bool ExcludeEntryComponent
		{
			get
			{
				return Switches.HasFlag(SerialPrintSwitch.ExcludeEntryComponent);
			}
			set
			{
				SendPropertyChanging("ExcludeEntryComponent");

				if (value)
					Switches |= SerialPrintSwitch.ExcludeEntryComponent;
				else
					Switches &= ~SerialPrintSwitch.ExcludeEntryComponent;
				
				SendPropertyChanged("ExcludeEntryComponent");
			}
		}

		[NotMapped]
		[IgnoreDataMember]
		public bool EachElementOnce
		{
			get
			{
				return Switches.HasFlag(SerialPrintSwitch.EachElementOnce);
			}
			set
			{
				SendPropertyChanging("EachElementOnce");

				if (value)
					Switches |= SerialPrintSwitch.EachElementOnce;
				else
					Switches &= ~SerialPrintSwitch.EachElementOnce;
				
				SendPropertyChanged("EachElementOnce");
			}
		}

        public SerialPrint()
        {
            this._Kind = SerialPrintKind.Table;
            this._EntryPoint = 1; this._Switches = SerialPrintSwitch.None;
            this._DefaultTextType = 1;
        }
    
        [DataMember]
        [Required()]
        [Key()]
        [ProtoMember(501)]
        [SqlColumn("STAMM_DOC_SERIAL_ID")]
        public virtual Guid SerialPrintID
        {
            get { return _SerialPrintID; }
            set
            {
                if (_SerialPrintID != value)
                {
                    SendPropertyChanging("SerialPrintID");
                    _SerialPrintID = value;
                    SendPropertyChanged("SerialPrintID");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(502)]
        [SqlColumn("TITLE")]
        [Required()]
        [StringLength(200)]
        public virtual string Title
        {
            get { return _Title; }
            set
            {
                if (_Title != value)
                {
                    SendPropertyChanging("Title");
                    _Title = value;
                    SendPropertyChanged("Title");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(503)]
        [SqlColumn("DESCRIPTION")]
        [StringLength(500)]
        public virtual string Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    SendPropertyChanging("Description");
                    _Description = value;
                    SendPropertyChanged("Description");
                }
            }
        }
    
        [DataMember]
        [Required()]
        [ProtoMember(504)]
        [SqlColumn("KIND")]
        public virtual SerialPrintKind Kind
        {
            get { return _Kind; }
            set
            {
                if (_Kind != value)
                {
                    SendPropertyChanging("Kind");
                    _Kind = value;
                    SendPropertyChanged("Kind");
                }
            }
        }
    
        [DataMember]
        [Required()]
        [ProtoMember(505)]
        [SqlColumn("ENTRY_POINT")]
        public virtual int EntryPoint
        {
            get { return _EntryPoint; }
            set
            {
                if (_EntryPoint != value)
                {
                    SendPropertyChanging("EntryPoint");
                    _EntryPoint = value;
                    SendPropertyChanged("EntryPoint");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(506)]
        [SqlColumn("OUTPUT_CONDITION")]
        public virtual string OutputCondition
        {
            get { return _OutputCondition; }
            set
            {
                if (_OutputCondition != value)
                {
                    SendPropertyChanging("OutputCondition");
                    _OutputCondition = value;
                    SendPropertyChanged("OutputCondition");
                }
            }
        }
    
        [DataMember]
        [Required()]
        [ProtoMember(507)]
        [SqlColumn("SWITCHES")]
        public virtual SerialPrintSwitch Switches
        {
            get { return _Switches; }
            set
            {
                if (_Switches != value)
                {
                    SendPropertyChanging("Switches");
                    _Switches = value;
                    SendPropertyChanged("Switches");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(508)]
        [SqlColumn("REC_DATE")]
        public virtual DateTime? CreateDate
        {
            get { return _CreateDate; }
            set
            {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(509)]
        [SqlColumn("CHG_DATE")]
        public virtual DateTime? ModifyDate
        {
            get { return _ModifyDate; }
            set
            {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(510)]
        [SqlColumn("REC_USER")]
        public virtual Guid? CreatorID
        {
            get { return _CreatorID; }
            set
            {
                if (_CreatorID != value)
                {
                    SendPropertyChanging("CreatorID");
                    _CreatorID = value;
                    SendPropertyChanged("CreatorID");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(511)]
        [SqlColumn("CHG_USER")]
        public virtual Guid? ModifierID
        {
            get { return _ModifierID; }
            set
            {
                if (_ModifierID != value)
                {
                    SendPropertyChanging("ModifierID");
                    _ModifierID = value;
                    SendPropertyChanged("ModifierID");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(512)]
        [SqlColumn("COMPONENT_FILTER")]
        public virtual string ComponentFilter
        {
            get { return _ComponentFilter; }
            set
            {
                if (_ComponentFilter != value)
                {
                    SendPropertyChanging("ComponentFilter");
                    _ComponentFilter = value;
                    SendPropertyChanged("ComponentFilter");
                }
            }
        }
    
        [DataMember]
        [Required()]
        [ProtoMember(513)]
        [SqlColumn("DEFAULT_TEXTTYPE")]
        public virtual int DefaultTextType
        {
            get { return _DefaultTextType; }
            set
            {
                if (_DefaultTextType != value)
                {
                    SendPropertyChanging("DefaultTextType");
                    _DefaultTextType = value;
                    SendPropertyChanged("DefaultTextType");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(5014)]
        public virtual SerialPrintData Data
        {
            get { return _Data; }
            set
            {
                if (_Data != value)
                {
                    SendPropertyChanging("Data");
                    _Data = value;
                    SendPropertyChanged("Data");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(5015)]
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
    
        [DataMember]
        [ProtoMember(5016)]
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
    
        public virtual event PropertyChangingEventHandler PropertyChanging;
        public virtual event PropertyChangedEventHandler PropertyChanged;
    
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
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [DataContract(IsReference=true)]
    [Serializable]
    [ProtoContract()]
    [SqlTable("STAMM_DOC_SERIAL")]
    public class SerialPrintData : INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    
    	private Guid _SerialPrintID;

    	private byte[] _Bytes;

        public SerialPrintData(byte[] bytes)
        {
            Bytes = bytes;
        }

        public SerialPrintData()
        {
        }
    
        [DataMember]
        [Required()]
        [Key()]
        [ProtoMember(501)]
        [SqlColumn("STAMM_DOC_SERIAL_ID")]
        public virtual Guid SerialPrintID
        {
            get { return _SerialPrintID; }
            set
            {
                if (_SerialPrintID != value)
                {
                    SendPropertyChanging("SerialPrintID");
                    _SerialPrintID = value;
                    SendPropertyChanged("SerialPrintID");
                }
            }
        }
    
        [DataMember]
        [ProtoMember(502)]
        [SqlColumn("DOCUMENT_DATA")]
        public virtual byte[] Bytes
        {
            get { return _Bytes; }
            set
            {
                if (_Bytes != value)
                {
                    SendPropertyChanging("Bytes");
                    _Bytes = value;
                    SendPropertyChanged("Bytes");
                }
            }
        }
    
        public virtual event PropertyChangingEventHandler PropertyChanging;
        public virtual event PropertyChangedEventHandler PropertyChanged;
    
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
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
