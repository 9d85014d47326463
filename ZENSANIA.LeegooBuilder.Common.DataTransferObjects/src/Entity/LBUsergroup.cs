using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.DataTransfer;
using ProtoBuf;
#if SERVER
using System.Data.Objects.DataClasses;
#endif
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Extensions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// Usergroup for LeegooBuilder
    /// </summary>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
    [DataContract(IsReference=true)]
    [ProtoContract]
    [SqlTable("SYS_USERGROUP")]
    public class LBUsergroup : IChecksumProtected, ILBEntity, ICreatorModifier, ILBUsergroup, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        #region Private Fields
        
        private System.Guid _GroupID;
        private System.String _Name;
        private System.String _Checksum;
        private System.String _LegacyGroupID;
        private System.Nullable<System.DateTime> _CreateDate;
        private System.Nullable<System.DateTime> _ModifyDate;
        private System.Nullable<System.Guid> _CreatorID;
        private System.Nullable<System.Guid> _ModifierID;
        private System.Nullable<System.Int32> _GroupType;
        
        private System.Collections.Generic.IList<LBUsergroupAssignment> _UserGroupAssignments;
        private System.Collections.Generic.IList<GroupRightItem> _GroupRights;
        private System.Collections.Generic.IList<CustomToolRight> _CustomToolRights;
        private System.Collections.Generic.IList<SystemUserRoleGroup> _SystemUserRoleGroup;
        private LBUser _Creator;
        private LBUser _Modifier;

		#endregion	
		#region Extended Properties
		/////////////////////////////////////////////////////////////////////////
		/// <inheritdoc />
		/// <summary>
		/// Implementing IChecksumProtected. Return all public fields as they don't contain sensitive information.
		/// </summary>
		public object[] GetProtectedFields()
		{
			return new object[] {
				GroupID, Name
			};
		}

		/////////////////////////////////////////////////////////////////////////
		/// <inheritdoc />
		/// <summary>
		/// Return all checksums of children and perhaps 3rd level children/fields
		/// </summary>
		[NotMapped]
		[IgnoreDataMember]
		public List<string> AdditionalChecksums
		{
			get
			{
				List<string> ret = new List<string>();
				if (GroupRights != null)
				{
					// Get all checksums of all entities contained in this.GroupRights
					foreach (var i in GroupRights)
					{
						var checksum = i.Checksum;
						ret.Add(checksum);
					}
				}
				return ret;
			}
		}

		#endregion

        public LBUsergroup()
        {
            this._UserGroupAssignments = new List<LBUsergroupAssignment>();
            this._GroupRights = new List<GroupRightItem>();
            this._CustomToolRights = new List<CustomToolRight>();
            this._SystemUserRoleGroup = new List<SystemUserRoleGroup>();
        }
		#region Public Properties

		
		[SqlColumn("SYS_USERGROUP_ID")]


        [DataMember]
        [ProtoMember(501)]
        [Key]
		[Required]
		public virtual System.Guid GroupID
        {
			get { return this._GroupID; }
            set { if (this._GroupID != value) { this.SendPropertyChanging("GroupID"); this._GroupID = value; this.SendPropertyChanged("GroupID"); } }
        }
		
        
		[SqlColumn("GROUPNAME")]	
		

        [DataMember]
        [ProtoMember(502)]
		[StringLength(50)]		
		public virtual System.String Name
        {
			get { return this._Name; }
            set { if (this._Name != value) { this.SendPropertyChanging("Name"); this._Name = value; this.SendPropertyChanged("Name"); } }
        }
		
        
		[SqlColumn("CHECKSUM")]	
		

        [DataMember]
        [ProtoMember(503)]
		[StringLength(32)]		
		public virtual System.String Checksum
        {
			get { return this._Checksum; }
            set { if (this._Checksum != value) { this.SendPropertyChanging("Checksum"); this._Checksum = value; this.SendPropertyChanged("Checksum"); } }
        }
		
        
		[SqlColumn("GROUPID")]	
		

        [DataMember]
        [ProtoMember(504)]
		[StringLength(11)]		
		public virtual System.String LegacyGroupID
        {
			get { return this._LegacyGroupID; }
            set { if (this._LegacyGroupID != value) { this.SendPropertyChanging("LegacyGroupID"); this._LegacyGroupID = value; this.SendPropertyChanged("LegacyGroupID"); } }
        }
		
        
		[SqlColumn("REC_DATE")]	
		

        [DataMember]
        [ProtoMember(505)]
		public virtual System.Nullable<System.DateTime> CreateDate
        {
			get { return this._CreateDate; }
            set { if (this._CreateDate != value) { this.SendPropertyChanging("CreateDate"); this._CreateDate = value; this.SendPropertyChanged("CreateDate"); } }
        }
		
        
		[SqlColumn("CHG_DATE")]	
		

        [DataMember]
        [ProtoMember(506)]
		public virtual System.Nullable<System.DateTime> ModifyDate
        {
			get { return this._ModifyDate; }
            set { if (this._ModifyDate != value) { this.SendPropertyChanging("ModifyDate"); this._ModifyDate = value; this.SendPropertyChanged("ModifyDate"); } }
        }
		
        
		[SqlColumn("REC_USER")]	
		

        [DataMember]
        [ProtoMember(507)]
		public virtual System.Nullable<System.Guid> CreatorID
        {
			get { return this._CreatorID; }
            set { if (this._CreatorID != value) { this.SendPropertyChanging("CreatorID"); this._CreatorID = value; this.SendPropertyChanged("CreatorID"); } }
        }
		
        
		[SqlColumn("CHG_USER")]	
		

        [DataMember]
        [ProtoMember(508)]
		public virtual System.Nullable<System.Guid> ModifierID
        {
			get { return this._ModifierID; }
            set { if (this._ModifierID != value) { this.SendPropertyChanging("ModifierID"); this._ModifierID = value; this.SendPropertyChanged("ModifierID"); } }
        }
		
        
		[SqlColumn("GROUPTYPE")]	
		

        [DataMember]
        [ProtoMember(509)]
		public virtual System.Nullable<System.Int32> GroupType
        {
			get { return this._GroupType; }
            set { if (this._GroupType != value) { this.SendPropertyChanging("GroupType"); this._GroupType = value; this.SendPropertyChanged("GroupType"); } }
        }
		
        #endregion
        
        #region Navigation Properties
        
        
        [DataMember]
        [ProtoMember(5010)]
        
        public virtual IList<LBUsergroupAssignment> UserGroupAssignments
        {
			get { return this._UserGroupAssignments; }
            set { this._UserGroupAssignments = value; }
        }
        
        
        [DataMember]
        [ProtoMember(5011)]
        
        public virtual IList<GroupRightItem> GroupRights
        {
			get { return this._GroupRights; }
            set { this._GroupRights = value; }
        }
        
        
        [DataMember]
        [ProtoMember(5012)]
        
        public virtual IList<CustomToolRight> CustomToolRights
        {
			get { return this._CustomToolRights; }
            set { this._CustomToolRights = value; }
        }
        
        
        [DataMember]
        [ProtoMember(5013)]
        
        public virtual IList<SystemUserRoleGroup> SystemUserRoleGroup
        {
			get { return this._SystemUserRoleGroup; }
            set { this._SystemUserRoleGroup = value; }
        }
        
        
        [DataMember]
        [ProtoMember(5014)]
        
        public virtual LBUser Creator
        {
            get
            {
                return this._Creator;
            }
            set
            {
                if ((this._Creator != value))
                {
                	this.SendPropertyChanging("Creator");
                    this._Creator = value;
                    this.SendPropertyChanged("Creator");
                }
            }
        }
        
        
        [DataMember]
        [ProtoMember(5015)]
        
        public virtual LBUser Modifier
        {
            get
            {
                return this._Modifier;
            }
            set
            {
                if ((this._Modifier != value))
                {
                	this.SendPropertyChanging("Modifier");
                    this._Modifier = value;
                    this.SendPropertyChanged("Modifier");
                }
            }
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
