using System;
using System.Collections.Concurrent;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// Maps repository interfaces (and a name, default none) to an implementation type or instance.
	/// A type is created on each resolve, with the startup info when it has such a constructor, and with the
	/// repositories it asks for when it has a constructor taking them.
	/// </summary>
	public class RepositoryFactory : IRepositoryFactory
	{
		private readonly ConcurrentDictionary<(Type, string), object> _registrations = new ConcurrentDictionary<(Type, string), object>();

		public void Register<TInterface, T>() where T : TInterface
		{
			Register<TInterface, T>(null);
		}

		public void Register<TInterface, T>(string name) where T : TInterface
		{
			_registrations[(typeof(TInterface), name ?? string.Empty)] = typeof(T);
		}

		public void Register<TInterface>(string name, object instance)
		{
			if (instance != null && !(instance is TInterface))
				throw new ArgumentException($"The instance is no {typeof(TInterface).Name}.", nameof(instance));
			_registrations[(typeof(TInterface), name ?? string.Empty)] = instance;
		}

		public TInterface Resolve<TInterface>(string name, ICoreStartupInfo coreStartupInfo)
		{
			return (TInterface)Resolve(typeof(TInterface), name, coreStartupInfo);
		}

		public object Resolve(Type type, string name)
		{
			return Resolve(type, name, null);
		}

		private object Resolve(Type type, string name, ICoreStartupInfo coreStartupInfo)
		{
			if (!_registrations.TryGetValue((type, name ?? string.Empty), out var registration))
				throw new InvalidOperationException($"No repository is registered for {type.FullName}" + (string.IsNullOrEmpty(name) ? "." : $" under the name '{name}'."));
			if (!(registration is Type implementation))
				return registration;

			// A constructor that also asks for other repositories (the greediest such) gets them, made with the same startup info.
			var withRepositories = implementation.GetConstructors()
				.Where(c => c.GetParameters().Any(p => p.ParameterType != typeof(ICoreStartupInfo))
				            && c.GetParameters().All(p => p.ParameterType == typeof(ICoreStartupInfo) || _registrations.ContainsKey((p.ParameterType, string.Empty))))
				.OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
			if (withRepositories != null)
				return withRepositories.Invoke(withRepositories.GetParameters()
					.Select(p => p.ParameterType == typeof(ICoreStartupInfo) ? coreStartupInfo ?? SqlCoreStartupInfo.Empty : Resolve(p.ParameterType, null, coreStartupInfo)).ToArray());

			var withStartupInfo = implementation.GetConstructor(new[] { typeof(ICoreStartupInfo) });
			if (withStartupInfo != null && (coreStartupInfo != null || implementation.GetConstructor(Type.EmptyTypes) == null))
				return withStartupInfo.Invoke(new object[] { coreStartupInfo ?? SqlCoreStartupInfo.Empty });
			return Activator.CreateInstance(implementation);
		}
	}
}
