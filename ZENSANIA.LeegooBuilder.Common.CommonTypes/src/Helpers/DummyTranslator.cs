/*
 * ITranslator that performs no translation. Each Translate overload and the indexer return the id
 * unchanged, Setup and WriteTranslatorLogFile do nothing, and HasTermId always returns false. The
 * culture and mode properties are plain storage, and both language properties stay null.
 */
using System.Globalization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

public class DummyTranslator : ITranslator
{
    public string Translate(string id)
    {
        return id;
    }

    public string Translate(string id, object arg)
    {
        return id;
    }

    public string Translate(string id, object[] args)
    {
        return id;
    }

    public string this[string id] => id;

    public CultureInfo? CurrentCulture { get; set; }

    public bool TermsOnlyMode { get; set; }

    public string? ZENSANIA_LanguageProfile { get; }

    public string? ZENSANIA_Language { get; }

    public void Setup(CultureInfo cultureInfo, string language, bool onlyTermsMode = false)
    {
    }

    public bool HasTermId(string id)
    {
        return false;
    }

    public void WriteTranslatorLogFile()
    {
    }
}
