/*
 * One named check on an Aspose.Words template document. Analyze records findings in a report
 * builder, and CanFix tells whether ApplyFix handles a given issue.
 */
using Aspose.Words;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.TemplateAnalysis;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis
{
    public interface ITemplateDocumentCheck
    {
        string CheckId { get; }

        void Analyze(Document document, TemplateAnalysisReportBuilder report);

        bool CanFix(TemplateAnalysisIssue issue);

        void ApplyFix(Document document, TemplateAnalysisIssue issue);
    }
}
