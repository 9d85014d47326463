/*
 * Converts text-module items and proposal documents into their Info objects, and copies edited
 * Info values back onto an existing text-module item. Each mapping copies properties one by one.
 * The forward mappings add derived display values: a size string in megabytes, and a profile name
 * looked up in the RegionProfiles given to the constructor. Any null argument makes a method
 * return null without doing anything else.
 */
using System;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public class ConvertToInfoClass
    {
        /// <summary>
        /// The stored profiles are read only by ProposalDocumentToInfoMapping, for the profile name
        /// lookup.
        /// </summary>
        public ConvertToInfoClass(System.RegionProfiles regionProfiles)
        {
            RegionProfiles = regionProfiles;
        }

        private System.RegionProfiles RegionProfiles { get; set; }

        /// <summary>
        /// Builds a new Info object on every call. A null item yields null.
        /// </summary>
        public TextModulItemInfo TextModulItemToInfoMapping(TextModulItem textModulItem)
        {
            if (textModulItem == null)
            {
                return null;
            }
            // DocumentLength is formatted with four decimals in the current culture. For example,
            // 1,572,864 bytes becomes 1536 after one division and 1.5 after the second, giving
            // "1.5000 MB". Missing file data yields an empty string.
            TextModulItemInfo textModulItemInfo = new TextModulItemInfo
            {
                Description = textModulItem.Description,
                ChangeTracker = textModulItem.ChangeTracker,
                DocType = textModulItem.DocType,
                FileExtension = textModulItem.FileExtension,
                IsSubsequent = textModulItem.IsSubsequent,
                ProfileID = textModulItem.ProfileID,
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
                IsActive = textModulItem.IsActive,
                MultipleCallableFlag = textModulItem.MultipleCallableFlag,
                DocumentLength = textModulItem.FileData != null ? $"{B2MB(textModulItem.FileData.Length):F4} MB" : ""
            };

            return textModulItemInfo;
        }

        /// <summary>
        /// Divides by 1024 twice in float arithmetic, so the value carries single precision before
        /// Math.Round cuts it to four places. For example, 524,288 bytes gives 0.5.
        /// </summary>
        private static double B2MB(long bytes)
        {
            return Math.Round(((bytes / 1024f) / 1024f), 4);
        }

        /// <summary>
        /// Writes into the passed item and returns that same instance. If either argument is null,
        /// it returns null and leaves the item untouched.
        /// </summary>
        public TextModulItem TextModulItemInfoToTextModulItemMapping(TextModulItem textModulItem, TextModulItemInfo textModulItemInfo)
        {
            if (textModulItem == null)
            {
                return null;
            }

            if (textModulItemInfo == null)
            {
                return null;
            }

            // The ID is taken from the Info object only when the item has none, so an existing ID
            // is never overwritten.
            if (textModulItem.TextModuleID == Guid.Empty)
            {
                textModulItem.TextModuleID = textModulItemInfo.TextModuleID;
            }
            // DocumentLength is not copied back because it only exists as a derived display value.
            // The item's FileData is not touched here.
            textModulItem.Description = textModulItemInfo.Description;
            textModulItem.ChangeTracker = textModulItemInfo.ChangeTracker;
            textModulItem.DocType = textModulItemInfo.DocType;
            textModulItem.FileExtension = textModulItemInfo.FileExtension;
            textModulItem.IsSubsequent = textModulItemInfo.IsSubsequent;
            textModulItem.ProfileID = textModulItemInfo.ProfileID;
            textModulItem.RegionProfile = textModulItemInfo.RegionProfile;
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
            textModulItem.MultipleCallableFlag = textModulItemInfo.MultipleCallableFlag;
            return textModulItem;
        }

        /// <summary>
        /// Returns null for a null document. Otherwise it copies the fields and then resolves the
        /// profile name.
        /// </summary>
        public ProposalDocumentInfo ProposalDocumentToInfoMapping(ProposalDocument proposalDocument)
        {
            if (proposalDocument == null)
            {
                return null;
            }

            ProposalDocumentInfo proposalDocumentInfo = new ProposalDocumentInfo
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
                IsActive = proposalDocument.IsActive,
                SecondLanguage = proposalDocument.SecondLanguage,
                ProfileID = proposalDocument.ProfileID
            };

            // With a ProfileID, the name of the first matching region profile is used. If that ID
            // has no match, FirstOrDefault yields null, so Profile becomes null rather than empty.
            // Without a ProfileID, Profile is an empty string.
            if (proposalDocument?.ProfileID != null)
            {
                var temp = RegionProfiles.FirstOrDefault(x => x.ProfileID == proposalDocument.ProfileID);
                proposalDocumentInfo.Profile = temp?.Name;
            }
            else
            {
                proposalDocumentInfo.Profile = string.Empty;
            }

            return proposalDocumentInfo;
        }
    }
}
