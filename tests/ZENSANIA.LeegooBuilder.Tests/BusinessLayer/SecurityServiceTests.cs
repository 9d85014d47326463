/*
 * Tests the refusal reasons that ISecurityService.IssuePasswordToken reports in ShortMessage. Each
 * test stores one user through AddUser and then asks for a token with a login and a password.
 */
using System.Text;
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

public class SecurityServiceTests
{
    /// <summary>
    /// The password is stored as LbUserPasswordVerifier.EncryptString of the plain text, with the
    /// user id string as second argument, turned into bytes with Encoding.Default; the second test
    /// shows this form passes the credential check.
    /// </summary>
    private static void AddUser(IContainer container, string login, string password, int? isPassive = null)
    {
        var user = new LBUser { UserID = Guid.NewGuid(), LoginName = login, IsPassive = isPassive };
        user.Password = Encoding.Default.GetBytes(LbUserPasswordVerifier.EncryptString(password, user.UserID.ToString()));
        Assert.Null(container.Resolve<ILBUsersService>().SaveLBUser(user));
    }

    [Fact]
    public void An_unknown_user_or_a_wrong_password_is_refused()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        AddUser(container, "anna", "secret");
        var security = container.Resolve<ISecurityService>();

        var unknown = security.IssuePasswordToken("nobody", "secret");
        var wrong = security.IssuePasswordToken("anna", "wrong");

        // An unknown login and a wrong password give the same message, InvalidCredentials.
        Assert.False(unknown.Successful);
        Assert.Equal("InvalidCredentials", unknown.ShortMessage);
        Assert.False(wrong.Successful);
        Assert.Equal("InvalidCredentials", wrong.ShortMessage);
    }

    [Fact]
    public void The_right_password_passes_the_credentials_and_stops_at_the_licence_check()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        AddUser(container, "anna", "secret");

        var result = container.Resolve<ISecurityService>().IssuePasswordToken("anna", "secret");

        // The call still fails, but with NoLicenseFound instead of InvalidCredentials, which shows
        // the credential check passed.
        Assert.False(result.Successful);
        Assert.Equal("NoLicenseFound", result.ShortMessage);
    }

    [Fact]
    public void A_passive_user_is_refused_even_with_the_right_password()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        AddUser(container, "anna", "secret", isPassive: 1);

        var result = container.Resolve<ISecurityService>().IssuePasswordToken("anna", "secret");

        // IsPassive set to 1 gives UserIsPassive, not NoLicenseFound, even with the right
        // password.
        Assert.False(result.Successful);
        Assert.Equal("UserIsPassive", result.ShortMessage);
    }
}
