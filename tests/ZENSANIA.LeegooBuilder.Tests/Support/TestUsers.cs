using System.Security.Claims;
using Autofac;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;

namespace ZENSANIA.LeegooBuilder.Tests.Support;

public static class TestUsers
{
    /// <summary>
    /// Sets a principal with a fresh user id and the given rights on the identity service, as a login sets it.
    /// </summary>
    public static void LogIn(IContainer container, params string[] rights)
    {
        var claims = new List<Claim> { new("http://zensania/leegoobuilder/claims/userid", Guid.NewGuid().ToString()) };
        claims.AddRange(rights.Select(right => new Claim(LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction, right)));
        container.Resolve<IIdentityService>().SetCurrentUser(new ClaimsPrincipal(new ClaimsIdentity(claims, "test")));
    }
}
