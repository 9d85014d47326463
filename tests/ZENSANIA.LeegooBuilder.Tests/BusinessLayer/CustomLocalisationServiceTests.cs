using Autofac;
using Xunit;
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

        // The result lists the standard terms, each with its custom texts beneath it.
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
        var saved = Assert.Single(Assert.Single(localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "Servus" })).CustomLocalisationItems);

        // An empty wording, together with the saved PrimaryKey and HeaderId, removes the custom
        // text instead of storing an empty one.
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
        // The English text reuses the German HeaderId, yet the German listing below still shows
        // only "Servus".
        localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "en", Term = "Hi", HeaderId = german.HeaderId });

        var result = Assert.Single(localisation.GetAllLocalisations("de"));

        Assert.Equal("Servus", Assert.Single(result.CustomLocalisationItems).Term);
    }
}
