using Aspose.Words;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis;

/// <summary>
/// Helper methods for analyzing node positions within a document.
/// </summary>
internal static class TemplateAnalysisNodeHelper
{
    /// <summary>
    /// Checks whether the target node is positioned within the range between start and end nodes (start inclusive, end exclusive).
    /// </summary>
    public static bool IsNodeBetween(Node start, Node end, Node target)
    {
        // Start is inclusive, so a target equal to start counts as inside even when start and end
        // are the same node.
        if (target == start)
        {
            return true;
        }
        if (target == end)
        {
            return false;
        }
        Node current = start;
        // Walks forward in document pre-order from start; if end never appears, the walk runs to
        // the document's last node and returns false unless target is met first.
        while (current != null)
        {
            current = current.NextPreOrder(start.Document);
            if (current == null)
            {
                break;
            }
            if (current == target)
            {
                return true;
            }
            if (current == end)
            {
                return false;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns a short single-line text snippet of the paragraph containing the node (or of the node itself).
    /// </summary>
    public static string GetLocationSnippet(Node node, int maxLength = 80)
    {
        // The containing paragraph's text is preferred so the location reads as surrounding
        // context; a node with no paragraph ancestor falls back to its own text.
        string? text = (node.GetAncestor(NodeType.Paragraph) as Paragraph)?.ToString(SaveFormat.Text)?.Trim();
        if (text == null)
        {
            text = node.ToString(SaveFormat.Text)?.Trim() ?? "";
        }
        // Line breaks are turned into spaces so the snippet stays on one line in the report.
        text = text.Replace('\r', ' ').Replace('\n', ' ').Trim();
        if (text.Length <= maxLength)
        {
            return text;
        }
        // The cut is at maxLength characters and the ellipsis is appended, so the result can be
        // maxLength + 1 characters long.
        return text.Substring(0, maxLength) + "…";
    }
}
