/*
 * Holds one text module's metadata as a data contract, including its region profile and its
 * template set descriptions, entries and headers. TextModuleInfo is the container for such items.
 * IsActive is the only property that raises PropertyChanged. The ChangeTracker is created on its
 * first read, and the object's state-change handler follows whichever tracker is assigned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    /// <summary>
    /// The constructors forward their arguments to the LeegooBuilderContainer base; the class adds
    /// no members.
    /// </summary>
    public class TextModuleInfo : LeegooBuilderContainer<TextModulItemInfo>
    {
        public TextModuleInfo()
        { }

        public TextModuleInfo(IEnumerable<TextModulItemInfo> collection)
               : base(collection)
        { }


        public TextModuleInfo(List<TextModulItemInfo> list)
               : base(list)
        { }
    }

    [DataContract]
    public class TextModulItemInfo : IObjectWithChangeTracker, INotifyPropertyChanged
    {
        private bool isActive;
        /// <summary>
        /// Stays null until the ChangeTracker getter creates a tracker or the setter assigns one.
        /// </summary>
        private ObjectChangeTracker _changeTracker;

        #region Public Properties

        [DataMember]
        public Guid TextModuleID { get; set; }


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
        public DateTime? CreateDate { get; set; }

        [DataMember]
        public Guid? Creator { get; set; }

        [DataMember]
        public string CreatorName { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int? DocType { get; set; }

        [DataMember]
        public string FileExtension { get; set; }

        /// <summary>
        /// This is a nullable int, unlike the bool IsSubSequent of ProposalDocumentInfo, so callers
        /// compare numbers here rather than true and false.
        /// </summary>
        [DataMember]
        public int? IsSubsequent { get; set; }

        /// <summary>
        /// Has no DataMember, so the data contract serializer drops Language and it is null after
        /// deserialization.
        /// </summary>
        public string Language { get; set; }

        [DataMember]
        public DateTime? ModifyDate { get; set; }

        [DataMember]
        public Guid? Modifier { get; set; }

        [DataMember]
        public string ModifierName { get; set; }

        [DataMember]
        public string TemplateName { get; set; }

        [DataMember]
        public string TemplateSet { get; set; }

        [DataMember]
        public string TemplateType { get; set; }

        [DataMember]
        public string Remark { get; set; }

        [DataMember]
        public Guid? ProfilID { get; set; }

        /// <summary>
        /// The region profile and the three template set collections are DataMembers. They are
        /// serialized together with the item, so their types must be serializable by the data
        /// contract serializer.
        /// </summary>
        [DataMember]
        public RegionProfile RegionProfile { get; set; }

        [DataMember]
        public TemplateSetDescriptions TemplateSetDescriptions { get; set; }

        [DataMember]
        public TemplateSetEntries TemplateSetEntries { get; set; }

        [DataMember]
        public TemplateSetHeaders TemplateSetHeaders { get; set; }

        #endregion Public Properties

        #region IObjectwithChangeTracker
        /// <summary>
        /// Order 1000 serializes the tracker after the other members, which carry no Order and
        /// therefore come first.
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
            // Unsubscribing from the old tracker before the swap keeps it from holding this
            // object's handler. Assigning null leaves the item with no tracker until the getter
            // creates a new one.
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

        #region INotifyPropertyChanged

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // A local copy of the delegate guards against the last subscriber leaving between the
            // null check and the call.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, e);
        }

        #endregion INotifyPropertyChanged
    }
}
