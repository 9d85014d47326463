using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using ProtoBuf;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [Serializable()]
    [GeneratedCode("Devart Entity Developer", "")]
    [System.Runtime.Serialization.DataContract(IsReference = true)]
    [ProtoContract]
    [SqlTable("SYS_USER_ROLE")]
    public partial class SystemUserRole : IChecksumProtected, ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region IChecksumProtected
        public object[] GetProtectedFields()
        {
            return new object[]
            {
                IsPassive,
                UserAccessRole,
                SystemViewHeaderID,
                SystemViewWebHeaderID
            };
        }

        [NotMapped]
        [System.Runtime.Serialization.IgnoreDataMember]
        // additionalchecksums property
        public List<string> AdditionalChecksums => new List<string>() {
};
        #endregion

        public SystemUserRole()
        {
            this._SystemUserRoleGroup = new List<SystemUserRoleGroup>();
            OnCreated();
        }

        // Properties

        #region SystemUserRoleID
        private System.Guid _SystemUserRoleID;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_USER_ROLE_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(501)]
        [Key]
        [Required]
        public virtual System.Guid SystemUserRoleID
        {
            get
            {
                    return this._SystemUserRoleID;
            }
            set
            {
                if (this._SystemUserRoleID != value)
                {
                    this.OnSystemUserRoleIDChanging(value);
                    this.SendPropertyChanging("SystemUserRoleID");
                    this._SystemUserRoleID = value;
                    this.SendPropertyChanged("SystemUserRoleID");
                    this.OnSystemUserRoleIDChanged();
                }
            }
        }
        #endregion

        #region IsPassive
        private System.Nullable<int> _IsPassive;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("PASSIVE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(502)]
        public virtual System.Nullable<int> IsPassive
        {
            get
            {
                    return this._IsPassive;
            }
            set
            {
                if (this._IsPassive != value)
                {
                    this.OnIsPassiveChanging(value);
                    this.SendPropertyChanging("IsPassive");
                    this._IsPassive = value;
                    this.SendPropertyChanged("IsPassive");
                    this.OnIsPassiveChanged();
                }
            }
        }
        #endregion

        #region UserAccessRole
        private int _UserAccessRole;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("USER_ACCESS_ROLE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(503)]
        [Required]
        public virtual int UserAccessRole
        {
            get
            {
                    return this._UserAccessRole;
            }
            set
            {
                if (this._UserAccessRole != value)
                {
                    this.OnUserAccessRoleChanging(value);
                    this.SendPropertyChanging("UserAccessRole");
                    this._UserAccessRole = value;
                    this.SendPropertyChanged("UserAccessRole");
                    this.OnUserAccessRoleChanged();
                }
            }
        }
        #endregion

        #region SystemViewHeaderID
        private System.Nullable<System.Guid> _SystemViewHeaderID;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_CUSTOMIZEKP_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(504)]
        public virtual System.Nullable<System.Guid> SystemViewHeaderID
        {
            get
            {
                    return this._SystemViewHeaderID;
            }
            set
            {
                if (this._SystemViewHeaderID != value)
                {
                    this.OnSystemViewHeaderIDChanging(value);
                    this.SendPropertyChanging("SystemViewHeaderID");
                    this._SystemViewHeaderID = value;
                    this.SendPropertyChanged("SystemViewHeaderID");
                    this.OnSystemViewHeaderIDChanged();
                }
            }
        }
        #endregion

        #region SystemViewWebHeaderID
        private System.Nullable<System.Guid> _SystemViewWebHeaderID;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_CUSTOMIZEKP_WEB_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(505)]
        public virtual System.Nullable<System.Guid> SystemViewWebHeaderID
        {
            get
            {
                    return this._SystemViewWebHeaderID;
            }
            set
            {
                if (this._SystemViewWebHeaderID != value)
                {
                    this.OnSystemViewWebHeaderIDChanging(value);
                    this.SendPropertyChanging("SystemViewWebHeaderID");
                    this._SystemViewWebHeaderID = value;
                    this.SendPropertyChanged("SystemViewWebHeaderID");
                    this.OnSystemViewWebHeaderIDChanged();
                }
            }
        }
        #endregion

        #region Checksum
        private System.String _Checksum;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHECKSUM")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(506)]
        [StringLength(32)]
        public virtual System.String Checksum
        {
            get
            {
                    return this._Checksum;
            }
            set
            {
                if (this._Checksum != value)
                {
                    this.OnChecksumChanging(value);
                    this.SendPropertyChanging("Checksum");
                    this._Checksum = value;
                    this.SendPropertyChanged("Checksum");
                    this.OnChecksumChanged();
                }
            }
        }
        #endregion

        #region CreateDate
        private System.Nullable<System.DateTime> _CreateDate;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_DATE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(507)]
        public virtual System.Nullable<System.DateTime> CreateDate
        {
            get
            {
                    return this._CreateDate;
            }
            set
            {
                if (this._CreateDate != value)
                {
                    this.OnCreateDateChanging(value);
                    this.SendPropertyChanging("CreateDate");
                    this._CreateDate = value;
                    this.SendPropertyChanged("CreateDate");
                    this.OnCreateDateChanged();
                }
            }
        }
        #endregion

        #region ModifyDate
        private System.Nullable<System.DateTime> _ModifyDate;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_DATE")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(508)]
        public virtual System.Nullable<System.DateTime> ModifyDate
        {
            get
            {
                    return this._ModifyDate;
            }
            set
            {
                if (this._ModifyDate != value)
                {
                    this.OnModifyDateChanging(value);
                    this.SendPropertyChanging("ModifyDate");
                    this._ModifyDate = value;
                    this.SendPropertyChanged("ModifyDate");
                    this.OnModifyDateChanged();
                }
            }
        }
        #endregion

        #region CreatorID
        private System.Nullable<System.Guid> _CreatorID;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("REC_USER")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(509)]
        public virtual System.Nullable<System.Guid> CreatorID
        {
            get
            {
                    return this._CreatorID;
            }
            set
            {
                if (this._CreatorID != value)
                {
                    this.OnCreatorIDChanging(value);
                    this.SendPropertyChanging("CreatorID");
                    this._CreatorID = value;
                    this.SendPropertyChanged("CreatorID");
                    this.OnCreatorIDChanged();
                }
            }
        }
        #endregion

        #region ModifierID
        private System.Nullable<System.Guid> _ModifierID;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHG_USER")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(510)]
        public virtual System.Nullable<System.Guid> ModifierID
        {
            get
            {
                    return this._ModifierID;
            }
            set
            {
                if (this._ModifierID != value)
                {

                    this.OnModifierIDChanging(value);
                    this.SendPropertyChanging("ModifierID");
                    this._ModifierID = value;
                    this.SendPropertyChanged("ModifierID");
                    this.OnModifierIDChanged();
                }
            }
        }
        #endregion

		// Associations
        #region SystemView
        private SystemViewHeader _SystemView;
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(5011)]
        public virtual SystemViewHeader SystemView
        {
            get
            {
                    return _SystemView;
            }

            set
            {
                if (this._SystemView != value)
                {
                    this.SendPropertyChanging("SystemView");
                    this._SystemView = value;
                    this.SendPropertyChanged("SystemView");
                }
            }
        }
        #endregion


        #region SystemViewWeb
        private SystemViewHeader _SystemViewWeb;
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(5012)]
        public virtual SystemViewHeader SystemViewWeb
        {
            get
            {
                    return _SystemViewWeb;
            }

            set
            {
                if (this._SystemViewWeb != value)
                {
                    this.SendPropertyChanging("SystemViewWeb");
                    this._SystemViewWeb = value;
                    this.SendPropertyChanged("SystemViewWeb");
                }
            }
        }
        #endregion


        #region SystemUserRoleGroup
        /// <summary>
        /// One To Many
        /// </summary>
        private IList<SystemUserRoleGroup> _SystemUserRoleGroup;
        /// <summary>
        /// One to Many
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(5013)]
        public virtual IList<SystemUserRoleGroup> SystemUserRoleGroup
        {
            get
            {
                return _SystemUserRoleGroup;
            }

            set
            {
                this._SystemUserRoleGroup = (IList<SystemUserRoleGroup>) value;
            }
            
        }
        #endregion

        
        #region Creator
        private LBUser _Creator;
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(5014)]
        public virtual LBUser Creator
        {
            get
            {
                    return _Creator;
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
        #endregion


        #region Modifier
        private LBUser _Modifier;
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(5015)]
        public virtual LBUser Modifier
        {
            get
            {
                    return _Modifier;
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
        #endregion

        #region Extensibility Method Prototypes
        partial void OnCreated();
        partial void OnSystemUserRoleIDChanging(System.Guid value);
        partial void OnSystemUserRoleIDChanged();
        partial void OnIsPassiveChanging(System.Nullable<int> value);
        partial void OnIsPassiveChanged();
        partial void OnUserAccessRoleChanging(int value);
        partial void OnUserAccessRoleChanged();
        partial void OnSystemViewHeaderIDChanging(System.Nullable<System.Guid> value);
        partial void OnSystemViewHeaderIDChanged();
        partial void OnSystemViewWebHeaderIDChanging(System.Nullable<System.Guid> value);
        partial void OnSystemViewWebHeaderIDChanged();
        partial void OnChecksumChanging(System.String value);
        partial void OnChecksumChanged();
        partial void OnCreateDateChanging(System.Nullable<System.DateTime> value);
        partial void OnCreateDateChanged();
        partial void OnModifyDateChanging(System.Nullable<System.DateTime> value);
        partial void OnModifyDateChanged();
        partial void OnCreatorIDChanging(System.Nullable<System.Guid> value);
        partial void OnCreatorIDChanged();
        partial void OnModifierIDChanging(System.Nullable<System.Guid> value);
        partial void OnModifierIDChanged();
        #endregion

        #region INotifyPropertyChanging Members

        /// <summary>
        /// Occurs when a property value is changing.
        /// </summary>
        [field: NonSerialized]
        public virtual event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// The value of the argument passed to the PropertyChanging event handler.
        /// </summary>
        private static PropertyChangingEventArgs emptyChangingEventArgs =
            new PropertyChangingEventArgs(String.Empty);

        /// <summary>
        /// Called before a property value changes.
        /// </summary>
        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }

        }

        /// <summary>
        /// Called before a property value changes, passing in the property name.
        /// </summary>
        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this,
                    new PropertyChangingEventArgs(propertyName));
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Occurs after a property value changes.
        /// </summary>
        [field: NonSerialized]
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called after a property value changes.
        /// </summary>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
