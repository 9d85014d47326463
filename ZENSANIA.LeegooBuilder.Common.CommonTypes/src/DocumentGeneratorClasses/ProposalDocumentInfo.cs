/*
 * Holds the header data of one proposal document as a data contract: ids, template name, set and
 * type, document type, release state, parties, and creator and modifier stamps.
 * ProposalDocumentsInfo is the container for such items. Only IsActive raises PropertyChanged. The
 * ChangeTracker is created on its first read and subscribes this object's state-change handler.
 * Assigning a new tracker moves that subscription from the old tracker to the new one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    [DataContract]
    public class ProposalDocumentInfo : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private bool isActive;
        private ObjectChangeTracker _changeTracker;
        [DataMember]
        public Guid ProposalTextID { get; set; }
        [DataMember]
        public Guid? InternalProposalID { get; set; }
        /// <summary>
        /// Has no DataMember, so Language is not serialized and is null after deserialization.
        /// </summary>
        public string Language { get; set; }
        [DataMember]
        public string TemplateName { get; set; }
        [DataMember]
        public string TemplateSet { get; set; }
        [DataMember]
        public string TemplateType { get; set; }
        [DataMember]
        public int? DocType { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public string Remark { get; set; }
        [DataMember]
        public int? IsReleased { get; set; }
        [DataMember]
        public Guid? Company1ID { get; set; }
        [DataMember]
        public Guid? Person1ID { get; set; }
        [DataMember]
        public Guid? Company2ID { get; set; }
        [DataMember]
        public Guid? Person2ID { get; set; }
        [DataMember]
        public int? CanDoSubsequentialGenerationOfDocuments { get; set; }
        [DataMember]
        public DateTime? CreateDate { get; set; }
        [DataMember]
        public Guid? Creator { get; set; }
        [DataMember]
        public DateTime? ModifyDate { get; set; }
        [DataMember]
        public Guid? Modifier { get; set; }
        [DataMember]
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                isActive = value;
                OnPropertyChanged("IsActive");
            }
        }

        [DataMember]
        public bool IsSubSequent { set; get; }

        #region INotifyPropertyChanged

        /// <summary>
        /// NonSerialized on the backing field keeps subscribers out of binary serialization. The
        /// data contract serializer skips the event anyway, since it has no DataMember.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a NullReferenceException.
            var handler = this.PropertyChanged;
            if (handler != null)
                handler(this, e);
        }
        #endregion INotifyPropertyChanged

        #region IObjectwithChangeTracker

        /// <summary>
        /// Order 1000 puts the tracker after all other members when serialized, because members
        /// without an Order come first.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return _changeTracker;
            }
            // Detaching from the old tracker first stops it from still calling this object's
            // handler after it has been replaced.
            set
            {
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                _changeTracker = value;
                if (_changeTracker != null)
                {
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            if (e.NewState == ObjectState.Deleted)
            {
            }
        }

        #endregion IObjectWithChangeTracker
    }

    /// <summary>
    /// Typed container of ProposalDocumentInfo items; the constructors only forward their arguments
    /// to the LeegooBuilderContainer base.
    /// </summary>
    public class ProposalDocumentsInfo : LeegooBuilderContainer<ProposalDocumentInfo>
    {
        public ProposalDocumentsInfo()
        { }

        public ProposalDocumentsInfo(IEnumerable<ProposalDocumentInfo> collection)
               : base(collection)
        { }


        public ProposalDocumentsInfo(List<ProposalDocumentInfo> list)
               : base(list)
        { }
    }
}
