/*
 * Tests IUserSettingsService. A setting is matched by user, parameter and context rather than by
 * its UserSettingsId. Key-value settings are stored and read back per user under a context string.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Usersettings;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class UserSettingsServiceTests
{
    [Fact]
    public void Saving_a_setting_again_updates_the_stored_one_instead_of_adding_a_second()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = container.Resolve<IUserSettingsService>();
        var user = Guid.NewGuid();

        var first = service.AddOrUpdateUserSettings(new UserSettingDto { UserSettingsId = Guid.NewGuid(), UserId = user, Parameter = "Layout", Context = "Proposals", Value = "wide" });
        Assert.True(first.Successful, first.ShortMessage);
        // A new UserSettingsId with the same user, parameter and context still updates the stored
        // row. Only one setting remains, and it holds the second value.
        var second = service.AddOrUpdateUserSettings(new UserSettingDto { UserSettingsId = Guid.NewGuid(), UserId = user, Parameter = "Layout", Context = "Proposals", Value = "narrow" });
        Assert.True(second.Successful, second.ShortMessage);

        Assert.True(service.GetUserSettings(user, out var settings, "Proposals").Successful);
        Assert.Equal("narrow", Assert.Single(settings).Value);
    }

    [Fact]
    public async Task A_key_value_setting_whose_value_holds_an_equals_sign_is_read_back_whole()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var service = container.Resolve<IUserSettingsService>();
        var user = Guid.NewGuid();

        // The value contains an equals sign, and reading it back must not split the value at that
        // sign.
        Assert.True((await service.SaveKeyValueSettingsAsync(user, new KeyValuePair<string, string>("Filter", "Status=1"), "Grid")).Successful);
        Assert.True((await service.SaveKeyValueSettingsAsync(user, new KeyValuePair<string, string>("Width", "80"), "Grid")).Successful);

        // The context saved above is passed here as the named argument parameter. Assert.Equal on
        // the sequences also checks their order, Filter before Width.
        var settings = await service.GetUserSettingsAsKeyValueAsync(user, parameter: "Grid");
        Assert.True(settings.Successful, settings.ShortMessage);
        Assert.Equal(new[] { ("Filter", "Status=1"), ("Width", "80") }, settings.Value.Select(x => (x.Key, x.Value)));
    }
}
