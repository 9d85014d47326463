using System;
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
    /// There are no comments for Devart.Data.Oracle.Entity.Model.LBUsergroupAssignment in the schema.
    /// </summary>
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCode("Devart Entity Developer", "")]
    [DataContract(IsReference=true)]
    [ProtoContract]
    [SqlTable("SYS_BENUTZERGRP")]
    public class LBUsergroupAssignment : ILBEntity, ICreatorModifier, ILBUsergroupAssignment, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        #region Private Fields
        
        private System.Guid _LBUsergroupAssignmentID;
        private System.Nullable<System.Guid> _GroupID;
        private System.Nullable<System.Guid> _UserID;
        private System.Nullable<System.DateTime> _CreateDate;
        private System.Nullable<System.DateTime> _ModifyDate;
        private System.Nullable<System.Guid> _CreatorID;
        private System.Nullable<System.Guid> _ModifierID;
        private System.String _Checksum;
        
        private LBUser _Lbuser;
        private LBUsergroup _LbuserGroup;
        private LBUser _Creator;
        private LBUser _Modifier;

		#endregion	

        public LBUsergroupAssignment()
        {
        }
        #region Public Properties

		
		[SqlColumn("SYS_BENUTZERGRP_ID")]


        [DataMember]
        [ProtoMember(501)]
        [Key]
		[Required]
		public virtual System.Guid LBUsergroupAssignmentID
        {
			get { return this._LBUsergroupAssignmentID; }
            set { if (this._LBUsergroupAssignmentID != value) { this.SendPropertyChanging("LBUsergroupAssignmentID"); this._LBUsergroupAssignmentID = value; this.SendPropertyChanged("LBUsergroupAssignmentID"); } }
        }
		
        
		[SqlColumn("SYS_USERGROUP_ID")]	
		

        [DataMember]
        [ProtoMember(502)]
		public virtual System.Nullable<System.Guid> GroupID
        {
			get { return this._GroupID; }
            set { if (this._GroupID != value) { this.SendPropertyChanging("GroupID"); this._GroupID = value; this.SendPropertyChanged("GroupID"); } }
        }
		
        
		[SqlColumn("SYS_BENUTZER_ID")]	
		

        [DataMember]
        [ProtoMember(503)]
		public virtual System.Nullable<System.Guid> UserID
        {
			get { return this._UserID; }
            set { if (this._UserID != value) { this.SendPropertyChanging("UserID"); this._UserID = value; this.SendPropertyChanged("UserID"); } }
        }
		
        
		[SqlColumn("REC_DATE")]	
		

        [DataMember]
        [ProtoMember(504)]
		public virtual System.Nullable<System.DateTime> CreateDate
        {
			get { return this._CreateDate; }
            set { if (this._CreateDate != value) { this.SendPropertyChanging("CreateDate"); this._CreateDate = value; this.SendPropertyChanged("CreateDate"); } }
        }
		
        
		[SqlColumn("CHG_DATE")]	
		

        [DataMember]
        [ProtoMember(505)]
		public virtual System.Nullable<System.DateTime> ModifyDate
        {
			get { return this._ModifyDate; }
            set { if (this._ModifyDate != value) { this.SendPropertyChanging("ModifyDate"); this._ModifyDate = value; this.SendPropertyChanged("ModifyDate"); } }
        }
		
        
		[SqlColumn("REC_USER")]	
		

        [DataMember]
        [ProtoMember(506)]
		public virtual System.Nullable<System.Guid> CreatorID
        {
			get { return this._CreatorID; }
            set { if (this._CreatorID != value) { this.SendPropertyChanging("CreatorID"); this._CreatorID = value; this.SendPropertyChanged("CreatorID"); } }
        }
		
        
		[SqlColumn("CHG_USER")]	
		

        [DataMember]
        [ProtoMember(507)]
		public virtual System.Nullable<System.Guid> ModifierID
        {
			get { return this._ModifierID; }
            set { if (this._ModifierID != value) { this.SendPropertyChanging("ModifierID"); this._ModifierID = value; this.SendPropertyChanged("ModifierID"); } }
        }
		
        
		[SqlColumn("CHECKSUM")]	
		

        [DataMember]
        [ProtoMember(508)]
		[StringLength(32)]		
		public virtual System.String Checksum
        {
			get { return this._Checksum; }
            set { if (this._Checksum != value) { this.SendPropertyChanging("Checksum"); this._Checksum = value; this.SendPropertyChanged("Checksum"); } }
        }
		
        #endregion
        
        #region Navigation Properties
        
        
        [DataMember]
        [ProtoMember(5009)]
        
        public virtual LBUser Lbuser
        {
            get
            {
                return this._Lbuser;
            }
            set
            {
                if ((this._Lbuser != value))
                {
                	this.SendPropertyChanging("Lbuser");
                    this._Lbuser = value;
                    this.SendPropertyChanged("Lbuser");
                }
            }
        }
        
        
        [DataMember]
        [ProtoMember(5010)]
        
        public virtual LBUsergroup LbuserGroup
        {
            get
            {
                return this._LbuserGroup;
            }
            set
            {
                if ((this._LbuserGroup != value))
                {
                	this.SendPropertyChanging("LbuserGroup");
                    this._LbuserGroup = value;
                    this.SendPropertyChanged("LbuserGroup");
                }
            }
        }
        
        
        [DataMember]
        [ProtoMember(5011)]
        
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
        [ProtoMember(5012)]
        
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
