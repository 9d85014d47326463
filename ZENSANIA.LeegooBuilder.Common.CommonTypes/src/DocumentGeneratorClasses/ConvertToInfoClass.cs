/*
 * Maps document data between persistence objects and their Info counterparts by copying properties
 * one at a time. TextModulItemToInfoMapping builds a fresh TextModulItemInfo from a TextModulItem.
 * TextModulItemInfoToTextModulItemMapping writes an info's values back onto an existing
 * TextModulItem, so an item can be edited as an info object and then merged back.
 * ProposalDocumentToInfoMapping turns a ProposalDocument into a new ProposalDocumentInfo. The
 * class holds no state, so its methods can be called in any order on any instance.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public class ConvertToInfoClass
    {
        /// <summary>
        /// Creates a new info object and copies each listed property straight across, including
        /// TextModuleID, without changing the source. No null check is made on textModulItem.
        /// </summary>
        public TextModulItemInfo TextModulItemToInfoMapping(TextModulItem textModulItem)
        {
            return new TextModulItemInfo
            {
                Description = textModulItem.Description,
                ChangeTracker = textModulItem.ChangeTracker,
                DocType = textModulItem.DocType,
                FileExtension = textModulItem.FileExtension,
                IsSubsequent = textModulItem.IsSubsequent,
                ProfilID = textModulItem.ProfileID,
                RegionProfile = textModulItem.RegionProfile,
                TextModuleID = textModulItem.TextModuleID,
                Creator = textModulItem.Creator,
                CreateDate = textModulItem.CreateDate,
                CreatorName = textModulItem.CreatorName,
                Modifier = textModulItem.Modifier,
                ModifyDate = textModulItem.ModifyDate,
                ModifierName = textModulItem.ModifierName,
                Remark = textModulItem.Remark,
                TemplateSetDescriptions = textModulItem.TemplateSetDescriptions,
                TemplateSetEntries = textModulItem.TemplateSetEntries,
                TemplateSetHeaders = textModulItem.TemplateSetHeaders,
                Language = textModulItem.Language,
                IsActive = textModulItem.IsActive
            };
        }

        /// <summary>
        /// Overwrites the fields of the passed textModulItem with the info's values and returns
        /// that same instance rather than a new one, so callers can use either the argument or the
        /// result.
        /// </summary>
        public TextModulItem TextModulItemInfoToTextModulItemMapping(TextModulItem textModulItem, TextModulItemInfo textModulItemInfo)
        {
            textModulItem.Description = textModulItemInfo.Description;
            textModulItem.ChangeTracker = textModulItemInfo.ChangeTracker;
            textModulItem.DocType = textModulItemInfo.DocType;
            textModulItem.FileExtension = textModulItemInfo.FileExtension;
            textModulItem.IsSubsequent = textModulItemInfo.IsSubsequent;
            // The info's property is spelled ProfilID while the item's is ProfileID; this line
            // carries the value from one to the other.
            textModulItem.ProfileID = textModulItemInfo.ProfilID;
            textModulItem.RegionProfile = textModulItemInfo.RegionProfile;
            // TextModuleID is not assigned in this method, so the target keeps its own identifier
            // even if the info holds a different one.
            textModulItem.Creator = textModulItemInfo.Creator;
            textModulItem.CreateDate = textModulItemInfo.CreateDate;
            textModulItem.CreatorName = textModulItemInfo.CreatorName;
            textModulItem.Modifier = textModulItemInfo.Modifier;
            textModulItem.ModifyDate = textModulItemInfo.ModifyDate;
            textModulItem.ModifierName = textModulItemInfo.ModifierName;
            textModulItem.Remark = textModulItemInfo.Remark;
            textModulItem.TemplateSetDescriptions = textModulItemInfo.TemplateSetDescriptions;
            textModulItem.TemplateSetEntries = textModulItemInfo.TemplateSetEntries;
            textModulItem.TemplateSetHeaders = textModulItemInfo.TemplateSetHeaders;
            textModulItem.Language = textModulItemInfo.Language;
            textModulItem.IsActive = textModulItemInfo.IsActive;
            return textModulItem;
        }


        /// <summary>
        /// Builds a new ProposalDocumentInfo from the document's properties. ModifyDate is read
        /// from the member named _ModifyDate, and no creator or modifier name fields are copied,
        /// unlike in the text module mapping.
        /// </summary>
        public ProposalDocumentInfo ProposalDocumentToInfoMapping(ProposalDocument proposalDocument)
        {
            return new ProposalDocumentInfo
            {
                ProposalTextID = proposalDocument.ProposalTextID,
                Description = proposalDocument.Description,
                CanDoSubsequentialGenerationOfDocuments = proposalDocument.CanDoSubsequentialGenerationOfDocuments,
                ChangeTracker = proposalDocument.ChangeTracker,
                Company1ID = proposalDocument.Company1ID,
                Company2ID = proposalDocument.Company2ID,
                DocType = proposalDocument.DocType,
                InternalProposalID = proposalDocument.InternalProposalID,
                IsReleased = proposalDocument.IsReleased,
                Creator = proposalDocument.Creator,
                CreateDate = proposalDocument.CreateDate,
                Modifier = proposalDocument.Modifier,
                ModifyDate = proposalDocument._ModifyDate,
                Person1ID = proposalDocument.Person1ID,
                Person2ID = proposalDocument.Person2ID,
                Remark = proposalDocument.Remark,
                TemplateType = proposalDocument.TemplateType,
                TemplateName = proposalDocument.TemplateName,
                TemplateSet = proposalDocument.TemplateSet,
                Language = proposalDocument.Language,
                IsActive = proposalDocument.IsActive
            };
        }
    }
}
