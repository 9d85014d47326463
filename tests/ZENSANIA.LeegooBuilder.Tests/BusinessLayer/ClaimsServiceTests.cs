/*
 * Checks ClaimsService and the user, security and identity services around it. Each test builds
 * its own TestDatabase and container with BusinessLayerContainer.Build, then logs in through
 * ElementsServiceTests.LogIn, and using disposes both at the end. AddGroup saves a group that the
 * rights tests grant to. The tests cover granting and removing group rights, refusals when a
 * manage right is missing, the claims hierarchy with custom claims, password changes confirmed
 * through IssuePasswordToken, checksum validity after a UserChanged event script, and a principal
 * whose user id claim is not a Guid.
 */
using System.Security.Claims;
using System.ServiceModel.Security;
using System.Text;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.Claims;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Claims and permissions: group rights, the Claims.Manage and LBUser.Manage checks, passwords, custom claims.
public class ClaimsServiceTests
{
    private static LBUsergroup AddGroup(IContainer container)
    {
        var users = container.Resolve<ILBUsersService>();
        var group = users.NewLBUserGroup();
        group.Name = "sales";
        // A null result means the save reported no error; every save in these tests is checked the
        // same way.
        Assert.Null(users.SaveLBUserGroup(group));
        return group;
    }

    [Fact]
    public void A_right_granted_to_a_group_is_listed_for_it_and_removed_again()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var group = AddGroup(container);
        var claims = container.Resolve<ClaimsService>();

        Assert.True(claims.Add(group.GroupID, "Project", "ViewAll"));
        Assert.True(claims.Add(group.GroupID, "Proposal", "Create"));

        // Sorted before comparing, because the test does not rely on the order in which the claims
        // come back.
        Assert.Equal(new[] { "Project.ViewAll", "Proposal.Create" },
            claims.GetUserGroupClaims(group).Select(x => $"{x.Resource}.{x.Action}").OrderBy(x => x));

