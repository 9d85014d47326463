/*
 * Tests ITranslatorService lookups against terms written straight into the localisation tables. A
 * stored term is returned for its language, and an unknown id comes back wrapped in asterisks. A
 * custom wording set through CustomLocalisationService takes precedence over the standard term.
 * Each test calls StoreTerm before it builds the container.
 */
using Autofac;
using Microsoft.Data.SqlClient;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class TranslatorServiceTests
{
    /// <summary>
    /// Writes one term in two steps. The first is a key row in SYS_LOCALISATIONKP that holds the
    /// term id, with TRANSLATE_NOT set to 0. The second is a SYS_LOCALISATION row that holds the
    /// language and the text and points to the key row through its generated id.
    /// </summary>
    internal static void StoreTerm(TestDatabase database, string termId, string language, string term)
    {
        using var connection = new SqlConnection(database.ConnectionString);
        connection.Open();
        var kpId = Guid.NewGuid();
        using var kp = new SqlCommand("insert into SYS_LOCALISATIONKP (SYS_LOCALISATIONKP_ID, TERM_ID, TRANSLATE_NOT) values (@id, @termId, 0)", connection);
        kp.Parameters.AddWithValue("@id", kpId);
        kp.Parameters.AddWithValue("@termId", termId);
        kp.ExecuteNonQuery();
        using var pos = new SqlCommand("insert into SYS_LOCALISATION (SYS_LOCALISATION_ID, SYS_LOCALISATIONKP_ID, SPRACHE, TERM) values (@id, @kpId, @language, @term)", connection);
        pos.Parameters.AddWithValue("@id", Guid.NewGuid());
        pos.Parameters.AddWithValue("@kpId", kpId);
        pos.Parameters.AddWithValue("@language", language);
        pos.Parameters.AddWithValue("@term", term);
        pos.ExecuteNonQuery();
    }

    [Fact]
    public void A_stored_term_comes_back_translated_and_an_unknown_one_in_asterisks()
    {
        using var database = new TestDatabase();
        StoreTerm(database, "Greeting.Hello", "de", "Hallo");
        using var container = BusinessLayerContainer.Build();
        var translator = container.Resolve<ITranslatorService>();

        Assert.Equal("Hallo", translator.Translate("Greeting.Hello", "de", false, false));
        // A missing term yields its id between asterisks, here "*Greeting.Unknown*", rather than
        // an error or null.
        Assert.Equal("*Greeting.Unknown*", translator.Translate("Greeting.Unknown", "de", false, false));
    }

    [Fact]
    public void A_custom_wording_wins_over_the_standard_term()
    {
        using var database = new TestDatabase();
        StoreTerm(database, "Greeting.Hello", "de", "Hallo");
        using var container = BusinessLayerContainer.Build();
        // The custom wording is stored for the same term id and language as the standard row
        // seeded above.
        container.Resolve<CustomLocalisationService>().SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "Servus" });

        Assert.Equal("Servus", container.Resolve<ITranslatorService>().Translate("Greeting.Hello", "de", false, false));
    }
}
