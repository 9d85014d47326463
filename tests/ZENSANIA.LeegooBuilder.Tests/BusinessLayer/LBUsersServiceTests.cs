/*
 * Exercises the users service against a new TestDatabase in each test: the business-layer
 * container is built after the database, ILBUsersService is resolved from it, and users are saved
 * and then read back. SaveLBUser and SaveLBUserGroup count as successful when they return null.
 * Reads either pass forceReload: true or go through LoadLBUsers.
 */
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

        // NotSame proves the loaded user is a different object, so the matching LoginName and
        // Language were read back rather than handed out from the saved instance.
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
        // Neither user sets Password, so any stored value was supplied during the save.
        var first = new LBUser { UserID = Guid.NewGuid(), LoginName = "anna" };
        var second = new LBUser { UserID = Guid.NewGuid(), LoginName = "ben" };

        Assert.Null(users.SaveLBUser(first));
        Assert.Null(users.SaveLBUser(second));

        var stored = users.GetLBUserForUserID(first.UserID, forceReload: true).Password;
        Assert.NotEmpty(stored);
        // Two users saved without a password end up with different stored values, so the value is
        // not one fixed default.
        Assert.NotEqual(stored, users.GetLBUserForUserID(second.UserID, forceReload: true).Password);
    }

    [Fact]
    public void A_group_assigned_to_an_otherwise_unchanged_user_is_saved()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        var users = container.Resolve<ILBUsersService>();
        // Local helper that creates a group through NewLBUserGroup, names it and saves it, failing
        // the test if the save returns anything but null.
        LBUsergroup Group(string name)
        {
            var group = users.NewLBUserGroup();
            group.Name = name;
            Assert.Null(users.SaveLBUserGroup(group));
            return group;
        }
        var (sales, service) = (Group("Sales"), Group("Service"));
        var user = new LBUser { UserID = Guid.NewGuid(), LoginName = "anna", UserGroupAssignments = new LBUsergroupAssignments() };
        user.UserGroupAssignments.Add(new LBUsergroupAssignment { LBUsergroupAssignmentID = Guid.NewGuid(), GroupID = sales.GroupID, UserID = user.UserID });
        Assert.Null(users.SaveLBUser(user));

        // The user is reloaded and only a second assignment is added, so the save that follows
        // changes nothing else on the user; the expected result holds sales from the first save
        // and service from the second.
        var loaded = users.LoadLBUsers().Single(x => x.UserID == user.UserID);
        loaded.UserGroupAssignments.Add(new LBUsergroupAssignment { LBUsergroupAssignmentID = Guid.NewGuid(), GroupID = service.GroupID, UserID = user.UserID });
        Assert.Null(users.SaveLBUser(loaded));

        // Both sides are sorted by id, so the order in which GetUserAssignedGroups returns the
        // groups does not matter.
        Assert.Equal(new[] { sales.GroupID, service.GroupID }.OrderBy(x => x), users.GetUserAssignedGroups(user.UserID).OrderBy(x => x));
    }
}
