using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

/// <summary>
/// Notation for the <c>ConditionInstruction</c> family. The operator is the HEAD rather than an
/// <c>Operator=</c> keyword: it is a closed enumeration, so a head that names no defined operator
/// is not read as a condition.
/// </summary>
internal static class ConditionNotation
{
	public static bool TryWrite(SExpressionWriter writer, Instruction instruction)
	{
		if (instruction is not ConditionInstruction condition)
		{
			return false;
		}

		// The operator name, upper-cased, becomes the head, so renaming an Operator member changes
		// the written text and breaks reading older text.
		SchemaNotation.Write(writer, condition, condition.Operator.ToString().ToUpperInvariant(), "op");
		return true;
	}

	public static bool TryCreate(string head, out Instruction instruction)
	{
		// Enum.TryParse also accepts numeric strings such as "7"; IsDefined rejects values that
		// name no member, so a number head is not read as a condition.
		if (Enum.TryParse(head, true, out Operator value) && Enum.IsDefined(value))
		{
			instruction = new ConditionInstruction { Operator = value };
			return true;
		}

		instruction = null!;
		return false;
	}
}
