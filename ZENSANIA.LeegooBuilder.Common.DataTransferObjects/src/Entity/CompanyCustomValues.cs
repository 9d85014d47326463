using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
    /// <summary>
    /// There are no comments for LITE.CompanyCustomValues in the schema.
    /// </summary>
    [GeneratedCodeAttribute("Devart Entity Developer", "")]
    [SqlTable("STAMM_FIRMA_CUSTOMVALUE")]
    [DataContract(IsReference=true)]
    [ProtoContract()]
    [Serializable()]
    public class CompanyCustomValues : INotifyPropertyChanging, INotifyPropertyChanged {
        #region Fields
    
        private static readonly PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        private Guid _CompanyCustomValuesItemID;

        private Guid _CompanyCustomDefinitionID;

        private Guid _InternalCompanyID;

        private string _StringValue;

        private DateTime? _CreateDate;

        private DateTime? _ModifyDate;

        private Guid? _CreatorID;

        private Guid? _ModifierID;

    /// <summary>
    /// There are no comments for CompanyCustomValues in the schema.
    /// </summary>
    private CompanyItem _CompanyItem;

    /// <summary>
    /// There are no comments for CompanyCustomValues in the schema.
    /// </summary>
    private CompanyCustomDefinitions _CompanyCustomDefinitionItem;

    /// <summary>
    /// There are no comments for CompanyCustomValues in the schema.
    /// </summary>
    private LBUser _Creator;

    /// <summary>
    /// There are no comments for CompanyCustomValues in the schema.
    /// </summary>
    private LBUser _Modifier;

        #endregion 
        #region Constructors
    
        public CompanyCustomValues() {
        }
    
        #endregion 

        #region Properties
    
        /// <summary>
        /// There are no comments for PK_STAMM_FIRMA_CUSTOMVALUE_ID in the schema.
        /// </summary>
        [DataMember()]
        [Key()]
        [Required()]
        [SqlColumn("STAMM_FIRMA_CUSTOMVALUE_ID")]
        [ProtoMember(501)]
        public virtual Guid CompanyCustomValuesItemID {
            get { return _CompanyCustomValuesItemID; }
            set {
                if (_CompanyCustomValuesItemID != value) {
                    SendPropertyChanging("CompanyCustomValuesItemID");
                    _CompanyCustomValuesItemID = value;
                    SendPropertyChanged("CompanyCustomValuesItemID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for STAMM_FIRMA_CUSTOMDEFINITION_ID in the schema.
        /// </summary>
        [DataMember()]
        [Required()]
        [SqlColumn("STAMM_FIRMA_CUSTOMDEFINITION_ID")]
        [ProtoMember(502)]
        public virtual Guid CompanyCustomDefinitionID {
            get { return _CompanyCustomDefinitionID; }
            set {
                if (_CompanyCustomDefinitionID != value) {
                    SendPropertyChanging("CompanyCustomDefinitionID");
                    _CompanyCustomDefinitionID = value;
                    SendPropertyChanged("CompanyCustomDefinitionID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for STAMM_FIRMA_ID in the schema.
        /// </summary>
        [DataMember()]
        [Required()]
        [SqlColumn("STAMM_FIRMA_ID")]
        [ProtoMember(503)]
        public virtual Guid InternalCompanyID {
            get { return _InternalCompanyID; }
            set {
                if (_InternalCompanyID != value) {
                    SendPropertyChanging("InternalCompanyID");
                    _InternalCompanyID = value;
                    SendPropertyChanged("InternalCompanyID");
                }
            }
        }
    
        /// <summary>
        /// There are no comments for CUSTOM_VALUE in the schema.
        /// </summary>
        [DataMember()]
        [SqlColumn("CUSTOM_VALUE")]
        [ProtoMember(504)]
        public virtual string StringValue {
            get { return _StringValue; }
            set {
                if (_StringValue != value) {
                    SendPropertyChanging("StringValue");
                    _StringValue = value;
                    SendPropertyChanged("StringValue");
                }
            }
        }
        /// <summary>
        /// There are no comments for CreateDate in the schema.
        /// </summary>
        [DataMember()]
        [SqlColumn("REC_DATE")]
        [ProtoMember(505)]
        public virtual DateTime? CreateDate {
            get { return _CreateDate; }
            set {
                if (_CreateDate != value) {
                    SendPropertyChanging("CreateDate");
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }
        /// <summary>
        /// There are no comments for ModifyDate in the schema.
        /// </summary>
        [DataMember()]
        [SqlColumn("CHG_DATE")]
        [ProtoMember(506)]
        public virtual DateTime? ModifyDate {
            get { return _ModifyDate; }
            set {
                if (_ModifyDate != value) {
                    SendPropertyChanging("ModifyDate");
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }
        /// <summary>
        /// There are no comments for CreatorID in the schema.
        /// </summary>
        [DataMember()]
        [SqlColumn("REC_USER")]
        [ProtoMember(507)]
        public virtual Guid? CreatorID {
            get { return _CreatorID; }
            set {
                if (_CreatorID != value) {
                    SendPropertyChanging("CreatorID");
                    _CreatorID = value;
                    SendPropertyChanged("CreatorID");
                }
            }
        }
        /// <summary>
        /// There are no comments for ModifierID in the schema.
        /// </summary>
        [DataMember()]
        [SqlColumn("CHG_USER")]
        [ProtoMember(508)]
        public virtual Guid? ModifierID {
            get { return _ModifierID; }
            set {
                if (_ModifierID != value) {
                    SendPropertyChanging("ModifierID");
                    _ModifierID = value;
                    SendPropertyChanged("ModifierID");
                }
            }
        }

        /// <summary>
        /// There are no comments for STAMM_FIRMACompanyCustomValues in the schema.
        /// </summary>
        [DataMember()]
        [ProtoMember(5009)]
        public virtual CompanyItem CompanyItem
        {
            get { return _CompanyItem; }
            set
            {
                if (_CompanyItem != value)
                {
                    SendPropertyChanging("CompanyItem");
                    _CompanyItem = value;
                    SendPropertyChanged("CompanyItem");
                }
            }
        }

        /// <summary>
        /// There are no comments for STAMM_FIRMA_CUSTOMDEFINITIONCompanyCustomValues in the schema.
        /// </summary>
        [DataMember()]
        [ProtoMember(5010)]
        public virtual CompanyCustomDefinitions CompanyCustomDefinitionItem
        {
            get { return _CompanyCustomDefinitionItem; }
            set
            {
                if (_CompanyCustomDefinitionItem != value)
                {
                    SendPropertyChanging("CompanyCustomDefinitionItem");
                    _CompanyCustomDefinitionItem = value;
                    SendPropertyChanged("CompanyCustomDefinitionItem");
                }
            }
        }

        /// <summary>
        /// There are no comments for Creator in the schema.
        /// </summary>
        [DataMember()]
        [ProtoMember(5011)]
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

        /// <summary>
        /// There are no comments for Modifier in the schema.
        /// </summary>
        [DataMember()]
        [ProtoMember(5012)]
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

        #endregion
        #region ChangeTracking
    
        public virtual event PropertyChangingEventHandler PropertyChanging;

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanging() {
            if ((PropertyChanging != null)) {
                PropertyChanging(this, emptyChangingEventArgs);
            }
        }
        
        protected virtual void SendPropertyChanging(String propertyName) {
            if ((PropertyChanging != null)) {
                PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }
        
        protected virtual void SendPropertyChanged(String propertyName) {
            if ((PropertyChanged != null)) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
}
}
