using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation
{
    /// <summary>
    /// List of CustomLocalisationInfos
    /// </summary>
    public class CustomLocalisationInfos : List<CustomLocalisationInfo>
    {
    }

    /// <summary>
    /// Describes translatable item
    /// </summary>
    [DataContract]
    public class CustomLocalisationInfo : InfoBaseClass
    {
        #region Properties

        /// <summary>
        /// Backing field. Its setter also raises change notification for HasCustomLocalisationItem.
        /// </summary>
        private CustomLocalisationInfos _customLocalisationItems;
        /// <summary>
        /// List of CustomLocalisationInfo for this Term
        /// </summary>
        [DataMember]
        public CustomLocalisationInfos CustomLocalisationItems
        {
            get
            {
                return _customLocalisationItems;
            }

            set
            {
                SetProperty(ref _customLocalisationItems, value);
                // HasCustomLocalisationItem is derived from this list, so bindings are told after
                // each assignment. Adding items to the existing list raises neither notification.
                OnPropertyChanged(() => HasCustomLocalisationItem);
            }
        }

        /// <summary>
        /// Flag if this term has custom localisation items
        /// </summary>
        [IgnoreDataMember]
        public bool HasCustomLocalisationItem
        {
            get
            {
                // A null list gives false, because the lifted comparison null > 0 is false. An
                // empty list also gives false.
                return CustomLocalisationItems?.Count > 0;
            }
        }

        private System.Guid _headerId;
        /// <summary>
        /// HeaderId
        /// </summary>
        [DataMember]
        public System.Guid HeaderId
        {
            get { return _headerId; }
            set { SetProperty(ref _headerId, value); }
        }

        private string _language;
        /// <summary>
        /// Language
        /// </summary>
        [DataMember]
        public string Language
        {
            get { return _language; }
            set { SetProperty(ref _language, value); }
        }

        private string _prefix;
        /// <summary>
        /// Prefix
        /// </summary>
        [DataMember]
        public string Prefix
        {
            get { return _prefix; }
            set { SetProperty(ref _prefix, value); }
        }

        private System.Guid _primaryKey;

        /// <summary>
        /// PrimaryKey
        /// </summary>
        [DataMember]
        public System.Guid PrimaryKey
        {
            get { return _primaryKey; }
            set { SetProperty(ref _primaryKey, value); }
        }

        private string _term;
        /// <summary>
        /// Term
        /// </summary>
        [DataMember]
        public string Term
        {
            get { return _term; }
            set { SetProperty(ref _term, value); }
        }

        private string _termId;
        /// <summary>
        /// TermId
        /// </summary>
        [DataMember]
        public string TermId
        {
            get { return _termId; }
            set { SetProperty(ref _termId, value); }
        }

        private TermType _termType;
        /// <summary>
        /// Is this term a header or an body item
        /// </summary>
        [DataMember]
        public TermType TermType
        {
            get { return _termType; }
            set { SetProperty(ref _termType, value); }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the CustomLocalisationInfo class
        /// </summary>
        public CustomLocalisationInfo()
        {
            // Starts empty so the count and ToString work on a new instance. Deserialization runs
            // no constructor, so a payload without this member leaves it null.
            CustomLocalisationItems = new CustomLocalisationInfos();
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // TermId "T1", Term "Save" and two items give: T1 = "Save"
            // (CustomLocalisationItems.Count: "2"). A null list throws here.
            return $"{TermId} = \"{Term}\"  (CustomLocalisationItems.Count: \"{CustomLocalisationItems.Count}\")";
        }

        #endregion
    }
}
