/*
 * Extends the Enterprise Library SQL Server database with Execute overloads that set a command
 * timeout per call. Every overload first builds a DbCommand through CreateCommand or
 * CreateStoredProcedureCommand, then hands it to the matching base Execute method, with or without
 * a DbTransaction. Stored-procedure overloads bind their values by position to parameters named
 * p1, p2 and so on, so the procedure's parameters must carry those names.
 */
using System;
using System.Data;
using System.Data.Common;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// A SqlDatabase whose commands also take a command timeout; stored procedures get their
	/// values as the parameters p1, p2, ... in order.
	/// </summary>
	public class LeegooBuilderSqlDatabase : SqlDatabase
	{
		public LeegooBuilderSqlDatabase(string connectionString)
			: base(connectionString)
		{
		}

		public int ExecuteNonQuery(string storedProcedureName, int commandTimeout, params object[] parameterValues)
		{
			// The using declaration disposes the command when the method returns, after the base
			// method has run it.
			using var command = CreateStoredProcedureCommand(storedProcedureName, commandTimeout, parameterValues);
			return ExecuteNonQuery(command);
		}

		public int ExecuteNonQuery(DbTransaction transaction, string storedProcedureName, int commandTimeout, params object[] parameterValues)
		{
			using var command = CreateStoredProcedureCommand(storedProcedureName, commandTimeout, parameterValues);
			// The transaction is handed to the base method together with the command.
			return ExecuteNonQuery(command, transaction);
		}

		public int ExecuteNonQuery(CommandType commandType, string commandText, int commandTimeout)
		{
			using var command = CreateCommand(commandType, commandText, commandTimeout);
			return ExecuteNonQuery(command);
		}

		public int ExecuteNonQuery(DbTransaction transaction, CommandType commandType, string commandText, int commandTimeout)
		{
			using var command = CreateCommand(commandType, commandText, commandTimeout);
			return ExecuteNonQuery(command, transaction);
		}

		public IDataReader ExecuteReader(string storedProcedureName, int commandTimeout, params object[] parameterValues)
		{
			// Unlike the other overloads, the reader overloads do not dispose the command; only
			// the reader goes back to the caller.
			return ExecuteReader(CreateStoredProcedureCommand(storedProcedureName, commandTimeout, parameterValues));
		}

		public IDataReader ExecuteReader(DbTransaction transaction, string storedProcedureName, int commandTimeout, params object[] parameterValues)
		{
			return ExecuteReader(CreateStoredProcedureCommand(storedProcedureName, commandTimeout, parameterValues), transaction);
		}

		public IDataReader ExecuteReader(CommandType commandType, string commandText, int commandTimeout)
		{
			return ExecuteReader(CreateCommand(commandType, commandText, commandTimeout));
		}

		public IDataReader ExecuteReader(DbTransaction transaction, CommandType commandType, string commandText, int commandTimeout)
		{
			return ExecuteReader(CreateCommand(commandType, commandText, commandTimeout), transaction);
		}

		/// <summary>
		/// The scalar overloads follow the same pattern and return whatever the base method reads
		/// as the single result.
		/// </summary>
		public object ExecuteScalar(string storedProcedureName, int commandTimeout, params object[] parameterValues)
		{
			using var command = CreateStoredProcedureCommand(storedProcedureName, commandTimeout, parameterValues);
			return ExecuteScalar(command);
		}

		public object ExecuteScalar(DbTransaction transaction, string storedProcedureName, int commandTimeout, params object[] parameterValues)
		{
			using var command = CreateStoredProcedureCommand(storedProcedureName, commandTimeout, parameterValues);
			return ExecuteScalar(command, transaction);
		}

		public object ExecuteScalar(CommandType commandType, string commandText, int commandTimeout)
		{
			using var command = CreateCommand(commandType, commandText, commandTimeout);
			return ExecuteScalar(command);
		}

		public object ExecuteScalar(DbTransaction transaction, CommandType commandType, string commandText, int commandTimeout)
		{
			using var command = CreateCommand(commandType, commandText, commandTimeout);
			return ExecuteScalar(command, transaction);
		}

		/// <summary>
		/// The base method fills the data set completely before the command is disposed.
		/// </summary>
		public DataSet ExecuteDataSet(string storedProcedureName, int commandTimeout, params object[] parameterValues)
		{
			using var command = CreateStoredProcedureCommand(storedProcedureName, commandTimeout, parameterValues);
			return ExecuteDataSet(command);
		}

		public DataSet ExecuteDataSet(DbTransaction transaction, string storedProcedureName, int commandTimeout, params object[] parameterValues)
		{
			using var command = CreateStoredProcedureCommand(storedProcedureName, commandTimeout, parameterValues);
			return ExecuteDataSet(command, transaction);
		}

		public DataSet ExecuteDataSet(CommandType commandType, string commandText, int commandTimeout)
		{
			using var command = CreateCommand(commandType, commandText, commandTimeout);
			return ExecuteDataSet(command);
		}

		public DataSet ExecuteDataSet(DbTransaction transaction, CommandType commandType, string commandText, int commandTimeout)
		{
			using var command = CreateCommand(commandType, commandText, commandTimeout);
			return ExecuteDataSet(command, transaction);
		}

		private DbCommand CreateCommand(CommandType commandType, string commandText, int commandTimeout)
		{
			// Each command gets a new connection from CreateConnection; commandTimeout is set as
			// given, in ADO.NET's unit of seconds.
			var command = CreateConnection().CreateCommand();
			command.CommandType = commandType;
			command.CommandText = commandText;
			command.CommandTimeout = commandTimeout;
			return command;
		}

		private DbCommand CreateStoredProcedureCommand(string storedProcedureName, int commandTimeout, object[] parameterValues)
		{
			var command = CreateCommand(CommandType.StoredProcedure, storedProcedureName, commandTimeout);
			// A null array adds no parameters. Values (5, "x") become p1 = 5 and p2 = "x", so
			// their order must follow the procedure's parameters.
			if (parameterValues != null)
			{
				for (var i = 0; i < parameterValues.Length; i++)
					Utility.AddParameter(command, "p" + (i + 1), parameterValues[i]);
			}
			return command;
		}
	}
}
