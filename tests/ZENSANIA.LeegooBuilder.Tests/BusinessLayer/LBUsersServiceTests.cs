using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class LBUsersServiceTests
{
    [Fact]
    public void A_saved_user_is_loaded_back_from_the_database()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var users = container.Resolve<ILBUsersService>();
        var user = new LBUser { UserID = Guid.NewGuid(), LoginName = "anna", Language = "de", IsPassive = 0 };

        Assert.Null(users.SaveLBUser(user));
        var loaded = users.GetLBUserForUserID(user.UserID, forceReload: true);

        Assert.NotSame(user, loaded);
        Assert.Equal("anna", loaded.LoginName);
        Assert.Equal("de", loaded.Language);
        Assert.Contains(users.LoadLBUsers(), x => x.UserID == user.UserID);
    }

    [Fact]
    public void A_user_saved_without_password_gets_a_random_one_stored()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var users = container.Resolve<ILBUsersService>();
        var first = new LBUser { UserID = Guid.NewGuid(), LoginName = "anna" };
        var second = new LBUser { UserID = Guid.NewGuid(), LoginName = "ben" };

        Assert.Null(users.SaveLBUser(first));
        Assert.Null(users.SaveLBUser(second));

        var stored = users.GetLBUserForUserID(first.UserID, forceReload: true).Password;
        Assert.NotEmpty(stored);
        Assert.NotEqual(stored, users.GetLBUserForUserID(second.UserID, forceReload: true).Password);
    }
}
