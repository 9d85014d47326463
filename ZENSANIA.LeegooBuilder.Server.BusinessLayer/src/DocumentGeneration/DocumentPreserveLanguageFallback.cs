namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

/// <summary>
/// Order in which the languages are tried when a preserved text is looked up: the requested one,
/// then the document's first and second language, then the default language; blanks and repeats are skipped.
/// </summary>
public static class DocumentPreserveLanguageFallback
{
    public static IEnumerable<string> GetLanguagesToTry(string requestedLanguage, string firstLanguage, string secondLanguage, string defaultLanguage)
    {
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var language in new[] { requestedLanguage, firstLanguage, secondLanguage, defaultLanguage })
        {
            if (!string.IsNullOrWhiteSpace(language) && seen.Add(language.Trim()))
                yield return language.Trim();
        }
    }
}
