/*
 * Reports every MERGEFIELD and DOCVARIABLE field in the document as a fixable error, and removes a
 * chosen one on request. Analyze and ApplyFix walk document.Range.Fields in the same order and
 * count only these two field types. Because of that, the zero-padded position that Analyze stores
 * as fix context names the same field when ApplyFix counts again on the same document.
 */
using System;
using Aspose.Words;
using Aspose.Words.Fields;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis.Checks;

/// <summary>
/// Detects MERGEFIELD and DOCVARIABLE fields.
/// </summary>
public class DocVariableFieldCheck(ITranslatorService translator) : ITemplateDocumentCheck
{
    public string CheckId => "DocVariableField";

    public void Analyze(Document document, TemplateAnalysisReportBuilder report)
    {
        int counter = 0;
        foreach (Field field in document.Range.Fields)
        {
            if (field.Type == FieldType.FieldMergeField || field.Type == FieldType.FieldDocVariable)
            {
                string label = GetFieldLabel(field);
                string fieldType = field.Type == FieldType.FieldDocVariable ? "DOCVARIABLE" : "MERGEFIELD";

                // Only matching fields are counted, so the third merge or variable field gets
                // "000002" whatever other fields lie between them. Padding to six digits makes the
                // ordinal descending sort in TemplateDocumentAnalyzer.ApplyFixes follow numeric
                // order: "000010" sorts above "000009", while "10" would sort below "9". Later
                // fields are therefore removed first, and the positions of earlier ones stay
                // valid.
                report.AddIssue(
                    CheckId,
                    TemplateAnalysisSeverity.Error,
                    translator.Translate("TemplateAnalysisDocVariableFieldTitle", fieldType),
                    translator.Translate("TemplateAnalysisDocVariableFieldDescription", fieldType, label),
                    canAutoFix: true,
                    location: TemplateAnalysisNodeHelper.GetLocationSnippet(field.Start),
                    fixContext: $"{counter:D6}");
                counter++;
            }
        }
    }

    /// <summary>
    /// Issue IDs from TemplateAnalysisReportBuilder have the form "CheckId:counter", so this prefix
    /// picks out this check's issues.
    /// </summary>
    public bool CanFix(TemplateAnalysisIssue issue) => issue.Id.StartsWith(CheckId + ":", StringComparison.Ordinal);

    public void ApplyFix(Document document, TemplateAnalysisIssue issue)
    {
        // A fix context that is not an integer leaves the document unchanged.
        if (!int.TryParse(issue.FixContext, out int targetIndex))
        {
            return;
        }

        int counter = 0;
        foreach (Field field in document.Range.Fields)
        {
            if (field.Type == FieldType.FieldMergeField || field.Type == FieldType.FieldDocVariable)
            {
                if (counter == targetIndex)
                {
                    field.Remove();
                    // Only the one field at the target position is removed.
                    return;
                }
                counter++;
            }
        }
    }

    /// <summary>
    /// Prefers the trimmed field code and falls back to the trimmed result text; it returns "?"
    /// when both are blank or null.
    /// </summary>
    private static string GetFieldLabel(Field field)
    {
        string? label = field.GetFieldCode()?.Trim();
        if (!string.IsNullOrWhiteSpace(label))
        {
            return label;
        }
        label = field.Result?.Trim();
        if (!string.IsNullOrWhiteSpace(label))
        {
            return label;
        }
        return "?";
    }
}
