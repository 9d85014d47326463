/*
 * Warns about text a reader cannot see, in two passes over the document. The first pass looks at
 * every run holding more than whitespace or a single line break and gives it at most one reason:
 * hidden font, a font size above zero but under one point, or a color with every RGB component
 * above 240. Runs with the same paragraph snippet and reason are merged into one warning. The
 * second pass flags paragraphs with exact line spacing under one point that still hold non-blank
 * text. No issue from this check can be fixed automatically.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.Words;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis.Checks;

/// <summary>
/// Detects invisible text: hidden-font text, very small font sizes, and near-white on white text.
/// </summary>
public class InvisibleTextCheck(ITranslatorService translator) : ITemplateDocumentCheck
{
    // Font sizes below this value are considered invisible
    private const double MinVisibleFontSize = 1;
    // Line spacing values below this are considered compressed/invisible
    private const double MinVisibleLineSpacing = 1;

    public string CheckId => "InvisibleText";

    public void Analyze(Document document, TemplateAnalysisReportBuilder report)
    {
        List<RunGroup> newGroups = [];
        // Keyed by snippet and reason, so two hidden runs in one paragraph give one warning, while
        // a hidden run and a tiny run there give two. newGroups keeps the order in which groups
        // were first found, and that order is used for reporting.
        Dictionary<(string Location, string Reason), RunGroup> groups = [];

        foreach (Run run in document.GetChildNodes(NodeType.Run, true))
        {
            if (string.IsNullOrWhiteSpace(run.Text) || run.Text == ControlChar.LineBreak)
            {
                continue;
            }

            string? reason = GetIssueReason(run);
            if (reason == null)
            {
                continue;
            }

            // Merge runs with the same location and reason into one issue
            string location = TemplateAnalysisNodeHelper.GetLocationSnippet(run);
            (string Location, string Reason) key = (location, reason);
            if (!groups.TryGetValue(key, out RunGroup? group))
            {
                group = new RunGroup(reason, location);
                groups[key] = group;
                newGroups.Add(group);
            }
        }

        foreach (RunGroup group in newGroups)
        {
            report.AddIssue(
                CheckId,
                TemplateAnalysisSeverity.Warning,
                translator.Translate("TemplateAnalysisInvisibleTextTitle"),
                group.Reason,
                canAutoFix: false,
                location: group.Location);
        }

        // Exactly means LineSpacing is a fixed height in points, so a value such as 0.5 is
        // flagged; other spacing rules are not checked.
        foreach (Paragraph paragraph in document.GetChildNodes(NodeType.Paragraph, true))
        {
            if (paragraph.ParagraphFormat.LineSpacingRule == LineSpacingRule.Exactly
                && paragraph.ParagraphFormat.LineSpacing < MinVisibleLineSpacing
                && !string.IsNullOrWhiteSpace(paragraph.GetText()))
            {
                report.AddIssue(
                    CheckId,
                    TemplateAnalysisSeverity.Warning,
                    translator.Translate("TemplateAnalysisMinimalLineSpacingTitle"),
                    translator.Translate("TemplateAnalysisMinimalLineSpacingDescription", paragraph.ParagraphFormat.LineSpacing),
                    canAutoFix: false,
                    location: TemplateAnalysisNodeHelper.GetLocationSnippet(paragraph));
            }
        }
    }

    public bool CanFix(TemplateAnalysisIssue issue) => false;

    public void ApplyFix(Document document, TemplateAnalysisIssue issue) { }

    /// <summary>
    /// Checks run in a fixed order and the first match wins, so a hidden run with a 0.5 point font
    /// is reported only as hidden.
    /// </summary>
    private string? GetIssueReason(Run run)
    {
        if (string.IsNullOrWhiteSpace(run.Text) || run.Text == ControlChar.LineBreak)
        {
            return null;
        }

        if (run.Font.Hidden)
        {
            return translator.Translate("TemplateAnalysisInvisibleTextHidden");
        }

        double fontSize = run.Font.Size;
        // Zero is excluded; for example, 0.5 is flagged while 1 is not.
        if (fontSize > 0 && fontSize < MinVisibleFontSize)
        {
            return translator.Translate("TemplateAnalysisInvisibleTextSmallFont", run.Font.Size);
        }

        if (IsLowContrast(run))
        {
            return translator.Translate("TemplateAnalysisInvisibleTextLowContrast");
        }

        return null;
    }

    private static bool IsLowContrast(Run run)
    {
        // Only flag non-whitespace text — spaces/tabs are invisible by design and not a concern
        if (run.Text.All(char.IsWhiteSpace))
        {
            return false;
        }

        System.Drawing.Color color = run.Font.Color;
        // An empty color holds no components to compare, so the run is not treated as low
        // contrast.
        if (color.IsEmpty)
        {
            return false;
        }

        // Near-white on white: all components above 240
        return color.R > 240 && color.G > 240 && color.B > 240;
    }

    /// <summary>
    /// Holds the reason and snippet shared by all runs merged into one warning.
    /// </summary>
    private sealed class RunGroup(string reason, string location)
    {
        public string Reason { get; } = reason;

        public string Location { get; } = location;
    }
}
