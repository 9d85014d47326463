using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using ProtoBuf;
#nullable enable
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [Serializable]
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("SYS_METRIC")]
    [DataContract(IsReference=true)]
    [ProtoContract]
    public class Metric : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// Database column: [SYS_METRIC].[SYS_METRIC_ID], Type: Guid
        /// </summary>
        [ProtoMember(501)]
        [SqlColumn("SYS_METRIC_ID")]
        [DataMember()]
        [Key()]
        [Required()]
        public Guid MetricId
        {
            get { return _MetricId; }
            set
            {
                if (_MetricId != value)
                {
                    SendPropertyChanging("MetricId");
                    _MetricId = value;
                    SendPropertyChanged("MetricId");
                }
            }
        }
        private Guid _MetricId;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[CONTEXT], Type: TelemetryContext
        /// </summary>
        [ProtoMember(502)]
        [SqlColumn("CONTEXT")]
        [DataMember()]
        [Required()]
        public TelemetryContext Context
        {
            get { return _Context; }
            set
            {
                if (_Context != value)
                {
                    SendPropertyChanging("Context");
                    _Context = value;
                    SendPropertyChanged("Context");
                }
            }
        }
        private TelemetryContext _Context;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[SHORTNAME], Type: String
        /// </summary>
        [ProtoMember(503)]
        [SqlColumn("SHORTNAME")]
        [DataMember()]
        [StringLength(40)]
        [Required()]
        public string? ShortName
        {
            get { return _ShortName; }
            set
            {
                if (_ShortName != value)
                {
                    SendPropertyChanging("ShortName");
                    _ShortName = value;
                    SendPropertyChanged("ShortName");
                }
            }
        }
        private string? _ShortName;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[DESCRIPTION], Type: String
        /// </summary>
        [ProtoMember(504)]
        [SqlColumn("DESCRIPTION")]
        [DataMember()]
        [StringLength(255)]
        public string? Description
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
        private string? _Description;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[TOTALDURATION], Type: Int32
        /// </summary>
        [ProtoMember(505)]
        [SqlColumn("TOTALDURATION")]
        [DataMember()]
        [Required()]
        public int TotalDuration
        {
            get { return _TotalDuration; }
            set
            {
                if (_TotalDuration != value)
                {
                    SendPropertyChanging("TotalDuration");
                    _TotalDuration = value;
                    SendPropertyChanged("TotalDuration");
                }
            }
        }
        private int _TotalDuration;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[TOTALVALUES], Type: Int32
        /// </summary>
        [ProtoMember(506)]
        [SqlColumn("TOTALVALUES")]
        [DataMember()]
        [Required()]
        public int TotalValues
        {
            get { return _TotalValues; }
            set
            {
                if (_TotalValues != value)
                {
                    SendPropertyChanging("TotalValues");
                    _TotalValues = value;
                    SendPropertyChanged("TotalValues");
                }
            }
        }
        private int _TotalValues;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[DURATIONMIN], Type: Int32
        /// </summary>
        [ProtoMember(507)]
        [SqlColumn("DURATIONMIN")]
        [DataMember()]
        [Required()]
        public int DurationMin
        {
            get { return _DurationMin; }
            set
            {
                if (_DurationMin != value)
                {
                    SendPropertyChanging("DurationMin");
                    _DurationMin = value;
                    SendPropertyChanged("DurationMin");
                }
            }
        }
        private int _DurationMin;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[DURATIONMAX], Type: Int32
        /// </summary>
        [ProtoMember(508)]
        [SqlColumn("DURATIONMAX")]
        [DataMember()]
        [Required()]
        public int DurationMax
        {
            get { return _DurationMax; }
            set
            {
                if (_DurationMax != value)
                {
                    SendPropertyChanging("DurationMax");
                    _DurationMax = value;
                    SendPropertyChanged("DurationMax");
                }
            }
        }
        private int _DurationMax;
        
        [IgnoreDataMember]
        [NotMapped()]
        public int AverageDuration
        {
            get
            {
                if (TotalValues <= 0) return 0;
                return TotalDuration / TotalValues;
            }
        }
        
        /// <summary>
        /// Database column: [SYS_METRIC].[LASTDURATION], Type: Int32
        /// </summary>
        [ProtoMember(509)]
        [SqlColumn("LASTDURATION")]
        [DataMember()]
        [Required()]
        public int LastDuration
        {
            get { return _LastDuration; }
            set
            {
                if (_LastDuration != value)
                {
                    SendPropertyChanging("LastDuration");
                    _LastDuration = value;
                    SendPropertyChanged("LastDuration");
                }
            }
        }
        private int _LastDuration;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[HOSTNAME], Type: String
        /// </summary>
        [ProtoMember(510)]
        [SqlColumn("HOSTNAME")]
        [DataMember()]
        [StringLength(60)]
        public string? RelatedHostName
        {
            get { return _RelatedHostName; }
            set
            {
                if (_RelatedHostName != value)
                {
                    SendPropertyChanging("RelatedHostName");
                    _RelatedHostName = value;
                    SendPropertyChanged("RelatedHostName");
                }
            }
        }
        private string? _RelatedHostName;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[USERID], Type: Guid
        /// </summary>
        [ProtoMember(511)]
        [SqlColumn("USERID")]
        [DataMember()]
        public Guid? RelatedUserID
        {
            get { return _RelatedUserID; }
            set
            {
                if (_RelatedUserID != value)
                {
                    SendPropertyChanging("RelatedUserID");
                    _RelatedUserID = value;
                    SendPropertyChanged("RelatedUserID");
                }
            }
        }
        private Guid? _RelatedUserID;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[REC_DATE], Type: DateTime
        /// </summary>
        [ProtoMember(512)]
        [SqlColumn("REC_DATE")]
        [DataMember()]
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
        private DateTime? _CreateDate;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[CHG_DATE], Type: DateTime
        /// </summary>
        [ProtoMember(513)]
        [SqlColumn("CHG_DATE")]
        [DataMember()]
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
        private DateTime? _ModifyDate;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[REC_USER], Type: Guid
        /// </summary>
        [ProtoMember(514)]
        [SqlColumn("REC_USER")]
        [DataMember()]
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
        private Guid? _CreatorID;
        
        /// <summary>
        /// Database column: [SYS_METRIC].[CHG_USER], Type: Guid
        /// </summary>
        [ProtoMember(515)]
        [SqlColumn("CHG_USER")]
        [DataMember()]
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
        private Guid? _ModifierID;
        
        [ProtoMember(516)]
        [DataMember()]
        [NotMapped()]
        public string? RelatedUserName { get; set; }

        [ProtoMember(5016)]
        [DataMember()]
        public virtual LBUser? Creator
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
        private LBUser? _Creator;
        
        [ProtoMember(5017)]
        [DataMember()]
        public virtual LBUser? Modifier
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
        private LBUser? _Modifier;
        
        [ProtoMember(5018)]
        [DataMember()]
        public virtual LBUser? RelatedUser
        {
            get { return _RelatedUser; }
            set
            {
                if (_RelatedUser != value)
                {
                    SendPropertyChanging("RelatedUser");
                    _RelatedUser = value;
                    SendPropertyChanged("RelatedUser");
                }
            }
        }
        private LBUser? _RelatedUser;
        
        /// <summary>
        /// Notifies the client that a property value is changing.
        /// </summary>
        public virtual event PropertyChangingEventHandler? PropertyChanging;
        
        /// <summary>
        /// Notifies the client that a property value has changed.
        /// </summary>
        public virtual event PropertyChangedEventHandler? PropertyChanged;
        
        /// <summary>
        /// Raises the PropertyChanging event.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            PropertyChangingEventHandler? handler = PropertyChanging;
            handler?.Invoke(this, emptyChangingEventArgs);
        }
        
        /// <summary>
        /// Raises the PropertyChanging event.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            PropertyChangingEventHandler? handler = PropertyChanging;
            handler?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
        
        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler? handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        
        private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }
}
