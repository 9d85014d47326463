using PrismCompatibility.ServiceLocator;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.Validation.Client
{
    /// <summary>
    /// Translates message term ids through the registered <see cref="ITranslator"/>, resolved at
    /// call time; without a translator, or when it has no text, the term id itself comes back.
    /// </summary>
    internal static class Translator
    {
        public static string TranslateMessage(string termId)
        {
            return (ServiceLocator.Current?.GetService(typeof(ITranslator)) as ITranslator)?.Translate(termId) ?? termId;
        }
    }
}
