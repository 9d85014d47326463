/*
 * Holds summary data for one proposal document as a data-contract object. Only members marked
 * DataMember pass through the serializer, so Language, SecondLanguage, ProfileID and Profile stay
 * local to the instance. TemplateName, Description, Remark and IsActive raise PropertyChanged when
 * set, while the remaining auto-properties change silently. IsSubSequent is computed from
 * CanDoSubsequentialGenerationOfDocuments, and ChangeTracker supplies the lazily created
 * ObjectChangeTracker that IObjectWithChangeTracker asks for.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Linq.Expressions;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    [DataContract]
    [IsScriptRelevant]
    public class ProposalDocumentInfo : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        [DataMember]
        public Guid ProposalTextID { get; set; }
        [DataMember]
        public Guid? InternalProposalID { get; set; }
        /// <summary>
        /// No DataMember attribute here or on the next three properties, so these values are
        /// dropped whenever the object goes through the data contract serializer.
        /// </summary>
        public String Language { get; set; }
        public String SecondLanguage { get; set; }
        public Guid? ProfileID { get; set; }
        public String Profile { get; set; }
        private string templateName;
        [DataMember]
        public string TemplateName
        {
            get { return templateName; }
            set
            {
                // The event fires on every assignment, even when the value is the same, and the
                // literal name has to match the property for bindings to refresh.
                this.templateName = value;
                this.OnPropertyChanged("TemplateName");
            }
        }
        [DataMember]
        public String TemplateSet { get; set; }
        [DataMember]
        public String TemplateType { get; set; }
        [DataMember]
        public Int32? DocType { get; set; }
        private string description;
        [DataMember]
        public string Description
        {
            get { return description; }
            set
            {
                this.description = value;
                this.OnPropertyChanged("Description");
            }
        }
        private string remark;
        [DataMember]
        public string Remark
        {
            get { return remark; }
            set
            {
                this.remark = value;
                this.OnPropertyChanged("Remark");
            }
        }
        [DataMember]
        public Int32? IsReleased { get; set; }
        [DataMember]
        public Guid? Company1ID { get; set; }
        [DataMember]
        public Guid? Person1ID { get; set; }
        [DataMember]
        public Guid? Company2ID { get; set; }
        [DataMember]
        public Guid? Person2ID { get; set; }
        [DataMember]
        public Int32? CanDoSubsequentialGenerationOfDocuments { get; set; }
        [DataMember]
        public DateTime? CreateDate { get; set; }
        [DataMember]
        public Guid? Creator { get; set; }
        [DataMember]
        public DateTime? ModifyDate { get; set; }
        [DataMember]
        public Guid? Modifier { get; set; }

        private Boolean isActive;
        [DataMember]
        public Boolean IsActive
        {
            get { return isActive; }
            set
            {
                this.isActive = value;
                this.OnPropertyChanged("IsActive");
            }
        }
        [DataMember]
        public Boolean IsSubSequent { get { return CanDoSubsequentialGenerationOfDocuments == 1; } private set { } }

        /// <summary>
        /// The attribute targets the event's backing field, which keeps handlers out of field-based
        /// serialization.
        /// </summary>
        [field: NonSerialized()]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Calls that pass a string resolve to this overload, and CallerMemberName supplies the
        /// caller's name when the argument is left out.
        /// </summary>
        protected void OnPropertyChanged([global::System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }

        private ObjectChangeTracker _changeTracker;
        /// <summary>
        /// Order 1000 places the tracker after the unordered members in the serialized data.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            // The tracker is created on first read and bound to this instance, so the getter never
            // returns null.
            get
            {
                if (this._changeTracker == null)
                {
                    this._changeTracker = new ObjectChangeTracker(this);
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }

                return this._changeTracker;
            }
            // Moves the state-changing subscription from the old tracker to the new one, so a
            // replaced tracker no longer calls back into this object; assigning null leaves no
            // tracker until the next read.
            set
            {
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }

                this._changeTracker = value;

                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }
        
        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }
    }
}
