using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using System.ComponentModel;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    /// <summary>
    /// Für Reports verwendete Texte.
    /// </summary>
    [Serializable]
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("KONFIG_TEXTBELEG")]
    [DataContract(IsReference=true)]
    [ProtoContract()]
    public class ProposalText : ILBEntity, ICreatorModifier, INotifyPropertyChanging, INotifyPropertyChanged
    {
        private System.Guid _ProposalTextID;
        private System.Nullable<System.Guid> _InternalProposalID;
        private System.Nullable<System.Int32> _SequentialNumber;
        private System.String _Language;
        private System.String _TemplateName;
        private System.String _TemplateSet;
        private System.String _TemplateType;
        private System.Nullable<System.Int32> _DocType;
        private System.String _Description;
        private System.String _Remark;
        private System.Nullable<System.Boolean> _IsReleased;
        private System.Nullable<System.Guid> _Company1ID;
        private System.Nullable<System.Guid> _Person1ID;
        private System.Nullable<System.Guid> _Company2ID;
        private System.Nullable<System.Guid> _Person2ID;
        private System.Nullable<System.Boolean> _CanDoSubsequentialGenerationOfDocuments;
        private Byte[] _Filedata;
        private System.Nullable<System.DateTime> _CreateDate;
        private System.Nullable<System.DateTime> _ModifyDate;
        private System.Nullable<System.Guid> _CreatorID;
        private System.Nullable<System.Guid> _ModifierID;
        private System.Nullable<System.Int32> _RecordType;
        private System.Nullable<System.Guid> _ParentID;
        private System.Nullable<System.Boolean> _IsCopyRelevant;
        private System.Nullable<System.Boolean> _IsCompressed;
        private System.String _SecondLanguage;
        private System.Nullable<System.Guid> _ProfileID;
               
        private Proposal _Proposal;
        private IList<ProposalText> _Parents;
        private ProposalText _Parent;
        private RegionProfile _RegionProfile;
        private LBUser _Creator;
        private LBUser _Modifier;
    
        public ProposalText() 
        {
            _IsCompressed = false;
            _Parents = new System.Collections.Generic.List<ProposalText>();
        }
    
    
        [ProtoMember(501)]
        [SqlColumn("KONFIG_TEXTBELEG_ID")]
        [Key()]
        [System.ComponentModel.DataAnnotations.Required()]
        [DataMember()]
        public virtual System.Guid ProposalTextID
        {
            get {
                return _ProposalTextID;
            }
            set {
                if (_ProposalTextID != value)
                {
                    SendPropertyChanging("ProposalTextID");
                    _ProposalTextID = value;
                    SendPropertyChanged("ProposalTextID");
                }
            }
        }

        [ProtoMember(502)]
        [SqlColumn("KONFIG_BELEG_ID")]
        [DataMember()]
        public virtual System.Nullable<System.Guid> InternalProposalID
        {
            get {
                return _InternalProposalID;
            }
            set {
                if (_InternalProposalID != value)
                {
                    SendPropertyChanging("InternalProposalID");
                    _InternalProposalID = value;
                    SendPropertyChanged("InternalProposalID");
                }
            }
        }

        [ProtoMember(503)]
        [SqlColumn("POSI")]
        [DataMember()]
        public virtual System.Nullable<System.Int32> SequentialNumber
        {
            get {
                return _SequentialNumber;
            }
            set {
                if (_SequentialNumber != value)
                {
                    SendPropertyChanging("SequentialNumber");
                    _SequentialNumber = value;
                    SendPropertyChanged("SequentialNumber");
                }
            }
        }

        [ProtoMember(504)]
        [SqlColumn("SPRACHE")]
        [StringLength(15)]
        [DataMember()]
        public virtual System.String Language
        {
            get {
                return _Language;
            }
            set {
                if (_Language != value)
                {
                    SendPropertyChanging("Language");
                    _Language = value;
                    SendPropertyChanged("Language");
                }
            }
        }
        [ProtoMember(505)]
        [SqlColumn("VORLAGENAME")]
        [StringLength(50)]
        [DataMember()]
        public virtual System.String TemplateName
        {
            get {
                return _TemplateName;
            }
            set {
                if (_TemplateName != value)
                {
                    SendPropertyChanging("TemplateName");
                    _TemplateName = value;
                    SendPropertyChanged("TemplateName");
                }
            }
        }

        [ProtoMember(506)]
        [SqlColumn("VORLAGENSET")]
        [StringLength(50)]
        [DataMember()]
        public virtual System.String TemplateSet
        {
            get {
                return _TemplateSet;
            }
            set {
                if (_TemplateSet != value)
                {
                    SendPropertyChanging("TemplateSet");
                    _TemplateSet = value;
                    SendPropertyChanged("TemplateSet");
                }
            }
        }

        [ProtoMember(507)]
        [SqlColumn("VORLAGETYP")]
        [StringLength(1)]
        [DataMember()]
        public virtual System.String TemplateType
        {
            get {
                return _TemplateType;
            }
            set {
                if (_TemplateType != value)
                {
                    SendPropertyChanging("TemplateType");
                    _TemplateType = value;
                    SendPropertyChanged("TemplateType");
                }
            }
        }

        [ProtoMember(508)]
        [SqlColumn("DOKART")]
        [DataMember()]
        public virtual System.Nullable<System.Int32> DocType
        {
            get {
                return _DocType;
            }
            set {
                if (_DocType != value)
                {
                    SendPropertyChanging("DocType");
                    _DocType = value;
                    SendPropertyChanged("DocType");
                }
            }
        }

        [ProtoMember(509)]
        [SqlColumn("BENENNUNG")]
        [StringLength(250)]
        [DataMember()]
        public virtual System.String Description
        {
            get {
                return _Description;
            }
            set {
                if (_Description != value)
                {
                    SendPropertyChanging("Description");
                    _Description = value;
                    SendPropertyChanged("Description");
                }
            }
        }

        [ProtoMember(510)]
        [SqlColumn("BEMERKUNG")]
        [StringLength(250)]
        [DataMember()]
        public virtual System.String Remark
        {
            get {
                return _Remark;
            }
            set {
                if (_Remark != value)
                {
                    SendPropertyChanging("Remark");
                    _Remark = value;
                    SendPropertyChanged("Remark");
                }
            }
        }
        [ProtoMember(511)]
        [SqlColumn("STATFRG")]
        [DataMember()]
        public virtual System.Nullable<System.Boolean> IsReleased
        {
            get {
                return _IsReleased;
            }
            set {
                if (_IsReleased != value)
                {
                    SendPropertyChanging("IsReleased");
                    _IsReleased = value;
                    SendPropertyChanged("IsReleased");
                }
            }
        }

        [ProtoMember(512)]
        [SqlColumn("STAMM_FIRMA_ID1")]
        [DataMember()]
        public virtual System.Nullable<System.Guid> Company1ID
        {
            get {
                return _Company1ID;
            }
            set {
                if (_Company1ID != value)
                {
                    SendPropertyChanging("Company1ID");
                    _Company1ID = value;
                    SendPropertyChanged("Company1ID");
                }
            }
        }

        [ProtoMember(513)]
        [SqlColumn("STAMM_KONTAKT_ID1")]
        [DataMember()]
        public virtual System.Nullable<System.Guid> Person1ID
        {
            get {
                return _Person1ID;
            }
            set {
                if (_Person1ID != value)
                {
                    SendPropertyChanging("Person1ID");
                    _Person1ID = value;
                    SendPropertyChanged("Person1ID");
                }
            }
        }

        [ProtoMember(514)]
        [SqlColumn("STAMM_FIRMA_ID2")]
        [DataMember()]
        public virtual System.Nullable<System.Guid> Company2ID
        {
            get {
                return _Company2ID;
            }
            set {
                if (_Company2ID != value)
                {
                    SendPropertyChanging("Company2ID");
                    _Company2ID = value;
                    SendPropertyChanged("Company2ID");
                }
            }
        }

        [ProtoMember(515)]
        [SqlColumn("STAMM_KONTAKT_ID2")]
        [DataMember()]
        public virtual System.Nullable<System.Guid> Person2ID
        {
            get {
                return _Person2ID;
            }
            set {
                if (_Person2ID != value)
                {
                    SendPropertyChanging("Person2ID");
                    _Person2ID = value;
                    SendPropertyChanged("Person2ID");
                }
            }
        }

        [ProtoMember(516)]
        [SqlColumn("SUBSEQUENT")]
        [DataMember()]
        public virtual System.Nullable<System.Boolean> CanDoSubsequentialGenerationOfDocuments
        {
            get {
                return _CanDoSubsequentialGenerationOfDocuments;
            }
            set {
                if (_CanDoSubsequentialGenerationOfDocuments != value)
                {
                    SendPropertyChanging("CanDoSubsequentialGenerationOfDocuments");
                    _CanDoSubsequentialGenerationOfDocuments = value;
                    SendPropertyChanged("CanDoSubsequentialGenerationOfDocuments");
                }
            }
        }

        [ProtoMember(517)]
        [SqlColumn("FILEDATA")]
        [DataMember()]
        public virtual System.Byte[] Filedata
        {
            get {
                return _Filedata;
            }
            set {
                if (_Filedata != value)
                {
                    SendPropertyChanging("Filedata");
                    _Filedata = value;
                    SendPropertyChanged("Filedata");
                }
            }
        }

        [ProtoMember(518)]
        [SqlColumn("REC_DATE")]
        [DataMember()]
        public virtual System.Nullable<System.DateTime> CreateDate
        {
            get {
                return _CreateDate;
            }
            set {
                if (_CreateDate != value)
                {
                    SendPropertyChanging("CreateDate");
                    _CreateDate = value;
                    SendPropertyChanged("CreateDate");
                }
            }
        }

        [ProtoMember(519)]
        [SqlColumn("CHG_DATE")]
        [DataMember()]
        public virtual System.Nullable<System.DateTime> ModifyDate
        {
            get {
                return _ModifyDate;
            }
            set {
                if (_ModifyDate != value)
                {
                    SendPropertyChanging("ModifyDate");
                    _ModifyDate = value;
                    SendPropertyChanged("ModifyDate");
                }
            }
        }

        [ProtoMember(520)]
        [SqlColumn("REC_USER")]
        [DataMember()]
        public virtual System.Nullable<System.Guid> CreatorID
        {
            get {
                return _CreatorID;
            }
            set {
                if (_CreatorID != value)
                {
                    SendPropertyChanging("CreatorID");
                    _CreatorID = value;
                    SendPropertyChanged("CreatorID");
                }
            }
        }

        [ProtoMember(521)]
        [SqlColumn("CHG_USER")]
        [DataMember()]
        public virtual System.Nullable<System.Guid> ModifierID
        {
            get {
                return _ModifierID;
            }
            set {
                if (_ModifierID != value)
                {
                    SendPropertyChanging("ModifierID");
                    _ModifierID = value;
                    SendPropertyChanged("ModifierID");
                }
            }
        }
        [ProtoMember(522)]
        [SqlColumn("TYPE")]
        [DataMember()]
        public virtual System.Nullable<System.Int32> RecordType
        {
            get {
                return _RecordType;
            }
            set {
                if (_RecordType != value)
                {
                    SendPropertyChanging("RecordType");
                    _RecordType = value;
                    SendPropertyChanged("RecordType");
                }
            }
        }

        [ProtoMember(523)]
        [SqlColumn("PARENT")]
        [DataMember()]
        public virtual System.Nullable<System.Guid> ParentID
        {
            get {
                return _ParentID;
            }
            set {
                if (_ParentID != value)
                {
                    SendPropertyChanging("ParentID");
                    _ParentID = value;
                    SendPropertyChanged("ParentID");
                }
            }
        }
        [ProtoMember(524)]
        [SqlColumn("COPYRELEVANT")]
        [DataMember()]
        public virtual System.Nullable<System.Boolean> IsCopyRelevant
        {
            get {
                return _IsCopyRelevant;
            }
            set {
                if (_IsCopyRelevant != value)
                {
                    SendPropertyChanging("IsCopyRelevant");
                    _IsCopyRelevant = value;
                    SendPropertyChanged("IsCopyRelevant");
                }
            }
        }

        [ProtoMember(525)]
        [SqlColumn("COMPRESSED")]
        [DataMember()]
        public virtual System.Nullable<System.Boolean> IsCompressed
        {
            get {
                return _IsCompressed;
            }
            set {
                if (_IsCompressed != value)
                {
                    SendPropertyChanging("IsCompressed");
                    _IsCompressed = value;
                    SendPropertyChanged("IsCompressed");
                }
            }
        }

        [ProtoMember(526)]
        [SqlColumn("SPRACHE2")]
        [StringLength(15)]
        [DataMember()]
        public virtual System.String SecondLanguage
        {
            get {
                return _SecondLanguage;
            }
            set {
                if (_SecondLanguage != value)
                {
                    SendPropertyChanging("SecondLanguage");
                    _SecondLanguage = value;
                    SendPropertyChanged("SecondLanguage");
                }
            }
        }

        [ProtoMember(527)]
        [SqlColumn("SYS_PROFILE_ID")]
        [DataMember()]
        public virtual System.Nullable<System.Guid> ProfileID
        {
            get {
                return _ProfileID;
            }
            set {
                if (_ProfileID != value)
                {
                    SendPropertyChanging("ProfileID");
                    _ProfileID = value;
                    SendPropertyChanged("ProfileID");
                }
            }
        }

        [ProtoMember(5028)]
        [DataMember()]
        public virtual Proposal Proposal
        {
            get
            {
                return _Proposal;
            }
            set
            {
                if (_Proposal != value)
                {
                    SendPropertyChanging("Proposal");
                    _Proposal = value;
                    SendPropertyChanged("Proposal");
                }
            }
        }

        [ProtoMember(5029)]
        [DataMember()]
        public virtual IList<ProposalText> Parents
        {
            get
            {
                return _Parents;
            }
            set
            {
                _Parents = value;
            }
        }
        [ProtoMember(5030)]
        [DataMember()]
        public virtual ProposalText Parent
        {
            get
            {
                return _Parent;
            }
            set
            {
                if (_Parent != value)
                {
                    SendPropertyChanging("Parent");
                    _Parent = value;
                    SendPropertyChanged("Parent");
                }
            }
        }

        [ProtoMember(5031)]
        [DataMember()]
        public virtual RegionProfile RegionProfile
        {
            get
            {
                return _RegionProfile;
            }
            set
            {
                if (_RegionProfile != value)
                {
                    SendPropertyChanging("RegionProfile");
                    _RegionProfile = value;
                    SendPropertyChanged("RegionProfile");
                }
            }
        }

        [ProtoMember(5032)]
        [DataMember()]
        public virtual LBUser Creator
        {
            get
            {
                return _Creator;
            }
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

        [ProtoMember(5033)]
        [DataMember()]
        public virtual LBUser Modifier
        {
            get
            {
                return _Modifier;
            }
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
            PropertyChangingEventHandler handler = PropertyChanging;
            if (handler != null)
                handler(this, emptyChangingEventArgs);
        }
    
        protected virtual void SendPropertyChanging(String propertyName)
        {
            PropertyChangingEventHandler handler = PropertyChanging;
            if (handler != null)
                handler(this, new PropertyChangingEventArgs(propertyName));
        }
        protected virtual void SendPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
    }
}
