using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	#region Category

	/// <summary>
	/// No description was provided for the table 'Company.STAMM_CATEGORIES'.
	/// </summary>
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("STAMM_CATEGORIES")]
	[DataContract(IsReference = true), ProtoBuf.ProtoContract]
    public class Category: INotifyPropertyChanging, INotifyPropertyChanged
    {
        #region Properties

        [NotMapped, DataMember]
        public int ItemCount { get; set; }

        /// <summary>Name of the category.</summary>
        [NotMapped, DataMember]
        public string Name { get; set; }

        #endregion Properties

        #region Constructors

        public Category()
		{
			this._Children = new List<Category>();
			this._Descriptions = new List<CategoryTranslation>();
			this._Images = new List<Image>();
			this._STAMM_TEMPLATES = new List<STAMM_TEMPLATES>();
		}

		#endregion Constructors

		#region Entity Properties

		/// <summary>
		///             Internal primary key for the database.
		/// </summary>
		private System.Guid _ID;

        [ProtoBuf.ProtoMember(501)]
        [DataMember, SqlColumn("STAMM_CATEGORIES_ID"), Key, Required]
		public virtual System.Guid ID
		{
			get { return this._ID; }
			set
			{
				if (this._ID != value)
				{
					this.SendPropertyChanging("ID");
					this._ID = value;
					this.SendPropertyChanged("ID");
				}
			}
		}

		private System.Nullable<System.Guid> _ParentID;

        [ProtoBuf.ProtoMember(502)]
        [DataMember, SqlColumn("PARENT")]
		public virtual System.Nullable<System.Guid> ParentID
		{
			get { return this._ParentID; }
			set
			{
				if (this._ParentID != value)
				{
					this.SendPropertyChanging("ParentID");
					this._ParentID = value;
					this.SendPropertyChanged("ParentID");
				}
			}
		}

		private System.Nullable<CategoryType> _Type;

        [ProtoBuf.ProtoMember(503)]
        [DataMember, SqlColumn("TYPE")]
		public virtual System.Nullable<CategoryType> Type
		{
			get { return this._Type; }
			set
			{
				if (this._Type != value)
				{
					this.SendPropertyChanging("Type");
					this._Type = value;
					this.SendPropertyChanged("Type");
				}
			}
		}

		private System.Nullable<System.DateTime> _CreateDate;

        [ProtoBuf.ProtoMember(504)]
        [DataMember, SqlColumn("REC_DATE")]
		public virtual System.Nullable<System.DateTime> CreateDate
		{
			get { return this._CreateDate; }
			set
			{
				if (this._CreateDate != value)
				{
					this.SendPropertyChanging("CreateDate");
					this._CreateDate = value;
					this.SendPropertyChanged("CreateDate");
				}
			}
		}

		private System.Nullable<System.DateTime> _ModifyDate;

        [ProtoBuf.ProtoMember(505)]
        [DataMember, SqlColumn("CHG_DATE")]
		public virtual System.Nullable<System.DateTime> ModifyDate
		{
			get { return this._ModifyDate; }
			set
			{
				if (this._ModifyDate != value)
				{
					this.SendPropertyChanging("ModifyDate");
					this._ModifyDate = value;
					this.SendPropertyChanged("ModifyDate");
				}
			}
		}

		private System.Nullable<System.Guid> _CreatorID;

        [ProtoBuf.ProtoMember(506)]
        [DataMember, SqlColumn("REC_USER")]
		public virtual System.Nullable<System.Guid> CreatorID
		{
			get { return this._CreatorID; }
			set
			{
				if (this._CreatorID != value)
				{
					this.SendPropertyChanging("CreatorID");
					this._CreatorID = value;
					this.SendPropertyChanged("CreatorID");
				}
			}
		}

		private System.Nullable<System.Guid> _ModifierID;

        [ProtoBuf.ProtoMember(507)]
        [DataMember, SqlColumn("CHG_USER")]
		public virtual System.Nullable<System.Guid> ModifierID
		{
			get { return this._ModifierID; }
			set
			{
				if (this._ModifierID != value)
				{
					this.SendPropertyChanging("ModifierID");
					this._ModifierID = value;
					this.SendPropertyChanged("ModifierID");
				}
			}
		}

		#endregion

		#region Child Properties

        private IList<Category> _Children;

        [ProtoBuf.ProtoMember(5008)]
        [DataMember]
        public virtual IList<Category> Children
        {
            get { return this._Children; }
            set { this._Children = value; }
        }

        private Category _Parent;

        [ProtoBuf.ProtoMember(5009)]
        [DataMember]
        public virtual Category Parent
        {
            get { return this._Parent; }
            set
            {
                if (this._Parent != value)
                {
                    this.SendPropertyChanging("Parent");
                    this._Parent = value;
                    this.SendPropertyChanged("Parent");
                }
            }
        }

        private IList<CategoryTranslation> _Descriptions;

        [ProtoBuf.ProtoMember(5010)]
        [DataMember]
        public virtual IList<CategoryTranslation> Descriptions
        {
            get { return this._Descriptions; }
            set { this._Descriptions = value; }
        }

        private IList<Image> _Images;

        [ProtoBuf.ProtoMember(5011)]
        [DataMember]
        public virtual IList<Image> Images
        {
            get { return this._Images; }
            set { this._Images = value; }
        }

        private IList<STAMM_TEMPLATES> _STAMM_TEMPLATES;

        [ProtoBuf.ProtoMember(5012)]
        [DataMember]
        public virtual IList<STAMM_TEMPLATES> STAMM_TEMPLATES
        {
            get { return this._STAMM_TEMPLATES; }
            set { this._STAMM_TEMPLATES = value; }
        }

        private LBUser _Creator;

        [ProtoBuf.ProtoMember(5013)]
        [DataMember]
        public virtual LBUser Creator
        {
            get { return this._Creator; }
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

        private LBUser _Modifier;

        [ProtoBuf.ProtoMember(5014)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get { return this._Modifier; }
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

        #region Attachment Properties

        public virtual event PropertyChangingEventHandler PropertyChanging;
		public virtual event PropertyChangedEventHandler PropertyChanged;
		private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

		protected virtual void SendPropertyChanged(String propertyName)
		{
			PropertyChangedEventHandler handler = this.PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if (handler != null)
				handler(this, emptyChangingEventArgs);
		}

		protected virtual void SendPropertyChanging(String propertyName)
		{
			PropertyChangingEventHandler handler = this.PropertyChanging;
			if (handler != null)
				handler(this, new PropertyChangingEventArgs(propertyName));
		}

		#endregion
	}

	#endregion
}
