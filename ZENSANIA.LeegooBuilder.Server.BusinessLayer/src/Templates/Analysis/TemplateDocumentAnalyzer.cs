using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis;

/// <summary>
/// Orchestrates template document analysis by running all registered checks.
/// </summary>
public class TemplateDocumentAnalyzer
{
    private readonly IReadOnlyList<ITemplateDocumentCheck> _checks;

    public TemplateDocumentAnalyzer(IEnumerable<ITemplateDocumentCheck> checks)
    {
        _checks = checks.ToList();
    }

    /// <summary>
    /// Runs all checks against the given document and returns an analysis report.
    /// </summary>
    public TemplateAnalysisReport Analyze(byte[] data, string? documentName = null)
    {
        Aspose.Words.Document document = new(new MemoryStream(data));
        Stopwatch sw = Stopwatch.StartNew();
        TemplateAnalysisReportBuilder reportBuilder = new();

        // Checks run in registration order, and that order decides issue numbering; ApplyFixes
        // relies on the same order giving the same IDs.
        foreach (ITemplateDocumentCheck check in _checks)
        {
            check.Analyze(document, reportBuilder);
        }

        sw.Stop();

        // An explicit name wins; a null or whitespace name falls back to the document's built-in
        // Title property.
        string title = documentName;
        if (string.IsNullOrWhiteSpace(title))
        {
            title = document.BuiltInDocumentProperties.Title;
        }

        return new TemplateAnalysisReport
        {
            DocumentTitle = title ?? "",
            CheckDuration = sw.Elapsed,
            Issues = reportBuilder.Issues
        };
    }

    /// <summary>
    /// Applies selected fixes to the document and returns the modified document as a byte array.
    /// Issues are re-collected to map selected IDs to fix operations. Fixes are applied in reverse order.
    /// </summary>
    public byte[] ApplyFixes(byte[] data, IEnumerable<string> issueIds, SaveFormat format)
    {
        HashSet<string> ids = issueIds.ToHashSet();
        // No selection means nothing to change, so the input bytes are returned as they are and
        // not re-saved.
        if (ids.Count == 0)
        {
            return data;
        }

        Aspose.Words.Document document = new(new MemoryStream(data));
        TemplateAnalysisReportBuilder reportBuilder = new();

        // Analysis is rerun on a freshly loaded document so the issue IDs match the ones the
        // client got from Analyze for the same bytes.
        foreach (ITemplateDocumentCheck check in _checks)
        {
            check.Analyze(document, reportBuilder);
        }

        // Fixes run from the highest fix context to the lowest (ordinal order), so removing a
        // field never shifts the index of a field still waiting to be removed.
        foreach (TemplateAnalysisIssue issue in reportBuilder.Issues
            .Where(i => ids.Contains(i.Id) && i.CanAutoFix)
            .OrderByDescending(i => i.FixContext, StringComparer.Ordinal)
            .ToList())
        {
            // The check that owns an issue is found by the "CheckId:" prefix of its ID.
            ITemplateDocumentCheck? check = _checks.FirstOrDefault(c => issue.Id.StartsWith(c.CheckId + ":", StringComparison.Ordinal));
            if (check != null && check.CanFix(issue))
            {
                check.ApplyFix(document, issue);
            }
        }

        return document.ToByteArray(format);
    }
}
