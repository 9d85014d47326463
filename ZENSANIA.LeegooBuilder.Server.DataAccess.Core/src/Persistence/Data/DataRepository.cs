using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// A provider together with the name of its connection.
	/// </summary>
	public class ConnectionProvider
	{
		public ConnectionProvider(string name, LeegooBuilderProvider provider)
		{
			Name = name;
			Provider = provider;
		}

		public string Name { get; }

		public LeegooBuilderProvider Provider { get; }
	}

	/// <summary>
	/// Entry point of the data access: the current provider, its connections and its repositories.
	/// Without a provider set through LoadProvider, the SQL Server provider is created on first use.
	/// </summary>
	public static class DataRepository
	{
		public const string DefaultConnectionStringName = "SqlLeegooBuilderConnectionString";
		public const string DefaultProviderName = "SqlLeegooBuilderProvider";
		public const string DefaultProviderTypeName = "ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.SqlLeegooBuilderProvider, ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient";

		private static readonly object SyncRoot = new object();
		private static LeegooBuilderProvider _provider;

		public static ConnectionStringSettingsCollection ConnectionStrings { get; } = new ConnectionStringSettingsCollection();

		public static IDictionary<string, ConnectionProvider> Connections { get; } = new ConcurrentDictionary<string, ConnectionProvider>();

		public static LeegooBuilderProvider Provider
		{
			get
			{
				if (_provider == null)
				{
					lock (SyncRoot)
					{
						if (_provider == null)
							LoadProvider(CreateDefaultProvider());
					}
				}
				return _provider;
			}
		}

		/// <summary>
		/// Makes the given (initialized) provider the current one.
		/// </summary>
		public static void LoadProvider(LeegooBuilderProvider provider)
		{
			if (provider == null)
				throw new ArgumentNullException(nameof(provider));
			lock (SyncRoot)
			{
				_provider = provider;
				var name = provider.ConnectionStringName ?? provider.Name ?? DefaultConnectionStringName;
				Connections[name] = new ConnectionProvider(name, provider);
			}
		}

		/// <summary>
		/// Points the current provider (and its named connection string) at another database.
		/// </summary>
		public static void ChangeConnectionString(string connectionString)
		{
			var provider = Provider;
			var name = provider.ConnectionStringName ?? DefaultConnectionStringName;
			lock (SyncRoot)
			{
				if (ConnectionStrings[name] != null)
					ConnectionStrings.Remove(name);
				ConnectionStrings.Add(new ConnectionStringSettings(name, connectionString));
				provider.ConnectionString = connectionString;
			}
		}

		public static T Repository<T>()
		{
			return Provider.RepositoryFactory.Resolve<T>(null, null);
		}

		public static T Repository<T>(ICoreStartupInfo coreStartupInfo)
		{
			return Provider.RepositoryFactory.Resolve<T>(null, coreStartupInfo);
		}

		private static LeegooBuilderProvider CreateDefaultProvider()
		{
			var type = Type.GetType(DefaultProviderTypeName, true);
			var provider = (LeegooBuilderProvider)Activator.CreateInstance(type);
			provider.Initialize(DefaultProviderName, new NameValueCollection
			{
				{ "connectionStringName", DefaultConnectionStringName },
				{ "providerInvariantName", "Microsoft.Data.SqlClient" },
			});
			return provider;
		}
	}
}
