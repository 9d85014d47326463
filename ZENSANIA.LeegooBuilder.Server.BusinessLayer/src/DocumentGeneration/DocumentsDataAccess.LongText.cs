/*
 * Loads stored long texts for a configuration item into a ServerTextControl at a given character
 * position. It also exposes the injected services, system settings and language code caches that
 * document generation uses. Three loaders cover three sources: a reference text, a specialized
 * component document attached to the item, and the item element's own documents. Each loader picks
 * the first document matching the requested language and text element type and passes its file
 * data through CheckLastCharForNewLine. It stores the result back on that document object, then
 * hands it to LoadLongTextAndDeleteLastCF with the shared time span counter. Each loader returns
 * true only when a document was found and handed on.
 */
using System;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Linq;
using System.Threading;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Utilities;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.Entities;
using SysCodes = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global.SysCodes;
using TXTextControl;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    public partial class DocumentsDataAccess
    {
        #region ShowElementLongText

        private const string TermIdPrefix = "";
        private const int MinAbsoluteLineSpacing = 20;
        private const int MaxAbsoluteLineSpacing = 32000;
        private const int MinLineSpacing = 100;
        private const int MaxLineSpacing = 10000;

        #endregion

        /// <summary>
        /// Dependencies set once by the constructor and never reassigned; the public properties
        /// below expose some of them to other code.
        /// </summary>
        private readonly IClientCommunicationService _client;
        private readonly ISysSettingsService _sysSettingsService;
        private readonly ICachingService _cachingService;
        private readonly IIdentityService _identityService;
        private readonly LeegooContextFactory _dbFactory;
        /// <summary>
        /// Created from the NLog class logger in the constructor rather than injected like the
        /// other fields.
        /// </summary>
        private readonly NLog.ILogger _logger;
        private readonly ICustomDefinitionsService _customDefinitionsService;
        private readonly ISysCodesService _sysCodesService;

        /// <summary>
        /// A null or empty language falls back to the login language cache, so "" yields the login
        /// language codes while "de" yields the cache for "de".
        /// </summary>
        public SysCodes SysCodesForLanguage(string language)
        {
            return string.IsNullOrEmpty(language) ? _sysCodesService.GetSysCodesCacheLoginLanguage() : _sysCodesService.GetSysCodesCache(language);
        }

        /// <summary>
        /// Can reference texts be specialized 
        /// </summary>
        private bool? ReferenceTextCanBeSpecialized
        {
            // Reads the setting on every access and keeps nothing here; the nullable result leaves
            // null handling to callers, and LoadReferenceLongtextForComponent treats null as
            // disabled.
            get
            {
                return _sysSettingsService.IsSystemSettingEnabled(SysSettingsParameter.ReferenceTextCanBeSpecialized);                
            }
        }

        /// <summary>
        /// Can description be specialized 
        /// </summary>
        public bool? DescriptionCanBeSpecialized
        {
            // Same pattern as ReferenceTextCanBeSpecialized: evaluated on each read, with null
            // passed through to the caller.
            get
            {
                return _sysSettingsService.IsSystemSettingEnabled(SysSettingsParameter.DescriptionCanBeSpecialized);
                
            }
        }

        /// <summary>
        /// Gets the caching service.
        /// </summary>
        /// <value>The caching service.</value>
        public ICachingService CachingService
        {
            get { return _cachingService; }
        }

        /// <summary>
        /// Gets the custom definitions service.
        /// </summary>
        public ICustomDefinitionsService CustomDefinitionsService => _customDefinitionsService;
        
        /// <summary>
        /// Gets the sys codes service.
        /// </summary>
        public ISysCodesService SysCodesService => _sysCodesService;

        #region ctor

        /// <summary>
        /// Only stores the dependencies without null checks, so a missing service shows up as a
        /// NullReferenceException at its first use.
        /// </summary>
        public DocumentsDataAccess(ISysSettingsService sysSettingsService, IClientCommunicationService client, IIdentityService identityService, ICachingService cachingService, LeegooContextFactory dbFactory, ICustomDefinitionsService customDefinitionsService,ISysCodesService sysCodesService)
        {
            _sysSettingsService = sysSettingsService;
            _client = client;
            _identityService = identityService;
            _dbFactory = dbFactory;
            _customDefinitionsService = customDefinitionsService;
            _sysCodesService = sysCodesService;
            _cachingService = cachingService;
            _logger = NLog.LogManager.GetCurrentClassLogger();
        }

        public IIdentityService IdentityService
        {
            get { return _identityService; }
        }


        #endregion

        /// <summary>
        /// Delegates to the region profiles repository obtained through the identity service; no
        /// result is kept in this class.
        /// </summary>
        public RegionProfiles LoadRegionProfiles()
        {
            return _identityService.Repository<IRegionProfilesRepository>().LoadRegionProfiles();
        }
        /// <summary>
        /// Gets the default language.
        /// </summary>
        public string GetDefaultLanguage()
        {
            // Returns the raw parameter value; if it is null or empty, GetSysCodeSet ends up with
            // the login language cache for DefaultLanguage.
            return _sysSettingsService.GetParameterValue(SysSettingsParameter.DefaultLanguage);
        }
        /// <summary>
        /// Gets the sys code set.
        /// </summary>
        /// <param name="firstLangauge">The first langauge.</param>
        /// <param name="secondLanguage">The second language.</param>
        public DocumentSysCodeSet GetSysCodeSet(string firstLangauge, string secondLanguage)
        {
            // Each of the three languages goes through SysCodesForLanguage, so an empty first or
            // second language gets the login language codes instead of failing; the default
            // language is read from settings on every call.
            var defaultLanguage = GetDefaultLanguage();

            var sysCodeSet = new DocumentSysCodeSet
            {
                FirstLanguage = SysCodesForLanguage(firstLangauge),
                SecondLanguage = SysCodesForLanguage(secondLanguage),
                DefaultLanguage = SysCodesForLanguage(defaultLanguage)
            };
            return sysCodeSet;
        }
        /// <summary>
        /// Loads the reference longtext for component.
        /// </summary>
        /// <param name="proposal">The proposal.</param>
        /// <param name="configItem">The configuration.</param>
        /// <param name="textElementType">Type of the text element.</param>
        /// <param name="textLanguage">The language profile.</param>
        /// <param name="xtx">The tx.</param>
        /// <param name="nPos">The n pos.</param>
        /// <param name="textControlTimeSpan">The text control time span.</param>
        public bool LoadReferenceLongtextForComponent(Proposal proposal, ConfigurationItem configItem, int textElementType, string cultureProfile, string textLanguage, ServerTextControl xtx, int nPos, ref TimeSpan textControlTimeSpan)
        {
            // A null item yields false before any setting or repository is touched; a non-null
            // item must have an Element, which is dereferenced right after.
            if (configItem == null) return false;

            bool retValue = false;
            Element refElement = null;
            ComponentDocument refDocument = null;
            ConfigurationItem componentElement = null;
            // Internal ID of the element whose text serves as reference text for this item; used
            // for the configuration search and the repository fallback.
            var refElementID= configItem.Element.ReferenceTextInternalElementID;


            // A null setting counts as disabled and takes the repository path below.
            if (ReferenceTextCanBeSpecialized != null && ReferenceTextCanBeSpecialized.Value)
            {
                // Searches the whole proposal configuration (InDepth) for the first item whose
                // Element.ElementID equals the reference ID; a document found for that item is
                // used in place of the reference element's own text.
                componentElement = proposal.Configuration.InDepth.FirstOrDefault(item => item.Element.ElementID == refElementID);
                if (componentElement != null)
                {
                    // Component document of the found item for the requested type and language;
                    // null when there is none, which leads to the fallback below.
                    refDocument = GetComponentDocument(componentElement.ComponentID, textElementType, textLanguage);
                }
	            // Fallback when no item matched or the item had no document. refElement is only
	            // set while refDocument is null, so at most one of the two branches below runs.
	            if (refDocument == null)
	            {
		            refElement = _identityService.Repository<IElementsRepository>().LoadByElementID(configItem.Element.ReferenceTextInternalElementID);
	            }
            }
            else
            {
                refElement = _identityService.Repository<IElementsRepository>().LoadByElementID(configItem.Element.ReferenceTextInternalElementID);
            }
            // If both lookups gave null, neither branch runs and the method returns false without
            // touching the text control.
            if (refElement != null)
            {
                DocumentShowMessages.DocGenMessageAll(_client, $"LoadReferenceLongtextForComponent  Begin: (Reference element: {refElement.ElementID}/{textLanguage}/{textElementType}) {System.Threading.Thread.CurrentThread.Name}");
                // Loads by the internal element ID with the requested language and type; only the
                // first result is used.
                var elementDocuments = _identityService.Repository<IElementDocumentsRepository>().Load(refElement.InternalElementID, textLanguage, textElementType);
                DocumentShowMessages.DocGenMessageAll(_client, $"LoadReferenceLongtextForComponent  End: (Reference element: {refElement.ElementID}/{textLanguage}/{textElementType}) {System.Threading.Thread.CurrentThread.Name}");

                // No documents, or a null first entry, means no text and false; nothing has been
                // inserted into the control at that point.
                if (elementDocuments is null || elementDocuments.Count <= 0)
                    return false;
                var elementDoc = elementDocuments.First();
                if (elementDoc is null)
                    return false;
                var log= $"Reference Longtext ( ElementID:{refElement.ElementID} / Language: {textLanguage} / TextElementType: {textElementType} )";
                // The checked data replaces FileData on the loaded document object before it is
                // loaded into the control at nPos.
                elementDoc.FileData = CheckLastCharForNewLine(elementDoc.FileData, xtx, nPos,log);
                // The element document is passed and componentDocument is null; the component
                // branch below passes the reverse.
                LoadLongTextAndDeleteLastCF(xtx, elementDoc.FileData, "Reference Element: " + refElement.ElementID, cultureProfile, null, ref textControlTimeSpan, configItem: configItem, elementDocumentItem: elementDoc, componentDocument: null);
                retValue = true;
            }
            else if (refDocument != null)
            {
                // componentElement is non-null here because refDocument is only assigned after
                // that item was found.
                DocumentShowMessages.DocGenMessageAll(_client, $"LoadReferenceLongtextForComponent  Begin: (Reference component: {componentElement.ElementID}/{textLanguage}/{textElementType}) {System.Threading.Thread.CurrentThread.Name}");
                var log = $"Reference Longtext ( ElementID:{componentElement.ElementID} / Language: {textLanguage} / TextElementType: {textElementType} )";
                refDocument.FileData = CheckLastCharForNewLine(refDocument.FileData, xtx, nPos, log);
                LoadLongTextAndDeleteLastCF(xtx, refDocument.FileData, "Reference component: " + componentElement.ElementID, cultureProfile, null, ref textControlTimeSpan, configItem: configItem, elementDocumentItem: null, componentDocument: refDocument);
                retValue = true;
                // Unlike the element branch, the End message is sent after the text has been
                // loaded, so it brackets the load itself.
                DocumentShowMessages.DocGenMessageAll(_client, $"LoadReferenceLongtextForComponent  End: (Reference component: {componentElement.ElementID}/{textLanguage}/{textElementType}) {System.Threading.Thread.CurrentThread.Name}");
            }

            return retValue;
        }

        
        /// <summary>
        /// Loads the specialized longtext for element.
        /// 
        /// </summary>
        /// <param name="configItem">The configuration item.</param>
        /// <param name="textElementType">Type of the text element.</param>
        /// <param name="textLanguage">The language profile.</param>
        /// <param name="tx">The tx.</param>
        /// <param name="nPos">The n pos.</param>
        /// <param name="textControlTimeSpan">The text control time span.</param>
        public bool LoadSpecializedLongtextForComponent(ConfigurationItem configItem, int textElementType, string cultureProfile, string textLanguage, ServerTextControl tx, int nPos, ref TimeSpan textControlTimeSpan)
        {
            // tx is checked up front, but configItem is not and is dereferenced directly on the
            // next line.
            if(tx == null)throw new ArgumentNullException(nameof(tx));
            // No attached component documents means there is no specialized text; returns false
            // without sending any message.
            if (configItem.ComponentDocuments == null)
                return false;

            DocumentShowMessages.DocGenMessageAll(_client, $"LoadSpecializedLongtextForComponent  Begin: (Element: {configItem.Element.ElementID}/{textLanguage}/{textElementType}) {System.Threading.Thread.CurrentThread.Name}");

            // Takes the first document matching both language and type. A null entry reached
            // before a match throws ArgumentNullException; entries after the first match are never
            // examined.
            var componentDocument = configItem.ComponentDocuments.FirstOrDefault(x =>
            {
                if (x == null) throw new ArgumentNullException(nameof(x));
                return x.Language == textLanguage && x.DocumentType == textElementType;
            });

            DocumentShowMessages.DocGenMessageAll(_client, $"LoadSpecializedLongtextForComponent  End: (Element: {configItem.Element.ElementID}/{textLanguage}/{textElementType}) {System.Threading.Thread.CurrentThread.Name}");

            // No match returns false; the Begin and End messages have already been sent either
            // way.
            if (componentDocument == null) return false;

            var log= $"Specialized Longtext ( ElementID:{configItem.Element.ElementID} / Language: {textLanguage} / TextElementType: {textElementType} )";
            // The checked data is stored back on the document inside
            // configItem.ComponentDocuments, so the item keeps the changed FileData after this
            // call.
            componentDocument.FileData = CheckLastCharForNewLine(componentDocument.FileData, tx, nPos,log);
            LoadLongTextAndDeleteLastCF(tx, componentDocument.FileData, "Component: " + configItem.ElementID, cultureProfile, null, ref textControlTimeSpan, configItem: configItem, elementDocumentItem: null, componentDocument: componentDocument);
            return true;
        }

        /// <summary>
        /// Loads the element longtext for component.
        /// 
        /// </summary>
        /// <param name="configItem">The configuration item.</param>
        /// <param name="textLanguage">The language profile.</param>
        /// <param name="tx">The tx.</param>
        /// <param name="nPos">The n pos.</param>
        /// <param name="textControlTimeSpan">The text control time span.</param>
        public bool LoadElementLongtextForComponent(ConfigurationItem configItem, int textElementType,
                                                           string cultureProfile, string textLanguage, ServerTextControl tx, int nPos,
                                                           ref TimeSpan textControlTimeSpan)
        {
            // The selection start is moved to nPos before any check, so it is moved even when the
            // method returns false.
            tx.Selection.Start = nPos;
            // configItem and its Element are not null-checked; only a missing document collection
            // returns false.
            if (configItem.Element.ElementDocuments == null) return false;
            // One stopwatch times each stage in turn (search, newline check, load); Restart resets
            // it to zero, so each message shows only its own stage in milliseconds.
            var timer = new System.Diagnostics.Stopwatch();
            timer.Start();
            DocumentShowMessages.DocGenMessageAll(_client, $"LoadElementLongtextForComponent  Begin: (Element: {configItem.Element.ElementID}/{textLanguage}/{textElementType}) {System.Threading.Thread.CurrentThread.Name}");
            // First element document matching the requested language and type; further documents
            // for the same pair are ignored.
            var elementDocumentItem = configItem.Element.ElementDocuments.FirstOrDefault(x => x.Language == textLanguage && x.DocumentType == textElementType);
            timer.Stop();
            DocumentShowMessages.DocGenMessageAll(_client, $"LoadElementLongtextForComponent  End: (Element: {configItem.Element.ElementID}/{textLanguage}/{textElementType}) {Thread.CurrentThread.Name}/{timer.ElapsedMilliseconds}");

            if (elementDocumentItem == null) return false;
            timer.Restart();
            var log =$"Element Longtext ( ElementID:{configItem.Element.ElementID} / Language: {textLanguage} / TextElementType: {textElementType} )";
            // As in the other loaders, the result replaces FileData on the element document held
            // by configItem.Element, so the change stays on that object.
            elementDocumentItem.FileData = CheckLastCharForNewLine(elementDocumentItem.FileData,tx, nPos,log);
            timer.Stop();
            DocumentShowMessages.DocGenMessageAll(_client, $"CheckLastCharForNewLine: (Element: {configItem.Element.ElementID}/{textLanguage}/{textElementType}) {Thread.CurrentThread.Name}/{timer.ElapsedMilliseconds}");
            timer.Restart();
            // textControlTimeSpan is passed by ref to the loader, while the stopwatch here
            // measures the whole call from outside.
            LoadLongTextAndDeleteLastCF(tx, elementDocumentItem.FileData, $"Element: {configItem.Element.ElementID}/{textLanguage}/{textElementType}", cultureProfile, null, ref textControlTimeSpan, configItem: configItem, elementDocumentItem: elementDocumentItem, componentDocument: null);
            timer.Stop();
            DocumentShowMessages.DocGenMessageAll(_client, $"LoadLongTextAndDeleteLastCF: (Element: {configItem.Element.ElementID}/{textLanguage}/{textElementType}) {Thread.CurrentThread.Name}/{timer.ElapsedMilliseconds}");

            // True means a document was found and handed to the loader; it says nothing about the
            // loaded content.
            return true;
        }
    }
}
