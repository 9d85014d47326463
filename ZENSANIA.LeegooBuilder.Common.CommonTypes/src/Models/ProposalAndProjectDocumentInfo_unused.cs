/*
 * Flattens either a proposal document info or a project document into one bindable row with a
 * display-ready language and creator name. Both Assign methods copy the fields and convert the
 * language through SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes. They then look up the
 * creator user, and if needed that user's person, through the data repositories, and finish with
 * one PropertyChanged for all properties. Only Released and IsActive raise notifications on their
 * own; the other properties are plain auto-properties.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class ProposalAndProjectDocumentInfo_unused : INotifyPropertyChanged
    {
        public Guid? TextID { get; set; }
        public Guid? InternalID { get; set; }
        public Enum Source { get; set; } // PROPOSALDOCUMENT/PROJECTDOCUMENT
        public string Language { get; set; }
        private bool? _released;

        public bool? Released
        {
            // Returns null for folder rows (TemplateType "F") whatever was stored; the stored
            // value remains for other template types.
            get
            {
                if (TemplateType == "F")
                {
                    return null;
                }
                else
                {
                    return _released;
                }
            }

            set
            {
                _released = value;
                SendPropertyChanged(nameof(Released));
            }
        }

        public string TemplateType { get; set; }
        public string DocumentType { get; set; }
        public string DocumentSet { get; set; }

        public string Description { get; set; }
        public string Remark { get; set; }
        public string Creator { get; set; }
        public DateTime? CreateDate { get; set; }
        public bool IsSubSequent { get; set; }

        private bool _isActive = false;
        public bool IsActive
        {
            get => _isActive;
            set
            {
                _isActive = value;
                SendPropertyChanged(nameof(IsActive));
            }
        }

        public void AssignFromProposalDocument(ProposalDocumentInfo proposalDocumentInfo, SysCodes sysCodes)
        {
            if (proposalDocumentInfo == null) return;

            InternalID = proposalDocumentInfo.InternalProposalID;
            TextID = proposalDocumentInfo.ProposalTextID;
            Source = ProjectAndProposalDocumentEnum.DocumentSourceModeEnumsClass.ProposalDocument;
            // When the source language is null, Language keeps its current value, and the next
            // line writes that value back into the source, so this call changes the source object.
            if (proposalDocumentInfo.Language != null)
            {
                Language = SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes(proposalDocumentInfo.Language, sysCodes);
            }
            proposalDocumentInfo.Language = Language;
            // A null IsReleased counts as 0, so 1 gives true and null or any other value gives
            // false.
            Released = (proposalDocumentInfo.IsReleased ?? 0) == 1;
            DocumentSet = proposalDocumentInfo.TemplateSet;
            Description = proposalDocumentInfo.Description;
            Remark = proposalDocumentInfo.Remark;
            TemplateType = proposalDocumentInfo.TemplateType;
            IsSubSequent = proposalDocumentInfo.IsSubSequent;

            // Creator.Person = null if Creator.PersonID is null;
            LBUser user =
                DataRepository
                    .Repository<ILBUsersRepository>(SqlCoreStartupInfo.Empty)
                    .LoadByPrimaryKey(
                        proposalDocumentInfo.Creator.Value);
            // Creator must hold a value, since .Value is read above. If the loaded user has no
            // Person, it is loaded from the persons repository so FullName can be built; when no
            // user is found, Creator keeps its previous value.
            if (user is not null && user.Person is null)
            {
                user.Person =
                DataRepository
                    .Repository<IPersonsRepository>(SqlCoreStartupInfo.Empty)
                    .LoadByPrimaryKey(user.PersonID.Value, true);
            }
            if (user is not null)
            {
                Creator = user.FullName;
            }

            CreateDate = proposalDocumentInfo.CreateDate;

            SendPropertyChanged("");
        }
        /// <summary>
        /// Project documents have no release, set or subsequent state, so those get fixed values;
        /// TemplateType is always "E", which means Released reads false rather than null.
        /// </summary>
        public void AssignFromProjectDocument(ProjectDocument projectDocument, SysCodes sysCodes)
        {
            if (projectDocument == null) return;

            InternalID = projectDocument.InternalProjectID;
            TextID = projectDocument.ProjectTextID;
            Source = ProjectAndProposalDocumentEnum.DocumentSourceModeEnumsClass.ProjectDocument;
            if (projectDocument.Language != null)
            {
                Language = SubstituteFromSysCodes.SubstituteDevsToDevalFromSysCodes(projectDocument.Language, sysCodes);
            }
            projectDocument.Language = Language;
            Released = false;
            DocumentSet = string.Empty;
            Description = projectDocument.Description;
            Remark = projectDocument.Remark;
            TemplateType = "E";
            IsSubSequent = false;

            // Creator.Person = null if Creator.PersonID is null;
            LBUser user = DataRepository.Repository<ILBUsersRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(projectDocument.Creator.Value);
            // Same creator lookup as for proposals, starting from the project document's Creator
            // id, which must have a value.
            if (user is not null && user.Person is null)
            {
                user.Person = DataRepository.Repository<IPersonsRepository>(SqlCoreStartupInfo.Empty).LoadByPrimaryKey(user.PersonID.Value, true);
            }
            if (user is not null)
            {
                Creator = user.FullName;
            }

            CreateDate = projectDocument.CreateDate;

            // Auto-properties raise nothing on their own, so this single empty-name notification
            // refreshes every binding after the copy.
            SendPropertyChanged("");
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void SendPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
