/*
 * Connects document generation to the repositories that _identityService hands out. It saves and
 * reloads proposal and project document trees, reads template set headers, checks and loads long
 * texts for configuration items and elements, and turns stored binary text documents into plain
 * text with a ServerTextControl. Before saving, the tree methods first rewrite each node's Parent
 * and SequentialNumber from its position in the tree, and GetProjectDocumentsInfoTree rebuilds a
 * tree from headers sorted by that number. The text-loading methods add the time spent in
 * TextControl to a TimeSpan the caller passes by ref, and they report progress and problems
 * through _client.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Autofac;
using ZENSANIA.EntityHelpers;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using PrismCompatibility;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentsDataAccess
    {
        /// <summary>
        /// Save Information about Proposal Documents
        /// </summary>
        /// <param name="proposalDocumentsTree">List of all Proposal Documents</param>
        public void SaveProposalDocumentsInfoTree(ProposalDocumentsTree proposalDocumentsTree)
        {
            // ToList takes a snapshot of the items first. Each item is then found again in the
            // tree by reference identity, so two documents with equal values are never mixed up
            // when the parent link and position are written back.
            proposalDocumentsTree.ToList().ForEach(item =>
            {
                var treeStructureItem = proposalDocumentsTree.FindInBreadth(node => ReferenceEquals(node.Value, item));

                // A parent node whose Value is null marks a top-level document. Any other parent
                // supplies the ProposalTextID that is stored as this document's Parent.
                if (treeStructureItem.Parent.Value != null)
                {
                    treeStructureItem.Value.Parent = treeStructureItem.Parent.Value.ProposalTextID;
                    // The order number is relative to the parent: a parent at absolute index 3 and
                    // its child at absolute index 5 give SequentialNumber 2.
                    treeStructureItem.Value.SequentialNumber = treeStructureItem.AbsoluteIndex - treeStructureItem.Parent.AbsoluteIndex;
                }
                else
                {
                    treeStructureItem.Value.Parent = null;
                    // Top-level documents keep their absolute index as their order number, so the
                    // root entries and the children of one parent are numbered on different
                    // scales.
                    treeStructureItem.Value.SequentialNumber = treeStructureItem.AbsoluteIndex;
                }
            });

            // The repository receives the whole tree only after every node's Parent and
            // SequentialNumber have been set, so the saved order matches the tree as it is now.
            _identityService.Repository<IProposalDocumentsRepository>().Save(proposalDocumentsTree);
        }


        /// <summary>
        /// Save Information about Project Documents
        /// </summary>
        /// <param name="projectDocumentsTree">List of all Project Documents</param>
        public void SaveProjectDocumentsInfoTree(ProjectDocumentsTree projectDocumentsTree)
        {
            projectDocumentsTree.ToList().ForEach(item =>
            {
                // Works the same way as the proposal tree, except that the parent link is taken
                // from ProjectTextID.
                var treeStructureItem = projectDocumentsTree.FindInBreadth(node => ReferenceEquals(node.Value, item));

                if (treeStructureItem.Parent.Value != null)
                {
                    treeStructureItem.Value.Parent = treeStructureItem.Parent.Value.ProjectTextID;
                    // Example: a child at absolute index 7 under a parent at index 4 is saved with
                    // SequentialNumber 3.
                    treeStructureItem.Value.SequentialNumber = treeStructureItem.AbsoluteIndex - treeStructureItem.Parent.AbsoluteIndex;
                }
                else
                {
                    // As in the proposal tree, a document moved to the top level loses its old
                    // parent link before the save.
                    treeStructureItem.Value.Parent = null;
                    treeStructureItem.Value.SequentialNumber = treeStructureItem.AbsoluteIndex;
                }
            });

            // A single save call persists the whole project tree after all of its links have been
            // recomputed.
            _identityService.Repository<IProjectDocumentsRepository>().Save(projectDocumentsTree);
        }




        /// <summary>
        /// Reverses SaveProjectDocumentsInfoTree: the headers are loaded for one project and
        /// language, and a tree is built from them.
        /// </summary>
        public ProjectDocumentsTree GetProjectDocumentsInfoTree(Guid internalProjectID, string language)
        {
            var projectDocuments = _identityService.Repository<IProjectDocumentsRepository>().LoadHeaders(internalProjectID, language);


            // The comparison is lifted over a nullable int, so a null result also counts as "not
            // zero" and the tree constructor receives null. Only an empty list reaches the
            // parameterless constructor.
            if (projectDocuments?.Count != 0)
            {
                // Sorting by SequentialNumber gives the tree constructor the documents in the
                // order in which they were last saved.
                return new ProjectDocumentsTree(projectDocuments != null
                    ? projectDocuments.OrderBy(item => item.SequentialNumber).ToList()
                    : null);
            }

            return new ProjectDocumentsTree();
        }


        /// <summary>
        /// Get all Project Documents from the Database
        /// </summary>
        /// <param name="internalProjectID">internalProjectID of the Proposal</param>
        public ProjectDocuments GetProjectDocuments(Guid internalProjectID, string language)
        {
            lock (new object())
            {
                // An empty project key returns null without querying the repository.
                if (internalProjectID == Guid.Empty)
                    return null;

                // Loads the full project documents for the language, not just the headers that the
                // tree method uses.
                return _identityService.Repository<IProjectDocumentsRepository>().Load(internalProjectID, language);
            }
        }

        /// <summary>
        /// Loads one proposal document by its primary key and returns the repository result
        /// unchanged.
        /// </summary>
        public ProposalDocument GetProposalDocument(Guid proposalTextID)
        {
            return _identityService.Repository<IProposalDocumentsRepository>().LoadByPrimaryKey(proposalTextID);
        }



        /// <summary>
        /// Get single  Project Document from the Database
        /// </summary>
        /// <param name="projectTextID">projectTextID of the Proposal</param>
        public ProjectDocument GetProjectDocument(Guid projectTextID)
        {
            lock (new object())
            {
                // Loads one project document by its ProjectTextID.
                return _identityService.Repository<IProjectDocumentsRepository>().LoadByPrimaryKey(projectTextID);
            }
        }

        /// <summary>
        /// Get all Template Set Headers from the Database
        /// </summary>
        /// <param name="language">Language</param>
        public IEnumerable<DocumentSetTreeListHelperClass> GetAllDgTemplateHeaders(string language)
        {
            // Reads the headers in the requested language. LoadTemplateSetData then turns them
            // into helper objects for the tree list.
            var templateSetHeaders = _identityService.Repository<ITemplateSetHeadersRepository>().LoadRough(language, true);

            return LoadTemplateSetData(templateSetHeaders, language);
        }

        /// <summary>
        /// Get all Template Set Headers from the Database
        /// </summary>
        public IEnumerable<DocumentSetTreeListHelperClass> GetAllDgTemplateHeadersInAllLanguagesWithoutLockedDocumentTemplate()
        {
            var templateSetHeaders = _identityService.Repository<ITemplateSetHeadersRepository>().LoadWithoutLockedDocumentTemplate();

            // The headers come from all languages, so "*" is passed as the language to
            // LoadTemplateSetData instead of a real language code.
            return LoadTemplateSetData(templateSetHeaders, "*");
        }

        /// <summary>
        /// Get Template Set Headers for this Propsal from the Database
        /// </summary>
        /// <param name="language">Language</param>
        public IEnumerable<DocumentSetTreeListHelperClass> GetDgTemplateHeaders(string language, Guid companyId, int businessField)
        {
            // The headers are narrowed to one company and one business field before they are
            // converted.
            var templateSetHeaders = _identityService.Repository<ITemplateSetHeadersRepository>().LoadSmooth(language, companyId, businessField);

            return LoadTemplateSetData(templateSetHeaders, language);
        }

        /// <summary>
        /// Get a Template Set Header from the Database
        /// </summary>
        /// <param name="templateSetHeaderID">TemplateSetHeaderID</param>
        public IEnumerable<DocumentSetTreeListHelperClass> LoadTemplateSetAsDocumentSetTreeListHelperClass(Guid templateSetHeaderID)
        {
            // A single header is wrapped in a collection so that it can go through the same
            // LoadTemplateSetData path as the list methods.
            var templateSetHeaders = new TemplateSetHeaders();
            var templateSetHeaderItem = _identityService.Repository<ITemplateSetHeadersRepository>().LoadByPrimaryKey(templateSetHeaderID);
            templateSetHeaders.Add(templateSetHeaderItem);
            // templateSetHeaderID must name an existing header, because Language is read from the
            // loaded item without a null check.
            return LoadTemplateSetData(templateSetHeaders, templateSetHeaderItem.Language);
        }



        public void LoadAllLongtextForDocument(Proposal proposal, string textLanguage)
        {
            // A null or empty language selects the repository overload that takes no language.
            // Otherwise element documents are loaded for the given language only.
            if (string.IsNullOrEmpty(textLanguage))
                _identityService.Repository<IConfigurationRepository>().LoadElementsDocuments(proposal.Configuration);
            else
                _identityService.Repository<IConfigurationRepository>().LoadElementsDocuments(proposal.Configuration, textLanguage);
        }

        public void LoadAllSpecializedLongtextForDocument(Proposal proposal, string textLanguage)
        {
            // Uses the same language rule as LoadAllLongtextForDocument, but loads the component
            // documents of the configuration.
            if (string.IsNullOrEmpty(textLanguage))
                _identityService.Repository<IConfigurationRepository>().LoadComponentsDocuments(proposal.Configuration);
            else
                _identityService.Repository<IConfigurationRepository>().LoadComponentsDocuments(proposal.Configuration, textLanguage);
        }


        /// <summary>
        /// Save the Proposal Document in the database
        /// </summary>
        /// <param name="proposalDocument">ProposalDocument to be saved</param>
        public CoreErrorInfo SaveProposalDocument(ProposalDocument proposalDocument)
        {
            // A null document is ignored, and null is returned instead of an error info.
            if (proposalDocument == null)
                return null;

            return _identityService.Repository<IProposalDocumentsRepository>().SaveProposalDocument(proposalDocument);
        }

        /// <summary>
        /// Save repetition area item in the database
        /// </summary>
        /// <param name="textRepetitionAreaItem">repetition area item to be saved</param>
        public CoreErrorInfo SaveRepetitionAreaItem(TextRepetitionAreaItem textRepetitionAreaItem)
        {
            if (textRepetitionAreaItem == null)
                return null;

            // Hands the repetition area item to its repository and passes the resulting
            // CoreErrorInfo through. A null item returns null.
            return _identityService.Repository<ITextRepetitionAreasRepository>().Save(textRepetitionAreaItem);
        }

        /// <summary>
        /// Save a TemplateSetHeader in the database
        /// </summary>
        /// <param name="templateHeader">templateHeader to be saved</param>
        public CoreErrorInfo SaveDgTemplateHeader(DocumentSetTreeListHelperClass templateHeader)
        {
            if (templateHeader == null)
                return null;

            // Copies the helper class into a TemplateSetHeaderItem. Null IDs become Guid.Empty
            // through GetValueOrDefault, and the change user and date are stored as Modifier and
            // ModifyDate.
            var header = new TemplateSetHeaderItem()
            {
                TemplateHeaderID = templateHeader.TemplateHeaderID.GetValueOrDefault(),
                TextModuleID = templateHeader.TextModuleID.GetValueOrDefault(),
                Name = templateHeader.Name,
                Language = templateHeader.Language,
                Description = templateHeader.Description,
                Modifier = templateHeader.Chg_User,
                ModifyDate = templateHeader.Chg_Date,
                TextModulItem = templateHeader.TextModulItem,
                IsMultipleHeaderAllowed = templateHeader.IsMultipleHeaderAllowed != false ? 1 : 0,

            };

            return _identityService.Repository<ITemplateSetHeadersRepository>().Save(header);
        }


        /// <summary>
        /// Load Element for catalogId 
        /// </summary>
        /// <param name="catalogId">CatalogId</param>
        /// <returns>internalElementID als string</returns>
        public string LoadElementForCatalogId(string catalogId)
        {
            // FirstOrDefault on a sequence of Guids yields Guid.Empty when nothing matches, so "no
            // element found" is returned as string.Empty. Only the first key is used when several
            // elements share the catalogue ID.
            var guid = _identityService.Repository<IElementsRepository>().GetPrimaryKeysByCatalogueID(catalogId).FirstOrDefault();
            if (guid != Guid.Empty)
                return guid.ToString();

            return string.Empty;
        }

        /// <summary>
        /// Load Element for elementId 
        /// </summary>
        /// <param name="elementID">ElementId</param>
        /// <returns>internalElementID als string</returns>
        public string LoadElementForElementId(string elementID)
        {
            // Same lookup as LoadElementForCatalogId, but it searches by ElementID instead of
            // catalogue ID.
            var guid = _identityService.Repository<IElementsRepository>().GetPrimaryKeysByElementID(elementID).FirstOrDefault();
            if (guid != Guid.Empty)
                return guid.ToString();

            return string.Empty;
        }

        /// <summary>
        /// Returns true if a long text of the given type and language exists for the configuration
        /// item. The method checks the item's component documents first, then a referenced element,
        /// and finally the element's own documents, and it may refresh the cached lists on the item
        /// while doing so.
        /// </summary>
        public bool CheckLongtextForElement(ConfigurationItem configurationItem, int textElementType, string textLanguage)
        {
            var hasLongText = false;
            ComponentDocument element = null;

            var componentDocumentCount = GetComponentDocumentsCount(configurationItem, textLanguage);
            // The component documents are reloaded only when the database holds more of them than
            // the cached list. When ComponentDocuments is null, the lifted comparison is false, so
            // no reload happens and the check moves on to the element texts.
            if (componentDocumentCount > configurationItem.ComponentDocuments?.Count)
                configurationItem.ComponentDocuments = GetComponentDocuments(configurationItem, textLanguage);

            if (configurationItem.ComponentDocuments != null)
            {
                // A component document counts only if both the language and the text element type
                // match.
                element = configurationItem.ComponentDocuments.FirstOrDefault(x => x.Language == textLanguage && x.DocumentType == textElementType);
            }

            // A matching component text is enough, so the element and reference lookups are
            // skipped.
            if (element != null)
                return true;

            // Long text for reference element
            if (!string.IsNullOrEmpty(configurationItem.Element.ReferenceTextInternalElementID))
            {
                // The reference is resolved through LoadByElementID. Its element documents are
                // then queried for the same language and type.
                var refElement = _identityService.Repository<IElementsRepository>().LoadByElementID(configurationItem.Element.ReferenceTextInternalElementID);
                if (refElement != null)
                {
                    var elem = _identityService.Repository<IElementDocumentsRepository>().Load(refElement.InternalElementID, textLanguage, textElementType);
                    if (elem != null && elem.Count > 0)
                        hasLongText = true;
                }
            }

            // The element's documents are loaded only when none are cached yet, and the list is
            // stored on the element so later calls can reuse it.
            if (configurationItem.Element.ElementDocuments == null)
            {
                configurationItem.Element.ElementDocuments = GetElementDocuments(configurationItem.Element, textLanguage);
            }

            // The element's own matching text also sets the flag, so the result is true if either
            // the reference text or the element's own text exists.
            if (configurationItem.Element.ElementDocuments?.FirstOrDefault(x => x.Language == textLanguage && x.DocumentType == textElementType) != null)
                hasLongText = true;

            return hasLongText;
        }

        /// <summary>
        /// Aktuelle bestehende und verwendete Textbausteine des Angebot
        /// </summary>
        /// <param name="proposal">Angebott</param>
        /// <param name="firstLanguage">Erste Sprache</param>
        /// <param name="secondLanguage">Zweite Sprache</param>
        /// <returns>Dictionary mit Text und ID</returns>
        public SortedDictionary<string, Guid> GetExistingStammLongtext(Proposal proposal, string firstLanguage, string secondLanguage)
        {
            // A null proposal throws. The two languages go to the repository unchanged, and the
            // sorted map of text to ID comes back as loaded.
            if (proposal == null)
                throw new ArgumentNullException(nameof(proposal));

            return _identityService.Repository<IElementDocumentsRepository>().GetExistingStammLongtext(proposal.InternalProposalID, firstLanguage, secondLanguage);
        }

        /// <summary>
        /// Aktuelle bestehende und verwendete Spezialtextbausteine des Angebot
        /// </summary>
        /// <param name="proposal">Angebot</param>
        /// <param name="firstLanguage">Erste Sprache</param>
        /// <param name="secondLanguage">Zweite Sprache</param>
        /// <returns>Dictionary mit Text und ID</returns>
        public SortedDictionary<string, Guid> GetExistingKonfigLongtext(Proposal proposal, string firstLanguage, string secondLanguage)
        {
            // Same contract as GetExistingStammLongtext, but it asks the component documents
            // repository.
            if (proposal == null)
                throw new ArgumentNullException(nameof(proposal));

            return _identityService.Repository<IComponentDocumentsRepository>().GetExistingKonfigLongtext(proposal.InternalProposalID, firstLanguage, secondLanguage);

        }

        /// <summary>
        /// Aktuelle bestehende und verwendete Katalogtextart des Angebot
        /// </summary>
        /// <param name="proposal">Angebot</param>
        /// <param name="firstLanguage">Erste Sprache</param>
        /// <param name="secondLanguage">Zweite Sprache</param>
        /// <returns>Dictionary mit Text und ID</returns>
        public SortedDictionary<string, Guid> GetExistingReferenceLongtext(Proposal proposal, string firstLanguage, string secondLanguage)
        {
            // Same checks as the two methods above. The reference texts are queried through the
            // element documents repository.
            if (proposal == null)
                throw new ArgumentNullException(nameof(proposal));

            return _identityService.Repository<IElementDocumentsRepository>().GetExistingReferenceLongtext(proposal.InternalProposalID, firstLanguage, secondLanguage);
        }




        /// <summary>
        /// Get the "unformatet preserv" Text 
        /// </summary>
        /// <param name="catalogId">CatalogID in KatalogText</param>
        /// <param name="textLanguage">Language</param>
        /// <param name="textElementType">Textelement Type</param>
        /// <param name="textControlTimeSpan">Heap Timespan for TextControl</param>
        /// <returns>Text preserve without Formating</returns>

        public string LoadUnformatedTextPreserve(Proposal proposal, string catalogId, int textElementType, string textLanguage, ref TimeSpan textControlTimeSpan, SysCodes sysCodes, bool reportMissingText = true)
        {
            // The stopwatch runs only around the TextControl work: construction, creation,
            // loading, substitution and disposal. The repository query and the warning lookup are
            // not counted.
            var timespanLocal = new Stopwatch();
            if (catalogId == null)
                throw new ArgumentNullException(nameof(catalogId));

            var result = string.Empty;

            // The stored document in internal Unicode format, or null when no text exists for this
            // catalogue ID, type and language.
            var binaryContent = _identityService.Repository<IElementDocumentsRepository>().GetUnformattedTextPreserve(catalogId, textElementType, textLanguage);

            if (binaryContent != null)                                            // Katalogtext existiert
            {
                timespanLocal.Start();
                var txServerLoc = new ServerTextControl();
                timespanLocal.Stop();

                try
                {
                    timespanLocal.Start();

                    DocumentShowMessages.DocGenMessageOnlyTextControl(_client, "Create ServerTextControl in DocumentDataAccess.LoadUnformatedTextPreserve. ThreadName: " + Thread.CurrentThread.Name);
                    // Create is followed by polling IsCreated every 50 ms until the control
                    // reports that it is ready, before anything is loaded into it.
                    txServerLoc.Create();
                    while (!txServerLoc.IsCreated)
                    {
                        Thread.Sleep(50);
                    }

                    var loadSettings = new LoadSettings { ValidateFormat = true };

                    // ValidateFormat makes the control check the binary data against the stated
                    // format while loading it.
                    txServerLoc.Load(binaryContent, BinaryStreamType.InternalUnicodeFormat, loadSettings);

                    // Because && binds tighter than ||, substitution runs when there is at least
                    // one text field or at least one application field.
                    if (txServerLoc.TextFields != null && txServerLoc.TextFields.Count > 0 || txServerLoc.ApplicationFields != null && txServerLoc.ApplicationFields.Count > 0)
                    {
                        // The current culture name is used as the profile, and both the first and
                        // the second language are set to textLanguage.
                        var profile = System.Globalization.CultureInfo.CurrentCulture.ToString();

                        var docSubstituteLongTextFields = new DocumentSubstituteLongTextFields(new CheckSubstitutionFieldSyntax(_cachingService, _customDefinitionsService), this);
                        var langSetting = new LangSetting()
                        {
                            First = textLanguage,
                            Second = textLanguage,
                            Profile = profile
                        };
                        // The substitution runs inside this control and adds its own TextControl
                        // time through the same ref TimeSpan.
                        docSubstituteLongTextFields.SubstituteLongTextFields(_client, txServerLoc, proposal, string.Empty, null, langSetting, sysCodes, null, ref textControlTimeSpan);
                    }

                    // Only the plain text is returned; the formatting is dropped.
                    result = txServerLoc.Text;

                    var last = result.LastIndexOf(Environment.NewLine, StringComparison.Ordinal);

                    // A single trailing line break is removed. Example with a two-character
                    // newline: "abc\r\n" has length 5 and the last break is at 3, which equals 5 -
                    // 2, so the result is "abc". A break earlier in the text is kept.
                    if (last >= 0 && last == result.Length - 2)
                        result = result.Substring(0, last);

                    timespanLocal.Stop();
                }
                finally
                {
                    timespanLocal.Start();
                    // The finally block disposes the control even when creating, loading or
                    // substituting throws.
                    txServerLoc.Dispose();
                    txServerLoc = null;
                    timespanLocal.Stop();
                }
            }
            else
            {
                if (reportMissingText)
                {
                    // The sys code list TEXTBAUSTEINART supplies a readable name for the text
                    // element type in the warning. If no code matches, that part of the message
                    // stays empty.
                    var system = _identityService.Repository<ISysCodesRepository>()
                        .LoadSysCodes("TEXTBAUSTEINART", textLanguage)
                        .FirstOrDefault(x => x.Code == textElementType);
                    string strMessage = $"WARNING in Methode GetTextPreserve (CatalogID: {catalogId} | TextElementType: {system?.Text} | Language: {textLanguage}). Long text does not exist";
                    DocumentShowMessages.DocGenMessageError(_client, strMessage);
                }
            }

            // This line runs only when no exception escaped. If loading fails, the exception
            // leaves after the finally block and this time is not added.
            textControlTimeSpan = textControlTimeSpan.Add(timespanLocal.Elapsed);
            return result;
        }


        /// <summary>
        /// Rückgabe des TextPreserv
        /// </summary>
        /// <param name="tx">ServerTextcontrol</param>
        /// <param name="stammBaseId">StammBasisID</param>
        /// <param name="textElementType">Textelement Type</param>
        /// <param name="cultureProfile">Cultureprofil</param>
        /// <param name="textLanguage">textLanguage</param>
        /// <param name="headerFooter">Header / Footer Definitions</param>
        /// <param name="textControlTimeSpan">Heap Timespan for TextControl</param>
        public bool LoadFormatedTextPreserve(ServerTextControl tx, Guid stammBaseId, int textElementType, string cultureProfile, string textLanguage, HeaderFooter headerFooter, ref TimeSpan textControlTimeSpan)
        {
            // The element is loaded by its internal ID. If no element is found, the method returns
            // false before any logging or document query.
            var element = _identityService.Repository<IElementsRepository>().LoadByInternalElementID(stammBaseId, null);

            if (element == null)
                return false;

            DocumentShowMessages.DocGenMessageAll(_client, "LoadFormatedTextPreserve  Begin: " + Thread.CurrentThread.Name);

            // The query is wrapped in begin and end messages that carry the thread name. It
            // returns the element's documents for one language and one text element type.
            var elem = _identityService.Repository<IElementDocumentsRepository>().Load(element.InternalElementID, textLanguage, textElementType);

            DocumentShowMessages.DocGenMessageAll(_client, "LoadFormatedTextPreserve  End: " + Thread.CurrentThread.Name);

            if (elem == null || elem.Count <= 0)
                return false;

            // Only the first matching document is used, even if several are returned.
            var elementDocumentItem = elem.First();

            // The file data goes into the caller's tx. The descriptive string built from
            // ElementID, the culture profile and the header/footer settings are passed along, and
            // the time is added to the same ref TimeSpan.
            LoadLongTextAndDeleteLastCF(tx, elementDocumentItem.FileData,
                "Text Preserve Element: " + element.ElementID,
                cultureProfile, headerFooter, ref textControlTimeSpan,
                null, null, null);
            // True means the text was handed to the caller's control. False means tx was not
            // touched here.
            return true;
        }


        /// <summary>
        /// Get all ElementDocuments for the Element from the Database
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="textLanguage">Language</param>
        /// <returns>ElementDocumentItem</returns>
        public ElementDocuments GetElementDocuments(Element element, string textLanguage)
        {
            // A null element returns null without a query.
            if (element == null)
                return null;

            // All documents of the element in the given language are loaded, and then each
            // modified document is given a display name for its modifier.
            var elementDocuments = _identityService.Repository<IElementDocumentsRepository>().Load(element.InternalElementID, textLanguage);

            foreach (var elementDocument in elementDocuments)
            {
                // Documents without a Modifier keep their ModifierName as loaded.
                if (elementDocument.Modifier != null)
                {
                    // Each modified document makes its own user and person lookup, even when the
                    // same user changed several documents.
                    var user = _identityService.Repository<ILBUsersRepository>().LoadByPrimaryKey(elementDocument.Modifier.Value);

                    PersonItem person = null;

                    if (user != null)
                    {
                        // A user without a person, or with an empty PersonID, leaves ModifierName
                        // unchanged.
                        if (user.PersonID != null && user.PersonID != Guid.Empty)
                            person = _identityService.Repository<IPersonsRepository>().LoadByPrimaryKey(user.PersonID.Value);
                    }


                    if (person != null)
                    {
                        // The display name is built as "Name, FirstName" from the person record.
                        elementDocument.ModifierName = person.Name + ", " + person.FirstName;
                    }
                }
            }

            return elementDocuments;
        }
    }
}
