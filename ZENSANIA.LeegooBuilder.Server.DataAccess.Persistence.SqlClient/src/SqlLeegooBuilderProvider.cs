#nullable enable

using System;
using System.Collections.Specialized;
using System.Configuration.Provider;
using System.Data;
using System.Data.Common;
using System.Globalization;
using Microsoft.Practices.EnterpriseLibrary.Data.Sql;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.AttributeDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Attributes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Configurator.Logic;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Dictionary;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Documents;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Global;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Images;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomDefinitions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient.System.CustomTables;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.SqlClient;

public sealed class SqlLeegooBuilderProvider : LeegooBuilderProvider
{
    #region LeegooBuilderProvider
    /// <summary>
    /// Schema name that SQL Server uses when none is given.
    /// </summary>
    internal const string DefaultSchemaName = "dbo";

    private static object syncRoot = new();
    private string? _applicationName;
    private string? _providerInvariantName;

    /// <summary>
    /// A new LeegooBuilderSqlDatabase is built from the connection string on every access, so calls
    /// never share a Database instance. The null-forgiving operator assumes Initialize has resolved
    /// ConnectionString.
    /// </summary>
    public override Microsoft.Practices.EnterpriseLibrary.Data.Database CurrentDatabase
    {
        get
        {
            // No instance is cached here, so nothing needs locking when the connection string is
            // read.
            return new LeegooBuilderSqlDatabase(ConnectionString!);
        }
    }

    public override ILeegooBuilderProvider CurrentProvider
    {
        get
        {
            return this;
        }
    }

    /// <summary>
    /// Always true: every command family below has an overload that runs inside a
    /// TransactionManager's transaction.
    /// </summary>
    public override bool IsTransactionSupported
    {
        get
        {
            return true;
        }
    }

    public string? ProviderInvariantName
    {
        get
        {
            return _providerInvariantName;
        }
        set
        {
            _providerInvariantName = value;
        }
    }

    /// <summary>
    /// Format a string representing the name of a SQL table field
    /// in a 'SELECT' SQL statement (with providerspecific Brackets)
    /// </summary>
    public override string SqlFieldNameFormatString
    {
        get
        {
            return "[{0}]";
        }
    }

    public override string SqlNewGuid
    {
        get
        {
            // Returns a T-SQL batch, not a value: running it yields one row with a single
            // uniqueidentifier column. NEWSEQUENTIALID() can only be a column default, so the
            // batch inserts a row into a temp table and reads the generated id back through OUTPUT
            // into a table variable.
            return "BEGIN\r\n    declare @returnid table (id uniqueidentifier)\r\nIF OBJECT_ID('tempdb..#newseqid') IS NULL\r\nCREATE TABLE #newseqid(\r\n     [id] [uniqueidentifier] NULL  DEFAULT (newsequentialid()),\r\n     [name] [varchar](50) COLLATE DATABASE_DEFAULT )\r\n    INSERT INTO #newseqid(\r\n        name\r\n    )\r\n    output inserted.id into @returnid\r\n    VALUES(\r\n        'dummy'\r\n    )\r\n\r\n    select r.id from @returnid r\r\nEND";
        }
    }

    /// <summary>
    /// Return a character representing the providerspecific prefix 
    /// for a 'Parameter' through which values can be supplied for 
    /// execution of parameterized queries or stored procedures.
    /// Example (Sql syntax): EXEC myGetDataProcedure @firstParam, @secondParam
    /// </summary>
    public override string SqlParameterSymbol
    {
        get
        {
            return "@";
        }
    }

    public SqlLeegooBuilderProvider()
    {
    }

    /// <summary>
    /// The order of steps matters. The description default must be in config before base.Initialize
    /// reads it. Each provider-specific key is removed once it has been read, so that only the
    /// consumed keys are taken out of the collection.
    /// </summary>
    public override void Initialize(string? name, NameValueCollection? config)
    {
        if (config == null)
            throw new ArgumentNullException(nameof(config));

        if (string.IsNullOrEmpty(name))
            name = "SqlLeegooBuilderProvider";

        // Remove before Add: NameValueCollection.Add appends to an existing key instead of
        // replacing it, so an empty description would otherwise end up with two values.
        if (string.IsNullOrEmpty(config["description"]))
        {
            config.Remove("description");
            config.Add("description", "LeegooBuilder Sql provider");
        }

        // Initialize the abstract base class.
        base.Initialize(name, config);

        _applicationName = config["applicationName"];

        // A missing or empty applicationName falls back to "/".
        if (string.IsNullOrEmpty(_applicationName))
            _applicationName = "/";

        config.Remove("applicationName");

        // An explicit ConnectionString wins. Only when it is empty is the named entry looked up.
        // If that name is not found, ConnectionString stays empty and no error is raised here; the
        // failure only shows up once CurrentDatabase is used.
        if (string.IsNullOrEmpty(ConnectionString))
        {
            if (string.IsNullOrEmpty(ConnectionStringName))
                throw new ProviderException("Empty or missing connectionStringName");

            if (DataRepository.ConnectionStrings[ConnectionStringName] != null)
                ConnectionString = DataRepository.ConnectionStrings[ConnectionStringName].ConnectionString;
        }

        // Unlike the connection string, the invariant name has no fallback. Initialize fails with
        // ProviderException when it is missing or empty.
        _providerInvariantName = config["providerInvariantName"];
        if (string.IsNullOrEmpty(_providerInvariantName))
            throw new ProviderException("Empty or missing providerInvariantName");

        config.Remove("providerInvariantName");
    }

