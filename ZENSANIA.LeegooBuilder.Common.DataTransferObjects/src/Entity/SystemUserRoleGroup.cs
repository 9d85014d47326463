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
    [SqlTable("SYS_USER_ROLEGRP")]
    public partial class SystemUserRoleGroup : IChecksumProtected, ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region IChecksumProtected
        public object[] GetProtectedFields()
        {
            return new object[]
            {
                GroupID,
                SystemUserRoleID
            };
        }

        [NotMapped]
        [System.Runtime.Serialization.IgnoreDataMember]
        // additionalchecksums property
        public List<string> AdditionalChecksums => new List<string>() {
};
        #endregion

        public SystemUserRoleGroup()
        {
            OnCreated();
        }

        // Properties

        #region SystemUserRoleGroupID
        private System.Guid _SystemUserRoleGroupID;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_USER_ROLEGRP_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(501)]
        [Key]
        [Required]
        public System.Guid SystemUserRoleGroupID
        {
            get
            {
                    return this._SystemUserRoleGroupID;
            }
            set
            {
                if (this._SystemUserRoleGroupID != value)
                {
                    this.OnSystemUserRoleGroupIDChanging(value);
                    this.SendPropertyChanging("SystemUserRoleGroupID");
                    this._SystemUserRoleGroupID = value;
                    this.SendPropertyChanged("SystemUserRoleGroupID");
                    this.OnSystemUserRoleGroupIDChanged();
                }
            }
        }
        #endregion

        #region GroupID
        private System.Nullable<System.Guid> _GroupID;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_USERGROUP_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(502)]
        public virtual System.Nullable<System.Guid> GroupID
        {
            get
            {
                    return this._GroupID;
            }
            set
            {
                if (this._GroupID != value)
                {
                    this.OnGroupIDChanging(value);
                    this.SendPropertyChanging("GroupID");
                    this._GroupID = value;
                    this.SendPropertyChanged("GroupID");
                    this.OnGroupIDChanged();
                }
            }
        }
        #endregion

        #region SystemUserRoleID
        private System.Nullable<System.Guid> _SystemUserRoleID;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("SYS_USER_ROLE_ID")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(503)]
        public virtual System.Nullable<System.Guid> SystemUserRoleID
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

        #region Checksum
        private System.String _Checksum;
        [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes.SqlColumn("CHECKSUM")]
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(504)]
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
        [ProtoMember(505)]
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
        [ProtoMember(506)]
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
        [ProtoMember(507)]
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
        [ProtoMember(508)]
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
        #region LBUsergroup
        private LBUsergroup _LBUsergroup;
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(5009)]
        public virtual LBUsergroup LBUsergroup
        {
            get
            {
                    return _LBUsergroup;
            }

            set
            {
                if (this._LBUsergroup != value)
                {
                    this.SendPropertyChanging("LBUsergroup");
                    this._LBUsergroup = value;
                    this.SendPropertyChanged("LBUsergroup");
                }
            }
        }
        #endregion


        #region SystemUserRole
        private SystemUserRole _SystemUserRole;
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(5010)]
        public virtual SystemUserRole SystemUserRole
        {
            get
            {
                    return _SystemUserRole;
            }

            set
            {
                if (this._SystemUserRole != value)
                {
                    this.SendPropertyChanging("SystemUserRole");
                    this._SystemUserRole = value;
                    this.SendPropertyChanged("SystemUserRole");
                }
            }
        }
        #endregion


        #region Creator
        private LBUser _Creator;
        [System.Runtime.Serialization.DataMember]
        [ProtoMember(5011)]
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
        [ProtoMember(5012)]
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
        partial void OnSystemUserRoleGroupIDChanging(System.Guid value);
        partial void OnSystemUserRoleGroupIDChanged();
        partial void OnGroupIDChanging(System.Nullable<System.Guid> value);
        partial void OnGroupIDChanged();
        partial void OnSystemUserRoleIDChanging(System.Nullable<System.Guid> value);
        partial void OnSystemUserRoleIDChanged();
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
