/*
 * Creates Entity contexts, handing each one the factory's identity service and, in the second
 * overload, the caller's disableProxies value.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.Entities
{
	public class LeegooContextFactory
	{
		private readonly IIdentityService _identityService;

		public LeegooContextFactory(IIdentityService identityService)
		{
			_identityService = identityService;
		}

		/// <summary>
		/// Leaves the identity service null, so every context this factory creates receives null.
		/// </summary>
		public LeegooContextFactory()
		{
		}

		public virtual Entity Create()
		{
			return new Entity(_identityService);
		}

		public virtual Entity Create(bool disableProxies)
		{
			return new Entity(_identityService, disableProxies);
		}
	}
}