    /// <summary>
    /// Each call returns a fresh TransactionManager. The caller owns it and decides when to commit
    /// or roll back.
    /// </summary>
    public override TransactionManager CreateTransaction()
    {
        return new TransactionManager();
    }

    /// <summary>
    /// Builds a SQL Server expression from operands that are already SQL text (column names,
    /// parameters or quoted literals). They are inserted verbatim, with no quoting or escaping. Any
    /// operator type not handled below, and a Null call with neither one nor two operands, yields
    /// an empty string rather than an exception.
    /// </summary>
    public override string FormatFunction(FunctionOperatorType operatorType, params string[] operands)
    {
        switch (operatorType)
        {
            case FunctionOperatorType.Length:
                return string.Format(CultureInfo.InvariantCulture, "Len({0})", operands[0]);
            case FunctionOperatorType.Upper:
                return string.Format(CultureInfo.InvariantCulture, "Upper({0})", operands[0]);
            case FunctionOperatorType.Lower:
                return string.Format(CultureInfo.InvariantCulture, "Lower({0})", operands[0]);
            case FunctionOperatorType.Trim:
                // Older SQL Server versions have no TRIM, so both sides are stripped with nested
                // LTRIM and RTRIM.
                return string.Format(CultureInfo.InvariantCulture, "Ltrim(Rtrim({0}))", operands[0]);
            case FunctionOperatorType.GetDate:
                return "GETDATE()";
            case FunctionOperatorType.GetDateStamp:
                // Truncates the current date and time to midnight. It counts whole days from the
                // base date that '00:00:00' converts to, then adds them back to that base. For
                // example, 14:35 on some day becomes 00:00 on the same day.
                return "DATEADD(day, DATEDIFF(day, '00:00:00', getdate()), '00:00:00')";
            case FunctionOperatorType.Replace:
                return string.Format(CultureInfo.InvariantCulture, "Replace({0}, {1}, {2})", operands[0], operands[1], operands[2]);
            case FunctionOperatorType.Null:
                // One operand gives a predicate that tests for NULL. Two operands give ISNULL,
                // which replaces NULL with the second value. Any other count falls through to the
                // empty-string result.
                if (operands.Length == 1)
                    return string.Format(CultureInfo.InvariantCulture, "(({0}) is null)", operands[0]);
                else
                    if (operands.Length == 2)
                        return string.Format(CultureInfo.InvariantCulture, "isnull({0}, {1})", operands[0], operands[1]);
                break;
            case FunctionOperatorType.StartsWith:
                // CharIndex returns the one-based position of the first match, or 0 when there is
                // none, so "= 1" means the text begins with operand 1.
                return string.Format(CultureInfo.InvariantCulture, "(CharIndex({1}, {0}) = 1)", operands[0], operands[1]);
            case FunctionOperatorType.EndsWith:
                // Reverses both strings and tests that the reversed search text starts the reversed
                // value. For example, 'abcdef' ending with 'ef' gives CharIndex('fe', 'fedcba') = 1,
                // so true. Earlier occurrences of the search text do not affect the result.
                return string.Format(CultureInfo.InvariantCulture, "(CharIndex(Reverse({1}), Reverse({0})) = 1)", operands[0], operands[1]);
            case FunctionOperatorType.Contains:
                // CharIndex returns 0 when there is no match, so any position of 1 or more means
                // the text is contained.
                return string.Format(CultureInfo.InvariantCulture, "(CharIndex({1}, {0}) >= 1)", operands[0], operands[1]);
            // The operands give a zero-based start offset and an optional length. SQL Server's
            // SUBSTRING is one-based, so one is added to the start.
            case FunctionOperatorType.SubString:
                // With no length operand the rest of the string is taken. For example, operands
                // ("'abcdef'", "2") give Substring('abcdef', (2) + 1, Len('abcdef') - 2), which is
                // Substring(..., 3, 4) = 'cdef'.
                string length = operands.Length < 3
                                  ? "Len(" + operands[0] + ") - " + operands[1]
                                  : operands[2];

                return "Substring(" + operands[0] + ", (" + operands[1] + ") + 1, " + length + ")";
        }
        return string.Empty;
    }
    #endregion //LeegooBuilderProvider

