using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
	#region CategoryTranslation

	/// <summary>
	/// No description was provided for the table 'Company.STAMM_CATEGORIESDICTIONARY'.
	/// </summary>
	[Serializable]
	[GeneratedCode("Devart Entity Developer", "")]
	[SqlTable("STAMM_CATEGORIESDICTIONARY")]
	[DataContract(IsReference = true), ProtoBuf.ProtoContract]
    public class CategoryTranslation: INotifyPropertyChanging, INotifyPropertyChanged
    {

        #region Constructors

        public CategoryTranslation()
        {
        }

        #endregion Constructors

        #region Entity Properties

        private System.Guid _ID;

        [ProtoBuf.ProtoMember(501)]
        [DataMember, SqlColumn("STAMM_CATEGORIESDICTIONARY_ID"), Key, Required]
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

        private System.Nullable<System.Guid> _CategoryID;

        [ProtoBuf.ProtoMember(502)]
        [DataMember, SqlColumn("STAMM_CATEGORIES_ID")]
        public virtual System.Nullable<System.Guid> CategoryID
        {
            get { return this._CategoryID; }
            set
            {
                if (this._CategoryID != value)
                {
                    this.SendPropertyChanging("CategoryID");
                    this._CategoryID = value;
                    this.SendPropertyChanged("CategoryID");
                }
            }
        }

        private string _Language;

        [ProtoBuf.ProtoMember(503)]
        [DataMember, SqlColumn("SPRACHE"), StringLength(15)]
        public virtual string Language
        {
            get { return this._Language; }
            set
            {
                if (this._Language != value)
                {
                    this.SendPropertyChanging("Language");
                    this._Language = value;
                    this.SendPropertyChanged("Language");
                }
            }
        }

        private string _Text;

        [ProtoBuf.ProtoMember(504)]
        [DataMember, SqlColumn("TEXT"), StringLength(255)]
        public virtual string Text
        {
            get { return this._Text; }
            set
            {
                if (this._Text != value)
                {
                    this.SendPropertyChanging("Text");
                    this._Text = value;
                    this.SendPropertyChanged("Text");
                }
            }
        }

        private System.Nullable<System.DateTime> _CreateDate;

        [ProtoBuf.ProtoMember(505)]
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

        [ProtoBuf.ProtoMember(506)]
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

        [ProtoBuf.ProtoMember(507)]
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

        [ProtoBuf.ProtoMember(508)]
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

        #endregion Entity Properties

        #region Child Properties

        private LBUser _Creator;

        [ProtoBuf.ProtoMember(5009)]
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

        [ProtoBuf.ProtoMember(5010)]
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
