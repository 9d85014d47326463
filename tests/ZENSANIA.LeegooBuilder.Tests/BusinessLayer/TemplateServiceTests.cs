/*
 * Covers ITemplateService. A template record is saved first, and its DOCX bytes are stored
 * separately through IDocumentDataService under DocumentKind.Template and the template's id.
 * Listing filters by language and, optionally, by visibility. Cloning copies both the record and
 * the bytes under a new id, and deletion removes the record from the list.
 */
using System.IO;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Document templates saved, listed, cloned and deleted through ITemplateService.
public class TemplateServiceTests
{
    private static byte[] WordDocument(string text)
    {
        var builder = new Aspose.Words.DocumentBuilder();
        builder.Write(text);
        using var stream = new MemoryStream();
        builder.Document.Save(stream, Aspose.Words.SaveFormat.Docx);
        return stream.ToArray();
    }

    [Fact]
    public void Only_visible_templates_are_listed_and_a_clone_keeps_the_data_but_starts_hidden()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = container.Resolve<ITemplateService>();
        var data = WordDocument("Dear customer");
        // SaveTemplate returns the new template id, which is the key the binaries are saved under
        // next.
        var offer = service.SaveTemplate(new SaveTemplateArgs { Template = new Template { Title = "Offer", Language = "DE", Switches = TemplateSwitch.Visible | TemplateSwitch.ShowInDocumentGenerator, } });
        Assert.True(offer.Successful, offer.ShortMessage);
        var binaries = container.Resolve<IDocumentDataService>();
        Assert.True(binaries.SaveBinaries(new SaveBinariesArgs { Kind = DocumentKind.Template, ID = offer.Value, Bytes = data }).Successful);
        // The draft gets no switches, so it is left out when OnlyVisibleTemplates is set.
        Assert.True(service.SaveTemplate(new SaveTemplateArgs { Template = new Template { Title = "Draft", Language = "DE" } }).Successful);

        var visible = service.LoadTemplates(new LoadTemplatesArgs { Language = "DE", OnlyVisibleTemplates = true });
        Assert.True(visible.Successful, visible.ShortMessage);
        Assert.Equal("Offer", Assert.Single(visible.Value).Title);
        // Without the visibility filter, both templates with language DE are listed.
        Assert.Equal(2, service.LoadTemplates(new LoadTemplatesArgs { Language = "DE" }).Value.Count);

        // Clone returns the new id, which is used both to find the copied record and to load the
        // copied bytes.
        var clone = service.Clone(new CloneTemplateArgs { ID = offer.Value, Kind = TemplateKind.Document, Title = "Offer 2" });
        Assert.True(clone.Successful, clone.ShortMessage);
        var copy = service.LoadTemplates(new LoadTemplatesArgs { Language = "DE" }).Value.Single(x => x.TemplateID == clone.Value);
        Assert.Equal("Offer 2", copy.Title);
        // ShowInDocumentGenerator is cleared on the copy even though the source had it set.
        Assert.False(copy.ShowInDocumentGenerator);
        Assert.Contains("Dear customer", new Aspose.Words.Document(new MemoryStream(binaries.LoadBinaries(new LoadBinariesArgs(DocumentKind.Template, clone.Value)).Value)).GetText());
        // Cloning an unknown id fails with the short message RecordDoesNotExist.
        Assert.Equal("RecordDoesNotExist", service.Clone(new CloneTemplateArgs { ID = Guid.NewGuid(), Kind = TemplateKind.Document, Title = "X" }).ShortMessage);

        Assert.True(service.DeleteTemplate(offer.Value).Successful);
        Assert.DoesNotContain(service.LoadTemplates(new LoadTemplatesArgs { Language = "DE" }).Value, x => x.TemplateID == offer.Value);
    }
}