    #region LeegooBuilderProvider Commands

    #region Query Execution (Exceptions)

    /// <summary>
    /// Execute a stored procedure (using a SqlCommand) and return no results.
    /// </summary>
    /// <param name="storedProcedureName">The stored procedure name.</param>
    /// <param name="parameterValues">
    /// An array of Parameters used to execute the stored procedure.
    /// </param>
    public override int ExecuteNonQuery(string storedProcedureName, params object[] parameterValues)
    {
        // Stored procedure overloads pass DefaultCommandTimeout explicitly. The DbCommand
        // overloads leave the timeout to whatever the command already carries.
        return ((LeegooBuilderSqlDatabase)this.CurrentDatabase).ExecuteNonQuery(storedProcedureName, this.DefaultCommandTimeout, parameterValues);
    }

    /// <summary>
    /// Execute a stored procedure via a Transaction (using a SqlCommand) and return no results.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the connection to the database.</param>
    /// <param name="storedProcedureName">The name of the stored procedure.</param>
    /// <param name="parameterValues">
    /// An array of System.Data.SqlClient.SqlParameters used to execute the command.
    /// </param>
    public override int ExecuteNonQuery(TransactionManager transactionManager, string storedProcedureName, params object[] parameterValues)
    {
        // The command is built against a fresh CurrentDatabase, while the transaction object comes
        // from the manager, so both must point at the same connection string.
        return ((LeegooBuilderSqlDatabase)this.CurrentDatabase).ExecuteNonQuery(transactionManager.TransactionObject, storedProcedureName, this.DefaultCommandTimeout, parameterValues);
    }

    /// <summary>
    /// Execute a System.Data.Common.DbCommand (that returns no resultset) against the database.
    /// </summary>
    /// <param name="commandWrapper">The command to execute.</param>
    public override void ExecuteNonQuery(DbCommand commandWrapper)
    {
        ((SqlDatabase)this.CurrentDatabase).ExecuteNonQuery(commandWrapper);
    }

    /// <summary>
    /// Execute a System.Data.Common.DbCommand (that returns no resultset) against the database specified in the transactionRunner.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the command to execute and connection to the database.</param>
    /// <param name="commandWrapper">The command to execute.</param>
    public override void ExecuteNonQuery(TransactionManager transactionManager, DbCommand commandWrapper)
    {
        ((SqlDatabase)this.CurrentDatabase).ExecuteNonQuery(commandWrapper, transactionManager.TransactionObject);
    }

    /// <summary>
    /// Executes a non-query using T-SQL and returns no results.
    /// </summary>
    /// <param name="commandType">The type of the command.</param>
    /// <param name="commandText">The command text.</param>
    public override int ExecuteNonQuery(CommandType commandType, string commandText)
    {
        // Blank or whitespace-only text returns 0 affected rows without contacting the database.
        // The transactional overload below has no such check.
        if (string.IsNullOrWhiteSpace(commandText))
        {
            return 0;
        }

        return ((LeegooBuilderSqlDatabase)this.CurrentDatabase).ExecuteNonQuery(commandType, commandText, this.DefaultCommandTimeout);
    }

    /// <summary>
    /// Executes a non-query using T-SQL and returns no results.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the connection to the database.</param>
    /// <param name="commandType">The type of the command.</param>
    /// <param name="commandText">The command text.</param>
    public override int ExecuteNonQuery(TransactionManager transactionManager, CommandType commandType, string commandText)
    {
        // transactionManager.Database must be a LeegooBuilderSqlDatabase, otherwise the cast
        // throws InvalidCastException. The same holds for every transactional overload that casts
        // it.
        return ((LeegooBuilderSqlDatabase)transactionManager.Database).ExecuteNonQuery(transactionManager.TransactionObject, commandType, commandText, this.DefaultCommandTimeout);
    }

    #endregion //ExceptionProne Command Execution Tasks

    #region Query Execution (IData)

    /// <summary>
    /// Execute a stored procedure (using a SqlCommand) and returns a SqlDataReader that can be used to retrieve the returned rows.
    /// </summary>
    /// <param name="storedProcedureName">The stored procedure name.</param>
    /// <param name="parameterValues">
    /// An array of System.Data.SqlClient.SqlParameters used to execute the command.
    /// The parameters are assigned values in the sequence.
    /// </param>
    public override IDataReader ExecuteReader(string storedProcedureName, params object[] parameterValues)
    {
        // The returned reader holds an open connection until it is disposed, so callers must
        // dispose it.
        return ((LeegooBuilderSqlDatabase)this.CurrentDatabase).ExecuteReader(storedProcedureName, this.DefaultCommandTimeout, parameterValues);
    }

