/*
 * Post-processes generated TX Text Control documents and reads proposal data for document
 * generation. CheckLastCharForNewLine loads a document, possibly decompressing it first. It
 * narrows paragraph right indents against the width of a table cell in a caller's control. It then
 * trims text after a trailing newline and ends the document with a newline or, inside a table
 * cell, a "<*DT*>" marker, before saving it. SearchForNewElementsAndChangedQuantity compares item
 * quantities between the origin proposal and the current one through raw SQL and marks items as
 * new or quantity-changed. The remaining members are repository loads, a folder lookup, a
 * recursive template-tree search and two small queries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Threading;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Security;
using ZENSANIA.LeegooBuilder.Server.CrmGateway;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.Entities;
using Microsoft.EntityFrameworkCore;
using Proposal = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals.Proposal;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentsDataAccess
    {
        public byte[] CheckLastCharForNewLine(byte[] byteData, TXTextControl.ServerTextControl xtx, int startPosition, string message)
        {
            // A null input returns null before any text control is created.
            if (byteData == null)
            {
                return null;
            }

            TXTextControl.TableCell cell = null;
            var size = 0;
            // The caller's control only supplies the width to subtract from indents; without it,
            // cell stays null and indents are left untouched.
            if (xtx != null)
            {
                // Moving the caller's selection is what lets the following GetItem calls return
                // the table, cell and column at startPosition.
                xtx.Selection.Start = startPosition;

                cell = xtx.Tables.GetItem().Cells.GetItem();
                var columns = xtx.Tables.GetItem().Columns.GetItem();

                xtx.PageUnit = TXTextControl.MeasuringUnit.Twips;
                // The indent reduction is the usable page width minus the cell width, e.g. width
                // 11906, margins 1134 each and cell width 4000 give 11906 - 2268 - 4000 = 5638.
                size = Convert.ToInt32(xtx.PageSize.Width - (xtx.PageMargins.Left + xtx.PageMargins.Right)) - cell.Width;
            }

            using (var txControl = new TXTextControl.ServerTextControl())
            {
                txControl.Create();
                // Create may finish asynchronously, so the thread polls every 50 ms until the
                // control reports it is created; the wait has no time limit.
                while (!txControl.IsCreated)
                {
                    Thread.Sleep(50);
                }

                // A load failure is only reported to the user, and processing then continues on
                // the empty control, so an empty document is saved and returned.
                try
                {
                    // Compressed input must be inflated first, because Load expects the raw
                    // internal Unicode format.
                    if (CheckCompressed(byteData))
                    {
                        DecompressData(byteData, out var decompressedData);
                        byteData = decompressedData;
                    }

                    txControl.Load(byteData, TXTextControl.BinaryStreamType.InternalUnicodeFormat);
                }
                catch (Exception ex)
                {
                    DocumentShowMessages.DocGenMessageUserGenerate(_client, $"ERROR {message}{Environment.NewLine}{ex.Message} ThreadName: {Thread.CurrentThread.Name}");
                }

                if (cell != null)
                {
                    foreach (TXTextControl.Paragraph par in txControl.Paragraphs)
                    {
                        // With size 5638, an indent of 6000 becomes 362 and an indent of 3000
                        // becomes 0, as does any paragraph without a positive indent.
                        if (par.Format.RightIndent > 0 && par.Format.RightIndent - size > 0)
                        {
                            par.Format.RightIndent = par.Format.RightIndent - size;
                        }
                        else
                        {
                            par.Format.RightIndent = 0;
                        }
                    }
                }

                var chartrs = txControl.TextChars;
                // After the scan below, modify is false when a newline comes before any other
                // visible character, true when a non-space character outside a table is found
                // first, and null when that character lies in a table or the text is only spaces.
                bool? modify = null;
                var cellInitPossition = 0;

                // Scans backwards from the end and skips spaces; the first newline or non-space
                // character decides the case.
                for (int i = chartrs.Count - 1; i >= 0; i--)
                {
                    var thisChar = chartrs[i];
                    if (thisChar != null)
                    {
                        if (thisChar.Char == '\n')
                        {
                            modify = false;
                            cellInitPossition = i;
                            break;
                        }

                        if (thisChar.Char != ' ' && thisChar.Char != '\n')
                        {
                            // Placing the selection on the character lets Tables.GetItem tell
                            // whether it sits inside a table.
                            txControl.Selection.Start = thisChar.Number;
                            if (txControl.Tables.GetItem() != null)
                            {
                                break;
                            }

                            modify = true;
                            break;
                        }
                    }
                }

                var imagesList = txControl.Images?.ToList();
                // When a newline was found at index 0, cellInitPossition stays 0 and no trailing
                // characters are removed.
                if (cellInitPossition != 0)
                {
                    // Removes every character after the last newline, walking from the end, but
                    // keeps positions where an image starts so that inline images survive.
                    for (int i = chartrs.Count - 1; i > cellInitPossition; i --)
                    {
                        var thisChar = chartrs[i];
                        txControl.Selection.Start = i;
                        var thisImage = imagesList?.FirstOrDefault(x => x.InternalStart == i);
                        if (thisImage == null)
                        {
                            txControl.TextChars.Remove(thisChar);
                        }
                    }
                }

                // A document ending in ordinary text gets a newline appended, unless its last
                // character is in a table cell or already equals Environment.NewLine.
                if (modify == true)
                {
                    txControl.Selection.Length = 0;
                    txControl.Selection.Start = txControl.TextChars.Count - 1;
                    txControl.Selection.Length = 1;
                    var lastCharIsCell = txControl.Tables.Count > 0 ? txControl.Tables?.GetItem()?.Cells?.GetItem() : null;
                    if (lastCharIsCell == null)
                    {
                        if (txControl.Selection.Text != Environment.NewLine)
                        {
                            txControl.Selection.Start = txControl.Text.Length;
                            txControl.Selection.Length = 0;
                            txControl.Selection.Text = Environment.NewLine;
                        }
                    }
                }
                else
                {
                    txControl.Selection.Length = 0;
                    txControl.Selection.Start = txControl.TextChars.Count - 1;
                    txControl.Selection.Length = 0;
                    TXTextControl.TableCell lastCharIsCell = null;
                    if (txControl.Tables.Count > 0)
                    {
                        var tab = txControl.Tables?.GetItem();
                        lastCharIsCell = tab?.Cells?.GetItem();
                    }

                    if (lastCharIsCell != null)
                    {
                        txControl.Selection.Length = 0;
                        txControl.Selection.Start = txControl.Text.Length;
                        var field = txControl.TextFields.GetItem();
                        // With no text field at the end, the marker is typed directly in the
                        // Normal style.
                        if (field == null)
                        {
                            txControl.Selection.Text = "<*DT*>";
                            txControl.Selection.FormattingStyle = @"[Normal]";
                        }
                        else
                        {
                            var name = field.Name;
                            var text = field.Text;
                            // An empty field is dropped and replaced by the marker, because it has
                            // no text to restore.
                            if (string.IsNullOrEmpty(text))
                            {
                                txControl.TextFields.Remove(field, false);
                                txControl.Selection.Text = "<*DT*>";
                                txControl.Selection.FormattingStyle = @"[Normal]";
                            }
                            else if (txControl.TextFields.Remove(field, false))
                            {
                                txControl.Selection.Length = 0;
                                var initLengt = txControl.Selection.Start;
                                txControl.Selection.Text = " <*DT*>";
                                txControl.Selection.FormattingStyle = @"[Normal]";
                                txControl.Selection.Length = 0;
                                txControl.Selection.Start = initLengt;
                                var newField = new TXTextControl.TextField(text);
                                newField.Name = name;
                                txControl.TextFields.Add(newField);
                            }
                        }
                    }
                }

                // The document is always saved in the internal Unicode format, even if it was
                // compressed on input.
                txControl.Save(out byteData, TXTextControl.BinaryStreamType.InternalUnicodeFormat);

                return byteData;
            }
        }

        public TemplateSetHeaders GetTemplateSetHeader()
        {
            // Resolves the repository through the identity service on each call, like the two
            // loaders below.
            return _identityService.Repository<ITemplateSetHeadersRepository>().LoadWithoutLockedDocumentTemplate();
        }

        public TextModule GetTextModule()
        {
            return _identityService.Repository<ITextModuleRepository>().Load();
        }

        public TextModule LoadNormalDot()
        {
            return _identityService.Repository<ITextModuleRepository>().LoadNormalDot();
        }

        public Guid? SetOrCreateStandardFolder(ISysSettingsService sysSettingsService, Guid proposalID, string language, Guid currentUserID)
        {
            // A missing settings service or an empty setting means no standard folder is used, and
            // null is returned.
            var standardFolder = sysSettingsService?.GetParameterValue(SysSettingsParameter.StandardFolder);
            if (string.IsNullOrEmpty(standardFolder))
            {
                return null;
            }

            var folders = GetProposalDocumentsFolderInfoTree(proposalID, language).ToList();
            // The folder is matched only by exact, case-sensitive equality of its description with
            // the setting value; if none matches, it is created.
            var infoFolder = folders.FirstOrDefault(item => item.Description == standardFolder);
            if (infoFolder == null)
            {
                infoFolder = ExecuteCreateStandardFolder(standardFolder, proposalID, currentUserID);
            }

            return infoFolder.ProposalTextID;
        }

        public Dictionary<Guid, Enum> SearchForNewElementsAndChangedQuantity(Guid internalProposalID, int appendixTrackNumber)
        {
            var proposal = _identityService.Repository<IProposalsRepository>().LoadByPrimaryKey(internalProposalID);

            // A proposal without an origin has no earlier revision to compare against, so null is
            // returned rather than an empty dictionary.
            if (string.IsNullOrEmpty(proposal.ProposalIDOrigin))
            {
                return null;
            }

            var result = new Dictionary<Guid, Enum>();
            var dictFromFirstRevision = new Dictionary<Guid, double>();
            var dictFromLastRevision = new Dictionary<Guid, double>();
            var dictWithGuid = new Dictionary<Guid, Guid>();
            // Reads every item of the origin proposal, found by its BELEGID with single quotes
            // doubled. A null quantity counts as 0, and only the first row per item id is kept.
            using (var firstRevisionReader = new DataAccess.Persistence.Data.NullableReader.NullableDataReader(DataRepository.Provider.ExecuteDataSet(
                                      CommandType.Text,
                                      $"select KONFIG_BASE_ID, MENGE from dbo.KONFIG_BASE\r\n                WHERE KONFIG_BELEG_ID = (select KONFIG_BELEG_ID from dbo.KONFIG_BELEG WHERE BELEGID='{proposal.ProposalIDOrigin.Replace("'", "''")}')").CreateDataReader()))
            {
                while (firstRevisionReader.Read())
                {
                    var itemConfigId = firstRevisionReader.GetGuid(@"KONFIG_BASE_ID");
                    var quantity = firstRevisionReader.GetNullableDouble(@"MENGE") ?? 0;
                    if (!dictFromFirstRevision.ContainsKey(itemConfigId))
                    {
                        dictFromFirstRevision.Add(itemConfigId, quantity);
                    }
                }
            }

            // Reads the current proposal's items joined to their master rows, so SUMITEM is
            // available for each item.
            using (var lastRevisionReader = new DataAccess.Persistence.Data.NullableReader.NullableDataReader(DataRepository.Provider.ExecuteDataSet(
                       CommandType.Text,
                       $@"select dbo.KONFIG_BASE.KONFIG_BASE_ID, dbo.KONFIG_BASE.GUIDREF, dbo.KONFIG_BASE.MENGE, dbo.STAMM_BASE.SUMITEM from dbo.KONFIG_BASE, STAMM_BASE WHERE dbo.STAMM_BASE.STAMM_BASE_ID =  dbo.KONFIG_BASE.STAMM_BASE_ID
                AND KONFIG_BELEG_ID = '{proposal.InternalProposalID}'").CreateDataReader()))
            {
                while (lastRevisionReader.Read())
                {
                    var itemConfigId = lastRevisionReader.GetGuid(@"KONFIG_BASE_ID");
                    Guid? parentItemConfigId = null;
                    int? stamBaseSumItem = null;

                    // A GUIDREF or SUMITEM that cannot be read is treated as null instead of
                    // aborting the comparison.
                    try
                    {
                        parentItemConfigId = lastRevisionReader.GetNullableGuid(@"GUIDREF");
                    }
                    catch
                    {
                    }

                    try
                    {
                        stamBaseSumItem = lastRevisionReader.GetNullableInt32(@"SUMITEM");
                    }
                    catch
                    {
                    }

                    var quantity = lastRevisionReader.GetNullableDouble(@"MENGE") ?? 0;

                    // Items whose master row has a non-zero SUMITEM are excluded from both new and
                    // changed results.
                    if (stamBaseSumItem.HasValue && stamBaseSumItem != 0)
                    {
                        continue;
                    }

                    // GUIDREF links a current item to an origin item id. The first current item
                    // per GUIDREF records its quantity under that id and its own id in
                    // dictWithGuid. Items without a GUIDREF, and later items repeating one, are
                    // marked New.
                    if (parentItemConfigId != null && !dictFromLastRevision.ContainsKey(parentItemConfigId.Value))
                    {
                        dictFromLastRevision.Add(parentItemConfigId.Value, quantity);
                        if (!dictWithGuid.ContainsKey(parentItemConfigId.Value))
                        {
                            dictWithGuid.Add(parentItemConfigId.Value, itemConfigId);
                        }
                    }
                    else
                    {
                        result.Add(itemConfigId, ProposalRevision.ComponentChange.New);
                    }
                }
            }

            // Except compares whole key/quantity pairs, so only links whose origin item is missing
            // or whose quantity differs are visited. For example, GUIDREF A with quantity 2
            // against origin A with quantity 1 is reported as Quantity, keyed by the current
            // item's id.
            foreach (var (key, value) in dictFromLastRevision.Except(dictFromFirstRevision))
            {
                // dictWithGuid receives an entry whenever dictFromLastRevision does, so this
                // lookup finds the current item id.
                if (dictWithGuid.TryGetValue(key, out var quantityGuid))
                {
                    if (dictFromFirstRevision.TryGetValue(key, out var firstRevisionValue))
                    {
                        if (value != firstRevisionValue)
                        {
                            result.Add(quantityGuid, ProposalRevision.ComponentChange.Quantity);
                        }
                        else
                        {
                            result.Add(quantityGuid, ProposalRevision.ComponentChange.New);
                        }
                    }
                    else
                    {
                        result.Add(quantityGuid, ProposalRevision.ComponentChange.New);
                    }
                }
            }

            // Higher appendix track numbers run more of the fix passes, always from the highest
            // revision down to the first. Values of 1 or less run none, and only dictWithGuid is
            // passed, not result.
            if (appendixTrackNumber > 4)
            {
                FixGuidAtFoursRevisionComponentChanges(dictWithGuid);
                FixGuidThirdRevisionComponentChanges(dictWithGuid);
                FixGuidSecondRevisionComponentChanges(dictWithGuid);
                FixGuidFirstRevisionComponentChanges(dictWithGuid);
            }
            if (appendixTrackNumber == 4)
            {
                FixGuidThirdRevisionComponentChanges(dictWithGuid);
                FixGuidSecondRevisionComponentChanges(dictWithGuid);
                FixGuidFirstRevisionComponentChanges(dictWithGuid);
            }

            if (appendixTrackNumber == 3)
            {
                FixGuidSecondRevisionComponentChanges(dictWithGuid);
                FixGuidFirstRevisionComponentChanges(dictWithGuid);
            }
            
            if (appendixTrackNumber == 2)
            {
                FixGuidFirstRevisionComponentChanges(dictWithGuid);
            }

            return result;
        }

        private static DocumentSetTreeListHelperClass SearchParentDocumentSetTreeListHelperClass(DocumentSetTreeListHelperClass helperClass, DocumentSetTreeListHelperClass parentTemplate, DocumentSetTreeListHelperClass helperInnerClass)
        {
            // Depth-first search of the template tree; Children of the node passed in must not be
            // null.
            foreach (var child in helperClass.Children)
            {
                // A direct child matching the parent template id returns at once and ends this
                // level's search.
                if (child.InternalTemplateID == helperInnerClass.Parent_TemplateID)
                {
                    parentTemplate = child;
                    return parentTemplate;
                }

                if (child.Children?.Count > 0)
                {
                    // A match found deeper is carried along but does not stop the loop. A later
                    // direct-child match or deeper match therefore replaces it, and parentTemplate
                    // is returned unchanged when nothing matches.
                    parentTemplate = SearchParentDocumentSetTreeListHelperClass(child, parentTemplate, helperInnerClass);
                }
            }

            return parentTemplate;
        }

        public string GetGlobalAttributValue(Proposal proposal, string configurator, string attributeName, string language)
        {
            // The attribute definition is picked with TOP (1) from the first configurator with the
            // given code and the given attribute name. Both strings have single quotes doubled; a
            // null value becomes an empty literal.
            var dataSet = DataRepository.Provider.ExecuteDataSet(
                CommandType.Text,
                $"select TDATA from KONFIG_DATAGLOBAL WHERE KONFIG_BELEG_ID = '{proposal.InternalProposalID}' and FO_MERKMALDEF_ID = (Select TOP (1) FO_MERKMALDEF_ID from FO_MERKMALDEF WHERE FO_CONFIGURATORKP_ID = (select TOP (1) FO_CONFIGURATORKP_ID from FO_CONFIGURATORKP WHERE KFCODE = '{configurator?.Replace("'", "''")}' ) and NAME = '{attributeName?.Replace("'", "''")}')");
            var tmp = new List<string>();
            using (var reader = new DataAccess.Persistence.Data.NullableReader.NullableDataReader(dataSet.CreateDataReader()))
            {
                while (reader.Read())
                {
                    tmp.Add(reader.GetNullableString("TDATA"));
                }
            }

            // Every TDATA row stored for that attribute on the proposal is joined with commas, so
            // several rows produce one comma-separated string.
            return tmp.StringJoin(',');
        }

        public List<SetDescriptionHelperClass> LoadDescriptions(Guid setId, Guid? templateId = null)
        {
            // The context lives only for this call, and AsNoTracking keeps the loaded rows
            // detached, since they are only copied into helper objects.
            using (var dba = _dbFactory.Create())
            {
                // Without a template id, only set-level comments (those with no text module) are
                // returned, not those of every template in the set.
                var description = templateId.HasValue
                        ? dba.STAMM_DGCOMMENT.AsQueryable().AsNoTracking().Where(x => x.STAMM_DGTEMPLATEKP_ID == setId && x.STAMM_DGTEXTMODULE_ID == templateId).ToList()
                        : dba.STAMM_DGCOMMENT.AsQueryable().AsNoTracking().Where(x => x.STAMM_DGTEMPLATEKP_ID == setId && x.STAMM_DGTEXTMODULE_ID == null).ToList();
                var desc = new List<SetDescriptionHelperClass>();
                // Each comment row is mapped one-to-one, in query order, and an empty query yields
                // an empty list rather than null.
                description.ForEach(
                    x =>
                        {
                            desc.Add(
                                new SetDescriptionHelperClass
                                    {
                                         Id  = x.STAMM_DGCOMMENT_ID,
                                         SetId = x.STAMM_DGTEMPLATEKP_ID,
                                         TemplateId = x.STAMM_DGTEXTMODULE_ID,
                                         Language = x.LANGUAGE,
                                         Remark = x.TCOMMENT
                                     });
                        });
                return desc;
            }
        }
    }
}
