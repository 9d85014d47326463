using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomDefinitions;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution
{
    /// <summary>
    /// Implementierung <see cref="ICheckSubstitutionFieldSyntax"/>
    /// </summary>
    public class CheckSubstitutionFieldSyntax : ICheckSubstitutionFieldSyntax
    {
        #region private felder
        
        private readonly ICachingService _cachingService;
        private readonly ICustomDefinitionsService _customDefinitionService;
        /// <summary>
        /// Liste mit allen Ersatzfeldern in der laut der Dokumentation hinterlegten Syntax
        /// </summary>
        private Dictionary<string, string>? SubstitutionFieldSyntaxDictionary
        {
            // Stored in session data, so each session builds and keeps its own dictionary.
            get => _cachingService.SessionData.Get<Dictionary<string, string>?>("SubstitutionFieldSyntaxDictionary");
            set => _cachingService.SessionData.Store("SubstitutionFieldSyntaxDictionary", value);
        }

        /// <summary>
        /// Gibt den CustomDefinitionsInfoDictionaryClass aus dem Caching zurück wird dieser nicht gefunden gilt er wird neu angelegt
        /// </summary>
        private CustomDefinitionsInfoDictionaryClass CustomDefinitionsInfoDictionaryClass
        {
            get
            {
                // Shared across sessions through global data; it is created on the first miss and
                // stored for later calls.
                var class_ = _cachingService.GlobalData.Get<CustomDefinitionsInfoDictionaryClass>("CustomDefinitionsInfoDictionary");

                if (class_ == null)
                {
                    class_ = new(_customDefinitionService);
                    _cachingService.GlobalData.Store("CustomDefinitionsInfoDictionary", class_);
                }

                return class_;
            }
        }
        /// <summary>
        /// Gibt den CustomDefinitionsContainer als Interface aus der Instanz von den <see cref="CustomDefinitionsInfoDictionaryClass"/> zurück.
        /// Implementiert das <see cref="ICustomDefinitionsContainer"/> Interface.
        /// </summary>
        public ICustomDefinitionsContainer? CustomDefinitionsContainer
        {
            get
            {
                return CustomDefinitionsInfoDictionaryClass?.CustomDefinitionsContainer;
            }
        }

        /// <summary>
        /// Weil die gesperrte Methode (LoadFieldSyntaxCheck) mit sich selbst arbeitet, muss anstatt der Monitor-Klasse
        /// ein Objekt für die Synchronisation verwendet werden
        /// </summary>
        private readonly object _lock = new object();

        #endregion private felder

        public CheckSubstitutionFieldSyntax(ICachingService cachingService, ICustomDefinitionsService customDefinitionService)
        {
            _cachingService = cachingService;
            _customDefinitionService = customDefinitionService;
        }

        #region interface ICheckSubstitutionFieldSyntax

        /// <summary>
        /// Liste mit allen Ersatzfeldern laden in der dokumentierten Syntax
        /// </summary>
        public Dictionary<string, string> LoadFieldSyntaxCheck()
        {
            // Serializes the build so concurrent calls on this instance do not populate the
            // session dictionary twice.
            lock (_lock)
            {
                // A dictionary already in the session is returned unchanged, so later changes to
                // custom definitions are not picked up in that session.
                if (SubstitutionFieldSyntaxDictionary != null)
                {
                    return SubstitutionFieldSyntaxDictionary;
                }

                Dictionary<string, string> fieldSyntaxCheckDictionary = new SubstitutionFieldListBuilder().
                                                                            GenerateCheckFields(CustomDefinitionsInfoDictionaryClass.CustomDefinitionsContainer);
                SubstitutionFieldSyntaxDictionary = new Dictionary<string, string>();

                foreach (KeyValuePair<string, string> element in fieldSyntaxCheckDictionary)
                {
                    // Keys are upper-cased for case-insensitive lookup and map to the documented
                    // spelling; for keys differing only in case, the first one seen wins.
                    if (!SubstitutionFieldSyntaxDictionary.ContainsKey(element.Key.ToUpper()))
                    {
                        SubstitutionFieldSyntaxDictionary.Add(element.Key.ToUpper(), element.Key);
                    }
                }
                return SubstitutionFieldSyntaxDictionary;
            }
        }

        /// <summary>
        /// Valides Ersatzfeld korrigieren
        /// </summary>
        public string FieldSyntaxCheckMethode(string field)
        {
            // Null or empty input is returned as is, before any dictionary is loaded.
            if (string.IsNullOrEmpty(field))
            {
                return field;
            }
            string result = "";
            // Ensures the session dictionary exists before it is read below.
            LoadFieldSyntaxCheck();
            // A leading colon is stripped for the lookup and re-added afterwards, for example
            // ":kunde" is looked up as "KUNDE".
            if (field[0] == ':')
            {
                SubstitutionFieldSyntaxDictionary.TryGetValue(field.ToUpper().Substring(1), out result);
                result = ":" + result;
            }
            else
            {
                SubstitutionFieldSyntaxDictionary.TryGetValue(field.ToUpper(), out result);
            }
            
            // An unknown field leaves result null, or ":" in the colon branch because null
            // concatenates as empty, and the input is then returned unchanged.
            if (result == null || result == ":") 
            { 
                return field;
            }
            return result;
        }

        /// <summary>
        /// Testet, ob das übergebene Feld syntaktisch korrekt ist
        /// </summary>
        public bool IsValidFieldSyntax(string field)
        {
            // Null or empty input is never valid.
            if (string.IsNullOrEmpty(field))
            {
                return false;
            }
            LoadFieldSyntaxCheck();
            // Unlike FieldSyntaxCheckMethode, a leading colon is not stripped here, so the colon
            // is part of the looked-up key.
            return SubstitutionFieldSyntaxDictionary.ContainsKey(field.ToUpper());
        }
        #endregion interface ICheckSubstitutionFieldSyntax
    }
}