    /// <summary>
    /// Executes a SqlCommand and returns a SqlDataReader with the results (Stored Procedure).
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the connection to the database.</param>
    /// <param name="storedProcedureName">The stored procedure name.</param>
    /// <param name="parameterValues">
    /// An array of System.Data.SqlClient.SqlParameters used to execute command.
    /// </param>
    public override IDataReader ExecuteReader(TransactionManager transactionManager, string storedProcedureName, params object[] parameterValues)
    {
        return ((LeegooBuilderSqlDatabase)transactionManager.Database).ExecuteReader(transactionManager.TransactionObject, storedProcedureName, this.DefaultCommandTimeout, parameterValues);
    }

    /// <summary>
    /// Execute a System.Data.Common.DbCommand (that returns a resultset) against the database.
    /// </summary>
    /// <param name="commandWrapper">The command to execute.</param>
    public override IDataReader ExecuteReader(DbCommand commandWrapper)
    {
        return ((SqlDatabase)this.CurrentDatabase).ExecuteReader(commandWrapper);
    }

    /// <summary>
    /// Execute a System.Data.Common.DbCommand (that returns a resultset) against the database specified in the transactionRunner.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the command to execute and connection to the database.</param>
    /// <param name="commandWrapper">The command to execute.</param>
    public override IDataReader ExecuteReader(TransactionManager transactionManager, DbCommand commandWrapper)
    {
        // Uses the manager's own Database without a cast, so any Enterprise Library Database type
        // works for this overload.
        return transactionManager.Database.ExecuteReader(commandWrapper, transactionManager.TransactionObject);
    }

    /// <summary>
    /// Executes a SqlCommand using T-SQL and returns a SqlDataReader with the results.
    /// </summary>
    /// <param name="commandType">The type of the command.</param>
    /// <param name="commandText">
    /// The command text.
    /// </param>
    public override IDataReader ExecuteReader(CommandType commandType, string commandText)
    {
        return ((LeegooBuilderSqlDatabase)this.CurrentDatabase).ExecuteReader(commandType, commandText, this.DefaultCommandTimeout);
    }

    /// <summary>
    /// Executes a SqlCommand using T-SQL and returns a SqlDataReader with the results.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the connection to the database.</param>
    /// <param name="commandType">The type of the command.</param>
    /// <param name="commandText">
    /// The command text.
    /// </param>
    public override IDataReader ExecuteReader(TransactionManager transactionManager, CommandType commandType, string commandText)
    {
        return ((LeegooBuilderSqlDatabase)transactionManager.Database).ExecuteReader(transactionManager.TransactionObject, commandType, commandText, this.DefaultCommandTimeout);
    }

    /// <summary>
    /// Execute a stored procedure (using a SqlCommand) and returns the results as a DataSet.
    /// </summary>
    /// <param name="storedProcedureName">The stored procedure name.</param>
    /// <param name="parameterValues">
    /// An array of System.Data.SqlClient.SqlParameters used to execute the command.
    /// </param>
    public override DataSet ExecuteDataSet(string storedProcedureName, params object[] parameterValues)
    {
        // The whole result is buffered in memory, and the connection is not held once the call
        // returns.
        return ((LeegooBuilderSqlDatabase)this.CurrentDatabase).ExecuteDataSet(storedProcedureName, this.DefaultCommandTimeout, parameterValues);
    }

    /// <summary>
    /// Execute a stored procedure (using a SqlCommand) and returns the results as a DataSet.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the connection to the database.</param>
    /// <param name="storedProcedureName">The stored procedure name.</param>
    /// <param name="parameterValues">
    /// An array of System.Data.SqlClient.SqlParameters used to execute the command.
    /// </param>
    public override DataSet ExecuteDataSet(TransactionManager transactionManager, string storedProcedureName, params object[] parameterValues)
    {
        return ((LeegooBuilderSqlDatabase)transactionManager.Database).ExecuteDataSet(transactionManager.TransactionObject, storedProcedureName, this.DefaultCommandTimeout, parameterValues);
    }

    /// <summary>
    /// Execute a System.Data.Common.DbCommand that returns a resultset against the database.
    /// </summary>
    /// <param name="commandWrapper">The command to execute.</param>
    public override DataSet ExecuteDataSet(DbCommand commandWrapper)
    {
        return ((SqlDatabase)this.CurrentDatabase).ExecuteDataSet(commandWrapper);
    }

    /// <summary>
    /// Execute a System.Data.Common.DbCommand that returns a resultset against the database.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the command to execute and connection to the database.</param>
    /// <param name="commandWrapper">The command to execute.</param>
    public override DataSet ExecuteDataSet(TransactionManager transactionManager, DbCommand commandWrapper)
    {
        return transactionManager.Database.ExecuteDataSet(commandWrapper, transactionManager.TransactionObject);
    }

