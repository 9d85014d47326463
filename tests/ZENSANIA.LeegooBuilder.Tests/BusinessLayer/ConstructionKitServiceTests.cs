using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Construction kits (job 10). A new header is allowed by the default CreateNewProductConstructionKit script of a fresh
// database, then saved through the service.
public class ConstructionKitServiceTests
{
    [Fact]
    public void A_new_kit_header_is_saved_listed_its_name_is_taken_case_insensitively_and_it_is_deleted_again()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var kits = container.Resolve<IConstructionKitService>();

        var created = kits.NewConstructionKitHeader(out var header);
        Assert.True(created.Successful, created.ShortMessage);
        header.Name = "Hall kit";
        header.TypeOfMasterStructure = (int)MasterStructureType.MaxVariantStructure;
        var saved = kits.Save(header, new SaveConstructionKitHeaderSettings());
        Assert.True(saved == null, saved?.Message);

        Assert.Equal("Hall kit", Assert.Single(kits.LoadKitHeaders("de")).Name);
        Assert.True(kits.IsNameExists("HALL KIT", Guid.Empty));
        Assert.False(kits.IsNameExists("HALL KIT", header.MasterStructureID));
        Assert.Single(kits.LoadKitHeadersByType("de", MasterStructureType.MaxVariantStructure));
        Assert.Empty(kits.LoadKitHeadersByType("de", MasterStructureType.ProductPriceList));

        var deleted = kits.DeleteByPrimaryKey(header.MasterStructureID);
        Assert.True(deleted == null, deleted?.Message);
        Assert.Empty(kits.LoadKitHeaders("de"));
    }
}
