using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.CustomLocalisation;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class ImportExportServiceTests
{
    [Fact]
    public void Exported_customisation_texts_replace_later_changes_when_imported_back()
    {
        using var database = new TestDatabase();
        TranslatorServiceTests.StoreTerm(database, "Greeting.Hello", "de", "Hallo");
        using var container = BusinessLayerContainer.Build();
        var localisation = container.Resolve<CustomLocalisationService>();
        var importExport = container.Resolve<IImportExportService>();
        var saved = Assert.Single(Assert.Single(localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "Servus" })).CustomLocalisationItems);

        var file = importExport.ExportCustomisationTexts(out var exported);
        Assert.True(exported.Successful, exported.Exception?.ToString());
        var deleted = localisation.SetLocalisation(new CustomLocalisationInfo { TermId = "Greeting.Hello", Language = "de", Term = "", PrimaryKey = saved.PrimaryKey, HeaderId = saved.HeaderId });
        Assert.Empty(Assert.Single(deleted).CustomLocalisationItems);

        var imported = importExport.ImportCustomisationTexts(file);

        Assert.True(imported.Successful, imported.Exception?.ToString());
        var standard = Assert.Single(container.Resolve<CustomLocalisationService>().GetLocalisation("Greeting.Hello"));
        Assert.Equal("Servus", Assert.Single(standard.CustomLocalisationItems).Term);
    }
}
