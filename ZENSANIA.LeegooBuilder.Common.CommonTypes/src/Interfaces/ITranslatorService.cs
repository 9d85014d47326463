using ZENSANIA.DataTransfer.DTO.Common;
using System.Threading.Tasks;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces
{
    /// <summary>
    /// Hosted translation service. Each call can target a language or language profile; null means
    /// the current UI language. Leaving termsOnlyMode null keeps the service's own mode instead of
    /// forcing one. The async methods are the main surface; the synchronous Translate overloads sit
    /// in the group marked for later removal.
    /// </summary>
    public interface ITranslatorService : IHostableService
    {
        #region Methods

        /// <summary>
        /// Translate the given term id to the current UI language or the given langauge (or language profile).
        /// </summary>
        Task<string> TranslateAsync(string term, string language = null, bool? termsOnlyMode = null, bool loggingActive = true);
        /// <summary>
        /// Returns a success flag with the text, so a caller can tell an unknown term from a
        /// translated one.
        /// </summary>
        Task<(bool success, string text)> TryTranslate(string term, string language = null, bool? termsOnlyMode = null, bool loggingActive = true);

        /// <summary>
        /// Loads translations ahead of use; null means the current language.
        /// </summary>
        Task WarmUpTranslationsAsync(string language = null);

        /// <summary>
        /// Null for language is passed through to the service.
        /// </summary>
        Result ClearCache(string language = null);
        Task<Result> ClearCacheAsync(string language = null);
        #endregion Methods
        #region deprecated later on
        /// <summary>
        /// Synchronous form of TranslateAsync with the same defaults.
        /// </summary>
        string Translate(string term, string language = null, bool? termsOnlyMode = null, bool loggingActive = true);
        /// <summary>
        /// Translate the given term id to the current UI language with the given parameters using string.Format() function. 
        /// </summary>
        string Translate(string term, object arg);
        /// <summary>
        /// Translate the given term id to the current UI language with the given parameters using string.Format() function. 
        /// </summary>
        string Translate(string term, params object[] args);
        #endregion
    }
}
