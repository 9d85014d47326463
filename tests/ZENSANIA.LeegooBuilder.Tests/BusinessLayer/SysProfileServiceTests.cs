/*
 * Tests name listing, key lookup and paging of region profiles. The profiles are written directly
 * through the IRegionProfilesRepository from DataRepository and read back through
 * ISysProfileService.
 */
using System;
using Autofac;
using Xunit;
using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class SysProfileServiceTests
{
    [Fact]
    public void Profile_names_come_back_sorted_and_a_profile_loads_by_its_key()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var profiles = container.Resolve<ISysProfileService>();
        var swiss = new RegionProfile { ProfileID = Guid.NewGuid(), Code = 2, Name = "Schweiz" };
        // Schweiz is saved first yet comes back second; with codes 1 and 2 the code order and the
        // alphabetical order agree, so the test does not show which one the sort uses.
        Assert.Null(DataRepository.Repository<IRegionProfilesRepository>().Save(new[] { swiss, new RegionProfile { ProfileID = Guid.NewGuid(), Code = 1, Name = "Deutschland" } }));

        Assert.Equal(new[] { "Deutschland", "Schweiz" }, profiles.GetSysProfile());
        Assert.Equal("Schweiz", profiles.LoadRegionProfileByPrimaryKey(swiss.ProfileID).Name);
    }

    [Fact]
    public void An_unknown_profile_key_loads_nothing()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var profiles = container.Resolve<ISysProfileService>();
        Assert.Null(DataRepository.Repository<IRegionProfilesRepository>().Save(new RegionProfile { ProfileID = Guid.NewGuid(), Code = 1, Name = "Deutschland" }));

        // A random key matches no profile and gives null instead of throwing.
        Assert.Null(profiles.LoadRegionProfileByPrimaryKey(Guid.NewGuid()));
    }

    [Fact]
    public void Profile_names_are_paged_by_the_query_settings()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var profiles = container.Resolve<ISysProfileService>();
        // The three profiles get codes 1 to 3 from their position in the array.
        Assert.Null(DataRepository.Repository<IRegionProfilesRepository>().Save(new[] { "Deutschland", "Schweiz", "Italien" }.Select((name, i) => new RegionProfile { ProfileID = Guid.NewGuid(), Code = i + 1, Name = name }).ToArray()));

        var page = profiles.GetSysProfiles(new GetSysProfilesParameter { QuerySettings = new QuerySettings { Take = 2 } });

        Assert.True(page.Successful, page.ShortMessage);
        // Take = 2 limits the page to two of the three names; the list is read through
        // Value.Value.
        Assert.Equal(2, page.Value.Value.Count);
    }
}