        Assert.True(claims.Remove(group.GroupID, "Project", "ViewAll"));
        var left = Assert.Single(claims.GetUserGroupClaims(group));
        Assert.Equal(("Proposal", "Create"), (left.Resource, left.Action));
    }

    [Fact]
    public void A_user_without_the_manage_claims_right_can_neither_grant_nor_remove()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        // The test name and the refusals below expect a login given this right name to leave the
        // user without Claims.Manage.
        ElementsServiceTests.LogIn(container, "Claims.Manage");
        var group = AddGroup(container);
        var claims = container.Resolve<ClaimsService>();

        var add = Assert.Throws<SecurityAccessDeniedException>(() => claims.Add(group.GroupID, "Project", "ViewAll"));
        // The exception message is the short key the caller sees, not a sentence.
        Assert.Equal("NotAllowedToManageClaims", add.Message);
        Assert.Throws<SecurityAccessDeniedException>(() => claims.Remove(group.GroupID, "Project", "ViewAll"));
        Assert.Throws<SecurityAccessDeniedException>(() => claims.AddCustomClaim(new ClaimInfo { Resource = "Report", Action = "Print" }));
        // The refused grant must not have been stored halfway.
        Assert.Empty(claims.GetUserGroupClaims(group));
    }

    [Fact]
    public void The_hierarchy_holds_every_built_in_action_with_its_related_rights_and_numbers_custom_claims_on()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var group = AddGroup(container);
        var claims = container.Resolve<ClaimsService>();

        claims.AddCustomClaim(new ClaimInfo { Resource = "Report", Action = "Print", Description = "print" });
        var second = new ClaimInfo { Resource = "Report", Action = "Export" };
        claims.AddCustomClaim(second);
        // Custom claims are numbered as they are added, so the second one in a fresh database is
        // expected to get 2.
        Assert.Equal(2, second.Id);

        var hierarchy = claims.GetClaimsHierarchie().ToList();
        var viewAll = hierarchy.Single(x => x.Resource == "Project" && x.Action == "ViewAll");
        // ViewAll on Project must list ViewOwnSupplier among its related claims.
        Assert.Contains(viewAll.RelatedClaims, x => x.Claim.Action == "ViewOwnSupplier");
        Assert.Equal(2, hierarchy.Count(x => x.Resource == "Report"));

        Assert.True(claims.Add(group.GroupID, "Report", "Export"));
        claims.RemoveCustomClaim(second);
        // After RemoveCustomClaim, the claim must be gone from the hierarchy, and the group's
        // earlier grant of it must be gone as well.
        Assert.DoesNotContain(claims.GetClaimsHierarchie(), x => x.Action == "Export" && x.Resource == "Report");
        Assert.Empty(claims.GetUserGroupClaims(group));
    }

    [Fact]
    public void A_password_is_changed_only_with_the_old_one_and_another_users_only_with_the_manage_right()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container, "LBUser.Manage");
        var user = new LBUser { UserID = Guid.NewGuid(), LoginName = "bert" };
        // The password is stored as the bytes of the encrypted text, with the user id as the
        // second argument, so ChangePassword can check "old-secret" against it.
        user.Password = Encoding.Default.GetBytes(LbUserPasswordVerifier.EncryptString("old-secret", user.UserID.ToString()));
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(user));
        var claims = container.Resolve<ClaimsService>();
        var security = container.Resolve<ISecurityService>();

        Assert.False(claims.ChangePassword(user, "wrong", "new-secret"));
        // Setting the old password again is refused just like a wrong old password.
        Assert.False(claims.ChangePassword(user, "old-secret", "old-secret"));
        Assert.True(claims.ChangePassword(user, "old-secret", "new-secret"));

        Assert.Equal("InvalidCredentials", security.IssuePasswordToken("bert", "old-secret").ShortMessage);
        // The token now fails at a later step rather than at the credentials, which shows that
        // "new-secret" is accepted and "old-secret" is not.
        Assert.Equal("NoLicenseFound", security.IssuePasswordToken("bert", "new-secret").ShortMessage);
        // Logged in without LBUser.Manage, the user may not set another user's password.
        Assert.Throws<RightsManagementException>(() => claims.ChangeAnotherUsersPassword(user, "third-secret"));
    }

    [Fact]
    public void A_password_reset_by_the_admin_stores_a_checksum_that_covers_the_user_changed_event_scripts_changes()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        // The event script changes Department during the save, so the stored row differs from the
        // user passed in.
        TestScripts.SaveEventScript(container, ProgramEventTypes.UserChanged,
            "public override void UserChanged(UserChangedArgs inputParameters, out UserChangedReturnArgs userChangedReturnArgs)\n{\n    inputParameters.User.Department = 7;\n    userChangedReturnArgs = new UserChangedReturnArgs();\n}");
        var users = container.Resolve<ILBUsersService>();
        var user = new LBUser { UserID = Guid.NewGuid(), LoginName = "bert" };
        Assert.Null(users.SaveLBUser(user));

        Assert.True(container.Resolve<ClaimsService>().ChangeAnotherUsersPassword(user, "new-secret"));

        // forceReload makes the read return the saved state, not the object in hand.
        var stored = users.GetLBUserForUserID(user.UserID, forceReload: true);
        Assert.Equal(7, stored.Department);
        // The checksum must already cover the department the script set, or it would no longer
        // match the stored row.
        Assert.True(container.Resolve<ChecksumValidator>().IsChecksumValid(stored));
    }

    [Fact]
    public void A_principal_without_a_valid_user_id_is_not_taken_as_the_current_user()
    {
        using var container = BusinessLayerContainer.Build();
        var identity = container.Resolve<IIdentityService>();

        // A userid claim whose value cannot be read as a Guid.
        var result = identity.SetCurrentUser(new ClaimsPrincipal(new ClaimsIdentity(
            new[] { new Claim("http://zensania/leegoobuilder/claims/userid", "not-a-guid") }, "test")));

        Assert.False(result.Successful);
        Assert.Null(identity.LoginUserID);
        // A failed SetCurrentUser leaves no partial state: neither a user id nor the principal is
        // kept.
        Assert.Null(identity.ClaimsPrincipal);
    }
}
