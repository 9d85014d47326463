using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [SqlTable("KONFIG_PROJEKT_CUSTOMDEFINITION")]
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [Serializable()]
    [System.Runtime.Serialization.DataContract(IsReference=true)]
    [ProtoBuf.ProtoContract()]
    public class ProjectCustomDefinitions: ILBEntity, ICreatorModifier, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        public ProjectCustomDefinitions() : base()
        {
            _ProjectCustomValues = new List<Entity.ProjectCustomValues>();
        }
    
        private System.Guid _ProjectCustomDefinitionID;
        private System.String _CustomFieldName;
        private System.String _CustomFieldDescription;
        private System.String _CustomPropertyName;
        private System.String _CustomDataType;
        private System.Nullable<System.Int32> _CustomFieldLength;
        private System.String _DataGroup;
        private System.Nullable<System.DateTime> _CreateDate;
        private System.Nullable<System.DateTime> _ModifyDate;
        private System.Nullable<System.Guid> _CreatorID;
        private System.Nullable<System.Guid> _ModifierID;
        private System.Nullable<System.Int32> _SequentialNumber;
        private System.Nullable<System.Int32> _CustomFieldScale;

        private System.Collections.Generic.IList<ProjectCustomValues> _ProjectCustomValues;
        private LBUser _Creator;
        private LBUser _Modifier;

        [SqlColumn("KONFIG_PROJEKT_CUSTOMDEFINITION_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(501)]
        [System.ComponentModel.DataAnnotations.Key()]
        [System.ComponentModel.DataAnnotations.Required()]    
        public virtual System.Guid ProjectCustomDefinitionID
        {
            get {
                return _ProjectCustomDefinitionID;
            }
            set {
                if (_ProjectCustomDefinitionID != value)
                {
                    SendPropertyChanging("ProjectCustomDefinitionID");
                    _ProjectCustomDefinitionID = value;
                    SendPropertyChanged("ProjectCustomDefinitionID");
                }
            }
        }

        [SqlColumn("FIELDNAME")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(502)]
        [System.ComponentModel.DataAnnotations.StringLength(50)]    
        public virtual System.String CustomFieldName
        {
            get {
                return _CustomFieldName;
            }
            set {
                if (_CustomFieldName != value)
                {
                    SendPropertyChanging("CustomFieldName");
                    _CustomFieldName = value;
                    SendPropertyChanged("CustomFieldName");
                }
            }
        }

        [SqlColumn("TERM_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(503)]
        [System.ComponentModel.DataAnnotations.StringLength(500)]    
        public virtual System.String CustomFieldDescription
        {
            get {
                return _CustomFieldDescription;
            }
            set {
                if (_CustomFieldDescription != value)
                {
                    SendPropertyChanging("CustomFieldDescription");
                    _CustomFieldDescription = value;
                    SendPropertyChanged("CustomFieldDescription");
                }
            }
        }

        [SqlColumn("PROPERTYNAME")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(504)]
        [System.ComponentModel.DataAnnotations.StringLength(100)]    
        public virtual System.String CustomPropertyName
        {
            get {
                return _CustomPropertyName;
            }
            set {
                if (_CustomPropertyName != value)
                {
                    SendPropertyChanging("CustomPropertyName");
                    _CustomPropertyName = value;
                    SendPropertyChanged("CustomPropertyName");
                }
            }
        }

        [SqlColumn("DATATYPE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(505)]
        [System.ComponentModel.DataAnnotations.StringLength(20)]    
        public virtual System.String CustomDataType
        {
            get {
                return _CustomDataType;
            }
            set {
                if (_CustomDataType != value)
                {
                    SendPropertyChanging("CustomDataType");
                    _CustomDataType = value;
                    SendPropertyChanged("CustomDataType");
                }
            }
        }

        [SqlColumn("FIELDLENGTH")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(506)]    
        public virtual System.Nullable<System.Int32> CustomFieldLength
        {
            get {
                return _CustomFieldLength;
            }
            set {
                if (_CustomFieldLength != value)
                {
                    SendPropertyChanging("CustomFieldLength");
                    _CustomFieldLength = value;
                    SendPropertyChanged("CustomFieldLength");
                }
            }
        }

        [SqlColumn("DATAGRP")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(507)]
        [System.ComponentModel.DataAnnotations.StringLength(30)]    
        public virtual System.String DataGroup
        {
            get {
                return _DataGroup;
            }
            set {
                if (_DataGroup != value)
                {
                    SendPropertyChanging("DataGroup");
                    _DataGroup = value;
                    SendPropertyChanged("DataGroup");
                }
            }
        }

        [SqlColumn("REC_DATE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(508)]    
        public virtual System.Nullable<System.DateTime> CreateDate
        {
            get {
                return _CreateDate;
            }
            set {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        [SqlColumn("CHG_DATE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(509)]    
        public virtual System.Nullable<System.DateTime> ModifyDate
        {
            get {
                return _ModifyDate;
            }
            set {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [SqlColumn("REC_USER")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(510)]    
        public virtual System.Nullable<System.Guid> CreatorID
        {
            get {
                return _CreatorID;
            }
            set {
                if (_CreatorID != value)
                {
                    SendPropertyChanging("CreatorID");
                    _CreatorID = value;
                    SendPropertyChanged("CreatorID");
                }
            }
        }

        [SqlColumn("CHG_USER")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(511)]    
        public virtual System.Nullable<System.Guid> ModifierID
        {
            get {
                return _ModifierID;
            }
            set {
                if (_ModifierID != value)
                {
                    SendPropertyChanging("ModifierID");
                    _ModifierID = value;
                    SendPropertyChanged("ModifierID");
                }
            }
        }

        [SqlColumn("LFD")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(512)]    
        public virtual System.Nullable<System.Int32> SequentialNumber
        {
            get {
                return _SequentialNumber;
            }
            set {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [SqlColumn("FIELDSCALE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(513)]    
        public virtual System.Nullable<System.Int32> CustomFieldScale
        {
            get {
                return _CustomFieldScale;
            }
            set {
                if (_CustomFieldScale != value)
                {
                    SendPropertyChanging("CustomFieldScale");
                    _CustomFieldScale = value;
                    SendPropertyChanged("CustomFieldScale");
                }
            }
        }

        /// <summary>Number of the definition; filter keys name a custom field by it ("CustomDefinition.12.Value").</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("DEFNO")]
        [System.Runtime.Serialization.DataMember]
        public virtual int CustomDefinitionNo { get; set; }

        /// <summary>How the field is edited (the creation types: text box, list box, search dialog, date picker, check box).</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("CREATIONTYPE")]
        [System.Runtime.Serialization.DataMember]
        public virtual int CustomDefinitionType { get; set; }

        /// <summary>True for a list box that takes several values.</summary>
        [System.ComponentModel.DataAnnotations.Schema.Column("MULTISELECT")]
        [System.Runtime.Serialization.DataMember]
        public virtual bool CustomDefinitionMultiselect { get; set; }

        /// <summary>The field's name in queries: "CustomDefinition." and the property name.</summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [System.Runtime.Serialization.IgnoreDataMember]
        public string CustomDefinitionAPIName => "CustomDefinition." + CustomPropertyName;


        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5014)]
        public virtual System.Collections.Generic.IList<ProjectCustomValues> ProjectCustomValues
        {
            get {
                return _ProjectCustomValues;
            }
            set {
                    _ProjectCustomValues = value;
            }
        }

        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5015)]
        public virtual LBUser Creator
        {
            get {
                return _Creator;
            }
            set {
                if (!ReferenceEquals(_Creator, value))
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5016)]
        public virtual LBUser Modifier
        {
            get {
                return _Modifier;
            }
            set {
                if (!ReferenceEquals(_Modifier, value))
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }


        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
    
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
}

    [SqlTable("KONFIG_PROJEKT_CUSTOMVALUE")]
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [Serializable()]
    [System.Runtime.Serialization.DataContract(IsReference=true)]
    [ProtoBuf.ProtoContract()]
    public class ProjectCustomValues: ILBEntity, ICreatorModifier, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        public ProjectCustomValues() : base()
        {
        }
    
        private System.Guid _ProjectCustomValueID;
        private System.Guid _ProjectCustomDefinitionID;
        private System.Guid _InternalProjectID;
        private System.String _StringValue;
        private System.Nullable<System.DateTime> _CreateDate;
        private System.Nullable<System.DateTime> _ModifyDate;
        private System.Nullable<System.Guid> _CreatorID;
        private System.Nullable<System.Guid> _ModifierID;

        private Project _Project;
        private ProjectCustomDefinitions _ProjectCustomDefinition;
        private LBUser _Creator;
        private LBUser _Modifier;

        [SqlColumn("KONFIG_PROJEKT_CUSTOMVALUE_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(501)]
        [System.ComponentModel.DataAnnotations.Key()]
        [System.ComponentModel.DataAnnotations.Required()]    
        public virtual System.Guid ProjectCustomValueID
        {
            get {
                return _ProjectCustomValueID;
            }
            set {
                if (_ProjectCustomValueID != value)
                {
                    SendPropertyChanging("ProjectCustomValueID");
                    _ProjectCustomValueID = value;
                    SendPropertyChanged("ProjectCustomValueID");
                }
            }
        }

        [SqlColumn("KONFIG_PROJEKT_CUSTOMDEFINITION_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(502)]
        [System.ComponentModel.DataAnnotations.Required()]    
        public virtual System.Guid ProjectCustomDefinitionID
        {
            get {
                return _ProjectCustomDefinitionID;
            }
            set {
                if (_ProjectCustomDefinitionID != value)
                {
                    SendPropertyChanging("ProjectCustomDefinitionID");
                    _ProjectCustomDefinitionID = value;
                    SendPropertyChanged("ProjectCustomDefinitionID");
                }
            }
        }

        [SqlColumn("KONFIG_PROJEKT_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(503)]
        [System.ComponentModel.DataAnnotations.Required()]    
        public virtual System.Guid InternalProjectID
        {
            get {
                return _InternalProjectID;
            }
            set {
                if (_InternalProjectID != value)
                {
                    SendPropertyChanging("InternalProjectID");
                    _InternalProjectID = value;
                    SendPropertyChanged("InternalProjectID");
                }
            }
        }

        [SqlColumn("CUSTOM_VALUE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(504)]    
        public virtual System.String StringValue
        {
            get {
                return _StringValue;
            }
            set {
                if (_StringValue != value)
                {
                    SendPropertyChanging("StringValue");
                    _StringValue = value;
                    SendPropertyChanged("StringValue");
                }
            }
        }

        [SqlColumn("REC_DATE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(505)]    
        public virtual System.Nullable<System.DateTime> CreateDate
        {
            get {
                return _CreateDate;
            }
            set {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        [SqlColumn("CHG_DATE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(506)]    
        public virtual System.Nullable<System.DateTime> ModifyDate
        {
            get {
                return _ModifyDate;
            }
            set {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [SqlColumn("REC_USER")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(507)]    
        public virtual System.Nullable<System.Guid> CreatorID
        {
            get {
                return _CreatorID;
            }
            set {
                if (_CreatorID != value)
                {
                    SendPropertyChanging("CreatorID");
                    _CreatorID = value;
                    SendPropertyChanged("CreatorID");
                }
            }
        }

        [SqlColumn("CHG_USER")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(508)]    
        public virtual System.Nullable<System.Guid> ModifierID
        {
            get {
                return _ModifierID;
            }
            set {
                if (_ModifierID != value)
                {
                    SendPropertyChanging("ModifierID");
                    _ModifierID = value;
                    SendPropertyChanged("ModifierID");
                }
            }
        }


        /// <summary>Name and data type of this value's definition, set after loading for the client.</summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        [System.Runtime.Serialization.IgnoreDataMember]
        public object CustomDefinitions { get; set; }

        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5009)]
        public virtual Project Project
        {
            get {
                return _Project;
            }
            set {
                if (!ReferenceEquals(_Project, value))
                {
                    SendPropertyChanging("Project");
                    _Project = value;
                    SendPropertyChanged("Project");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5010)]
        public virtual ProjectCustomDefinitions ProjectCustomDefinition
        {
            get {
                return _ProjectCustomDefinition;
            }
            set {
                if (!ReferenceEquals(_ProjectCustomDefinition, value))
                {
                    SendPropertyChanging("ProjectCustomDefinition");
                    _ProjectCustomDefinition = value;
                    SendPropertyChanged("ProjectCustomDefinition");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5011)]
        public virtual LBUser Creator
        {
            get {
                return _Creator;
            }
            set {
                if (!ReferenceEquals(_Creator, value))
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }

        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(5012)]
        public virtual LBUser Modifier
        {
            get {
                return _Modifier;
            }
            set {
                if (!ReferenceEquals(_Modifier, value))
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }


        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
    
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
}

    [SqlTable("KONFIG_PROJEKT")]
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [Serializable()]
    [System.Runtime.Serialization.DataContract(IsReference=true)]
    [ProtoBuf.ProtoContract()]
    public class ProjectData : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
    {
        private System.Guid _InternalProjectID;
        private byte[] _Bytes;

        public ProjectData(byte[] bytes) :this()
        {
            this.Bytes = bytes;
        }
    
        public ProjectData()
        {
        }

        [SqlColumn("KONFIG_PROJEKT_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(501)]
        [System.ComponentModel.DataAnnotations.Key()]
        [System.ComponentModel.DataAnnotations.Required()]    
        public virtual System.Guid InternalProjectID
        {
            get {
                return _InternalProjectID;
            }
            set {
                if (_InternalProjectID != value)
                {
                    SendPropertyChanging("InternalProjectID");
                    _InternalProjectID = value;
                    SendPropertyChanged("InternalProjectID");
                }
            }
        }

        [SqlColumn("DOCUMENT_DATA")]
        [System.Runtime.Serialization.DataMember]
        [ProtoBuf.ProtoMember(502)]    
        public virtual byte[] Bytes
        {
            get {
                return _Bytes;
            }
            set {
                if (_Bytes != value)
                {
                    SendPropertyChanging("Bytes");
                    _Bytes = value;
                    SendPropertyChanged("Bytes");
                }
            }
        }


        public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
        public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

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
    
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((PropertyChanged != null))
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    
        private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
}
}
