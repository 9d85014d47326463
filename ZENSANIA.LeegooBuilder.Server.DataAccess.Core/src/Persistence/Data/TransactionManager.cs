using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// One database of the current provider and, after BeginTransaction, one open connection with
	/// its transaction. Disposing an uncommitted transaction rolls it back.
	/// </summary>
	public class TransactionManager : IDisposable
	{
		private DbConnection _connection;
		private DbTransaction _transaction;

		public TransactionManager()
			: this(DataRepository.Provider.CurrentDatabase)
		{
		}

		public TransactionManager(Database database)
		{
			Database = database ?? throw new ArgumentNullException(nameof(database));
			// Callers take the connection before they begin the transaction on it (e.g. for SqlBulkCopy).
			_connection = Database.CreateConnection();
		}

		public Database Database { get; }

		// The repositories run their commands (and temporary tables) on this connection without a transaction too, so it is handed out open.
		public DbConnection Connection
		{
			get
			{
				if (_connection != null && _connection.State != ConnectionState.Open)
					_connection.Open();
				return _connection;
			}
		}

		public DbTransaction TransactionObject => _transaction;

		public bool IsOpen => _transaction != null;

		public void BeginTransaction()
		{
			BeginTransaction(IsolationLevel.ReadCommitted);
		}

		public void BeginTransaction(IsolationLevel isolationLevel)
		{
			if (IsOpen)
				throw new InvalidOperationException("The transaction is already open.");
			_connection ??= Database.CreateConnection();
			if (_connection.State != ConnectionState.Open)
				_connection.Open();
			_transaction = _connection.BeginTransaction(isolationLevel);
		}

		public void Commit()
		{
			if (!IsOpen)
				throw new InvalidOperationException("No transaction is open.");
			try
			{
				_transaction.Commit();
			}
			finally
			{
				Close();
			}
		}

		public void Rollback()
		{
			if (!IsOpen)
				return;
			try
			{
				_transaction.Rollback();
			}
			finally
			{
				Close();
			}
		}

		public int ExecuteNonQuery(DbCommand command) => Utility.ExecuteNonQuery(this, command);

		public object ExecuteScalar(DbCommand command) => Utility.ExecuteScalar(this, command);

		public IDataReader ExecuteReader(DbCommand command) => Utility.ExecuteReader(this, command);

		public Guid GetNewGuid() => DataHelper.GetNewGuid(this);

		public void Save<T>(T item, ICoreStartupInfo coreStartupInfo) where T : IObjectWithChangeTracker
		{
			DataHelper.Save(this, item, coreStartupInfo);
		}

		public void Save<T>(IEnumerable<T> items, Action<TransactionManager, T> beforeSave, Action<TransactionManager, T> afterSave, Action<T> forEach, ICoreStartupInfo coreStartupInfo) where T : IObjectWithChangeTracker
		{
			DataHelper.Save(this, items, beforeSave, afterSave, forEach, coreStartupInfo);
		}

		/// <summary>
		/// Runs the command (its parameters taken from the properties of an anonymous object) and
		/// maps each row; rows the filter refuses are left out.
		/// </summary>
		public IEnumerable<T> Query<T>(DbCommand command, IRowMapper<T> rowMapper, object parameters, Func<T, bool> filter, Action<T> doForAll)
		{
			DataHelper.AddParameters(command, parameters);
			var result = DataHelper.Read(this, command, rowMapper);
			if (filter != null)
				result = result.FindAll(item => filter(item));
			if (doForAll != null)
				result.ForEach(doForAll);
			return result;
		}

		public void Dispose()
		{
			Rollback();
			Close();
			GC.SuppressFinalize(this);
		}

		private void Close()
		{
			_transaction?.Dispose();
			_transaction = null;
			_connection?.Close();
			_connection?.Dispose();
			_connection = null;
		}
	}
}
