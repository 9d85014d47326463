/*
 * Base class for services. Each instance gets a fresh Guid and keeps the identity service it was
 * built with. The constructor runs CheckIdentity, which returns true. Dispose drops the
 * identity-service reference.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using NLog;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Automapper.ServiceWithIdentityCheck
{
	public class ServiceBase : IServiceBase, IDisposable
	{
		internal IIdentityService IdentityService;

		private readonly Guid _internalId;

		public Guid InternalId => _internalId;

		public ServiceBase(IIdentityService identityService)
		{
			_internalId = Guid.NewGuid();
			IdentityService = identityService;
			CheckIdentity();
		}

		~ServiceBase()
		{
		}

		public override string ToString()
		{
			return base.ToString();
		}

		public bool CheckIdentity()
		{
			return true;
		}

		private void AddDebugLog(string message, ConsoleColor color)
		{
			// Frame 2 skips this method and its direct caller, so the name logged is the caller's
			// caller.
			System.Reflection.MethodBase method = new StackTrace().GetFrame(2)?.GetMethod();
			ConsoleColor foregroundColor = Console.ForegroundColor;
			// The previous console colour is saved and restored so later output is not tinted.
			Console.ForegroundColor = color;
			Console.WriteLine($"[{DateTime.Now:yyyy-MM-dd hh:mm:ss}] DEBUG at {method?.Name} | {message}");
			Console.ForegroundColor = foregroundColor;
		}

		public void Dispose()
		{
			IdentityService = null;
		}
	}
}
