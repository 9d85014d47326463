/*
 * Wraps either a proposal document or a project document as one bindable row for a document tree,
 * copying fields in through a constructor and writing them back through the matching
 * CopyProperties overload. The constructors keep the source entity in Origin and tag ObjectName
 * with its kind, so a caller can tell which overload applies. TemplateType "F" marks a folder:
 * IsReleased and IsCopyRelevant then read as null and IsNoFolder is false. FolderItem builds such
 * folder rows without any source entity. Integer flags on the entities become booleans on the way
 * in and 1 or 0 on the way out.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using PrismCompatibility;

// Class defined and used as ListItem in DocumentTree, Name defined in Template-Control XAML

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// Common data structure for Propsal/Projectdocuments/templates in docuemnt tree.
    /// </summary>
    public class DocumentItem : BindableBase
    {
        /// <summary>
        /// Leaves every property at its default; FolderItem uses this constructor and then sets
        /// only Description and TemplateType.
        /// </summary>
        public DocumentItem()
        {

        }

        /// <summary>
        /// Region profiles passed to the proposal constructor; both that constructor and
        /// CopyProperties(ProposalDocument) search this list to turn ProfileID into a profile name.
        /// </summary>
        RegionProfiles RegionProfiles;

        public DocumentItem(ProposalDocument proposalDocument, RegionProfiles regionProfiles)
        {
            RegionProfiles = regionProfiles;
            Origin = proposalDocument;
            TextID = proposalDocument.ProposalTextID;
            Language = proposalDocument.Language;
            SecondLanguage = proposalDocument.SecondLanguage;
            ProfileID = proposalDocument.ProfileID;
            // Takes the first profile whose ProfileID matches; when none matches, Profile keeps
            // its default null.
            RegionProfile? regionProfile = RegionProfiles.FirstOrDefault(x => x.ProfileID == ProfileID);
            if (regionProfile is not null)
            {
                Profile = regionProfile.Name;
            }
            IsSubSequent = proposalDocument.IsSubSequent;
            // Only the stored value 1 counts as released; any other value gives false.
            IsReleased = proposalDocument.IsReleased == 1;
            TemplateType = proposalDocument.TemplateType;
            TemplateSet = proposalDocument.TemplateSet;
            Description = proposalDocument.Description;
            Remark = proposalDocument.Remark;
            Creator = proposalDocument.Creator;
            CreateDate = proposalDocument.CreateDate;
            IsCopyRelevant = proposalDocument.CopyRelevant == 1;
            ObjectName = "ProposalDocument";
        }
        /// <summary>
        /// Writes the edited values back onto a proposal document entity; the entity's Profile is
        /// overwritten only when a region profile matches ProfileID, otherwise it keeps its old
        /// name.
        /// </summary>
        public void CopyProperties(ProposalDocument proposalDocument)
        {
            proposalDocument.ProposalTextID = TextID;
            proposalDocument.Language = Language;
            proposalDocument.SecondLanguage = SecondLanguage;
            proposalDocument.ProfileID = ProfileID;
            RegionProfile? regionProfile = RegionProfiles.FirstOrDefault(x => x.ProfileID == ProfileID);
            if (regionProfile is not null)
            {
                proposalDocument.Profile = regionProfile.Name;
            }
            // Reads through the IsReleased getter, so a folder row (getter returns null) or a null
            // stored value writes 0, and only true writes 1; CopyRelevant below follows the same
            // rule.
            proposalDocument.IsReleased = IsReleased == true ? 1 : 0;
            proposalDocument.TemplateType = TemplateType;
            proposalDocument.TemplateSet = TemplateSet;
            proposalDocument.Description = Description;
            proposalDocument.Remark = Remark;
            proposalDocument.Creator = Creator;
            proposalDocument.CreateDate = CreateDate;
            proposalDocument.CopyRelevant = IsCopyRelevant == true ? 1 : 0;
        }

        /// <summary>
        /// Project documents carry no release state or template set, so those become false and
        /// empty, while SecondLanguage, ProfileID and IsCopyRelevant stay null.
        /// </summary>
        public DocumentItem(ProjectDocument projectDocument)
        {
            Origin = projectDocument;
            TextID = projectDocument.ProjectTextID;
            Language = projectDocument.Language;
            IsReleased = false;
            TemplateType = string.Empty;
            TemplateSet = string.Empty;
            Description = projectDocument.Description;
            Remark = projectDocument.Remark;
            Creator = projectDocument.Creator;
            CreateDate = projectDocument.CreateDate;
            // RecordType 1 marks a folder record and becomes TemplateType "F", which
            // CopyProperties(ProjectDocument) turns back into 1.
            if (projectDocument.RecordType ==1)
            {
                TemplateType = "F";
            }
            ObjectName = "ProjectDocument";
        }
        /// <summary>
        /// Writes edited values back onto a project document entity; TemplateType "F" gives
        /// RecordType 1 and any other value 0, so a row built from RecordType 1 round-trips
        /// unchanged.
        /// </summary>
        public void CopyProperties(ProjectDocument projectDocument)
        {
            projectDocument.ProjectTextID = TextID;
            projectDocument.Language = Language!;
            projectDocument.Description = Description!;
            projectDocument.Remark = Remark!;
            projectDocument.Creator = Creator;
            projectDocument.CreateDate = CreateDate;
            projectDocument.RecordType = TemplateType == "F" ? 1 : 0;
        }

        /// <summary>
        /// The entity the row was built from, a ProposalDocument or a ProjectDocument, or null for
        /// rows made by the parameterless constructor such as FolderItem.
        /// </summary>
        public object Origin { get; set; }


        private Guid _textID;

        public Guid TextID
        {
            get { return _textID; }
            set { SetProperty(ref _textID, value); }
        }

        private string ?_language;

        public string? Language
        {
            get { return _language; }
            set { SetProperty(ref _language, value); }
        }


        private string? _secondLanguage;

        public string? SecondLanguage
        {
            get { return _secondLanguage; }
            set { SetProperty(ref _secondLanguage, value); }
        }

        private string? _profile;

        public string? Profile
        {
            get { return _profile; }
            // Assigns the field and raises PropertyChanged directly rather than through
            // SetProperty; ProfileID and ObjectName do the same.
            set
            {
                _profile = value;
                OnPropertyChanged();
            }
        }

        private Guid? _profileID;

        public Guid? ProfileID
        {
            get { return _profileID; }
            set
            {
                _profileID = value;
                OnPropertyChanged();
            }
        }

        private bool? _isReleased;

        public bool? IsReleased
        {
            // Folder rows read as null whatever was stored; the stored value is kept and shows
            // again once TemplateType becomes anything other than "F".
            get
            {
                if (TemplateType == "F")
                {
                    return null;
                }
                else
                {
                    return _isReleased;
                }
            }
            set { SetProperty(ref _isReleased, value); }
        }

        private string ?objectName;

        public string? ObjectName
        {
            get { return objectName; }
            set
            {
                objectName = value;
                OnPropertyChanged();
            }
        }

        private bool? _isCopyRelevant;

        public bool? IsCopyRelevant
        {
            get
            {
                if (TemplateType == "F")
                {
                    return null;
                }
                else
                {
                    return _isCopyRelevant;
                }
            }
            set { SetProperty(ref _isCopyRelevant, value); }
        }

        /// <summary>
        /// True for every TemplateType other than "F", including null or empty.
        /// </summary>
        public bool IsNoFolder
        {
            get { return TemplateType != "F"; }
        }

        private bool _isActive;

        public bool IsActive
        {
            get { return _isActive; }
            set { SetProperty(ref _isActive, value); }
        }


        // Template Spalten

        private string ?_templateType;

        public string ?TemplateType
        {
            get { return _templateType; }
            set { SetProperty(ref _templateType, value); }
        }

        private string ?_templateSet;

        public string? TemplateSet
        {
            get { return _templateSet; }
            set { SetProperty(ref _templateSet, value); }
        }

        private string? _description;

        public string? Description
        {
            get { return _description; }
            set { SetProperty(ref _description, value); }
        }


        private string? _remark;

        public string? Remark
        {
            get { return _remark; }
            set { SetProperty(ref _remark, value); }
        }

        private Guid? _creator;

        public Guid? Creator
        {
            get { return _creator; }
            set { SetProperty(ref _creator, value); }
        }

        private DateTime? _createDate;

        public DateTime? CreateDate
        {
            get { return _createDate; }
            set { SetProperty(ref _createDate, value); }
        }

        private bool _isSubSequent;

        public bool IsSubSequent
        {
            get { return _isSubSequent; }
            set { SetProperty(ref _isSubSequent, value); }
        }

    }

    /// <summary>
    /// For ProjectDocuments, to simlate folders
    /// Most of the data for the folder is within Folderstructure: Level1, Level2, Level...
    /// </summary>
    public class FolderItem : DocumentItem
    {
        /// <summary>
        /// Builds a folder row holding only a display name; Origin, ObjectName and TextID stay at
        /// their defaults, and IsReleased and IsCopyRelevant read as null.
        /// </summary>
        public FolderItem(string folderName)
        {
            Description = folderName;
            TemplateType = "F";
        }
    }
}
