/*
 * Abstract base for one database dialect, configured from provider settings through Initialize and
 * completed by subclasses that supply the database object, SQL fragments, transactions and command
 * execution. The repository factory is built lazily on first access, at which point the subclass
 * registers its repositories into it; CreateRepository then resolves from that factory. The
 * Execute methods come in four kinds, non-query, reader, data set and scalar, each as stored
 * procedure with values, ready command or command text, with and without a transaction manager.
 */
using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Data;
using System.Data.Common;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// Base of the database providers: connection settings, the repository factory, transactions
	/// and the command execution of one dialect.
	/// </summary>
	public abstract class LeegooBuilderProvider : ProviderBase, ILeegooBuilderProvider
	{
		/// <summary>
		/// Null until innnerRepositoryFactory is first read.
		/// </summary>
		private RepositoryFactory _repositoryFactory;

		protected LeegooBuilderProvider()
		{
			// Kept when the settings give no parsable defaultCommandTimeout.
			DefaultCommandTimeout = 30;
		}

		/// <summary>
		/// The factory the provider registers its repositories in; filled on first use.
		/// </summary>
		protected RepositoryFactory innnerRepositoryFactory
		{
			get
			{
				// The field is assigned before RegisterRepositories runs, so registrations that
				// read innnerRepositoryFactory get this same instance instead of recursing into
				// the creation again.
				if (_repositoryFactory == null)
				{
					_repositoryFactory = new RepositoryFactory();
					RegisterRepositories();
				}
				return _repositoryFactory;
			}
		}

		/// <summary>
		/// Reading this also triggers the lazy creation and registration.
		/// </summary>
		public IRepositoryFactory RepositoryFactory => innnerRepositoryFactory;

		public string ConnectionStringName { get; set; }

		public string ConnectionString { get; set; }

		public int DefaultCommandTimeout { get; set; }

		/// <summary>
		/// True: new ids come from the database (SqlNewGuid); false: they are made locally.
		/// </summary>
		public bool DatabaseGuidInitialization { get; set; }

		public abstract Microsoft.Practices.EnterpriseLibrary.Data.Database CurrentDatabase { get; }

		public abstract ILeegooBuilderProvider CurrentProvider { get; }

		public abstract bool IsTransactionSupported { get; }

		public abstract string SqlFieldNameFormatString { get; }

		public abstract string SqlNewGuid { get; }

		public abstract string SqlParameterSymbol { get; }

		/// <summary>
		/// Reads connectionStringName, connectionString and defaultCommandTimeout from the settings.
		/// </summary>
		public override void Initialize(string name, NameValueCollection config)
		{
			// Null settings throw before anything is read or passed to the base.
			if (config == null)
				throw new ArgumentNullException(nameof(config));
			base.Initialize(name, config);

			// Each recognized key is removed after reading, whether or not its value was used; a
			// missing or empty value keeps the current property value.
			var connectionStringName = config["connectionStringName"];
			if (!string.IsNullOrEmpty(connectionStringName))
				ConnectionStringName = connectionStringName;
			config.Remove("connectionStringName");

			var connectionString = config["connectionString"];
			if (!string.IsNullOrEmpty(connectionString))
				ConnectionString = connectionString;
			config.Remove("connectionString");

			// An absent or unparsable timeout keeps 30 from the constructor;
			// databaseGuidInitialization likewise keeps its current value unless it parses as a
			// bool.
			if (int.TryParse(config["defaultCommandTimeout"], out var timeout))
				DefaultCommandTimeout = timeout;
			config.Remove("defaultCommandTimeout");

			if (bool.TryParse(config["databaseGuidInitialization"], out var databaseGuidInitialization))
				DatabaseGuidInitialization = databaseGuidInitialization;
			config.Remove("databaseGuidInitialization");
		}

		public abstract TransactionManager CreateTransaction();

		public T CreateRepository<T>()
		{
			// Both extra arguments of Resolve are passed as null.
			return RepositoryFactory.Resolve<T>(null, null);
		}

		public abstract string FormatFunction(FunctionOperatorType operatorType, params string[] operands);

		protected abstract void RegisterRepositories();

		/// <summary>
		/// Each kind of execution has a twin that also takes a TransactionManager.
		/// </summary>
		public abstract int ExecuteNonQuery(string storedProcedureName, params object[] parameterValues);
		public abstract int ExecuteNonQuery(TransactionManager transactionManager, string storedProcedureName, params object[] parameterValues);
		public abstract void ExecuteNonQuery(DbCommand commandWrapper);
		public abstract void ExecuteNonQuery(TransactionManager transactionManager, DbCommand commandWrapper);
		public abstract int ExecuteNonQuery(CommandType commandType, string commandText);
		public abstract int ExecuteNonQuery(TransactionManager transactionManager, CommandType commandType, string commandText);

		public abstract IDataReader ExecuteReader(string storedProcedureName, params object[] parameterValues);
		public abstract IDataReader ExecuteReader(TransactionManager transactionManager, string storedProcedureName, params object[] parameterValues);
		public abstract IDataReader ExecuteReader(DbCommand commandWrapper);
		public abstract IDataReader ExecuteReader(TransactionManager transactionManager, DbCommand commandWrapper);
		public abstract IDataReader ExecuteReader(CommandType commandType, string commandText);
		public abstract IDataReader ExecuteReader(TransactionManager transactionManager, CommandType commandType, string commandText);

		public abstract DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues);
		public abstract DataSet ExecuteDataSet(TransactionManager transactionManager, string storedProcedureName, params object[] parameterValues);
		public abstract DataSet ExecuteDataSet(DbCommand commandWrapper);
		public abstract DataSet ExecuteDataSet(TransactionManager transactionManager, DbCommand commandWrapper);
		public abstract DataSet ExecuteDataSet(CommandType commandType, string commandText);
		public abstract DataSet ExecuteDataSet(TransactionManager transactionManager, CommandType commandType, string commandText);

		public abstract object ExecuteScalar(string storedProcedureName, params object[] parameterValues);
		public abstract object ExecuteScalar(TransactionManager transactionManager, string storedProcedureName, params object[] parameterValues);
		public abstract object ExecuteScalar(DbCommand commandWrapper);
		public abstract object ExecuteScalar(TransactionManager transactionManager, DbCommand commandWrapper);
		public abstract object ExecuteScalar(CommandType commandType, string commandText);
		public abstract object ExecuteScalar(TransactionManager transactionManager, CommandType commandType, string commandText);
	}
}
