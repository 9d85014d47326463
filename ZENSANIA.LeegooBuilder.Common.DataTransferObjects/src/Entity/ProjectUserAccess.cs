using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
	/// <summary>
	///Project user access
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
	[Serializable()]
	[DataContract(IsReference = true)]
	[ProtoContract]
	[SqlTable("KONFIG_PROJEKT_USERACCESS")]
	public class ProjectUserAccess : IChecksumProtected, ILBEntity, ICreatorModifier, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
		public ProjectUserAccess() {
		}

		public object[] GetProtectedFields() {
			return new object[] {
				InternalProjectID,
				UserID,
				UserAccessRole};
		}

		[IgnoreDataMember]
		[NotMapped]
		public List<string> AdditionalChecksums { get => new List<string>() { }; }

		public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;

		public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging() {
			var handler = this.PropertyChanging;

			if (handler != null) {
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(String propertyName) {
			var handler = this.PropertyChanging;

			if (handler != null) {
				handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(String propertyName) {
			var handler = this.PropertyChanged;

			if (handler != null) {
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		private System.Guid _ProjectUserAccessID;

		[SqlColumn("KONFIG_PROJEKT_USERACCESS_ID")]
		[DataMember]
		[Key]
		[Required]
		[ProtoMember(501)]
		public System.Guid ProjectUserAccessID {
			get { return this._ProjectUserAccessID; }
			set {
				if (this._ProjectUserAccessID != value) {
					this.SendPropertyChanging("ProjectUserAccessID");
					this._ProjectUserAccessID = value;
					this.SendPropertyChanged("ProjectUserAccessID");
				}
			}
		}

		private System.Guid _InternalProjectID;

		[SqlColumn("KONFIG_PROJEKT_ID")]
		[DataMember]
		[Required]
		[ProtoMember(502)]
		public virtual System.Guid InternalProjectID {
			get { return this._InternalProjectID; }
			set {
				if (this._InternalProjectID != value) {
					this.SendPropertyChanging("InternalProjectID");
					this._InternalProjectID = value;
					this.SendPropertyChanged("InternalProjectID");
				}
			}
		}

		private System.Guid? _UserID;

		[SqlColumn("SYS_BENUTZER_ID")]
		[DataMember]
		[ProtoMember(503)]
		public virtual System.Guid? UserID {
			get { return this._UserID; }
			set {
				if (this._UserID != value) {
					this.SendPropertyChanging("UserID");
					this._UserID = value;
					this.SendPropertyChanged("UserID");
				}
			}
		}

		private int _UserAccessRole;

		[SqlColumn("USER_ACCESS_ROLE")]
		[DataMember]
		[Required]
		[ProtoMember(504)]
		public virtual int UserAccessRole {
			get { return this._UserAccessRole; }
			set {
				if (this._UserAccessRole != value) {
					this.SendPropertyChanging("UserAccessRole");
					this._UserAccessRole = value;
					this.SendPropertyChanged("UserAccessRole");
				}
			}
		}

		private string _Checksum;

		[SqlColumn("CHECKSUM")]
		[DataMember]
		[StringLength(32)]
		[ProtoMember(505)]
		public virtual string Checksum {
			get { return this._Checksum; }
			set {
				if (this._Checksum != value) {
					this.SendPropertyChanging("Checksum");
					this._Checksum = value;
					this.SendPropertyChanged("Checksum");
				}
			}
		}

		private DateTime? _CreateDate;

		[SqlColumn("REC_DATE")]
		[DataMember]
		[ProtoMember(506)]
		public virtual DateTime? CreateDate {
			get { return this._CreateDate; }
			set {
				if (this._CreateDate != value) {
					this.SendPropertyChanging("CreateDate");
					this._CreateDate = value;
					this.SendPropertyChanged("CreateDate");
				}
			}
		}

		private DateTime? _ModifyDate;

		[SqlColumn("CHG_DATE")]
		[DataMember]
		[ProtoMember(507)]
		public virtual DateTime? ModifyDate {
			get { return this._ModifyDate; }
			set {
				if (this._ModifyDate != value) {
					this.SendPropertyChanging("ModifyDate");
					this._ModifyDate = value;
					this.SendPropertyChanged("ModifyDate");
				}
			}
		}

		private System.Guid? _CreatorID;

		[SqlColumn("REC_USER")]
		[DataMember]
		[ProtoMember(508)]
		public virtual System.Guid? CreatorID {
			get { return this._CreatorID; }
			set {
				if (this._CreatorID != value) {
					this.SendPropertyChanging("CreatorID");
					this._CreatorID = value;
					this.SendPropertyChanged("CreatorID");
				}
			}
		}

		private System.Guid? _ModifierID;

		[SqlColumn("CHG_USER")]
		[DataMember]
		[ProtoMember(509)]
		public virtual System.Guid? ModifierID {
			get { return this._ModifierID; }
			set {
				if (this._ModifierID != value) {
					this.SendPropertyChanging("ModifierID");
					this._ModifierID = value;
					this.SendPropertyChanged("ModifierID");
				}
			}
		}

		private Project _Project;

		[DataMember]
		[ProtoMember(5010)]
		public virtual Project Project {
			get { return this._Project; }
			set {
				if (this._Project != value) {
					this.SendPropertyChanging("Project");
					this._Project = value;
					this.SendPropertyChanged("Project");
				}
			}
		}

		private LBUser _LBUser;

		[DataMember]
		[ProtoMember(5011)]
		public virtual LBUser LBUser {
			get { return this._LBUser; }
			set {
				if (this._LBUser != value) {
					this.SendPropertyChanging("LBUser");
					this._LBUser = value;
					this.SendPropertyChanged("LBUser");
				}
			}
		}

		private LBUser _Creator;

		[DataMember]
		[ProtoMember(5012)]
		public virtual LBUser Creator {
			get { return this._Creator; }
			set {
				if (this._Creator != value) {
					this.SendPropertyChanging("Creator");
					this._Creator = value;
					this.SendPropertyChanged("Creator");
				}
			}
		}

		private LBUser _Modifier;

		[DataMember]
		[ProtoMember(5013)]
		public virtual LBUser Modifier {
			get { return this._Modifier; }
			set {
				if (this._Modifier != value) {
					this.SendPropertyChanging("Modifier");
					this._Modifier = value;
					this.SendPropertyChanged("Modifier");
				}
			}
		}
	}
}
