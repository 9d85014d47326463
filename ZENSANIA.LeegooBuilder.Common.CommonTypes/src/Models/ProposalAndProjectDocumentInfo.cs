/*
 * Bindable model that presents either a proposal document or a project document through one shared
 * set of properties. Each Assign method copies fields from its source, translates the language
 * code through SysCodes and looks up the creator's full name through the user and person
 * repositories. It then raises PropertyChanged with an empty name, which tells WPF bindings to
 * refresh every property. Only Released and IsActive notify on their own; the other setters are
 * silent and rely on that final event. Both methods also write the translated language back into
 * the source object.
 */
using System;
using System.ComponentModel;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class ProposalAndProjectDocumentInfo : INotifyPropertyChanged
    {
        #region Constructor

        #endregion //Constructor

        #region Methods

        #region MapData

        /// <summary>
        /// Returns without changes when the source is null. Creator must have a value and the
        /// loaded user must exist, because both are dereferenced without checks.
        /// </summary>
        public void AssignFromProposalDocument(ProposalDocumentInfo proposalDocumentInfo, SysCodes sysCodes)
        {
            if (proposalDocumentInfo == null)
                return;

            InternalID = proposalDocumentInfo.InternalProposalID;
            TextID = proposalDocumentInfo.ProposalTextID;
            Source = ProjectAndProposalDocumentEnum.DocumentSourceModeEnumsClass.ProposalDocument;
            // When the source has no language, Language keeps its previous value, and the next
            // line writes that value into the source.
            if (proposalDocumentInfo.Language != null)
                Language = SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes(proposalDocumentInfo.Language,
                    sysCodes, "SPRACHESYS");
            proposalDocumentInfo.Language = Language;
            // Only an IsReleased value of 1 counts as released; 0, 2 or any other value gives
            // false. This setter raises its own event before the final one.
            Released = proposalDocumentInfo.IsReleased == 1 ? true : false;
            DocumentSet = proposalDocumentInfo.TemplateSet;
            Description = proposalDocumentInfo.Description;
            Remark = proposalDocumentInfo.Remark;
            TemplateType = proposalDocumentInfo.TemplateType;
            IsSubSequent = proposalDocumentInfo.IsSubSequent;

            // The person is loaded only when the user object lacks one, before FullName is read,
            // so PersonID must have a value in that case.
            LBUser lbuser = DataRepository.Repository<ILBUsersRepository>().LoadByPrimaryKey(proposalDocumentInfo.Creator.Value);
            if (lbuser.Person == null)
                lbuser.Person = DataRepository.Repository<IPersonsRepository>().LoadByPrimaryKey(lbuser.PersonID.Value, true);
            Creator = lbuser.FullName;

            CreateDate = proposalDocumentInfo.CreateDate;
            SendPropertyChanged("");
        }
        /// <summary>
        /// Follows the same steps as AssignFromProposalDocument, but Released is set to false and
        /// DocumentSet to an empty string instead of being taken from the source.
        /// </summary>
        public void AssignFromProjectDocument(ProjectDocument projectDocument, SysCodes sysCodes)
        {
            if (projectDocument == null)
                return;

            InternalID = projectDocument.InternalProjectID;
            TextID = projectDocument.ProjectTextID;
            Source = ProjectAndProposalDocumentEnum.DocumentSourceModeEnumsClass.ProjectDocument;
            if (projectDocument.Language != null)
                Language = SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes(projectDocument.Language, sysCodes,
                    "SPRACHESYS");
            projectDocument.Language = Language;
            Released = false;
            DocumentSet = String.Empty;
            Description = projectDocument.Description;
            Remark = projectDocument.Remark;
            TemplateType = "E"; //project document always E
            IsSubSequent = false; //project document always false

            LBUser lbuser = DataRepository.Repository<ILBUsersRepository>().LoadByPrimaryKey(projectDocument.Creator.Value);
            if (lbuser.Person == null)
                lbuser.Person = DataRepository.Repository<IPersonsRepository>().LoadByPrimaryKey(lbuser.PersonID.Value, true);
            Creator = lbuser.FullName;

            CreateDate = projectDocument.CreateDate;
            SendPropertyChanged("");
        }

        #endregion //MapData

        #region INotifyPropertyChanged

        /// <summary>
        /// Private backing delegate for the explicit event accessors; SendPropertyChanged raises
        /// events through it.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion //INotifyPropertyChanged

        #endregion //Methods

        #region Properties

        public Guid? TextID { get; set; }
        public Guid? InternalID { get; set; }
        /// <summary>
        /// Holds the DocumentSourceModeEnumsClass value set by whichever Assign method ran last,
        /// which tells the two kinds of source apart.
        /// </summary>
        public Enum Source { get; set; }
        public String Language { get; set; }
        private Boolean? _released;
        public Boolean? Released
        {
            get { return _released; }
            set
            {
                _released = value;
                SendPropertyChanged("Released");
            }
        }
        public String TemplateType { get; set; }
        /// <summary>
        /// Neither Assign method sets DocumentType, so it keeps whatever value a caller gave it.
        /// </summary>
        public String DocumentType { get; set; }
        public String DocumentSet { get; set; }
        public String Description { get; set; }
        public String Remark { get; set; }
        public String Creator { get; set; }
        public DateTime? CreateDate { get; set; }

        public Boolean IsSubSequent { get; set; }

        #region Active State

        private Boolean _isActive;
        /// <summary>
        /// Neither Assign method sets IsActive; it raises PropertyChanged on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public Boolean IsActive
        {
            get { return _isActive; }
            set
            {
                _isActive = value;
                SendPropertyChanged("IsActive");
            }
        }

        #endregion

        #endregion //Properties
    }
}
