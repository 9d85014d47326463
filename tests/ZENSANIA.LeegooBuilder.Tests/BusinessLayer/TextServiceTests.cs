/*
 * Checks ITextService element texts. Saving with an existing ElementTextID updates that row
 * instead of adding a new one, and texts in different languages for one element exist side by
 * side. A text can be deleted once, and a second delete is reported as a failure.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class TextServiceTests
{
    [Fact]
    public void An_element_text_is_saved_once_per_language_and_type_and_can_be_deleted()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var texts = container.Resolve<ITextService>();
        var element = Guid.NewGuid();

        var german = texts.SaveElementText(new SaveElementTextArgs { ElementText = new ElementText { ElementID = element, Language = "de", TextType = 1 } });
        Assert.True(german.Successful, german.ShortMessage);
        // Passing the TextID from the first save as ElementTextID turns this save into an update,
        // so the id stays the same and Index becomes 2.
        var again = texts.SaveElementText(new SaveElementTextArgs { ElementText = new ElementText { ElementTextID = german.Value.TextID, ElementID = element, Language = "de", TextType = 1, Index = 2 } });
        Assert.True(again.Successful, again.ShortMessage);
        Assert.Equal(german.Value.TextID, again.Value.TextID);
        Assert.True(texts.SaveElementText(new SaveElementTextArgs { ElementText = new ElementText { ElementID = element, Language = "en", TextType = 1 } }).Successful);

        var loaded = texts.LoadElementTexts(new LoadElementTextArgs { InternalElementID = element });
        Assert.True(loaded.Successful, loaded.ShortMessage);
        // The languages are sorted before comparing, so the test does not depend on the order in
        // which LoadElementTexts returns them.
        Assert.Equal(new[] { "de", "en" }, loaded.Value.Select(x => x.Language).OrderBy(x => x));
        Assert.Equal(2, loaded.Value.Single(x => x.Language == "de").Index);

        Assert.True(texts.DeleteElementText(german.Value.TextID).Successful);
        Assert.Equal("en", Assert.Single(texts.LoadElementTexts(new LoadElementTextArgs { InternalElementID = element }).Value).Language);
        // Deleting the same id again is not successful because the row is already gone.
        Assert.False(texts.DeleteElementText(german.Value.TextID).Successful);
    }
}
