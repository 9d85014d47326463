using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Attributes;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Interfaces;
using ProtoBuf;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity
{
    [GeneratedCode("Devart Entity Developer", "")]
    [SqlTable("KONFIG_FAVORITEBELEG")]
    [Serializable]
    [DataContract(IsReference=true)]
    [ProtoContract]
    public class FavoriteProposal : ILBEntity, ICreatorModifier, IFavoriteProposal, INotifyPropertyChanging, INotifyPropertyChanged
    {
        [IgnoreDataMember]
        [NotMapped]
        ILBUser IFavoriteProposal.Creator { get => Creator; set => Creator = (value as LBUser); }
        [IgnoreDataMember]
        [NotMapped]
        ILBUser IFavoriteProposal.Modifier { get => Modifier; set => Modifier = (value as LBUser); }
        [IgnoreDataMember]
        [NotMapped]
        IProposal IFavoriteProposal.Proposal { get => Proposal;set => Proposal = (value as Proposal); }

        public FavoriteProposal()
        {
        }

        [SqlColumn("KONFIG_FAVORITEBELEG_ID")]
        [Required]
        [ProtoMember(501)]
        [Key]
        [DataMember]
        public virtual Guid InternalFavoriteProposalID
        {
            get { return _InternalFavoriteProposalID; }
            set
            {
                if (_InternalFavoriteProposalID != value)
                {
                    SendPropertyChanging("InternalFavoriteProposalID");
                    _InternalFavoriteProposalID = value;
                    SendPropertyChanged("InternalFavoriteProposalID");
                }
            }
        }
        private Guid _InternalFavoriteProposalID;

        #region Attributes

        [SqlColumn("SYS_BENUTZER_ID")]
        [DataMember]
        [ProtoMember(502)]
        public virtual Guid? UserID
        {
            get { return _UserID; }
            set
            {
                if (_UserID != value)
                {
                    SendPropertyChanging("UserID");
                    _UserID = value;
                    SendPropertyChanged("UserID");
                }
            }
        }
        private Guid? _UserID;

        [SqlColumn("KONFIG_BELEG_ID")]
        [DataMember]
        [ProtoMember(503)]
        public virtual Guid? InternalProposalID
        {
            get { return _InternalProposalID; }
            set
            {
                if (_InternalProposalID != value)
                {
                    SendPropertyChanging("InternalProposalID");
                    _InternalProposalID = value;
                    SendPropertyChanged("InternalProposalID");
                }
            }
        }
        private Guid? _InternalProposalID;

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
        private DateTime? _CreateDate;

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
        private DateTime? _ModifyDate;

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
        private Guid? _CreatorID;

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
        private Guid? _ModifierID;

        #endregion

        #region Associations

        [ProtoMember(5008)]
        [DataMember]
        public virtual Proposal Proposal
        {
            get { return _Proposal; }
            set
            {
                if (!ReferenceEquals(_Proposal, value))
                {
                    SendPropertyChanging("Proposal");
                    _Proposal = value;
                    SendPropertyChanged("Proposal");
                }
            }
        }
        private Proposal _Proposal;

        [ProtoMember(5009)]
        [DataMember]
        public virtual LBUser Creator
        {
            get { return _Creator; }
            set
            {
                if (!ReferenceEquals(_Creator, value))
                {
                    SendPropertyChanging("Creator");
                    _Creator = value;
                    SendPropertyChanged("Creator");
                }
            }
        }
        private LBUser _Creator;

        [ProtoMember(5010)]
        [DataMember]
        public virtual LBUser Modifier
        {
            get { return _Modifier; }
            set
            {
                if (!ReferenceEquals(_Modifier, value))
                {
                    SendPropertyChanging("Modifier");
                    _Modifier = value;
                    SendPropertyChanged("Modifier");
                }
            }
        }
        private LBUser _Modifier;
        #endregion

        #region INotifyPropertyChanging & INotifyPropertyChanged implementation

        /// <summary>Occurs when a property value is changing.</summary>
        public virtual event PropertyChangingEventHandler PropertyChanging;

        /// <summary>Occurs when a property value has changed.</summary>
        public virtual event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Raises PropertyChanging event.</summary>
        protected virtual void SendPropertyChanging()
        {
            PropertyChangingEventHandler handler = PropertyChanging;
            if (handler != null)
            {
                handler(this, emptyChangingEventArgs);
            }
        }

        /// <summary>Raises PropertyChanging event.</summary>
        /// <param name="propertyName">Property name.</param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            PropertyChangingEventHandler handler = PropertyChanging;
            if (handler != null)
            {
                handler(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        /// <summary>Raises PropertyChanged event.</summary>
        /// <param name="propertyName">Property name.</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);

        #endregion
    }
}
