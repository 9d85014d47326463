/*
 * Exercises the image service, the stored-file service and the script documentation service, each
 * resolved from a freshly built container over its own test database. Results are read through
 * Successful, Value and ShortMessage, where ShortMessage is either a key such as
 * RecordDoesNotExist or a plain sentence. The file tests log in with named documentation rights
 * first, because without them the file service rejects saves and loads before looking anything up.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Files;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Images and stored files.
public class ImageServiceTests
{
    [Fact]
    public void A_saved_image_keeps_its_data_when_only_its_description_changes_and_is_listed_by_category()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = container.Resolve<IImageService>();
        var category = Guid.NewGuid();
        // Arbitrary image content; only its exact round trip through save and load is checked.
        var bytes = new byte[] { 137, 80, 78, 71, 1, 2, 3 };

        // SaveImage returns the new key in Value. This image gets a category so that the category
        // filter can find it later.
        var id = service.SaveImage(new Image { ImageId = "logo", Description = "Logo", CategoryID = category, Data = new ImageData(bytes) }).Value;
        // This image has no category, so the category filter below returns one image while the
        // unfiltered load returns two.
        Assert.True(service.SaveImage(new Image { ImageId = "other", Description = "Other", Data = new ImageData(new byte[] { 1 }) }).Successful);
        // Updates the same record by ID without any Data. The byte comparison that follows shows
        // the stored image data is kept rather than cleared when only metadata changes.
        Assert.True(service.SaveImage(new Image { ID = id, ImageId = "logo", Description = "New logo", CategoryID = category }).Successful);

        Assert.Equal(bytes, service.LoadImageData(id).Value);
        var listed = Assert.Single(service.LoadImages(new LoadImagesArgs { CategoryID = category }).Value);
        Assert.Equal("New logo", listed.Description);
        Assert.Equal(2, service.LoadImages(new LoadImagesArgs()).Value.Count);

        Assert.True(service.DeleteImage(id).Successful);
        // A second delete of the same id reports RecordDoesNotExist, and so does loading its data,
        // so deletion really removed the row.
        Assert.Equal("RecordDoesNotExist", service.DeleteImage(id).ShortMessage);
        Assert.Equal("RecordDoesNotExist", service.LoadImageData(id).ShortMessage);
    }

    [Fact]
    public void A_compressed_file_comes_back_as_sent_and_its_extension_is_taken_from_the_name()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var files = container.Resolve<IFileService>();
        // Twelve characters repeated 200 times give 2400 UTF-8 bytes of repetitive text, enough
        // for compression to take effect.
        var bytes = System.Text.Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("manual text ", 200)));

        TestUsers.LogIn(container, "DocumentationFiles.ManageAll");
        var saved = files.Save(new StoredFile { Name = "manual.pdf", IsCompressed = true, Data = new StoredFileData(bytes) });
        Assert.True(saved.Successful, saved.ShortMessage);

        // IncludeFileData asks for the content along with the metadata, so loaded.Data can be
        // compared below.
        var loaded = files.Load(new LoadFileArgs { FileId = saved.Value, IncludeFileData = true }).Value;
        // The extension comes from the name "manual.pdf" and keeps its leading dot. Size is the
        // uncompressed length of 2400, and both load paths return the original bytes.
        Assert.Equal(".pdf", loaded.Extension);
        Assert.Equal(bytes.Length, loaded.Size);
        Assert.Equal(bytes, loaded.Data.Bytes);
        Assert.Equal(bytes, files.LoadData(saved.Value).Value);
        // A name of only whitespace is rejected, a name without a dot fails for the missing
        // extension, and an unknown StoredFileID is treated as an update of a file that does not
        // exist.
        Assert.Equal("File name is required.", files.Save(new StoredFile { Name = " ", Data = new StoredFileData(bytes) }).ShortMessage);
        Assert.Equal("Extension is required.", files.Save(new StoredFile { Name = "manual", Data = new StoredFileData(bytes) }).ShortMessage);
        Assert.Equal("File not found.", files.Save(new StoredFile { StoredFileID = Guid.NewGuid(), Name = "a.txt", Data = new StoredFileData(bytes) }).ShortMessage);
    }

    [Fact]
    public void Files_need_the_documentation_rights()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var files = container.Resolve<IFileService>();

        // Logs in with no rights at all. Saving needs the manage-all right and loading needs the
        // see-all right, and each call names the one it lacks.
        TestUsers.LogIn(container);
        Assert.Equal("NotAllowedToManageAllDocumentationFiles", files.Save(new StoredFile { Name = "a.txt", Data = new StoredFileData(new byte[] { 1 }) }).ShortMessage);
        Assert.Equal("NotAllowedToSeeAllDocumentationFiles", files.LoadData(Guid.NewGuid()).ShortMessage);

        TestUsers.LogIn(container, "DocumentationFiles.SeeAll");
        // With the see-all right the same unknown id now gets "File not found.", so the rights
        // check runs before the lookup.
        Assert.Equal("File not found.", files.LoadData(Guid.NewGuid()).ShortMessage);
    }

    [Fact]
    public void Imported_script_documentation_is_listed_with_its_file_and_exported_again()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var documentation = container.Resolve<IScriptDocumentationService>();
        var script = Guid.NewGuid();
        // Inserts a script header row directly so that documentation files can be attached to it.
        database.Execute("INSERT INTO SYS_SCRIPTSKP (SYS_SCRIPTSKP_ID, NAME) VALUES (@id, 'Pricing')", ("@id", script));
        TestUsers.LogIn(container, "DocumentationFiles.ManageScriptDocumentation", "DocumentationFiles.SeeScriptDocumentation");

        // Files is filled by a collection initializer, which adds to the list the args object
        // already holds.
        var imported = documentation.ImportFiles(new ImportScriptDocumentationFilesArgs
        {
            ScriptId = script, Files = { new ScriptDocumentationExportFile { ScriptId = script, FileName = "guide.txt", Data = new byte[] { 1, 2, 3 } } },
        });
        Assert.True(imported.Successful, imported.ShortMessage);

        var listed = documentation.LoadList(script);
        Assert.True(listed.Successful, listed.ShortMessage);
        // At least one listed entry must point at a real stored file whose own id matches the
        // entry's StoredFileID.
        Assert.Contains(listed.Value, x => x.StoredFileID != Guid.Empty && x.File.StoredFileID == x.StoredFileID);
        Assert.True(documentation.HasExportableDocumentation(new List<Guid> { script }).Value);
        // The export hands back the imported bytes unchanged.
        Assert.Contains(documentation.LoadExportableFiles(new List<Guid> { script }).Value, x => x.Data.SequenceEqual(new byte[] { 1, 2, 3 }));
    }
}
