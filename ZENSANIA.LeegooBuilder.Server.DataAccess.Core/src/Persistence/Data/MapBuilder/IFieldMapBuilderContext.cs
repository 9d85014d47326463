using System;
using System.Data;
using System.Linq.Expressions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data.MapBuilder
{
	/// <summary>
	/// Collects which fields of T are filled from which columns, then builds the row mapper.
	/// </summary>
	public interface IFieldMapBuilderContext<T>
	{
		IFieldMapBuilderContextMap<T, TMember> Map<TMember>(Expression<Func<T, TMember>> member);

		IFieldMapBuilderContext<T> DoNotMap<TMember>(Expression<Func<T, TMember>> member);

		IRowMapper<T> Build();
	}

	/// <summary>
	/// The source of one mapped field: a column, or a function of the row.
	/// </summary>
	public interface IFieldMapBuilderContextMap<T, TMember>
	{
		IFieldMapBuilderContext<T> ToColumn(string columnName);

		IFieldMapBuilderContext<T> WithFunc(Func<IDataRecord, TMember> func);
	}
}
