using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis;

/// <summary>
/// Builder for collecting template analysis issues.
/// </summary>
public class TemplateAnalysisReportBuilder
{
    /// <summary>
    /// Holds the next issue number per check ID, so each check numbers its issues 0, 1, 2...
    /// independently.
    /// </summary>
    private readonly Dictionary<string, int> _counters = [];

    public List<TemplateAnalysisIssue> Issues { get; } = [];

    /// <summary>
    /// Adds an issue to the report with a unique ID composed of the check ID and issue counter.
    /// </summary>
    public void AddIssue(
        string checkId,
        TemplateAnalysisSeverity severity,
        string title,
        string description,
        bool canAutoFix,
        string location,
        string fixContext = "")
    {
        // The first issue of "InvisibleText" gets ID "InvisibleText:0", the second
        // "InvisibleText:1"; IDs are unique only within one builder.
        int counter = _counters.GetValueOrDefault(checkId, 0);
        Issues.Add(new TemplateAnalysisIssue
        {
            Id = $"{checkId}:{counter}",
            Severity = severity,
            Title = title,
            Description = description,
            CanAutoFix = canAutoFix,
            Location = location,
            FixContext = fixContext
        });
        _counters[checkId] = counter + 1;
    }
}
