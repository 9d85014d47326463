using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ProtoBuf;
using System.ComponentModel.DataAnnotations.Schema;
#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	/// <summary>
	/// There are no comments for KONFIG_BELEG_USERACCESS in the schema.
	/// </summary>
	[ProtoContract]
	[Serializable()]
	[GeneratedCode("Devart Entity Developer", "")]
	[DataContract(IsReference=true)]
	[SqlTable("KONFIG_BELEG_USERACCESS")]
	public class ProposalUserAccess :  IChecksumProtected, ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
	{

		/// <remarks/>
		private Guid _ProposalUserAccessID;

		/// <remarks/>
		private Guid _InternalProposalID;

		/// <remarks/>
		private Nullable<Guid> _UserID;

		/// <remarks/>
		private int _UserAccessRole;

		/// <remarks/>
		private string _Checksum;

		/// <remarks/>
		private Nullable<DateTime> _CreateDate;

		/// <remarks/>
		private Nullable<DateTime> _ModifyDate;

		/// <remarks/>
		private Nullable<Guid> _CreatorID;

		/// <remarks/>
		private Nullable<Guid> _ModifierID;

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
		#region Compute Checks

		public object[] GetProtectedFields()
		{
			return new object[]
			{
				InternalProposalID,
				UserID,
				UserAccessRole,
			};
		}

		[NotMapped]
		[IgnoreDataMember]
		public List<string> AdditionalChecksums
		{
			get
			{
				var returnList=new List<string>();
				return returnList;
			}
		}

		#endregion
		public ProposalUserAccess()
		{
		}
		/// <summary>
		/// There are no comments for Property ProposalUserAccessID in the schema.
		/// </summary>
		[ProtoMember(501)]
		[Key]
		[Required]
		[DataMember]
		[SqlColumn("KONFIG_BELEG_USERACCESS_ID")]
		public Guid ProposalUserAccessID
		{
			get
			{
				return this._ProposalUserAccessID;
			}
			set
			{
				if ((this._ProposalUserAccessID != value))
				{
					this.SendPropertyChanging("ProposalUserAccessID");
					this._ProposalUserAccessID = value;
					this.SendPropertyChanged("ProposalUserAccessID");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property InternalProposalID in the schema.
		/// </summary>
		[ProtoMember(502)]
		[Required]
		[DataMember]
		[SqlColumn("KONFIG_BELEG_ID")]
		public virtual Guid InternalProposalID
		{
			get
			{
				return this._InternalProposalID;
			}
			set
			{
				if ((this._InternalProposalID != value))
				{
					this.SendPropertyChanging("InternalProposalID");
					this._InternalProposalID = value;
					this.SendPropertyChanged("InternalProposalID");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property UserID in the schema.
		/// </summary>
		[ProtoMember(503)]
		[DataMember]
		[SqlColumn("SYS_BENUTZER_ID")]
		public virtual Nullable<Guid> UserID
		{
			get
			{
				return this._UserID;
			}
			set
			{
				if ((this._UserID != value))
				{
					this.SendPropertyChanging("UserID");
					this._UserID = value;
					this.SendPropertyChanged("UserID");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property UserAccessRole in the schema.
		/// </summary>
		[ProtoMember(504)]
		[Required]
		[DataMember]
		[SqlColumn("USER_ACCESS_ROLE")]
		public virtual int UserAccessRole
		{
			get
			{
				return this._UserAccessRole;
			}
			set
			{
				if ((this._UserAccessRole != value))
				{
					this.SendPropertyChanging("UserAccessRole");
					this._UserAccessRole = value;
					this.SendPropertyChanged("UserAccessRole");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property Checksum in the schema.
		/// </summary>
		[ProtoMember(505)]
		[StringLength(32)]
		[DataMember]
		[SqlColumn("CHECKSUM")]
		public virtual string Checksum
		{
			get
			{
				return this._Checksum;
			}
			set
			{
				if ((this._Checksum != value))
				{
					this.SendPropertyChanging("Checksum");
					this._Checksum = value;
					this.SendPropertyChanged("Checksum");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property CreateDate in the schema.
		/// </summary>
		[ProtoMember(506)]
		[DataMember]
		[SqlColumn("REC_DATE")]
		public virtual Nullable<DateTime> CreateDate
		{
			get
			{
				return this._CreateDate;
			}
			set
			{
				if ((this._CreateDate != value))
				{
					this.SendPropertyChanging("CreateDate");
					this._CreateDate = value;
					this.SendPropertyChanged("CreateDate");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property ModifyDate in the schema.
		/// </summary>
		[ProtoMember(507)]
		[DataMember]
		[SqlColumn("CHG_DATE")]
		public virtual Nullable<DateTime> ModifyDate
		{
			get
			{
				return this._ModifyDate;
			}
			set
			{
				if ((this._ModifyDate != value))
				{
					this.SendPropertyChanging("ModifyDate");
					this._ModifyDate = value;
					this.SendPropertyChanged("ModifyDate");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property CreatorID in the schema.
		/// </summary>
		[ProtoMember(508)]
		[DataMember]
		[SqlColumn("REC_USER")]
		public virtual Nullable<Guid> CreatorID
		{
			get
			{
				return this._CreatorID;
			}
			set
			{
				if ((this._CreatorID != value))
				{
					this.SendPropertyChanging("CreatorID");
					this._CreatorID = value;
					this.SendPropertyChanged("CreatorID");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property ModifierID in the schema.
		/// </summary>
		[ProtoMember(509)]
		[DataMember]
		[SqlColumn("CHG_USER")]
		public virtual Nullable<Guid> ModifierID
		{
			get
			{
				return this._ModifierID;
			}
			set
			{
				if ((this._ModifierID != value))
				{
					this.SendPropertyChanging("ModifierID");
					this._ModifierID = value;
					this.SendPropertyChanged("ModifierID");
				}
			}
		}
		private Proposal _Proposal;
		
		[ProtoMember(5010)]
		[DataMember]
		public virtual Proposal Proposal
		{
			get
			{
				return this._Proposal;
			}
			set
			{
				if ((this._Proposal != value))
				{
					this.SendPropertyChanging("Proposal");
					this._Proposal = value;
					this.SendPropertyChanged("Proposal");
				}
			}
		}

		private LBUser _LBUser;
		
		[ProtoMember(5011)]
		[DataMember]
		public virtual LBUser LBUser
		{
			get
			{
				return this._LBUser;
			}
			set
			{
				if ((this._LBUser != value))
				{
					this.SendPropertyChanging("LBUser");
					this._LBUser = value;
					this.SendPropertyChanged("LBUser");
				}
			}
		}

		private LBUser _Creator;
		
		[ProtoMember(5012)]
		[DataMember]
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

		private LBUser _Modifier;
		
		[ProtoMember(5013)]
		[DataMember]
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

		public event PropertyChangingEventHandler PropertyChanging;

		public event PropertyChangedEventHandler PropertyChanged;
		
		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler h = this.PropertyChanging;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}
		
		protected virtual void SendPropertyChanging(String propertyName)
		{
			PropertyChangingEventHandler h = this.PropertyChanging;
			if ((h != null))
			{
				h(this, new PropertyChangingEventArgs(propertyName));
			}
		}
		
		protected virtual void SendPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler h = this.PropertyChanged;
			if ((h != null))
			{
				h(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
#pragma warning restore 1591