    /// <summary>
    /// Executes a query returning a System.Data.DataSet.
    /// </summary>
    /// <param name="commandType">The type of the command.</param>
    /// <param name="commandText">The command text.</param>
    public override DataSet ExecuteDataSet(CommandType commandType, string commandText)
    {
        return ((LeegooBuilderSqlDatabase)this.CurrentDatabase).ExecuteDataSet(commandType, commandText, this.DefaultCommandTimeout);
    }

    /// <summary>
    /// Executes a query returning a System.Data.DataSet.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the connection to the database.</param>
    /// <param name="commandType">The type of the command.</param>
    /// <param name="commandText">The command text.</param>
    public override DataSet ExecuteDataSet(TransactionManager transactionManager, CommandType commandType, string commandText)
    {
        return ((LeegooBuilderSqlDatabase)transactionManager.Database).ExecuteDataSet(transactionManager.TransactionObject, commandType, commandText, this.DefaultCommandTimeout);
    }
    #endregion //ExceptionNeutral Command Execution Tasks

    #region Query Execution (Scalar)

    /// <summary>
    /// Execute a stored procedure (using a SqlCommand) and returns the first column of the first row in the resultset. 
    /// All other columns, rows and resultsets are ignored.
    /// </summary>
    /// <param name="storedProcedureName">The stored procedure name.</param>
    /// <param name="parameterValues">
    /// An array of System.Data.SqlClient.SqlParameters used to execute the command.
    /// </param>
    public override object? ExecuteScalar(string storedProcedureName, params object[] parameterValues)
    {
        // Returns null when the result set is empty, and DBNull.Value when the first cell is SQL
        // NULL.
        return ((LeegooBuilderSqlDatabase)this.CurrentDatabase).ExecuteScalar(storedProcedureName, this.DefaultCommandTimeout, parameterValues);
    }

    /// <summary>
    /// Execute a stored procedure via a Transaction (using a SqlCommand) and returns the first column of the first row in the resultset. 
    /// All other columns, rows and resultsets are ignored.
    /// </summary>
    /// <param name="storedProcedureName">The stored procedure name.</param>
    /// <param name="transactionManager">A TransactionManager object that provides the connection to the database.</param>
    /// <param name="parameterValues">
    /// An array of System.Data.SqlClient.SqlParameters used to execute the command.
    /// </param>
    public override object? ExecuteScalar(TransactionManager transactionManager, string storedProcedureName, params object[] parameterValues)
    {
        return ((LeegooBuilderSqlDatabase)transactionManager.Database).ExecuteScalar(transactionManager.TransactionObject, storedProcedureName, this.DefaultCommandTimeout, parameterValues);
    }

    /// <summary>
    /// Execute a System.Data.Common.DbCommand that returns a 1x1 resultset against the database.
    /// All other columns, rows and resultsets are ignored.
    /// </summary>
    /// <param name="commandWrapper">The command to execute.</param>
    public override object? ExecuteScalar(DbCommand commandWrapper)
    {
        return ((SqlDatabase)this.CurrentDatabase).ExecuteScalar(commandWrapper);
    }

    /// <summary>
    /// Execute a System.Data.Common.DbCommand that returns a 1x1 resultset against the database specified in the transactionRunner.
    /// All other columns, rows and resultsets are ignored.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the command to execute and connection to the database.</param>
    /// <param name="commandWrapper">The command to execute.</param>
    public override object? ExecuteScalar(TransactionManager transactionManager, DbCommand commandWrapper)
    {
        return transactionManager.Database.ExecuteScalar(commandWrapper, transactionManager.TransactionObject);
    }

    /// <summary>
    /// Executes a SqlCommand using T-SQL and returns the first column of the first row in the resultset. 
    /// All other columns, rows and resultsets are ignored.
    /// </summary>
    /// <param name="commandType">The type of the command.</param>
    /// <param name="commandText">
    /// The command text.
    /// </param>
    public override object? ExecuteScalar(CommandType commandType, string commandText)
    {
        return ((LeegooBuilderSqlDatabase)this.CurrentDatabase).ExecuteScalar(commandType, commandText, this.DefaultCommandTimeout);
    }

    /// <summary>
    /// Executes a SqlCommand using T-SQL and returns the first column of the first row in the resultset. 
    /// All other columns, rows and resultsets are ignored.
    /// </summary>
    /// <param name="transactionManager">A TransactionManager object that provides the connection to the database.</param>
    /// <param name="commandType">The type of the command.</param>
    /// <param name="commandText">
    /// The command text.
    /// </param>
    public override object? ExecuteScalar(TransactionManager transactionManager, CommandType commandType, string commandText)
    {
        return ((LeegooBuilderSqlDatabase)transactionManager.Database).ExecuteScalar(transactionManager.TransactionObject, commandType, commandText, this.DefaultCommandTimeout);
    }
    #endregion //ExceptionNeutral Command Execution Tasks

