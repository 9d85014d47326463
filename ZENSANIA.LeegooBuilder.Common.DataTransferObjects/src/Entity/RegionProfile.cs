using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
#pragma warning disable 1591

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	/// <summary>
	/// There are no comments for SYS_PROFILE in the schema.
	/// </summary>
	[ProtoContract]
	[Serializable()]
	[GeneratedCode("Devart Entity Developer", "")]
	[DataContract(IsReference=true)]
	[SqlTable("SYS_PROFILE")]
	public class RegionProfile :  ILBEntity, ICreatorModifier, IRegionProfile, INotifyPropertyChanging, INotifyPropertyChanged
	{
		/// <remarks/>
		private Guid _ProfileID;

		/// <remarks/>
		private Nullable<int> _Code;

		/// <remarks/>
		private string _Name;

		/// <remarks/>
		private string _Description;

		/// <remarks/>
		private string _DecimalSeparator;

		/// <remarks/>
		private string _Digits;

		/// <remarks/>
		private string _ThousandSeparator;

		/// <remarks/>
		private Nullable<int> _UseImperial;

		/// <remarks/>
		private string _DateFormat;

		/// <remarks/>
		private Nullable<int> _LoginFlag;

		/// <remarks/>
		private string _PricePostFix;

		/// <remarks/>
		private Nullable<DateTime> _CreateDate;

		/// <remarks/>
		private Nullable<DateTime> _ModifyDate;

		/// <remarks/>
		private Nullable<Guid> _CreatorID;

		/// <remarks/>
		private Nullable<Guid> _ModifierID;

		public RegionProfile()
		{
			this._KONFIG_TEXTBELEG = new List<ProposalText>();
			this._STAMM_DGCOMMENT = new List<STAMM_DGCOMMENT>();
			this._STAMM_DGTEMPLATEKP = new List<STAMM_DGTEMPLATEKP>();
			this._STAMM_DGTEXTMODULE = new List<STAMM_DGTEXTMODULE>();
			this._LBUser = new List<LBUser>();
			this._Proposals = new List<Proposal>();
			this._CompanyItems = new List<CompanyItem>();
		}
		
		/// <summary>
		/// There are no comments for Property ProfileID in the schema.
		/// </summary>
		[ProtoMember(501)]
		[Key]
		[Required]
		[DataMember]
		[SqlColumn("SYS_PROFILE_ID")]
		public virtual Guid ProfileID
		{
			get
			{
				return this._ProfileID;
			}
			set
			{
				if ((this._ProfileID != value))
				{
					this.SendPropertyChanging("ProfileID");
					this._ProfileID = value;
					this.SendPropertyChanged("ProfileID");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property Code in the schema.
		/// </summary>
		[ProtoMember(502)]
		[DataMember]
		[SqlColumn("PROFCODE")]
		public virtual Nullable<int> Code
		{
			get
			{
				return this._Code;
			}
			set
			{
				if ((this._Code != value))
				{
					this.SendPropertyChanging("Code");
					this._Code = value;
					this.SendPropertyChanged("Code");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property Name in the schema.
		/// </summary>
		[ProtoMember(503)]
		[StringLength(20)]
		[DataMember]
		[SqlColumn("PROFILNAME")]
		public virtual string Name
		{
			get
			{
				return this._Name;
			}
			set
			{
				if ((this._Name != value))
				{
					this.SendPropertyChanging("Name");
					this._Name = value;
					this.SendPropertyChanged("Name");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property Description in the schema.
		/// </summary>
		[ProtoMember(504)]
		[StringLength(50)]
		[DataMember]
		[SqlColumn("DESCRIPTION")]
		public virtual string Description
		{
			get
			{
				return this._Description;
			}
			set
			{
				if ((this._Description != value))
				{
					this.SendPropertyChanging("Description");
					this._Description = value;
					this.SendPropertyChanged("Description");
				}
			}
		}

		/// <summary>
		/// There are no comments for SeparatorDecimal in the schema.
		/// </summary>
		[ProtoMember(505)]
		[StringLength(1)]
		[DataMember]
		[SqlColumn("SEPDECIMAL")]
		public virtual string DecimalSeparator
		{
			get
			{
				return this._DecimalSeparator;
			}
			set
			{
				if ((this._DecimalSeparator != value))
				{
					this.SendPropertyChanging("DecimalSeparator");
					this._DecimalSeparator = value;
					this.SendPropertyChanged("DecimalSeparator");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property Digits in the schema.
		/// </summary>
		[ProtoMember(506)]
		[StringLength(2)]
		[DataMember]
		[SqlColumn("DECIMALCOUNT")]
		public virtual string Digits
		{
			get
			{
				return this._Digits;
			}
			set
			{
				if ((this._Digits != value))
				{
					this.SendPropertyChanging("Digits");
					this._Digits = value;
					this.SendPropertyChanged("Digits");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property ThousandSeparator in the schema.
		/// </summary>
		[ProtoMember(507)]
		[StringLength(1)]
		[DataMember]
		[SqlColumn("SEPTHOUSEND")]
		public virtual string ThousandSeparator
		{
			get
			{
				return this._ThousandSeparator;
			}
			set
			{
				if ((this._ThousandSeparator != value))
				{
					this.SendPropertyChanging("ThousandSeparator");
					this._ThousandSeparator = value;
					this.SendPropertyChanged("ThousandSeparator");
				}
			}
		}

		/// <summary>
		/// There are no comments for UseImperial in the schema.
		/// </summary>
		[ProtoMember(508)]
		[DataMember]
		[SqlColumn("METRIC")]
		public virtual Nullable<int> UseImperial
		{
			get
			{
				return this._UseImperial;
			}
			set
			{
				if ((this._UseImperial != value))
				{
					this.SendPropertyChanging("UseImperial");
					this._UseImperial = value;
					this.SendPropertyChanged("UseImperial");
				}
			}
		}

		/// <summary>
		/// There are no comments for DateMask in the schema.
		/// </summary>
		[ProtoMember(509)]
		[StringLength(30)]
		[DataMember]
		[SqlColumn("DATEMASK")]
		public virtual string DateFormat
		{
			get
			{
				return this._DateFormat;
			}
			set
			{
				if ((this._DateFormat != value))
				{
					this.SendPropertyChanging("DateFormat");
					this._DateFormat = value;
					this.SendPropertyChanged("DateFormat");
				}
			}
		}

		/// <summary>
		/// There are no comments for ShowLogin in the schema.
		/// </summary>
		[ProtoMember(510)]
		[DataMember]
		[SqlColumn("SHOWLOGIN")]
		public virtual Nullable<int> LoginFlag
		{
			get
			{
				return this._LoginFlag;
			}
			set
			{
				if ((this._LoginFlag != value))
				{
					this.SendPropertyChanging("LoginFlag");
					this._LoginFlag = value;
					this.SendPropertyChanged("LoginFlag");
				}
			}
		}

		/// <summary>
		/// There are no comments for PricePostFix in the schema.
		/// </summary>
		[ProtoMember(511)]
		[StringLength(5)]
		[DataMember]
		[SqlColumn("PRICEPOSTFIX")]
		public virtual string PricePostFix
		{
			get
			{
				return this._PricePostFix;
			}
			set
			{
				if ((this._PricePostFix != value))
				{
					this.SendPropertyChanging("PricePostFix");
					this._PricePostFix = value;
					this.SendPropertyChanged("PricePostFix");
				}
			}
		}

		/// <summary>
		/// There are no comments for Property CreateDate in the schema.
		/// </summary>
		[ProtoMember(512)]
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
		[ProtoMember(513)]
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
		[ProtoMember(514)]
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
		[ProtoMember(515)]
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

		private IList<ProposalText> _KONFIG_TEXTBELEG;
		
		[ProtoMember(5016)]
		[DataMember]
		public virtual IList<ProposalText> KONFIG_TEXTBELEG
		{
			get
			{
				return this._KONFIG_TEXTBELEG;
			}
			set
			{
				this._KONFIG_TEXTBELEG = value;
			}
		}

		private IList<STAMM_DGCOMMENT> _STAMM_DGCOMMENT;
		
		[ProtoMember(5017)]
		[DataMember]
		public virtual IList<STAMM_DGCOMMENT> STAMM_DGCOMMENT
		{
			get
			{
				return this._STAMM_DGCOMMENT;
			}
			set
			{
				this._STAMM_DGCOMMENT = value;
			}
		}

		private IList<STAMM_DGTEMPLATEKP> _STAMM_DGTEMPLATEKP;
		
		[ProtoMember(5018)]
		[DataMember]
		public virtual IList<STAMM_DGTEMPLATEKP> STAMM_DGTEMPLATEKP
		{
			get
			{
				return this._STAMM_DGTEMPLATEKP;
			}
			set
			{
				this._STAMM_DGTEMPLATEKP = value;
			}
		}

		private IList<STAMM_DGTEXTMODULE> _STAMM_DGTEXTMODULE;
		
		[ProtoMember(5019)]
		[DataMember]
		public virtual IList<STAMM_DGTEXTMODULE> STAMM_DGTEXTMODULE
		{
			get
			{
				return this._STAMM_DGTEXTMODULE;
			}
			set
			{
				this._STAMM_DGTEXTMODULE = value;
			}
		}

		private IList<LBUser> _LBUser;
		
		[ProtoMember(5020)]
		[DataMember]
		public virtual IList<LBUser> LBUser
		{
			get
			{
				return this._LBUser;
			}
			set
			{
				this._LBUser = value;
			}
		}

		private IList<Proposal> _Proposals;
		
		[ProtoMember(5021)]
		[DataMember]
		public virtual IList<Proposal> Proposals
		{
			get
			{
				return this._Proposals;
			}
			set
			{
				this._Proposals = value;
			}
		}

		private IList<CompanyItem> _CompanyItems;
		
		[ProtoMember(5022)]
		[DataMember]
		public virtual IList<CompanyItem> CompanyItems
		{
			get
			{
				return this._CompanyItems;
			}
			set
			{
				this._CompanyItems = value;
			}
		}

		private LBUser _Creator;
		
		[ProtoMember(5023)]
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
		
		[ProtoMember(5024)]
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

		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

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
