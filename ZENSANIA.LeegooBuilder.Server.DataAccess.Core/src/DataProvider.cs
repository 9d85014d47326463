using ZENSANIA.LeegooBuilder.Server.DataAccess.Persistence.Data;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// The SQL dialect of the current provider as the filters use it.
	/// </summary>
	public class DataProvider
	{
		/// <summary>
		/// The alias of the main table in the generated queries.
		/// </summary>
		public const string MainTableNameAlias = "_main";

		public string SqlParameterSymbol => DataRepository.Provider.SqlParameterSymbol;

		public string FormatFunction(FunctionOperatorType operatorType, params string[] operands)
		{
			return DataRepository.Provider.FormatFunction(operatorType, operands);
		}
	}
}