    #endregion // Database Commands Support

    #region Repositories

    /// <summary>
    /// Maps each repository interface to its SQL Server implementation. ICoreUtilsRepository is the
    /// only one registered as a ready-made instance rather than as a type, so a single object is
    /// handed out for it.
    /// </summary>
    protected override void RegisterRepositories()
    {
        // The null first argument is the registration name, used here for the unnamed default
        // entry.
        innnerRepositoryFactory.Register<ICoreUtilsRepository>(null, new SqlCoreUtilsRepository());
        innnerRepositoryFactory.Register<IProposalsRepository, SqlProposalsRepository>();
        innnerRepositoryFactory.Register<IProposalCustomDefinitionsRepository, SqlProposalCustomDefinitionsRepository>();
        innnerRepositoryFactory.Register<IProposalCustomDefinitionValuesRepository, SqlProposalCustomDefinitionValuesRepository>();
        innnerRepositoryFactory.Register<IFavoriteProposalsRepository, SqlFavoriteProposalsRepository>();
        innnerRepositoryFactory.Register<IProposalSelectionRepository, SqlProposalSelectionRepository>();
        innnerRepositoryFactory.Register<IConfigurationRepository, SqlConfigurationRepository>();
        innnerRepositoryFactory.Register<IConfigCalculationDataRepository, SqlConfigCalculationDataRepository>();
        innnerRepositoryFactory.Register<IComponentCustomDefinitionsRepository, SqlComponentCustomDefinitionsRepository>();
        innnerRepositoryFactory.Register<IComponentCustomDefinitionValuesRepository, SqlComponentCustomDefinitionValuesRepository>();
        innnerRepositoryFactory.Register<IConfigurationProtocolsRepository, SqlConfigurationProtocolsRepository>();
        innnerRepositoryFactory.Register<IConfigMaterialDataRepository, SqlConfigMaterialDataRepository>();
        innnerRepositoryFactory.Register<IConfigEntriesRepository, SqlConfigEntriesRepository>();
        innnerRepositoryFactory.Register<IProjectsRepository, SqlProjectsRepository>();
        innnerRepositoryFactory.Register<IProjectCustomDefinitionsRepository, SqlProjectCustomDefinitionsRepository>();
        innnerRepositoryFactory.Register<IProjectCustomDefinitionValuesRepository, SqlProjectCustomDefinitionValuesRepository>();
        innnerRepositoryFactory.Register<IFavoriteProjectsRepository, SqlFavoriteProjectsRepository>();
        innnerRepositoryFactory.Register<ISysCodesRepository, SqlSysCodesRepository>();
        innnerRepositoryFactory.Register<ISysSettingsRepository, SqlSysSettingsRepository>();
        innnerRepositoryFactory.Register<IDataGroupsRepository, SqlDataGroupsRepository>();
        innnerRepositoryFactory.Register<IMappingDatagroupsRepository, SqlMappingDatagroupsRepository>();
        innnerRepositoryFactory.Register<IUnitsRepository, SqlUnitsRepository>();
        innnerRepositoryFactory.Register<IGlobalAttributesRepository, SqlGlobalAttributesRepository>();
        innnerRepositoryFactory.Register<ILocalAttributesRepository, SqlLocalAttributesRepository>();
        innnerRepositoryFactory.Register<IElementsRepository, SqlElementsRepository>();
        innnerRepositoryFactory.Register<IStammCalculationDataRepository, SqlStammCalculationDataRepository>();
        innnerRepositoryFactory.Register<IElementCustomDefinitionsRepository, SqlElementCustomDefinitionsRepository>();
        innnerRepositoryFactory.Register<IElementCustomDefinitionValuesRepository, SqlElementCustomDefinitionValuesRepository>();
        innnerRepositoryFactory.Register<IElementVarFieldsRepository, SqlElementVarFieldsRepository>();
        innnerRepositoryFactory.Register<IStammMaterialDataRepository, SqlStammMaterialDataRepository>();
        innnerRepositoryFactory.Register<IElementClassesRepository, SqlElementClassesRepository>();
        innnerRepositoryFactory.Register<ICompaniesRepository, SqlCompaniesRepository>();
        innnerRepositoryFactory.Register<IPersonsRepository, SqlPersonsRepository>();
        innnerRepositoryFactory.Register<IAttributeDefinitionsRepository, SqlAttributeDefinitionsRepository>();
        innnerRepositoryFactory.Register<IAttributeDefinitionValuesRepository, SqlAttributeDefinitionValuesRepository>();
        innnerRepositoryFactory.Register<IAttributeRangeValuesRepository, SqlAttributeRangeValuesRepository>();
        innnerRepositoryFactory.Register<IAttributeDictionaryRepository, SqlAttributeDictionaryRepository>();
        innnerRepositoryFactory.Register<IElementDictionaryEntriesRepository, SqlElementDictionaryEntriesRepository>();
        innnerRepositoryFactory.Register<IElementClassDictionaryRepository, SqlElementClassDictionaryRepository>();
        innnerRepositoryFactory.Register<IComponentDictionaryRepository, SqlComponentDictionaryRepository>();
        innnerRepositoryFactory.Register<IAttributeRangeValueDictionaryRepository, SqlAttributeRangeValueDictionaryRepository>();
        innnerRepositoryFactory.Register<IDataGroupDictionaryRepository, SqlDataGroupDictionaryRepository>();
        innnerRepositoryFactory.Register<ICustomToolsDictionaryRepository, SqlCustomToolsDictionaryRepository>();
        innnerRepositoryFactory.Register<ILanguageCustomTableHeadersRepository, SqlLanguageCustomTableHeadersRepository>();
        innnerRepositoryFactory.Register<ILanguageCustomTableEntriesRepository, SqlLanguageCustomTableEntriesRepository>();
        innnerRepositoryFactory.Register<ILanguageTableHeadersRepository, SqlLanguageTableHeadersRepository>();
        innnerRepositoryFactory.Register<ILanguageTableEntriesRepository, SqlLanguageTableEntriesRepository>();
        innnerRepositoryFactory.Register<ISystemViewSchemasRepository, SqlSystemViewSchemasRepository>();
        innnerRepositoryFactory.Register<ISystemViewsRepository, SqlSystemViewsRepository>();
        innnerRepositoryFactory.Register<ISystemViewColumnTemplateItemsRepository, SqlSystemViewColumnTemplateItemsRepository>();
        innnerRepositoryFactory.Register<ILBUsersRepository, SqlLBUsersRepository>();
        innnerRepositoryFactory.Register<IExchangeRatesRepository, SqlExchangeRatesRepository>();
        innnerRepositoryFactory.Register<ILBUsergroupsRepository, SqlLBUsergroupsRepository>();
        innnerRepositoryFactory.Register<IGroupRightsRepository, SqlGroupRightsRepository>();
        innnerRepositoryFactory.Register<ISystemEventLogsRepository, SqlSystemEventLogsRepository>();
        innnerRepositoryFactory.Register<IUserSettingsRepository, SqlUserSettingsRepository>();
        innnerRepositoryFactory.Register<ICustomToolsRepository, SqlCustomToolsRepository>();
        innnerRepositoryFactory.Register<ICustomToolRightsRepository, SqlCustomToolRightsRepository>();
        innnerRepositoryFactory.Register<IComplementTablesRepository, SqlComplementTablesRepository>();
        innnerRepositoryFactory.Register<IRegionProfilesRepository, SqlRegionProfilesRepository>();
        innnerRepositoryFactory.Register<IDatabasePermissionsRepository, SqlDatabasePermissionsRepository>();
        innnerRepositoryFactory.Register<ICustomQueriesRepository, SqlCustomQueriesRepository>();
        innnerRepositoryFactory.Register<ICalculationDataAdminRepository, SqlCalculationDataAdminRepository>();
        innnerRepositoryFactory.Register<ISystemProtocolsRepository, SqlSystemProtocolsRepository>();
        innnerRepositoryFactory.Register<ICustomTablesRepository, SqlCustomTablesRepository>();
        innnerRepositoryFactory.Register<ICustomToolsSchemasRepository, SqlCustomToolsSchemasRepository>();
        innnerRepositoryFactory.Register<ICustomDefinitionsRepository, SqlCustomDefinitionsRepository>();
        innnerRepositoryFactory.Register<ICustomDefinitionValuesRepository, SqlCustomDefinitionValuesRepository>();
        innnerRepositoryFactory.Register<IConfiguratorRepository, SqlConfiguratorRepository>();
        innnerRepositoryFactory.Register<IConfiguratorVersionsRepository, SqlConfiguratorVersionsRepository>();
        innnerRepositoryFactory.Register<IGUIDefinitionsRepository, SqlGUIDefinitionsRepository>();
        innnerRepositoryFactory.Register<IConfiguratorAttributeGroupsRepository, SqlConfiguratorAttributeGroupsRepository>();
        innnerRepositoryFactory.Register<IConfiguratorAttributesRepository, SqlConfiguratorAttributesRepository>();
        innnerRepositoryFactory.Register<IRuleHeadersRepository, SqlRuleHeadersRepository>();
        innnerRepositoryFactory.Register<IConfiguratorFormulasRepository, SqlConfiguratorFormulasRepository>();
        innnerRepositoryFactory.Register<IConfiguratorLookupsRepository, SqlConfiguratorLookupsRepository>();
        innnerRepositoryFactory.Register<IConfiguratorAttributeValuesRepository, SqlConfiguratorAttributeValuesRepository>();
        innnerRepositoryFactory.Register<IRuleConditionAttributesRepository, SqlRuleConditionAttributesRepository>();
        innnerRepositoryFactory.Register<IRuleConditionValuesRepository, SqlRuleConditionValuesRepository>();
        innnerRepositoryFactory.Register<IAttributeRuleAssignmentsRepository, SqlAttributeRuleAssignmentsRepository>();
        innnerRepositoryFactory.Register<IStructureItemRuleAssignmentsRepository, SqlStructureItemRuleAssignmentsRepository>();
        innnerRepositoryFactory.Register<IGuidefsDictionaryRepository, SqlGuidefsDictionaryRepository>();
        innnerRepositoryFactory.Register<IConfiguratorAttributeDictionaryRepository, SqlConfiguratorAttributeDictionaryRepository>();
        innnerRepositoryFactory.Register<IConfiguratorAttributeGroupDictionaryRepository, SqlConfiguratorAttributeGroupDictionaryRepository>();
        innnerRepositoryFactory.Register<IConfiguratorAttributeValueDictionaryRepository, SqlConfiguratorAttributeValueDictionaryRepository>();
        innnerRepositoryFactory.Register<IConfiguratorMaintenanceRepository, SqlConfiguratorMaintenanceRepository>();
        innnerRepositoryFactory.Register<IConfiguratorDataCardsRepository, SqlConfiguratorDataCardsRepository>();
        innnerRepositoryFactory.Register<IConfiguratorDataCardDictionaryRepository, SqlConfiguratorDataCardDictionaryRepository>();
        innnerRepositoryFactory.Register<IConfiguratorAttributeDictionaryRepository, SqlConfiguratorAttributeDictionaryRepository>();
        innnerRepositoryFactory.Register<IConfiguratorTextAttributeDictionaryRepository, SqlConfiguratorTextAttributeDictionaryRepository>();
        innnerRepositoryFactory.Register<IConstructionKitHeadersRepository, SqlConstructionKitHeadersRepository>();
        innnerRepositoryFactory.Register<IConstructionKitRepository, SqlConstructionKitRepository>();
        innnerRepositoryFactory.Register<IConstructionKitCustomDefinitionsRepository, SqlConstructionKitCustomDefinitionsRepository>();
        innnerRepositoryFactory.Register<IConstructionKitCustomDefinitionValuesRepository, SqlConstructionKitCustomDefinitionValuesRepository>();
        innnerRepositoryFactory.Register<ICompanyCustomDefinitionsRepository, SqlCompanyCustomDefinitionsRepository>();
        innnerRepositoryFactory.Register<ICompanyCustomDefinitionValuesRepository, SqlCompanyCustomDefinitionValuesRepository>();
        innnerRepositoryFactory.Register<ITemplateSetHeadersRepository, SqlTemplateSetHeadersRepository>();
        innnerRepositoryFactory.Register<ITemplateSetMatrixRepository, SqlTemplateSetMatrixRepository>();
        innnerRepositoryFactory.Register<ITemplateSetEntriesRepository, SqlTemplateSetEntriesRepository>();
        innnerRepositoryFactory.Register<ITemplateSetDescriptionsRepository, SqlTemplateSetDescriptionsRepository>();
        innnerRepositoryFactory.Register<ITextModuleRepository, SqlTextModuleRepository>();
        innnerRepositoryFactory.Register<ITextRepetitionAreasRepository, SqlTextRepetitionAreasRepository>();
        innnerRepositoryFactory.Register<IElementDocumentsRepository, SqlElementDocumentsRepository>();
        innnerRepositoryFactory.Register<IProposalDocumentsRepository, SqlProposalDocumentsRepository>();
        innnerRepositoryFactory.Register<IComponentDocumentsRepository, SqlComponentDocumentsRepository>();
        innnerRepositoryFactory.Register<IProjectDocumentsRepository, SqlProjectDocumentsRepository>();
        innnerRepositoryFactory.Register<IElementExternalDocumentsRepository, SqlElementExternalDocumentsRepository>();
        innnerRepositoryFactory.Register<IProductGroupsRepository, SqlProductGroupsRepository>();
        innnerRepositoryFactory.Register<IStammImagesRepository, SqlStammImagesRepository>();
        innnerRepositoryFactory.Register<IStammTemplatesRepository, SqlStammTemplatesRepository>();
    }

    #endregion
}
