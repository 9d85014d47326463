/*
 * Tests the text translation service against a fresh database and a container built for each test:
 * listing element texts for a source and target language, then exporting them, parsing the
 * exported archive and importing it back. Each test logs in, stores elements and element texts
 * through the element and text services, and then calls FilterElementTexts. Its result feeds
 * ExportElementTexts, the exported bytes feed ParseImportArchive, and the parsed items feed
 * ImportElementTexts. The database is declared before the container, so it is set up first and
 * disposed last.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Translation;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Translation;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class TextTranslationServiceTests
{
    /// <summary>
    /// The element's description comes from its en-US dictionary entry. One text is saved per
    /// language, and the filter should list the single de-DE source text paired with its en-US
    /// target.
    /// </summary>
    [Fact]
    public void The_texts_saved_through_the_text_service_are_listed_for_translation_with_the_elements_description()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var element = elements.NewElement();
        element.ElementID = "E-1";
        // A new element's dictionary may be null; ??= creates it only in that case and keeps any
        // entries already in it.
        element.Dictionary ??= new ElementDictionaryEntries();
        element.Dictionary.Add(new ElementDictionaryEntry { StammDictionaryID = Guid.NewGuid(), InternalElementID = element.InternalElementID, Language = "en-US", Description = "Pump" });
        // A null ErrorInfo means the save worked, so a failed save stops the test before texts are
        // stored for an element that was never saved.
        Assert.Null(elements.Save(element).ErrorInfo);
        var texts = container.Resolve<ITextService>();
        foreach (var language in new[] { "de-DE", "en-US" })
        {
            Assert.True(texts.SaveElementText(new SaveElementTextArgs { ElementText = new ElementText { ElementID = element.InternalElementID, Language = language, TextType = 1 } }).Successful);
        }

        var found = container.Resolve<TextTranslationService>().FilterElementTexts(new FilterElementTextsArgs { Filter = new TextTranslationFilter { LanguageSource = "de-DE", LanguageTarget = "en-US", TextElementType = 1 } });

        Assert.True(found.Successful, found.ShortMessage);
        var entry = Assert.Single(found.Value);
        // Comparing a tuple checks the element id, the dictionary description and the target's
        // language at once, and reports all three values if any of them differs.
        Assert.Equal(("E-1", "Pump", "en-US"), (entry.ElementID, entry.Description, entry.TargetElementText.Language));
        // The target text must have a real id, not Guid.Empty, to show that the stored en-US text
        // was matched.
        Assert.NotEqual(Guid.Empty, entry.TargetElementText.ElementTextID);
    }

    [Fact]
    public void The_filter_for_texts_without_translation_lists_only_the_untranslated_text()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var texts = container.Resolve<ITextService>();
        var translated = ElementsServiceTests.SaveElement(elements, "E-1");
        var untranslated = ElementsServiceTests.SaveElement(elements, "E-2");
        // E-1 gets texts in both languages and E-2 only in de-DE, so OnlyWithoutTranslation should
        // leave E-2 alone.
        foreach (var (elementId, language) in new[] { (translated, "de-DE"), (translated, "en-US"), (untranslated, "de-DE") })
        {
            Assert.True(texts.SaveElementText(new SaveElementTextArgs { ElementText = new ElementText { ElementID = elementId, Language = language, TextType = 1 } }).Successful);
        }

        var found = container.Resolve<TextTranslationService>().FilterElementTexts(new FilterElementTextsArgs { Filter = new TextTranslationFilter { LanguageSource = "de-DE", LanguageTarget = "en-US", TextElementType = 1, MissingTexts = MissingTextsFilter.OnlyWithoutTranslation } });

        Assert.True(found.Successful, found.ShortMessage);
        Assert.Equal(untranslated, Assert.Single(found.Value).InternalElementID);
    }

    [Fact]
    public void The_element_restriction_of_a_filter_sent_to_the_service_lists_only_that_elements_texts()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var texts = container.Resolve<ITextService>();
        var wanted = ElementsServiceTests.SaveElement(elements, "E-1");
        var other = ElementsServiceTests.SaveElement(elements, "E-2");
        foreach (var elementId in new[] { wanted, other })
        {
            Assert.True(texts.SaveElementText(new SaveElementTextArgs { ElementText = new ElementText { ElementID = elementId, Language = "de-DE", TextType = 1 } }).Successful);
        }
        // DeepClone runs the filter through a protobuf serialize and deserialize, as a filter sent
        // to the service would be. The test checks that the ElementIDs restriction, added through
        // a collection initializer, survives that trip.
        var sent = ProtoBuf.Serializer.DeepClone(new TextTranslationFilter { LanguageSource = "de-DE", LanguageTarget = "en-US", TextElementType = 1, ElementIDs = { wanted } });

        var found = container.Resolve<TextTranslationService>().FilterElementTexts(new FilterElementTextsArgs { Filter = sent });

        Assert.True(found.Successful, found.ShortMessage);
        Assert.Equal(wanted, Assert.Single(found.Value).InternalElementID);
    }

    [Fact]
    public void Each_target_of_an_archive_is_paired_with_the_source_document_of_its_own_text_type()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var texts = container.Resolve<ITextService>();
        var elementId = ElementsServiceTests.SaveElement(elements, "E-1");
        // Two text types are saved for one element, each with a Word document naming its own type,
        // e.g. "Text of type 2".
        foreach (var textType in new[] { 1, 2 })
        {
            Assert.True(texts.SaveElementText(new SaveElementTextArgs { ElementText = new ElementText { ElementID = elementId, Language = "de-DE", TextType = textType }, DocumentData = DocumentDataServiceTests.WordDocument($"Text of type {textType}") }).Successful);
        }
        var service = container.Resolve<TextTranslationService>();
        // No TextElementType is set here, so texts of both types are listed.
        var found = service.FilterElementTexts(new FilterElementTextsArgs { Filter = new TextTranslationFilter { LanguageSource = "de-DE", LanguageTarget = "en-US" } });
        Assert.Equal(2, found.Value.Count);
        // Both listed texts are exported with en-US as the target language, using the source text
        // or an empty document as the target.
        var exported = service.ExportElementTexts(new ExportElementTextsArgs { TextsToExport = found.Value, TargetDocumentMode = TargetDocumentMode.UseSourceTextOrEmpty, TargetLanguage = "en-US" });
        Assert.True(exported.Successful, exported.ShortMessage);

        var parsed = service.ParseImportArchive(new ParseImportArchiveArgs { ArchiveData = exported.Value.ExportedData });

        Assert.True(parsed.Successful, parsed.ShortMessage);
        Assert.Equal(2, parsed.Value.Items.Count);
        foreach (var item in parsed.Value.Items)
        {
            // The phrase in each item's source document must name the same type as its target
            // text, so a type-1 target paired with the type-2 source fails the test.
            Assert.Contains($"Text of type {item.Translation!.TargetElementText.TextType}", new Aspose.Words.Document(new MemoryStream(item.SourceDocumentData!)).GetText());
        }
    }

    [Fact]
    public void Importing_the_same_archive_twice_keeps_one_target_text()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var elements = container.Resolve<IElementsService>();
        var texts = container.Resolve<ITextService>();
        var elementId = ElementsServiceTests.SaveElement(elements, "E-1");
        Assert.True(texts.SaveElementText(new SaveElementTextArgs { ElementText = new ElementText { ElementID = elementId, Language = "de-DE", TextType = 1 }, DocumentData = DocumentDataServiceTests.WordDocument("Pumpe") }).Successful);
        var service = container.Resolve<TextTranslationService>();
        var found = service.FilterElementTexts(new FilterElementTextsArgs { Filter = new TextTranslationFilter { LanguageSource = "de-DE", LanguageTarget = "en-US", TextElementType = 1 } });
        var exported = service.ExportElementTexts(new ExportElementTextsArgs { TextsToExport = found.Value, TargetDocumentMode = TargetDocumentMode.UseSourceTextOrEmpty, TargetLanguage = "en-US" });
        var item = Assert.Single(service.ParseImportArchive(new ParseImportArchiveArgs { ArchiveData = exported.Value.ExportedData }).Value.Items);

        // The same translation and its target document, looked up by the item's key, are imported
        // twice.
        foreach (var run in new[] { 1, 2 })
        {
            var imported = service.ImportElementTexts(new ImportElementTextsArgs { TextsToImport = { item.Translation! }, DocumentsByKey = { [item.Key] = item.TargetDocumentData! } });
            Assert.True(imported.Successful, imported.ShortMessage);
        }

        // With en-US as the source language, the stored en-US texts are listed. A single entry for
        // the element shows that the second import did not add a second target text.
        var targets = service.FilterElementTexts(new FilterElementTextsArgs { Filter = new TextTranslationFilter { LanguageSource = "en-US", TextElementType = 1 } });
        Assert.Equal(elementId, Assert.Single(targets.Value).InternalElementID);
    }
}
