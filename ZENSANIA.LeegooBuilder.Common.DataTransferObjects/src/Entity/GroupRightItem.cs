using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;


namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("SYS_GROUPRIGHTS")]
	[DataContract(IsReference = true)]
	[ProtoContract()]
	public class GroupRightItem : IChecksumProtected, ILBEntity, ICreatorModifier, IGroupRightItem, INotifyPropertyChanging, INotifyPropertyChanged
	{

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		
		private Guid _GroupRightID;
		private Guid? _UsergroupID;
		private String _Resource;
		private String _Action;
		private String _Checksum;
		private Guid? _CreatorID;
		private DateTime? _CreateDate;
		private Guid? _ModifierID;
		private DateTime? _ModifyDate;
		private LBUsergroup _LbuserGroup;
		private LBUser _Creator;
		private LBUser _Modifier;
        #region ICheckSum compatibility
        public object[] GetProtectedFields()
        {
            return new object[] { GroupRightID, UsergroupID, Resource, Action };
        }
        [NotMapped, IgnoreDataMember]
        public List<String> AdditionalChecksums => new();

        #endregion

        public GroupRightItem()
		{
		}
		
		[SqlColumn("SYS_GROUPRIGHTS_ID")]
		[Required()]
		[Key()]
		[DataMember]
		[ProtoMember(501)]
		public virtual Guid GroupRightID
		{
			get { return _GroupRightID; }
			set
			{
				if (_GroupRightID != value)
				{
					SendPropertyChanging("GroupRightID");
					_GroupRightID = value;
					SendPropertyChanged("GroupRightID");
				}
			}
		}
		
		[SqlColumn("SYS_USERGROUP_ID")]
		[DataMember]
		[ProtoMember(502)]
		public virtual Guid? UsergroupID
		{
			get { return _UsergroupID; }
			set
			{
				if (_UsergroupID != value)
				{
					SendPropertyChanging("UsergroupID");
					_UsergroupID = value;
					SendPropertyChanged("UsergroupID");
				}
			}
		}
		
		[SqlColumn("RESOURCE")]
		[StringLength(30)]
		[DataMember]
		[ProtoMember(503)]
		public virtual String Resource
		{
			get { return _Resource; }
			set
			{
				if (_Resource != value)
				{
					SendPropertyChanging("Resource");
					_Resource = value;
					SendPropertyChanged("Resource");
				}
			}
		}
		
		[SqlColumn("ACTION")]
		[StringLength(50)]
		[DataMember]
		[ProtoMember(504)]
		public virtual String Action
		{
			get { return _Action; }
			set
			{
				if (_Action != value)
				{
					SendPropertyChanging("Action");
					_Action = value;
					SendPropertyChanged("Action");
				}
			}
		}

		[SqlColumn("CHECKSUM")]
		[StringLength(32)]
		[DataMember]
		[ProtoMember(505)]
		public virtual String Checksum
		{
			get { return _Checksum; }
			set
			{
				if (_Checksum != value)
				{
					SendPropertyChanging("Checksum");
					_Checksum = value;
					SendPropertyChanged("Checksum");
				}
			}
		}

		[SqlColumn("REC_USER")]
		[DataMember]
		[ProtoMember(506)]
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

		[SqlColumn("REC_DATE")]
		[DataMember]
		[ProtoMember(507)]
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

		[SqlColumn("CHG_USER")]
		[DataMember]
		[ProtoMember(508)]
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

		[SqlColumn("CHG_DATE")]
		[DataMember]
		[ProtoMember(509)]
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
		[ProtoMember(5010)]
		public virtual LBUsergroup LbuserGroup
		{
			get { return _LbuserGroup; }
			set
			{
				if (_LbuserGroup != value)
				{
					SendPropertyChanging("LbuserGroup");
					_LbuserGroup = value;
					SendPropertyChanged("LbuserGroup");
				}
			}
		}
		
		[DataMember]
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
		
		[DataMember]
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
		
		public virtual event PropertyChangingEventHandler PropertyChanging;
		
		public virtual event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			var handler = PropertyChanging;
			if (handler != null)
				handler(this, emptyChangingEventArgs);
		}
		
		protected virtual void SendPropertyChanging(string propertyName)
		{
			var handler = PropertyChanging;
			if (handler != null)
				handler(this, new PropertyChangingEventArgs(propertyName));
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
