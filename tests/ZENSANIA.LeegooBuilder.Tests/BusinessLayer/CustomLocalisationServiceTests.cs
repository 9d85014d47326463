/*
 * Runs the custom localisation service, resolved as its concrete class. Standard terms are written
 * into the database with TranslatorServiceTests.StoreTerm before the container is built. The
 * custom wordings stored through SetLocalisation and SetPluginLocalisation are then read back,
 * listed under their standard terms. The last test checks that a failed clean plugin import leaves
 * the existing group in place.
 */
using Autofac;
using Xunit;
using ZENSANIA.DataTransfer.DTO.LB;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class CustomLocalisationServiceTests
{
    [Fact]
    public void A_custom_wording_is_listed_under_the_standard_term_it_overrides()
    {
        using var database = new TestDatabase();
        TranslatorServiceTests.StoreTerm(database, "Greeting.Hello", "de", "Hallo");
        using var container = BusinessLayerContainer.Build();
        var localisation = container.Resolve<CustomLocalisationService>();

        // SetLocalisation returns the affected standard terms, each carrying its custom items;
        // here the one standard term "Hallo" carries the custom "Servus".
        var result = localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "Servus" });

        var standard = Assert.Single(result);
        Assert.Equal("Hallo", standard.Term);
        Assert.Equal("Servus", Assert.Single(standard.CustomLocalisationItems).Term);
    }

    [Fact]
    public void Saving_an_empty_wording_deletes_the_custom_text()
    {
        using var database = new TestDatabase();
        TranslatorServiceTests.StoreTerm(database, "Greeting.Hello", "de", "Hallo");
        using var container = BusinessLayerContainer.Build();
        var localisation = container.Resolve<CustomLocalisationService>();
        // The saved item is kept so that its PrimaryKey and HeaderId can address the same custom
        // text in the next call.
        var saved = Assert.Single(Assert.Single(localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "Servus" })).CustomLocalisationItems);

        // An empty Term for the same PrimaryKey and HeaderId removes the custom text. The standard
        // term is still returned, with no items.
        var result = localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "", PrimaryKey = saved.PrimaryKey, HeaderId = saved.HeaderId });

        Assert.Empty(Assert.Single(result).CustomLocalisationItems);
    }

    [Fact]
    public void All_localisations_of_a_language_carry_only_the_custom_texts_of_that_language()
    {
        using var database = new TestDatabase();
        TranslatorServiceTests.StoreTerm(database, "Greeting.Hello", "de", "Hallo");
        using var container = BusinessLayerContainer.Build();
        var localisation = container.Resolve<CustomLocalisationService>();
        var german = Assert.Single(Assert.Single(localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "Servus" })).CustomLocalisationItems);
        // The English wording goes under the German one's HeaderId, so one header holds texts in
        // both languages.
        localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "en", Term = "Hi", HeaderId = german.HeaderId });

        // Asking for "de" still returns a single entry, and its items hold only the German text.
        var result = Assert.Single(localisation.GetAllLocalisations("de"));

        Assert.Equal("Servus", Assert.Single(result.CustomLocalisationItems).Term);
    }

    [Fact]
    public void A_clean_import_whose_save_fails_keeps_the_group_it_was_to_replace()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var localisation = container.Resolve<CustomLocalisationService>();
        // Two plugin wordings under different prefixes, Plg and Oth; only the Plg group is named
        // by the import below.
        localisation.SetPluginLocalisation(new CustomLocalisationInfo { TermId = "Plg.Save", Prefix = "Plg", Language = "de", Term = "Speichern" });
        var other = new CustomLocalisationInfo { TermId = "Oth.Open", Prefix = "Oth", Language = "de", Term = "Öffnen" };
        localisation.SetPluginLocalisation(other);
        // The import file for prefix Plg carries a text whose SYS_LOCALISATION_ID is the primary
        // key of the Oth wording already stored. The test relies on this reused key to make the
        // import's save fail.
        var definition = new SYS_LOCALISATIONKP { SYS_LOCALISATIONKP_ID = Guid.NewGuid(), TERM_ID = "Open" };
        var file = new LocalizationExport { Prefix = "Plg", Definitions = { definition }, Texts = { new SYS_LOCALISATION { SYS_LOCALISATION_ID = other.PrimaryKey, SYS_LOCALISATIONKP_ID = definition.SYS_LOCALISATIONKP_ID, SPRACHE = "de", TERM = "Öffnen" } } };

        // The async import is waited on synchronously. CleanImport asks for the Plg group to be
        // replaced.
        var result = localisation.ImportPluginLocalisations(new ImportPluginLocaltisationsArgs { JsonData = System.Text.Json.JsonSerializer.Serialize(file), CleanImport = true }).GetAwaiter().GetResult();

        Assert.False(result.Successful);
        // After the failed import, the old Plg wording is still listed with its text.
        Assert.Contains(localisation.GetPluginLocalisations("de"), item => item.TermId == "Plg.Save" && item.Term == "Speichern");
    }
}
