/*
 * Declares a name-keyed registry: register an implementation type or a ready instance for an
 * interface, then resolve it by name.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	public interface IRepositoryFactory
    {
		#region Methods

		void Register<TInterface, T>(string name)
			where T : TInterface;
		void Register<TInterface>(string name, object instance);

		TInterface Resolve<TInterface>(string name, ICoreStartupInfo coreStartupInfo);

		object Resolve(Type type, string name);

		#endregion
	}
}
