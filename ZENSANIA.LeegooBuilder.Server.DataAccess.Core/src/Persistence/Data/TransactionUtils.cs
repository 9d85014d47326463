using System;
using System.Transactions;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// A scope around a group of reads: it keeps them out of any ambient transaction, so each
	/// TransactionManager inside decides on its own transaction.
	/// </summary>
	public sealed class TransactionScopeWrapper : IDisposable
	{
		private readonly TransactionScope _scope;

		public TransactionScopeWrapper()
		{
			_scope = new TransactionScope(TransactionScopeOption.Suppress);
		}

		public void Complete()
		{
			_scope.Complete();
		}

		public void Dispose()
		{
			_scope.Dispose();
		}
	}

	public static class TransactionUtils
	{
		public static TransactionScopeWrapper CreateTransactionScopeWrapper()
		{
			return new TransactionScopeWrapper();
		}
	}
}
