using System.Security.Claims;
using Autofac;
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Server.Start;

namespace ZENSANIA.LeegooBuilder.Tests.Support;

public static class TestUsers
{
    /// <summary>
    /// Logs in a principal with a fresh user id and the given rights as the host does for a call (the identity service's
    /// user, login language and culture).
    /// </summary>
    public static void LogIn(IContainer container, params string[] rights)
    {
        var claims = new List<Claim> { new("http://zensania/leegoobuilder/claims/userid", Guid.NewGuid().ToString()) };
        claims.AddRange(rights.Select(right => new Claim(LeegooBuilderClaimTypes.LeegooBuilderSecurityResourceAction, right)));
        Login.Begin(container, new ClaimsPrincipal(new ClaimsIdentity(claims, "test")));
    }
}
