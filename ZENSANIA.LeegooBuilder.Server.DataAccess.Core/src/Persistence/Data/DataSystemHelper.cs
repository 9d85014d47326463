using System;
using System.Collections.Generic;
using System.Linq;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data
{
	/// <summary>
	/// Writes the calculation fields of an item that are columns of its table but no mapped
	/// members (customer-defined columns).
	/// </summary>
	public static class DataSystemHelper
	{
		/// <summary>
		/// The custom columns with a value, as parameters for the insert of the item.
		/// </summary>
		public static IList<CustomParam> GetCustomParams(IObjectWithChangeTracker item, IEnumerable<CalculationField> fields)
		{
			return GetCustomFields(item, fields)
				.Where(f => f.HasValue)
				.Select(f => new CustomParam(f.FieldName, f.Value?.GetType() ?? typeof(object), f.Value))
				.ToList();
		}

		/// <summary>
		/// Updates the changed custom columns of a saved (not deleted) item by its key.
		/// </summary>
		public static void Save(TransactionManager transactionManager, IObjectWithChangeTracker item, IEnumerable<CalculationField> fields, ICoreStartupInfo coreStartupInfo)
		{
			if (item == null || item.ChangeTracker.State.HasFlag(ObjectState.Deleted))
				return;
			var changed = GetCustomFields(item, fields).Where(f => f.IsModified).ToList();
			if (changed.Count == 0)
				return;
			DataHelper.UpdateColumns(transactionManager, item, changed.Select(f => (f.FieldName, f.Value)).ToList());
		}

		private static IEnumerable<CalculationField> GetCustomFields(IObjectWithChangeTracker item, IEnumerable<CalculationField> fields)
		{
			if (fields == null)
				return Enumerable.Empty<CalculationField>();
			var mapped = DataHelper.GetDatabaseFieldsByTypeProperties(item.GetType());
			return fields.Where(f => f != null && !string.IsNullOrEmpty(f.FieldName) && !mapped.ContainsKey(f.FieldName));
		}
	}
}
