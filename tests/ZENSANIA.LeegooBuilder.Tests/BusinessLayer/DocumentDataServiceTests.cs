/*
 * Saves project documents through IDocumentService, with Word bodies built by Aspose.Words.
 * IDocumentDataService then replaces their bytes, reads them back and merges them with a reference
 * document. A second test reads the language defaults of a bare proposal row. WordDocument and
 * Text convert between plain text and docx bytes, so the assertions can compare text.
 */
using System.IO;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Document binaries stored and read back through IDocumentDataService.
public class DocumentDataServiceTests
{
    /// <summary>
    /// Builds a docx holding the given text in memory and returns its bytes.
    /// </summary>
    internal static byte[] WordDocument(string text)
    {
        var builder = new Aspose.Words.DocumentBuilder();
        builder.Write(text);
        using var stream = new MemoryStream();
        builder.Document.Save(stream, Aspose.Words.SaveFormat.Docx);
        return stream.ToArray();
    }

    /// <summary>
    /// Saves an external .docx project document under the given project, with the text as title and
    /// body, and returns its new ID.
    /// </summary>
    private static Guid SaveProjectDocument(IContainer container, Guid project, string text)
    {
        var document = new ProjectDocument { ProjectDocumentID = Guid.NewGuid(), ProjectID = project, Title = text, Category = DocumentCategory.External, Extension = ".docx", Data = new ProjectDocumentData(WordDocument(text)) };
        Assert.True(container.Resolve<IDocumentService>().SaveProjectDocument(document).Successful);
        return document.ProjectDocumentID;
    }

    /// <summary>
    /// GetText also returns control characters, so callers search the text with Contains and
    /// IndexOf rather than comparing it whole.
    /// </summary>
    private static string Text(byte[] bytes) => new Aspose.Words.Document(new MemoryStream(bytes)).GetText();

    [Fact]
    public void Saved_binaries_are_read_back_and_a_reference_document_comes_first()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = container.Resolve<IDocumentDataService>();
        var project = Guid.NewGuid();
        var letter = SaveProjectDocument(container, project, "Dear customer");
        var header = SaveProjectDocument(container, project, "Letter head");

        // Replaces the stored bytes of the letter; the reload must show the new text.
        Assert.True(service.SaveBinaries(new SaveBinariesArgs { Kind = DocumentKind.ProjectDocument, ID = letter, Bytes = WordDocument("Changed letter") }).Successful);
        var loaded = service.LoadBinaries(new LoadBinariesArgs(DocumentKind.ProjectDocument, letter));
        Assert.True(loaded.Successful, loaded.ShortMessage);
        Assert.Contains("Changed letter", Text(loaded.Value));

        // With a ReferenceID, the reference document's text comes before the letter's text in the
        // loaded bytes.
        var merged = Text(service.LoadBinaries(new LoadBinariesArgs(DocumentKind.ProjectDocument, letter) { ReferenceID = header }).Value);
        Assert.True(merged.IndexOf("Letter head") >= 0 && merged.IndexOf("Letter head") < merged.IndexOf("Changed letter"), merged);
        // When the letter is its own reference, its text appears only once: first and last
        // positions are equal.
        var self = Text(service.LoadBinaries(new LoadBinariesArgs(DocumentKind.ProjectDocument, letter) { ReferenceID = letter }).Value);
        Assert.Equal(self.IndexOf("Changed letter"), self.LastIndexOf("Changed letter"));

        // An unknown ID loads no bytes, Guid.Empty gives the "NoDataProvided" message, and saving
        // bytes for a document that was never stored fails.
        Assert.Null(service.LoadBinaries(new LoadBinariesArgs(DocumentKind.ProjectDocument, Guid.NewGuid())).Value);
        Assert.Equal("NoDataProvided", service.LoadBinaries(new LoadBinariesArgs(DocumentKind.ProjectDocument, Guid.Empty)).ShortMessage);
        Assert.False(service.SaveBinaries(new SaveBinariesArgs { Kind = DocumentKind.ProjectDocument, ID = Guid.NewGuid(), Bytes = WordDocument("Lost letter") }).Successful);
    }

    [Fact]
    public void A_proposal_without_languages_takes_the_login_language_and_culture()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        TestUsers.LogIn(container, "Proposal.Load");
        var proposal = Guid.NewGuid();
        // The proposal row gets only its ID and BELEGID, so it names no languages of its own.
        database.Execute("INSERT INTO KONFIG_BELEG (KONFIG_BELEG_ID, BELEGID) VALUES (@id, 'A-1')", ("@id", proposal));

        var defaults = container.Resolve<IDocumentDataService>().LoadLanguageDefaults(new LoadLanguageDefaultsArgs { ProposalID = proposal });

        Assert.True(defaults.Successful, defaults.ShortMessage);
        // Both the first language and the culture fall back to de-DE.
        Assert.Equal(("de-DE", "de-DE"), (defaults.Value.First, defaults.Value.Culture));
    }
}
