/*
 * Helpers for document generation. One picks the company or person variant of a token from a
 * proposal. One orders a flat list of template entries so each parent comes before its children.
 * Two test whether stored document bytes contain a text, one through TX Text Control and one
 * through Aspose.Words.
 */
using System.Text.RegularExpressions;
using Aspose.Words;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using K4os.Compression.LZ4;
using TXTextControl;
using Document = Aspose.Words.Document;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration;

public static class DocumentHelpers
{
    private const string Company2 = nameof(Company2);
    private const string Company3 = nameof(Company3);
    private const string Company5 = nameof(Company5);
    private const string Person2 = nameof(Person2);
    private const string Person3 = nameof(Person3);
    private const string Person5 = nameof(Person5);

    /// <summary>
    /// Only the first token found is handled. When the text contains Company5, every Company5 is
    /// replaced and Person5 is not looked at. The replacement is Company3 when the proposal has a
    /// Company3ID, otherwise Company2. Person5 works the same way with Person3ID.
    /// </summary>
    public static string ReplaceCompanyAndPerson5(this string text, Proposal proposal)
    {
        if (text.Contains(Company5)) return text.Replace(Company5, proposal.Company3ID.HasValue ? Company3 : Company2);
        if (text.Contains(Person5)) return text.Replace(Person5, proposal.Person3ID.HasValue ? Person3 : Person2);

        return text;
    }

    /// <summary>
    /// Roots are entries without a parent, taken in SequentialNumber order, and each root is
    /// followed depth-first by its subtree. Example: roots A(1) and B(2), with child C(1) of A,
    /// give A, C, B. Entries whose parent is not in the list are never reached and are left out.
    /// </summary>
    public static List<TemplateSetEntry> SortByAbsolutePosition(this IList<TemplateSetEntry> templateList)
    {
        var orderedTemplates = templateList
            .Where(x => x.Parent_TemplateID == null)
            .OrderBy(x => x.SequentialNumber);

        var sortedTemplateList = new List<TemplateSetEntry>();

        foreach (var current in orderedTemplates) sortedTemplateList.AddRange(SortByAbsolutePosiRecursive(current, templateList));

        return sortedTemplateList;
    }

    private static List<TemplateSetEntry> SortByAbsolutePosiRecursive(TemplateSetEntry current, IList<TemplateSetEntry> all)
    {
        var subTemplates = all
            .Where(x => x.Parent_TemplateID == current.TemplateID)
            .OrderBy(x => x.SequentialNumber)
            .ToList();

        // An entry without children ends the recursion as a one-element list.
        if (subTemplates is not { Count: not 0 }) return [current];

        var sorted = new List<TemplateSetEntry> { current };

        foreach (var item in subTemplates) sorted.AddRange(SortByAbsolutePosiRecursive(item, all));

        return sorted;
    }


    //search in TXTextControl data
    public static bool MatchesInTextControl(byte[] data, int? isCompressed, string searchtext, bool filterCaseSensitive)
    {
        // Create is retried every 50 ms until it succeeds, so this call blocks while no server
        // text control can be created.
        var tx = new ServerTextControl();
        while (!tx.Create()) Thread.Sleep(50);

        // Only an isCompressed value of 1 means the bytes are LZ4-pickled; null or any other value
        // loads them as they are.
        var zdata = isCompressed is 1 ? LZ4Pickler.Unpickle(data, 0, data.Length) : data;

        tx.Load(zdata, BinaryStreamType.TextFormat);
        var match = false;
        if (filterCaseSensitive)
            match = tx.Text.Contains(searchtext);
        else
            match = tx.Find(searchtext, 0, FindOptions.NoMessageBox) != -1;

        tx.Dispose();

        return match;
    }

    public static bool MatchesInAspose(byte[] data, string searchText, bool filterCaseSensitive)
    {
        // Null or empty data counts as no match, without loading a document.
        if (data is null || data.Length == 0) return false;

        var doc = new Document(new MemoryStream(data));
        var options = filterCaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase;

        // searchText is escaped, so characters such as '.', '(' or '*' are matched literally.
        var regex = new Regex(Regex.Escape(searchText), options);

        // Replacing each match with searchText serves as a match count.
        return doc.Range.Replace(regex, searchText) > 0;
    }
}
