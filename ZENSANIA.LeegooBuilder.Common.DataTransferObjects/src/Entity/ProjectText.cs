using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity {
	/// <summary>
	///Project Text
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Devart Entity Developer", "")]
	[Serializable()]
	[DataContract(IsReference = true)]
	[ProtoContract]
	[SqlTable("KONFIG_TEXTPROJEKT")]
	public class ProjectText : ILBEntity, ICreatorModifier, System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged {
		public ProjectText() {
			this._IsCompressed = false;
			this._Parents = new List<ProjectText>();
		}

		public virtual event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
		public virtual event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging() {
			var handler = this.PropertyChanging;
			if(handler != null) {
				handler(this, emptyChangingEventArgs);
			}
		}

		protected virtual void SendPropertyChanging(String propertyName) {
			var handler = this.PropertyChanging;
			if(handler != null) {
				handler(this, new System.ComponentModel.PropertyChangingEventArgs(propertyName));
			}
		}

		protected virtual void SendPropertyChanged(String propertyName) {
			var handler = this.PropertyChanged;
			if(handler != null) {
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);

		private	System.Guid _ProjectTextID;
		[SqlColumn("KONFIG_TEXTPROJEKT_ID")]
		[DataMember]
		[Key]
		[Required]
		[ProtoMember(501)]
		public virtual System.Guid ProjectTextID {
			get { return this._ProjectTextID; }
			set {
				if(this._ProjectTextID != value) {
					this.SendPropertyChanging("ProjectTextID");	
					this._ProjectTextID = value;
					this.SendPropertyChanged("ProjectTextID");
				}
			}
		}
	
		private	System.Guid? _InternalProjectID;
		[SqlColumn("KONFIG_PROJEKT_ID")]
		[DataMember]
		[ProtoMember(502)]
		public virtual System.Guid? InternalProjectID {
			get { return this._InternalProjectID; }
			set {
				if(this._InternalProjectID != value) {
					this.SendPropertyChanging("InternalProjectID");	
					this._InternalProjectID = value;
					this.SendPropertyChanged("InternalProjectID");
				}
			}
		}
	
		private	int? _SequentialNumber;
		[SqlColumn("POSI")]
		[DataMember]
		[ProtoMember(503)]
		public virtual int? SequentialNumber {
			get { return this._SequentialNumber; }
			set {
				if(this._SequentialNumber != value) {
					this.SendPropertyChanging("SequentialNumber");	
					this._SequentialNumber = value;
					this.SendPropertyChanged("SequentialNumber");
				}
			}
		}
	
		private	string _Language;
		[SqlColumn("SPRACHE")]
		[DataMember]
		[StringLength(15)]
		[ProtoMember(504)]
		public virtual string Language {
			get { return this._Language; }
			set {
				if(this._Language != value) {
					this.SendPropertyChanging("Language");	
					this._Language = value;
					this.SendPropertyChanged("Language");
				}
			}
		}
	
		private	string _Description;
		[SqlColumn("BENENNUNG")]
		[DataMember]
		[StringLength(250)]
		[ProtoMember(505)]
		public virtual string Description {
			get { return this._Description; }
			set {
				if(this._Description != value) {
					this.SendPropertyChanging("Description");	
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}
	
		private	string _Remark;
		[SqlColumn("BEMERKUNG")]
		[DataMember]
		[StringLength(250)]
		[ProtoMember(506)]
		public virtual string Remark {
			get { return this._Remark; }
			set {
				if(this._Remark != value) {
					this.SendPropertyChanging("Remark");	
					this._Remark = value;
					this.SendPropertyChanged("Remark");
				}
			}
		}
	
		private	System.Guid? _Company1ID;
		[SqlColumn("STAMM_FIRMA_ID1")]
		[DataMember]
		[ProtoMember(507)]
		public virtual System.Guid? Company1ID {
			get { return this._Company1ID; }
			set {
				if(this._Company1ID != value) {
					this.SendPropertyChanging("Company1ID");	
					this._Company1ID = value;
					this.SendPropertyChanged("Company1ID");
				}
			}
		}
	
		private	System.Guid? _Person1ID;
		[SqlColumn("STAMM_KONTAKT_ID1")]
		[DataMember]
		[ProtoMember(508)]
		public virtual System.Guid? Person1ID {
			get { return this._Person1ID; }
			set {
				if(this._Person1ID != value) {
					this.SendPropertyChanging("Person1ID");	
					this._Person1ID = value;
					this.SendPropertyChanged("Person1ID");
				}
			}
		}
	
		private	System.Guid? _Company2ID;
		[SqlColumn("STAMM_FIRMA_ID2")]
		[DataMember]
		[ProtoMember(509)]
		public virtual System.Guid? Company2ID {
			get { return this._Company2ID; }
			set {
				if(this._Company2ID != value) {
					this.SendPropertyChanging("Company2ID");	
					this._Company2ID = value;
					this.SendPropertyChanged("Company2ID");
				}
			}
		}
	
		private	System.Guid? _Person2ID;
		[SqlColumn("STAMM_KONTAKT_ID2")]
		[DataMember]
		[ProtoMember(510)]
		public virtual System.Guid? Person2ID {
			get { return this._Person2ID; }
			set {
				if(this._Person2ID != value) {
					this.SendPropertyChanging("Person2ID");	
					this._Person2ID = value;
					this.SendPropertyChanged("Person2ID");
				}
			}
		}
	
		private	byte[] _Filedata;
		[SqlColumn("FILEDATA")]
		[DataMember]
		[ProtoMember(511)]
		public virtual byte[] Filedata {
			get { return this._Filedata; }
			set {
				if(this._Filedata != value) {
					this.SendPropertyChanging("Filedata");	
					this._Filedata = value;
					this.SendPropertyChanged("Filedata");
				}
			}
		}
	
		private	System.DateTime? _CreateDate;
		[SqlColumn("REC_DATE")]
		[DataMember]
		[ProtoMember(512)]
		public virtual System.DateTime? CreateDate {
			get { return this._CreateDate; }
			set {
				if(this._CreateDate != value) {
					this.SendPropertyChanging("CreateDate");	
					this._CreateDate = value;
					this.SendPropertyChanged("CreateDate");
				}
			}
		}
	
		private	System.DateTime? _ModifyDate;
		[SqlColumn("CHG_DATE")]
		[DataMember]
		[ProtoMember(513)]
		public virtual System.DateTime? ModifyDate {
			get { return this._ModifyDate; }
			set {
				if(this._ModifyDate != value) {
					this.SendPropertyChanging("ModifyDate");	
					this._ModifyDate = value;
					this.SendPropertyChanged("ModifyDate");
				}
			}
		}
	
		private	System.Guid? _CreatorID;
		[SqlColumn("REC_USER")]
		[DataMember]
		[ProtoMember(514)]
		public virtual System.Guid? CreatorID {
			get { return this._CreatorID; }
			set {
				if(this._CreatorID != value) {
					this.SendPropertyChanging("CreatorID");	
					this._CreatorID = value;
					this.SendPropertyChanged("CreatorID");
				}
			}
		}
	
		private	System.Guid? _ModifierID;
		[SqlColumn("CHG_USER")]
		[DataMember]
		[ProtoMember(515)]
		public virtual System.Guid? ModifierID {
			get { return this._ModifierID; }
			set {
				if(this._ModifierID != value) {
					this.SendPropertyChanging("ModifierID");	
					this._ModifierID = value;
					this.SendPropertyChanged("ModifierID");
				}
			}
		}
	
		private	int? _RecordType;
		[SqlColumn("TYPE")]
		[DataMember]
		[ProtoMember(516)]
		public virtual int? RecordType {
			get { return this._RecordType; }
			set {
				if(this._RecordType != value) {
					this.SendPropertyChanging("RecordType");	
					this._RecordType = value;
					this.SendPropertyChanged("RecordType");
				}
			}
		}
	
		private	System.Guid? _ParentID;
		[SqlColumn("PARENT")]
		[DataMember]
		[ProtoMember(517)]
		public virtual System.Guid? ParentID {
			get { return this._ParentID; }
			set {
				if(this._ParentID != value) {
					this.SendPropertyChanging("ParentID");	
					this._ParentID = value;
					this.SendPropertyChanged("ParentID");
				}
			}
		}
	
		private	bool? _CopyRelevant;
		[SqlColumn("COPYRELEVANT")]
		[DataMember]
		[ProtoMember(518)]
		public virtual bool? CopyRelevant {
			get { return this._CopyRelevant; }
			set {
				if(this._CopyRelevant != value) {
					this.SendPropertyChanging("CopyRelevant");	
					this._CopyRelevant = value;
					this.SendPropertyChanged("CopyRelevant");
				}
			}
		}
	
		private	bool? _IsCompressed;
		[SqlColumn("COMPRESSED")]
		[DataMember]
		[ProtoMember(519)]
		public virtual bool? IsCompressed {
			get { return this._IsCompressed; }
			set {
				if(this._IsCompressed != value) {
					this.SendPropertyChanging("IsCompressed");	
					this._IsCompressed = value;
					this.SendPropertyChanged("IsCompressed");
				}
			}
		}
	
		private IList<ProjectText> _Parents;
		[DataMember]
		[ProtoMember(5020)]
		public virtual IList<ProjectText> Parents {
			get { return _Parents; } 
			set { _Parents = value; }
		}
	
		private ProjectText _Parent;
		[DataMember]
		[ProtoMember(5021)]
		public virtual ProjectText Parent {
			get { return this._Parent; }
			set {
				if(this._Parent != value) {
					this.SendPropertyChanging("Parent");	
					this._Parent = value;
					this.SendPropertyChanged("Parent");
				}
			}
		}
	
		private Project _Project;
		[DataMember]
		[ProtoMember(5022)]
		public virtual Project Project {
			get { return this._Project; }
			set {
				if(this._Project != value) {
					this.SendPropertyChanging("Project");	
					this._Project = value;
					this.SendPropertyChanged("Project");
				}
			}
		}
	
		private LBUser _Creator;
		[DataMember]
		[ProtoMember(5023)]
		public virtual LBUser Creator {
			get { return this._Creator; }
			set {
				if(this._Creator != value) {
					this.SendPropertyChanging("Creator");	
					this._Creator = value;
					this.SendPropertyChanged("Creator");
				}
			}
		}
	
		private LBUser _Modifier;
		[DataMember]
		[ProtoMember(5024)]
		public virtual LBUser Modifier {
			get { return this._Modifier; }
			set {
				if(this._Modifier != value) {
					this.SendPropertyChanging("Modifier");	
					this._Modifier = value;
					this.SendPropertyChanged("Modifier");
				}
			}
		}
	
	}
}
