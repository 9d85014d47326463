/*
 * Allows access unless the first resource claim has the security-resource-action type; then the
 * principal must hold that claim type with the context's resource action as its value, and an
 * empty resource list throws.
 */
using ZENSANIA.LeegooBuilder.Common.Security.Definitions;
using ZENSANIA.LeegooBuilder.Common.Security.Extensions;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.Security
{
    public class LeegooBuilderAuthorizationManager
    {
        public static bool CheckAccess(LeegooBuilderAuthorizationContext context)
        {
            return !(context.Resource.First().Type == "http://zensania/leegoobuilder/claims/securityresourceaction") ||
                context.Principal.HasClaim("http://zensania/leegoobuilder/claims/securityresourceaction", context.GetResourceAction());
        }
    }
}
