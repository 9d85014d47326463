using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.DataTransfer;
using ProtoBuf;
#if SERVER
using System.Data.Objects.DataClasses;
#endif
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// There are no comments for Devart.Data.Oracle.Entity.Model.LBUser in the schema.
    /// </summary>
    public partial class LBUser : IChecksumProtected, ILBEntity, ICreatorModifier, ILBUser, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        #region Navigation Properties
        
        [DataMember]
        [ProtoMember(5296)]
        
        public virtual System.Collections.Generic.IList<SYS_TOOLS> SYS_TOOLS_CHG_USER
        {
            get { return this._SYS_TOOLS_CHG_USER; }
            set { this._SYS_TOOLS_CHG_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5297)]
        
        public virtual System.Collections.Generic.IList<SYS_TOOLSDICTIONARY> SYS_TOOLSDICTIONARY_CHG_USER
        {
            get { return this._SYS_TOOLSDICTIONARY_CHG_USER; }
            set { this._SYS_TOOLSDICTIONARY_CHG_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5298)]
        
        public virtual System.Collections.Generic.IList<SYS_TOOLSDICTIONARY> SYS_TOOLSDICTIONARY_REC_USER
        {
            get { return this._SYS_TOOLSDICTIONARY_REC_USER; }
            set { this._SYS_TOOLSDICTIONARY_REC_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5299)]
        
        public virtual System.Collections.Generic.IList<SYS_TOOLSSCHEMA> SYS_TOOLSSCHEMA_REC_USER
        {
            get { return this._SYS_TOOLSSCHEMA_REC_USER; }
            set { this._SYS_TOOLSSCHEMA_REC_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5300)]
        
        public virtual System.Collections.Generic.IList<SYS_TOOLSSCHEMA> SYS_TOOLSSCHEMA_CHG_USER
        {
            get { return this._SYS_TOOLSSCHEMA_CHG_USER; }
            set { this._SYS_TOOLSSCHEMA_CHG_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5301)]
        
        public virtual System.Collections.Generic.IList<SYS_TRACELOG> SYS_TRACELOG_REC_USER
        {
            get { return this._SYS_TRACELOG_REC_USER; }
            set { this._SYS_TRACELOG_REC_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5302)]
        
        public virtual System.Collections.Generic.IList<SYS_TRACELOG> SYS_TRACELOG_CHG_USER
        {
            get { return this._SYS_TRACELOG_CHG_USER; }
            set { this._SYS_TRACELOG_CHG_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5303)]
        
        public virtual System.Collections.Generic.IList<SYS_TRANSLATION> SYS_TRANSLATION_REC_USER
        {
            get { return this._SYS_TRANSLATION_REC_USER; }
            set { this._SYS_TRANSLATION_REC_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5304)]
        
        public virtual System.Collections.Generic.IList<SYS_TRANSLATION> SYS_TRANSLATION_CHG_USER
        {
            get { return this._SYS_TRANSLATION_CHG_USER; }
            set { this._SYS_TRANSLATION_CHG_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5305)]
        
        public virtual System.Collections.Generic.IList<UnitsItem> UnitsItem_CreatorID
        {
            get { return this._UnitsItem_CreatorID; }
            set { this._UnitsItem_CreatorID = value; }
        }
        
        [DataMember]
        [ProtoMember(5306)]
        
        public virtual System.Collections.Generic.IList<UnitsItem> UnitsItem_ModifierID
        {
            get { return this._UnitsItem_ModifierID; }
            set { this._UnitsItem_ModifierID = value; }
        }
        
        [DataMember]
        [ProtoMember(5307)]
        
        public virtual System.Collections.Generic.IList<SystemUserRole> SystemUserRole_CreatorID
        {
            get { return this._SystemUserRole_CreatorID; }
            set { this._SystemUserRole_CreatorID = value; }
        }
        
        [DataMember]
        [ProtoMember(5308)]
        
        public virtual System.Collections.Generic.IList<SystemUserRole> SystemUserRole_ModifierID
        {
            get { return this._SystemUserRole_ModifierID; }
            set { this._SystemUserRole_ModifierID = value; }
        }
        
        [DataMember]
        [ProtoMember(5309)]
        
        public virtual System.Collections.Generic.IList<SystemUserRoleGroup> SystemUserRoleGroup_CreatorID
        {
            get { return this._SystemUserRoleGroup_CreatorID; }
            set { this._SystemUserRoleGroup_CreatorID = value; }
        }
        
        [DataMember]
        [ProtoMember(5310)]
        
        public virtual System.Collections.Generic.IList<SystemUserRoleGroup> SystemUserRoleGroup_ModifierID
        {
            get { return this._SystemUserRoleGroup_ModifierID; }
            set { this._SystemUserRoleGroup_ModifierID = value; }
        }
        
        [DataMember]
        [ProtoMember(5311)]
        
        public virtual System.Collections.Generic.IList<LBUsergroup> LBUsergroup_CreatorID
        {
            get { return this._LBUsergroup_CreatorID; }
            set { this._LBUsergroup_CreatorID = value; }
        }
        
        [DataMember]
        [ProtoMember(5312)]
        
        public virtual System.Collections.Generic.IList<LBUsergroup> LBUsergroup_ModifierID
        {
            get { return this._LBUsergroup_ModifierID; }
            set { this._LBUsergroup_ModifierID = value; }
        }
        
        [DataMember]
        [ProtoMember(5313)]
        
        public virtual System.Collections.Generic.IList<UserSettingItem> UserSettingItem_CreatorID
        {
            get { return this._UserSettingItem_CreatorID; }
            set { this._UserSettingItem_CreatorID = value; }
        }
        
        [DataMember]
        [ProtoMember(5314)]
        
        public virtual System.Collections.Generic.IList<UserSettingItem> UserSettingItem_ModifierID
        {
            get { return this._UserSettingItem_ModifierID; }
            set { this._UserSettingItem_ModifierID = value; }
        }
        
        [DataMember]
        [ProtoMember(5315)]
        
        public virtual System.Collections.Generic.IList<SYS_WAEHRUNGSKURSE> SYS_WAEHRUNGSKURSE_REC_USER
        {
            get { return this._SYS_WAEHRUNGSKURSE_REC_USER; }
            set { this._SYS_WAEHRUNGSKURSE_REC_USER = value; }
        }
        
        [DataMember]
        [ProtoMember(5316)]
        
        public virtual System.Collections.Generic.IList<SYS_WAEHRUNGSKURSE> SYS_WAEHRUNGSKURSE_CHG_USER
        {
            get { return this._SYS_WAEHRUNGSKURSE_CHG_USER; }
            set { this._SYS_WAEHRUNGSKURSE_CHG_USER = value; }
        }
        #endregion

        #region INotifyPropertyChanging

        public virtual event PropertyChangingEventHandler PropertyChanging;

        protected virtual void SendPropertyChanging()
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, emptyChangingEventArgs);
            }
        }

        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion
        
        #region INotifyPropertyChanged

        public virtual event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
