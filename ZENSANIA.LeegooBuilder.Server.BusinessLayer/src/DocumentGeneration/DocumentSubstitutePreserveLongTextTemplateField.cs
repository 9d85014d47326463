/*
 * Replaces a bracketed preserve-long-text placeholder with a stored long-text document of a
 * catalog element. InsertPreserveLongTextForTemplate loads the formatted content into the text
 * control, and GetTextPreserve returns it as unformatted text. Both read the bracket arguments as
 * catalog id, text element type and optional language. They pass the catalog id through
 * SubstituteCatalougeId, which resolves a ':' suffix from proposal or project data, then try
 * languages in the order DocumentPreserveLanguageFallback gives until content is found. After
 * formatted text is inserted, the long-text fields inside it are substituted in turn through
 * DocumentSubstituteLongTextFields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    internal class DocumentSubstitutePreserveLongTextTemplateField
    {
        /// <summary>
        /// Re-created on each successful insert that has a configuration tree item, and only read
        /// right after it is set.
        /// </summary>
        DocumentSubstituteLongTextFields documentSubstituteLongTextFields;

        /// <summary>
        /// Supplies the identity service, repositories, default language and long-text loading used
        /// by both public methods.
        /// </summary>
        private DocumentsDataAccess documentsDataAccess { get; set; }

        public DocumentSubstitutePreserveLongTextTemplateField(DocumentsDataAccess documentsDataAccess)
        {
            this.documentsDataAccess = documentsDataAccess;
        }

        /// <summary>
        /// Inserts the long text at the field's place in the body, or in headerFooter when one is
        /// given. On every path that ends without an exception the field is removed from
        /// textFieldCollection. Warnings go to the client for an unknown type, an unknown catalog
        /// id, an element missing at the proposal's reference date, or a missing document.
        /// </summary>
        public void InsertPreserveLongTextForTemplate(IClientCommunicationService Client,
                                                       ServerTextControl tx,
                                                       TextField textField,
                                                       Proposal proposal,
                                                       TreeStructureItem<ConfigurationItem> configTreeItem,
                                                       ref TextFieldCollection textFieldCollection,
                                                       LangSetting languages,
                                                       SysCodes sysCodes,
                                                       ref TimeSpan textControlTimeSpan,
                                                       HeaderFooter headerFooter = null)
        {
            Stopwatch gesamtTime = new Stopwatch();
            DocumentShowMessages.DocGenMessageRepetitionArea(Client, "InsertPreserveLongTextForTemplate  Begin: (" + System.Threading.Thread.CurrentThread?.Name + ")");
            // Insertion point just before the field, the field's start shifted down by one. It is
            // kept because the field is removed before content is loaded there.
            int pos = textField.Start - 1;
            if (headerFooter != null)
            {
                // Length is cleared before Start is set so the selection is an empty caret at pos.
                headerFooter.Selection.Length = 0;
                headerFooter.Selection.Start = pos;
            }
            else
            {
                tx.Selection.Length = 0;
                tx.Selection.Start = pos;
            }

            if (headerFooter != null)
            {
                Common.CommonTypes.DocumentGeneratorClasses.DocumentSetTextFieldColor.SetTextFieldColor(headerFooter, textField, DocumentGeneratorProperties.ChangeFieldColor);
            }
            else
            {
                Common.CommonTypes.DocumentGeneratorClasses.DocumentSetTextFieldColor.SetTextFieldColor(tx, textField, DocumentGeneratorProperties.ChangeFieldColor);
            }
            // Arguments sit between the first '[' and the first ']', separated by commas; e.g.
            // "X[ABC:PROPOSAL.Number, SPEC, EN]" yields "ABC:PROPOSAL.Number", " SPEC" and " EN".
            // Text lacking either bracket, or with ']' before '[', makes Substring throw, and
            // nothing in this method catches it.
            int pos1 = textField.Text.IndexOf('[');
            int pos2 = textField.Text.IndexOf(']');
            string[] subString = textField.Text.Substring(pos1 + 1, pos2 - (pos1 + 1)).Split(',');

            // Stays empty when there is no first argument; otherwise it is resolved and
            // upper-cased before the element lookup.
            string catalogID = "";
            if(ArrayExtensions.TryGetElementOrDefault<string>(subString,0, "", out var catalogID1))
            {
                catalogID = SubstituteCatalougeId(documentsDataAccess.IdentityService, catalogID1.Trim(), proposal, sysCodes);
                catalogID = catalogID.ToUpper();
            }
            // Stays 0 when the second argument is missing; otherwise its trimmed, upper-cased
            // short text is mapped to a code in SysCodes group TEXTBAUSTEINART, and a result of 0
            // triggers the warning below.
            int textElementType = 0;
            if(ArrayExtensions.TryGetElement(subString,1, out var textElementType1))
            {
                textElementType = SubstituteFromSysCodes.SubstituteDevsToLfdnrFromSysCodes(textElementType1.Trim().ToUpper(), sysCodes, "TEXTBAUSTEINART"); 
            }
             
            string firstLanguage = "";
            if (ArrayExtensions.TryGetElementOrDefault< string>(subString, 2, "", out firstLanguage))
            {
                firstLanguage = firstLanguage.Trim();
            }

            // The warning and the field's removal do not end the method; with type 0 it still goes
            // on to look up the element and load documents.
            if (textElementType == 0)
            {
                #region WarningMessage
                string message = $"WARNING in Methode InsertPreserveLongTextForTemplate (TextElementType {textElementType1} not exists in SubstitutionField {textField.Text})";

                DocumentShowMessages.CreateDocumentGeneratorMessages(
                    Client,
                    message,
                    DocumentGeneratorOfDetailMessagesEnums.OfDetails.Med);
                if (textField != null)
                {
                    textFieldCollection?.Remove(textField);
                }
                #endregion
            }

            // Covers both a missing and a blank third argument, since a blank one was trimmed to
            // empty.
            if (firstLanguage == string.Empty)
            {
                firstLanguage = languages.First;
            }
            // A null or empty result is treated as an unknown catalog id.
            string elementID = documentsDataAccess.LoadElementForCatalogId(catalogID);

            if (string.IsNullOrEmpty(elementID))
            {
                #region WarningMessage
                string message = $"WARNING in Methode InsertPreserveLongTextForTemplate (CatalogID {catalogID} not exists in SubstitutionField {textField.Text})";

                DocumentShowMessages.CreateDocumentGeneratorMessages(
                    Client,
                    message,
                    DocumentGeneratorOfDetailMessagesEnums.OfDetails.Med);
                if (textField != null)
                {
                    textFieldCollection?.Remove(textField);
                }
                #endregion
            }
            else
            {
                // A non-empty id that is not in GUID format makes this constructor throw a
                // FormatException.
                Guid elementidGuid = new Guid(elementID);

                // Loads the element version valid at the proposal's reference date; null means
                // none is valid then.
                Element element = documentsDataAccess.IdentityService
                                                        .Repository<IElementsRepository>()
                                                        .LoadByInternalElementID(elementidGuid, proposal.ReferenceDate);
                if (element != null)
                {
                    ElementDocumentItem documentItem = null;

                    IElementDocumentsRepository documentsProvider = documentsDataAccess.IdentityService
                                                                                            .Repository<IElementDocumentsRepository>();
                    string defaultLanguage = documentsDataAccess.GetDefaultLanguage();
                    // Tries the field language, the two document languages and the default in the
                    // order the fallback helper yields. The first language whose load returns a
                    // non-empty list wins, and its first item is used.
                    foreach (string lang in DocumentPreserveLanguageFallback.GetLanguagesToTry(firstLanguage, languages.First, languages.Second, defaultLanguage))
                    {
                        DocumentShowMessages.DocGenMessageAll(Client,
                                                               "LoadReferenceLongtextForComponent  Begin: " + System.Threading.Thread.CurrentThread?.Name);

                        ElementDocuments documents = documentsProvider.Load(element.InternalElementID, lang, textElementType);

                        DocumentShowMessages.DocGenMessageAll(Client,
                                                               "LoadReferenceLongtextForComponent  End: " + System.Threading.Thread.CurrentThread?.Name);
                        if (documents != null && documents.Count > 0)
                        {
                            documentItem = documents.FirstOrDefault<ElementDocumentItem>();
                            if (documentItem != null) break;
                        }

                    }

                    if (documentItem != null)
                    {
                        // Only clearing and removing the field are timed here; the load below adds
                        // its own time through the ref parameter.
                        gesamtTime.Start();
                        textField.Text = "";
                        textFieldCollection.Remove(textField);
                        gesamtTime.Stop();
                        // The selection is set again after the field is removed so the long text
                        // lands at the field's former position in the same document part.
                        if (headerFooter != null)
                        {
                            headerFooter.Selection.Length = 0;
                            headerFooter.Selection.Start = pos;
                        }
                        else
                        {
                            tx.Selection.Length = 0;
                            tx.Selection.Start = pos;
                        }


                        // Loads the document's file data at the selection, or into headerFooter
                        // when given, and adds its time to textControlTimeSpan; the label names
                        // the element for messages.
                        documentsDataAccess.LoadLongTextAndDeleteLastCF(tx, documentItem.FileData, "PreserveLongText Element: " + element.ElementID, string.Empty, headerFooter, ref textControlTimeSpan);



                        DocumentShowMessages.DocGenMessageAll(Client, "SubstituteLongText.SubstituteLongTextFields2 Begin: " + System.Threading.Thread.CurrentThread?.Name);

                        // Without a tree item, the first child of the proposal configuration's
                        // root item is used. Any null link in that chain leaves it null, and
                        // nested substitution is then skipped.
                        if (configTreeItem == null)
                        {
                            configTreeItem = proposal?
                                                .Configuration?
                                                .Root?
                                                .RootTreeItem?
                                                .Children?
                                                .FirstOrDefault();
                        }


                        if (configTreeItem != null)
                        {
                            // The inserted long text can itself contain long-text fields, so they
                            // are substituted now with the same proposal, languages and target
                            // part.
                            documentSubstituteLongTextFields = new DocumentSubstituteLongTextFields(new CheckSubstitutionFieldSyntax(documentsDataAccess.CachingService, documentsDataAccess.CustomDefinitionsService), documentsDataAccess);

                            documentSubstituteLongTextFields.SubstituteLongTextFields(Client, tx, proposal,
                                                                                      "", configTreeItem,
                                                                                      languages, sysCodes, headerFooter,
                                                                                      ref textControlTimeSpan);
                        }



                        DocumentShowMessages.DocGenMessageAll(Client, "SubstituteLongText.SubstituteLongTextFields2 End: " + System.Threading.Thread.CurrentThread?.Name);
                    }
                    else
                    {
                        #region ErrorMessage
                        string message = $"WARNING in Methode InsertPreserveLongTextForTemplate (LongText from Element {element.ElementID} for LongTextPreserve[{catalogID},{textElementType1}] not exists)";

                        // Sent as an error, whereas the other failure cases go out as
                        // medium-detail messages.
                        DocumentShowMessages.DocGenMessageError(Client, message);
                        if (textField != null)
                        {
                            textFieldCollection?.Remove(textField);
                        }
                        #endregion
                    }
                }
                else
                {
                    string message = $"WARNING in Methode InsertPreserveLongTextForTemplate (Element for CatalogID {catalogID} not exists at reference date in SubstitutionField {textField.Text})";

                    DocumentShowMessages.CreateDocumentGeneratorMessages(
                        Client,
                        message,
                        DocumentGeneratorOfDetailMessagesEnums.OfDetails.Med);
                    textFieldCollection?.Remove(textField);
                }
            }
            DocumentShowMessages.DocGenMessageRepetitionArea(Client, "InsertPreserveLongTextForTemplate  End: (" + System.Threading.Thread.CurrentThread?.Name + ")");
            // Adds only the field-removal time measured above; the stopwatch stays at zero on
            // paths that never reach the insert.
            textControlTimeSpan = textControlTimeSpan.Add(gesamtTime.Elapsed);
        }



        /// <summary>
        /// Returns the unformatted long text for an argument of the form "[catalogId, type,
        /// language]". It returns an empty string when no fallback language has text or an
        /// exception without the error marker occurs. It touches no text control or field
        /// collection.
        /// </summary>
        public string GetTextPreserve(
            IClientCommunicationService client,
            Proposal proposal,
            string argument,
            TextRepetitionAreaItem textRepetitionAreaItem,
            string firstLanguage,
            string secondLanguage,
            SysCodes sysCodes,
            ref TimeSpan textControlTimeSpan)
        {
            try
            {
                int pos1 = argument.IndexOf('[');
                int pos2 = argument.IndexOf(']');
                string[] subString = argument.Substring(pos1 + 1, pos2 - (pos1 + 1)).Split(',');
                // Missing arguments default to empty; an empty catalog id is passed on as is.
                ArrayExtensions.TryGetElementOrDefault<string>(subString, 0, "", out var catalogID);
                catalogID = SubstituteCatalougeId(documentsDataAccess.IdentityService, catalogID.Trim(), proposal, sysCodes);
                catalogID = catalogID.ToUpper();
                ArrayExtensions.TryGetElementOrDefault<string>(subString, 1, "", out var subElementTypString);
                subElementTypString = subElementTypString.Trim().ToUpper();

                // The third argument defaults to firstLanguage; a blank one stays blank after
                // trimming and is left to the fallback order.
                ArrayExtensions.TryGetElementOrDefault<string>(subString, 2, firstLanguage, out var language);
                language = language.Trim();

                // The type comes from a short text in group TEXTBAUSTEINART, matched
                // case-insensitively (1 when nothing matches). Without a second argument it comes
                // from Option4 of the repetition area item, and otherwise it is 1. E.g. no second
                // argument and Option4 "3" gives type 3.
                int subElementTyp = 1;
                if (subElementTypString != "")
                {
                    subElementTyp = sysCodes.FirstOrDefault(x => (x.DataGroup == "TEXTBAUSTEINART")
                                                                    && (x.ShortText.Equals(subElementTypString, StringComparison.InvariantCultureIgnoreCase)))?.Code ?? 1;
                }
                else
                {
                    if ((textRepetitionAreaItem?.Option4 != null)
                        && (textRepetitionAreaItem?.Option4 != ""))
                    {
                        // A non-numeric Option4 makes Convert throw; the catch below reports it
                        // and returns empty.
                        subElementTyp = Convert.ToInt32(textRepetitionAreaItem.Option4);
                    }
                }

                // A code of 0 is reported here but replaced by 1 right after, so loading still
                // goes ahead with type 1.
                if (subElementTyp == 0)
                {
                    #region WarningMessage
                    string message = $"WARNING in Methode GetTextPreserve (TextElementType {subElementTypString} not exists in SubstitutionField {argument})";

                    DocumentShowMessages.DocGenMessageError(client, message);
                    #endregion
                }
                if (subElementTyp == 0) subElementTyp = 1;

                string textPreserve = string.Empty;
                string defaultLanguage = documentsDataAccess.GetDefaultLanguage();
                var languagesToTry = DocumentPreserveLanguageFallback.GetLanguagesToTry(language, firstLanguage, secondLanguage, defaultLanguage).ToList();

                // Stops at the first non-empty text; only the final attempt gets
                // isLastFallbackLanguage set to true.
                for (int fallbackIndex = 0; fallbackIndex < languagesToTry.Count; fallbackIndex++)
                {
                    bool isLastFallbackLanguage = fallbackIndex == languagesToTry.Count - 1;
                    textPreserve = documentsDataAccess.LoadUnformatedTextPreserve(
                        proposal,
                        catalogID,
                        subElementTyp,
                        languagesToTry[fallbackIndex],
                        ref textControlTimeSpan,
                        sysCodes,
                        isLastFallbackLanguage);
                    if (!string.IsNullOrEmpty(textPreserve)) break;
                }
                return textPreserve;
            }
            catch (Exception exc)
            {
                // Exceptions whose message contains "ERROR in Methode" are rethrown unchanged; any
                // other becomes a warning for the client and an empty result.
                if (exc.Message.Contains("ERROR in Methode"))
                {
                    throw;
                }
                string message = "WARNING in Methode GetTextPreserve in SubstitutionField " + argument + Environment.NewLine + exc.Message;

                DocumentShowMessages.DocGenMessageError(client, message);
                return string.Empty;
            }
        }
        /// <summary>
        /// Replaces the part of a catalog id from the first ':' to its end with the value of the
        /// proposal or project field it names. Ids without ':', or calls without a proposal, come
        /// back unchanged.
        /// </summary>
        private static string SubstituteCatalougeId(IIdentityService identityService, string catalougeId, Proposal proposal, SysCodes sysCodes)
        {
            if (!catalougeId.Contains(":"))
            {
                return catalougeId;
            }
            if (proposal == null)
            {
                return catalougeId;
            }
            // The parts after the first ':' are split on '.', so "ABC:PROPOSAL.Number" gives
            // ["PROPOSAL", "Number"]. Split always yields at least one part, so index 0 exists.
            string[] keyParts = catalougeId.Substring(catalougeId.IndexOf(':')).Substring(1).Split('.');
            ArrayExtensions.TryGetElement(keyParts, 0, out var propertyKeyString);
            string result = "";
            // An unknown key, or a known key with no field part, leaves result empty, so the
            // suffix is simply dropped: "ABC:OTHER.X" becomes "ABC".
            switch (propertyKeyString.ToUpper())
            {
                case "PROPOSAL":
                    ArrayExtensions.TryGetElement(keyParts, 1, out var fieldname);
                    
                    if (keyParts.Length == 2)
                    {
                        result = SubstituteProposal.GetProposalField(fieldname, proposal, sysCodes, Common.CommonTypes.Substitution.SysCodesSubstituteModeEnums.SubstituteMode.ByShortText).ToString();
                    }
                    else if (keyParts.Length >= 3)
                    {
                        ArrayExtensions.TryGetElement(keyParts, 2, out var subFieldName);
                        result = SubstituteProposal.GetProposalSubField(fieldname, subFieldName, proposal, sysCodes, Common.CommonTypes.Substitution.SysCodesSubstituteModeEnums.SubstituteMode.ByShortText, DocumentGeneratorRepresentUniCodeAdress.IsUniCodeSupplierModeCommandEnabled, DocumentGeneratorRepresentUniCodeAdress.IsUniCodeCustomerModeCommandEnabled).ToString();
                    }
                    break;
                case "PROJECT":
                    // The project is loaded on demand and stored on the proposal, so later calls
                    // reuse it. Without a project id, Project stays null and is passed on as null.
                    if (proposal.Project == null)
                    {
                        if (proposal.InternalProjectID.HasValue)
                        {
                            proposal.Project = identityService.Repository<IProjectsRepository>().LoadByPrimaryKey(proposal.InternalProjectID.Value);
                        }
                    }

                    if (keyParts.Length == 2)
                    {
                        result = SubstituteProject.GetProjectField(identityService, keyParts[1], proposal.Project, sysCodes, Common.CommonTypes.Substitution.SysCodesSubstituteModeEnums.SubstituteMode.ByShortText).ToString();
                    }
                    else if (keyParts.Length >= 3)
                    {
                        // Sub-fields receive the whole keyParts array and the proposal rather than
                        // single field names.
                        result = SubstituteProject.GetProjectSubField(identityService, keyParts, proposal, sysCodes, Common.CommonTypes.Substitution.SysCodesSubstituteModeEnums.SubstituteMode.ByShortText);
                    }
                    break;
            }
            // Replace acts on every occurrence of the suffix text; e.g. "ABC:PROPOSAL.Number" with
            // result "42" becomes "ABC42".
            string text = catalougeId.Substring(catalougeId.IndexOf(':'));
            catalougeId = catalougeId.Replace(text, result);
            return catalougeId;
        }
    }
}
