using System.Globalization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Term lookup for the user interface. Setup sets the culture and fallback language first;
    /// changing CurrentCulture afterwards clears the term cache, so the next lookups are slower.
    /// The args overloads format through string.Format, so the translated text must carry matching
    /// placeholders such as {0}. HasTermId expects a lowercase id.
    /// </summary>
    public interface ITranslator
    {
        /// <summary>
        /// Translate the given term id to the current UI language.
        /// </summary>
        string Translate(string id);
        /// <summary>
        /// Translate the given term id to the current UI language with the given parameters using string.Format() function. 
        /// </summary>
        string Translate(string id, object arg);
        /// <summary>
        /// Translate the given term id to the current UI language with the given parameters using string.Format() function. 
        /// </summary>
        string Translate(string id, object[] args);
        /// <summary>
        /// Indexer property, calls the Translate(id) function.
        /// </summary>
        string this[string id] { get; }
        /// <summary>
        /// Get or sets the current culture settings. (Please use the Translator.Setup() function to initially setup the translation service.)
        /// Setting the CurrentCulture will automaticaly clear the current terms cache.
        /// </summary>
        CultureInfo CurrentCulture { get; set; }
        /// <summary>
        /// To enable the translator to output the default language only.
        /// If set to true no other language service will be queried.
        /// </summary>
        bool TermsOnlyMode { get; set; }
        /// <summary>
        /// Current language profile used for translation.
        /// </summary>
        string ZENSANIA_LanguageProfile { get; }
        /// <summary>
        /// Current language used for translation.
        /// </summary>
        string ZENSANIA_Language { get; }
        /// <summary>
        /// Setup the language service with the current UI culture and the fallback language.
        /// </summary>
        /// <param name="cultureInfo">Current CultureInfo.</param>
        /// <param name="language">Fallback language.</param>
        /// <param name="onlyTermsMode">Should the translater try other languages than the largest language profile (default is false => for UI: 'true' for other languages: 'false')</param>
        void Setup(CultureInfo cultureInfo, string language, bool onlyTermsMode = false);
        /// <summary>
        /// Evaluates if the given term id is a known translatable term.
        /// </summary>
        /// <param name="id">Lowercase id.</param>
        /// <returns>Returns true if the term id is known.</returns>
        bool HasTermId(string id);
    }
}
