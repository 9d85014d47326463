/*
 * Saves, loads and deletes project and proposal documents through the document service, and
 * imports, finds and deletes Word templates through the template inventory. Documents form trees
 * through ParentID, and each deletion test removes a folder and checks that its children go with
 * it. Document content is a real .docx built in memory, so stored data can be opened again and
 * searched for its text. The template test logs in twice to show that import depends on the
 * template-modifying claim.
 */
using System.IO;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Templates;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Stored project/proposal documents and the template inventory.
public class DocumentServiceTests
{
    /// <summary>
    /// Builds a one-paragraph Word document with Aspose.Words and returns its .docx bytes, ready to
    /// be stored as document or template data.
    /// </summary>
    private static byte[] WordDocument(string text)
    {
        var builder = new Aspose.Words.DocumentBuilder();
        builder.Write(text);
        using var stream = new MemoryStream();
        builder.Document.Save(stream, Aspose.Words.SaveFormat.Docx);
        return stream.ToArray();
    }

    [Fact]
    public void Deleting_a_project_folder_removes_its_documents_and_an_unknown_id_is_reported()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = container.Resolve<IDocumentService>();
        var project = Guid.NewGuid();
        var folder = new ProjectDocument { ProjectDocumentID = Guid.NewGuid(), ProjectID = project, Title = "Letters", Category = DocumentCategory.Folder };
        var letter = new ProjectDocument { ProjectDocumentID = Guid.NewGuid(), ProjectID = project, Title = "Letter", Category = DocumentCategory.External, Extension = ".docx", ParentID = folder.ProjectDocumentID, Data = new ProjectDocumentData(WordDocument("Dear customer")) };
        Assert.True(service.SaveProjectDocument(folder).Successful);
        Assert.True(service.SaveProjectDocument(letter).Successful);
        // The folder and the letter below it both count for the project.
        Assert.Equal(2, service.LoadProjectDocuments(new GetProjectDocumentArgs { ProjectId = project }).Value.Count);

        // Only the folder is deleted; the empty load after it shows that the letter went along as
        // its child.
        Assert.True(service.DeleteProjectDocument(folder.ProjectDocumentID).Successful);

        Assert.Empty(service.LoadProjectDocuments(new GetProjectDocumentArgs { ProjectId = project }).Value);
        // A second delete of the same id fails, with RecordDoesNotExist as its short message.
        Assert.Equal("RecordDoesNotExist", service.DeleteProjectDocument(folder.ProjectDocumentID).ShortMessage);
    }

    [Fact]
    public void Proposal_documents_are_filtered_by_category_and_a_subtree_is_deleted_whole()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = container.Resolve<IDocumentService>();
        var proposal = Guid.NewGuid();
        var folder = new ProposalDocument { ProposalDocumentID = Guid.NewGuid(), ProposalID = proposal, Title = "Offers", Category = DocumentCategory.Folder };
        var offer = new ProposalDocument { ProposalDocumentID = Guid.NewGuid(), ProposalID = proposal, Title = "Offer", Category = DocumentCategory.Word, Extension = ".docx", ParentID = folder.ProposalDocumentID, Data = new ProposalDocumentData(WordDocument("Offer text")) };
        // This document belongs to another proposal and has no data or extension; it must survive
        // the deletion below.
        var other = new ProposalDocument { ProposalDocumentID = Guid.NewGuid(), ProposalID = Guid.NewGuid(), Title = "Other", Category = DocumentCategory.Word };
        foreach (var document in new[] { folder, offer, other })
        {
            Assert.True(service.SaveProposalDocument(document).Successful);
        }

        // The category filter leaves out the folder, so only the Word offer comes back.
        var words = service.LoadProposalDocuments(new LoadProposalDocumentArgs { ProposalId = proposal, Categories = new List<DocumentCategory> { DocumentCategory.Word } });
        Assert.Equal("Offer", Assert.Single(words.Value).Title);
        // Without categories, both documents of this proposal are listed and the other proposal's
        // document is not.
        Assert.Equal(2, service.LoadProposalDocuments(new LoadProposalDocumentArgs { ProposalId = proposal }).Value.Count);

        Assert.True(service.DeleteProposalDocument(folder.ProposalDocumentID).Successful);
        Assert.Empty(service.LoadProposalDocuments(new LoadProposalDocumentArgs { ProposalId = proposal }).Value);
        // The other proposal still holds its one document.
        Assert.Single(service.LoadProposalDocuments(new LoadProposalDocumentArgs { ProposalId = other.ProposalID }).Value);
    }

    [Fact]
    public void An_imported_template_is_found_by_its_hash_and_read_back_and_import_needs_the_right()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var inventory = container.Resolve<ITemplateInventoryService>();
        var data = WordDocument("Template body");

        TestUsers.LogIn(container);
        // The plain login is refused with NotAllowedToAddTemplates, and nothing is imported.
        Assert.Equal("NotAllowedToAddTemplates", inventory.ImportInventoryItem(new ImportInventoryItemArgs("Offer.docx", data, null)).ShortMessage);

        // A login naming the template-modifying claim lets the same import through.
        TestUsers.LogIn(container, "Scripting.ModifyTemplates");
        var imported = inventory.ImportInventoryItem(new ImportInventoryItemArgs("Offer.docx", data, null));
        Assert.True(imported.Successful, imported.ShortMessage);
        // The description is the file name without its extension, and the file type is the
        // extension with its dot.
        Assert.Equal("Offer", imported.Value.Description);
        Assert.Equal(".docx", imported.Value.FileType);

        // The inventory finds templates by the lower-case hex MD5 of their bytes; the same hash is
        // computed here from the imported data.
        var hash = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(data)).ToLowerInvariant();
        Assert.Equal(imported.Value.TemplateId, Assert.Single(inventory.GetInventoryItemIdsWithHashCode(new GetInventoryItemIdsWithHashCodeArgs(hash)).Value));
        var stored = inventory.GetInventoryItemData(new GetInventoryItemDataArgs(imported.Value.TemplateId)).Value;
        // The stored bytes open again as a Word document that holds the written text.
        Assert.Contains("Template body", new Aspose.Words.Document(new MemoryStream(stored)).GetText());

        Assert.True(inventory.DeleteInventoryItem(new DeleteInventoryItemArgs(imported.Value.TemplateId)).Successful);
        // After deletion, the lookup result carries null rather than an empty list.
        Assert.Null(inventory.GetInventoryItemIdsWithHashCode(new GetInventoryItemIdsWithHashCodeArgs(hash)).Value);
    }
}
