/*
 * Warns when one substitution's hyperlink field starts inside another's. The processor supplies
 * the substitutions, and only those with a hyperlink field are kept. Every ordered pair is tested
 * with IsNodeBetween, which walks forward from the outer field's start and stops at its end. Each
 * warning names the displayed text of both fields and points at the outer one.
 */
using System.Collections.Generic;
using System.Linq;
using Aspose.Words;
using Aspose.Words.Fields;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis.Checks;

/// <summary>
/// Detects nested substitution fields (a substitution field whose range contains another substitution field).
/// These are fragile and can cause unexpected generation behavior.
/// </summary>
public class NestedSubstitutionCheck(AsposeWordDocumentProcessor processor, ITranslatorService translator)
    : ITemplateDocumentCheck
{
    public string CheckId => "NestedSubstitution";

    public void Analyze(Document document, TemplateAnalysisReportBuilder report)
    {
        List<FieldHyperlink> links = processor.Extract(document)
            .Select(s => s.AsposeTarget.Link)
            .Where(l => l != null)
            .ToList();

        HashSet<(int, int)> reported = [];

        // Check every ordered pair (i, j); i != j.
        for (int i = 0; i < links.Count; i++)
        {
            // Both orders are tested because containment is one-way: with A containing B, (A, B)
            // matches while (B, A) does not. With A containing B and B containing C, three
            // warnings result: (A, B), (A, C) and (B, C).
            for (int j = 0; j < links.Count; j++)
            {
                if (i == j)
                {
                    continue;
                }

                FieldHyperlink l = links[i];
                FieldHyperlink other = links[j];

                if (!TemplateAnalysisNodeHelper.IsNodeBetween(l.Start, l.End, other.Start))
                {
                    continue;
                }

                (int, int) pair = (i, j);
                if (!reported.Add(pair))
                {
                    continue;
                }

                // A field with no display result is shown as "?".
                string outerText = l.DisplayResult?.Trim() ?? "?";
                string innerText = other.DisplayResult?.Trim() ?? "?";

                report.AddIssue(
                    CheckId,
                    TemplateAnalysisSeverity.Warning,
                    translator.Translate("TemplateAnalysisNestedSubstitutionTitle"),
                    translator.Translate("TemplateAnalysisNestedSubstitutionDescription", outerText, innerText),
                    canAutoFix: false,
                    location: TemplateAnalysisNodeHelper.GetLocationSnippet(l.Start));
            }
        }
    }

    public bool CanFix(TemplateAnalysisIssue issue) => false;

    public void ApplyFix(Document document, TemplateAnalysisIssue issue) { }
}
