/*
 * Reads proposal-level document data from the database: the proposal's default folder container,
 * created on demand from a system setting, and the attribute definitions for a display language.
 * Each method opens its own context from _dbFactory and reads with AsNoTracking. On any exception
 * it logs and returns null instead of throwing, so callers must treat null as failure. The methods
 * share no state and need no call order.
 */
using System.Data;
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Security;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Helper;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.MailSender;
using ZENSANIA.MailSender.Enums;
using Microsoft.EntityFrameworkCore;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentCreatorRepository
    {
        #region public

        public async Task<Guid?> SetDefaultDocumentFolder(Guid proposalId)
        {
            try
            {
                await using var db = _dbFactory.Create();
                // The setting is matched against the upper-cased enum name, so the stored
                // PARAMETER must be upper case to be found.
                var defaultFolderSetting = await db.SYS_SETTINGS.AsNoTracking().FirstOrDefaultAsync(x => x.PARAMETER == SysSettingsParameter.StandardFolder.ToString().ToUpper());

                if (defaultFolderSetting == null || string.IsNullOrWhiteSpace(defaultFolderSetting.VALUE))
                    return null;

                // A folder is matched by category, title equal to the setting value, and proposal;
                // an existing one is reused rather than created again.
                var folder = await db.ProposalDocument.AsNoTracking().FirstOrDefaultAsync(x => (int)x.Category == (int)DocumentCategory.FolderContainer && x.Title == defaultFolderSetting.VALUE && x.ProposalID == proposalId);

                if (folder != null)
                    return folder.ProposalDocumentID;

                folder = new ProposalDocument() { ProposalID = proposalId, Category = DocumentCategory.FolderContainer, Title = defaultFolderSetting.VALUE };
                await db.ProposalDocument.AddAsync(folder);
                await db.SaveChangesAsync();
                // The id is read only after SaveChangesAsync, so the newly added folder's ID is
                // returned.
                return folder.ProposalDocumentID;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
        }

        public async Task<Dictionary<string, AttributeInfo>> GetProposalAttributes(string displayLanguage)
        {
            try
            {
                using var db = _dbFactory.Create();

                var merkmale = await db.FO_MERKMALDEFDICTIONARY.AsNoTracking().Where(x => x.SPRACHE == displayLanguage).ToListAsync();

                // An empty dictionary means no entries exist for this language; null is kept for
                // errors.
                if (!merkmale.Any())
                    return new Dictionary<string, AttributeInfo>();

                var attributeIds = merkmale.Select(x => x.MERKMALID).Distinct().ToList();

                var attributes = await db.DLF_MERKMAL.AsNoTracking().Where(x => attributeIds.Contains(x.MERKMALID)).ToListAsync();

                var dictAi = new Dictionary<string, AttributeInfo>();

                foreach (var attribute in attributes)
                {
                    var ai = new AttributeInfo()
                    {
                        AttributeId = attribute.MERKMALID,
                        Attribute = merkmale.FirstOrDefault(x => x.MERKMALID == attribute.MERKMALID)?.DEF ?? attribute.DEF,
                        AttrType = string.Empty,
                        RefTable = string.Empty,
                        TranslatableAttribute = merkmale.Any(x => x.MERKMALID == attribute.MERKMALID && ((TextType)x.TyTransText).HasFlag(TextType.Description))
                    };

                    // Add throws on a repeated id; the catch below turns that into a null result.
                    dictAi.Add(ai.AttributeId, ai);
                }
                return dictAi;
            }
            catch (Exception ex)
            {
                _logger.Error(ex);
                return null;
            }
        }

        #endregion
    }
}
