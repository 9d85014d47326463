/*
 * Declares a source of new Guid values, either singly or as a batch.
 */
using System;
using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	public interface ICoreUtilsRepository
    {
		#region Methods

		Guid GetNewGuid();

		IList<Guid> GetNewGuids(int number);

		#endregion
    }
}
