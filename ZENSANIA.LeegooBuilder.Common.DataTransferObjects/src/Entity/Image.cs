using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [Serializable]
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("STAMM_IMAGES")]
    [DataContract(IsReference = true)]
    [ProtoContract()]
    public class Image : INotifyPropertyChanging, INotifyPropertyChanged
    {

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
        
        private Guid _ID;
        private String _ImageId;
        private ImageFileType? _Type;
        private DateTime? _CreateDate;
        private DateTime? _ModifyDate;
        private Guid? _CreatorID;
        private Guid? _ModifierID;
        private String _Description;
        private Int32? _Width;
        private Int32? _Height;
        private String _Hash;
        private Guid? _CategoryID;
        private IList<FO_GUIDEFS> _FO_GUIDEFS;
        private IList<FO_MERKMALDEF> _FO_MERKMALDEF;
        private IList<FO_MERKMALVAL> _FO_MERKMALVAL;
        private Category _Category;
        private IList<SYS_TOOLS> _SYS_TOOLS;
        private ImageData _Data;
        private LBUser _Creator;
        private LBUser _Modifier;

        public Image()
        {
            this._FO_GUIDEFS = new List<FO_GUIDEFS>();
            this._FO_MERKMALDEF = new List<FO_MERKMALDEF>();
            this._FO_MERKMALVAL = new List<FO_MERKMALVAL>();
            this._SYS_TOOLS = new List<SYS_TOOLS>();
        }
        
        [SqlColumn("STAMM_IMAGES_ID")]
        [Required()]
        [Key()]
        [DataMember]
        [ProtoMember(501)]
        public virtual Guid ID
        {
            get { return _ID; }
            set
            {
                if (_ID != value)
                {
                    SendPropertyChanging("ID");
                    _ID = value;
                    SendPropertyChanged("ID");
                }
            }
        }
        
        [SqlColumn("IMAGEID")]
        [StringLength(10)]
        [DataMember]
        [ProtoMember(502)]
        public virtual String ImageId
        {
            get { return _ImageId; }
            set
            {
                if (_ImageId != value)
                {
                    SendPropertyChanging("ImageId");
                    _ImageId = value;
                    SendPropertyChanged("ImageId");
                }
            }
        }
        
        [SqlColumn("FILETYPE")]
        [DataMember]
        [ProtoMember(503)]
        public virtual ImageFileType? Type
        {
            get { return _Type; }
            set
            {
                if (_Type != value)
                {
                    SendPropertyChanging("Type");
                    _Type = value;
                    SendPropertyChanged("Type");
                }
            }
        }
        
        [SqlColumn("REC_DATE")]
        [DataMember]
        [ProtoMember(504)]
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
        
        [SqlColumn("CHG_DATE")]
        [DataMember]
        [ProtoMember(505)]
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
        
        [SqlColumn("CHG_USER")]
        [DataMember]
        [ProtoMember(507)]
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
        
        [SqlColumn("DESCRIPTION")]
        [StringLength(250)]
        [DataMember]
        [ProtoMember(508)]
        public virtual String Description
        {
            get { return _Description; }
            set
            {
                if (_Description != value)
                {
                    SendPropertyChanging("Description");
                    _Description = value;
                    SendPropertyChanged("Description");
                }
            }
        }
        
        [SqlColumn("WIDTH")]
        [DataMember]
        [ProtoMember(509)]
        public virtual Int32? Width
        {
            get { return _Width; }
            set
            {
                if (_Width != value)
                {
                    SendPropertyChanging("Width");
                    _Width = value;
                    SendPropertyChanged("Width");
                }
            }
        }
        
        [SqlColumn("HEIGHT")]
        [DataMember]
        [ProtoMember(510)]
        public virtual Int32? Height
        {
            get { return _Height; }
            set
            {
                if (_Height != value)
                {
                    SendPropertyChanging("Height");
                    _Height = value;
                    SendPropertyChanged("Height");
                }
            }
        }
        
        [SqlColumn("HASHCODE")]
        [StringLength(40)]
        [DataMember]
        [ProtoMember(511)]
        public virtual String Hash
        {
            get { return _Hash; }
            set
            {
                if (_Hash != value)
                {
                    SendPropertyChanging("Hash");
                    _Hash = value;
                    SendPropertyChanged("Hash");
                }
            }
        }
        
        [SqlColumn("STAMM_CATEGORIES_ID")]
        [DataMember]
        [ProtoMember(512)]
        public virtual Guid? CategoryID
        {
            get { return _CategoryID; }
            set
            {
                if (_CategoryID != value)
                {
                    SendPropertyChanging("CategoryID");
                    _CategoryID = value;
                    SendPropertyChanged("CategoryID");
                }
            }
        }
        
        [DataMember]
        [ProtoMember(5013)]
        public virtual System.Collections.Generic.IList<FO_GUIDEFS> FO_GUIDEFS
        {
            get { return _FO_GUIDEFS; }
            set { this._FO_GUIDEFS = value; }
        }
        
        [DataMember]
        [ProtoMember(5014)]
        public virtual System.Collections.Generic.IList<FO_MERKMALDEF> FO_MERKMALDEF
        {
            get { return _FO_MERKMALDEF; }
            set { this._FO_MERKMALDEF = value; }
        }
        
        [DataMember]
        [ProtoMember(5015)]
        public virtual System.Collections.Generic.IList<FO_MERKMALVAL> FO_MERKMALVAL
        {
            get { return _FO_MERKMALVAL; }
            set { this._FO_MERKMALVAL = value; }
        }
        
        [DataMember]
        [ProtoMember(5016)]
        public virtual Category Category
        {
            get { return _Category; }
            set
            {
                if (_Category != value)
                {
                    SendPropertyChanging("Category");
                    _Category = value;
                    SendPropertyChanged("Category");
                }
            }
        }
        
        [DataMember]
        [ProtoMember(5017)]
        public virtual System.Collections.Generic.IList<SYS_TOOLS> SYS_TOOLS
        {
            get { return _SYS_TOOLS; }
            set { this._SYS_TOOLS = value; }
        }
        
        [DataMember]
        [ProtoMember(5018)]
        public virtual ImageData Data
        {
            get { return _Data; }
            set
            {
                if (_Data != value)
                {
                    SendPropertyChanging("Data");
                    _Data = value;
                    SendPropertyChanged("Data");
                }
            }
        }
        
        [DataMember]
        [ProtoMember(5019)]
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
        [ProtoMember(5020)]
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
