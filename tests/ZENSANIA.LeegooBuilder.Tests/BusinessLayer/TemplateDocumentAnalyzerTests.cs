/*
 * Checks TemplateDocumentAnalyzer on Word documents built in memory with Aspose.Words.
 * Substitution fields are HYPERLINK fields whose target is an encoded instruction. Each document
 * is saved to DOCX bytes and passed to Analyze. Each reported issue has an Id that ApplyFixes
 * accepts when it repairs the bytes.
 */
using System.IO;
using System.Linq;
using Aspose.Words;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Templates.Analysis;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class TemplateDocumentAnalyzerTests
{
    /// <summary>
    /// Builds the field code of one substitution, with the serialized StaticInstruction as the
    /// quoted HYPERLINK target.
    /// </summary>
    private static string Link(string text) => "HYPERLINK \"" + InstructionSerializer.Encode(new StaticInstruction { Content = text }) + "\"";

    private static byte[] Docx(Document document)
    {
        using var stream = new MemoryStream();
        document.Save(stream, Aspose.Words.SaveFormat.Docx);
        return stream.ToArray();
    }

    [Fact]
    public void A_nested_substitution_is_reported_and_a_clean_template_is_not()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var analyzer = container.Resolve<TemplateDocumentAnalyzer>();

        var builder = new DocumentBuilder();
        builder.Write("Offer for ");
        var outer = builder.InsertField(Link("customer"), "Customer ");
        Assert.Empty(analyzer.Analyze(Docx(builder.Document), "clean").Issues);

        // The same builder is reused, and the second field is inserted at the outer field's end
        // node. The analyzer then reports exactly one issue, and its Id begins with
        // NestedSubstitution:.
        builder.MoveTo(outer.End);
        builder.InsertField(Link("city"), "City");
        var issue = Assert.Single(analyzer.Analyze(Docx(builder.Document), "nested").Issues);
        Assert.StartsWith("NestedSubstitution:", issue.Id);
    }

    [Fact]
    public void A_merge_field_is_reported_and_its_fix_removes_it()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var analyzer = container.Resolve<TemplateDocumentAnalyzer>();

        var builder = new DocumentBuilder();
        builder.Write("Dear ");
        builder.InsertField("MERGEFIELD Name", "«Name»");
        var data = Docx(builder.Document);
        var issue = Assert.Single(analyzer.Analyze(data).Issues);
        Assert.True(issue.CanAutoFix);

        // ApplyFixes takes the original bytes, the Ids of the issues to fix and an output format,
        // and returns new bytes. Analyzing those new bytes finds no issues left.
        var fixedData = analyzer.ApplyFixes(data, new[] { issue.Id }, ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SaveFormat.Docx);
        Assert.Empty(analyzer.Analyze(fixedData).Issues);
    }
}
