/*
 * Splits a document into pages by walking each section's body nodes once in the constructor and
 * cutting after any node whose text holds '\f'. GetDocumentOfPage then builds a standalone
 * document from a deep copy of that page's section, keeping only the page's nodes in the body.
 */
using Aspose.Words;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

/// <summary>
/// Splits a document into its pages: every section starts a page, and a paragraph holding a page
/// break ('\f') ends one. Page numbers run from 1.
/// </summary>
public class DocumentPageSplitter
{
    private readonly Document _source;
    private readonly List<(Section Section, List<Node> Nodes)> _pages = new();

    public DocumentPageSplitter(Document source)
    {
        _source = source;
        foreach (Section section in source.Sections)
        {
            var nodes = new List<Node>();
            foreach (var node in section.Body?.ChildNodes ?? Enumerable.Empty<Node>())
            {
                nodes.Add(node);
                if (node.GetText().Contains('\f'))
                {
                    _pages.Add((section, nodes));
                    nodes = new List<Node>();
                }
            }
            // Trailing nodes form a final page. A section with no nodes still gets one empty page,
            // while a section ending exactly on a break adds no extra empty page.
            if (nodes.Count > 0 || _pages.Count == 0 || _pages[^1].Section != section)
                _pages.Add((section, nodes));
        }
    }

    public int PageCount => _pages.Count;

    public Document GetDocumentOfPage(int pageNumber)
    {
        if (pageNumber < 1 || pageNumber > _pages.Count)
            throw new ArgumentOutOfRangeException(nameof(pageNumber));

        var (section, nodes) = _pages[pageNumber - 1];
        var result = new Document();
        // Clears whatever the new Document starts with, so the page's section ends up as its only
        // section.
        result.RemoveAllChildren();
        var pageSection = (Section)result.ImportNode(section, true);
        // The section import keeps its non-body content and settings. Only the body is emptied,
        // and then it is refilled with this page's nodes.
        pageSection.Body.RemoveAllChildren();
        foreach (var node in nodes)
            pageSection.Body.AppendChild(result.ImportNode(node, true));
        result.AppendChild(pageSection);
        return result;
    }
}
