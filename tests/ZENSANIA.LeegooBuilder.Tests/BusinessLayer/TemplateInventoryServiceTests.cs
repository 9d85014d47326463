/*
 * Exercises ITemplateInventoryService from import to deletion. Importing a document needs a right.
 * The stored item is found again by the MD5 hash of its bytes and read back, and deleting it
 * removes it from the hash lookup. WordDocument builds the DOCX bytes used as import data.
 */
using System.IO;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Templates;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// The template inventory.
public class TemplateInventoryServiceTests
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
    public void An_imported_template_is_found_by_its_hash_and_read_back_and_import_needs_the_right()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var inventory = container.Resolve<ITemplateInventoryService>();
        var data = WordDocument("Template body");

        TestUsers.LogIn(container);
        // A login without rights gets the short message NotAllowedToAddTemplates back instead of
        // an item.
        Assert.Equal("NotAllowedToAddTemplates", inventory.ImportInventoryItem(new ImportInventoryItemArgs("Offer.docx", data, null)).ShortMessage);

        TestUsers.LogIn(container, "Scripting.ModifyTemplates");
        var imported = inventory.ImportInventoryItem(new ImportInventoryItemArgs("Offer.docx", data, null));
        Assert.True(imported.Successful, imported.ShortMessage);
        // The description is the file name without its extension, and the file type keeps the dot,
        // so "Offer.docx" gives "Offer" and ".docx".
        Assert.Equal("Offer", imported.Value.Description);
        Assert.Equal(".docx", imported.Value.FileType);

        // The lookup key is the MD5 of the imported bytes written as lowercase hex, and the lookup
        // returns exactly the imported id.
        var hash = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(data)).ToLowerInvariant();
        Assert.Equal(imported.Value.TemplateId, Assert.Single(inventory.GetInventoryItemIdsWithHashCode(new GetInventoryItemIdsWithHashCodeArgs(hash)).Value));
        var stored = inventory.GetInventoryItemData(new GetInventoryItemDataArgs(imported.Value.TemplateId)).Value;
        Assert.Contains("Template body", new Aspose.Words.Document(new MemoryStream(stored)).GetText());

        Assert.True(inventory.DeleteInventoryItem(new DeleteInventoryItemArgs(imported.Value.TemplateId)).Successful);
        // After deletion, the Value of the hash lookup is null rather than an empty list.
        Assert.Null(inventory.GetInventoryItemIdsWithHashCode(new GetInventoryItemIdsWithHashCodeArgs(hash)).Value);
    }
}
