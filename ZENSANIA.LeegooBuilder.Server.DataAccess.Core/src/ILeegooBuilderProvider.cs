/*
 * Declares a provider that supplies the repository factory, connection settings and
 * provider-specific SQL fragments.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	public interface ILeegooBuilderProvider
    {
		#region Properties

		ILeegooBuilderProvider CurrentProvider { get; }

		IRepositoryFactory RepositoryFactory { get; }

		string SqlParameterSymbol { get; }

		string SqlNewGuid { get; }

		/// <summary>
		/// Turns a FunctionOperatorType and its operand strings into SQL function text.
		/// </summary>
		string FormatFunction(FunctionOperatorType operatorType, params string[] operands);

		int DefaultCommandTimeout { get; set; }

		string ConnectionString { get; set; }

		#endregion
	}
}
