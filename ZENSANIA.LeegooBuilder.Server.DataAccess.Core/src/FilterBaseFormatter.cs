/*
 * Turns a unary operator and its already formatted SQL operand into SQL text, wrapping the operand
 * in parentheses.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// Writes the operators of a filter as SQL.
	/// </summary>
	public class FilterBaseFormatter
	{
		public string UnaryOperatorToSql(UnaryOperatorType operatorType, string operand)
		{
			switch (operatorType)
			{
				case UnaryOperatorType.BitwiseNot:
					return "~(" + operand + ")";
				case UnaryOperatorType.Plus:
					return "+(" + operand + ")";
				case UnaryOperatorType.Minus:
					return "-(" + operand + ")";
				case UnaryOperatorType.Not:
					return "not (" + operand + ")";
				case UnaryOperatorType.IsNull:
					return "(" + operand + ") is null";
				default:
					// Any other operator returns the operand unchanged, without parentheses or a
					// sign.
					return operand;
			}
		}
	}
}
