using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

/// <summary>
/// Notation for <see cref="CalculationDataInstruction"/>. Two heads exist:
///
/// 1. Compact: <c>(CALCULATIONDATA ...)</c> — the any-order generic keyword form. All properties are schema-driven.
/// 2. <c>TXT</c> head: <c>(TXT ...)</c> — the same instruction kind. The flag <see cref="CalculationDataInstruction.IsTxtField"/>
///    is NOT serialized; the head spelling carries that information.
/// </summary>
internal static class CalculationDataNotation
{
	/// <summary>
	/// <c>TXT</c> heads create <see cref="CalculationDataInstruction"/> with <see cref="CalculationDataInstruction.IsTxtField"/>
	/// set to <c>true</c>. <c>CALCULATIONDATA</c> creates with <c>IsTxtField</c> left at its default (<c>false</c>). The flag
	/// itself is not serialized; the head spelling carries the information.
	/// </summary>
	public static bool TryWrite(SExpressionWriter writer, Instruction instruction)
	{
		// Only instructions with IsTxtField set take the TXT head; others fall through to the
		// general keyword form, which writes CALCULATIONDATA, so the flag survives a round trip
		// without being a keyword.
		if (instruction is not CalculationDataInstruction calculationData || !calculationData.IsTxtField)
		{
			return false;
		}

		SchemaNotation.Write(writer, calculationData, "TXT", "txt");
		return true;
	}

	/// <summary>
	/// <c>TXT</c> is accepted as an alias for <c>CALCULATIONDATA</c>, and the <c>IsTxtField</c> flag is set so the instruction
	/// renders back as <c>TXT</c>.
	/// </summary>
	public static bool TryCreate(string head, out Instruction instruction)
	{
		// The comparison ignores case, so "txt" and "Txt" also create a TXT-flagged instruction.
		// This runs before the head table lookup in Create.
		if (!head.Equals("TXT", StringComparison.OrdinalIgnoreCase))
		{
			instruction = null!;
			return false;
		}

		instruction = new CalculationDataInstruction { IsTxtField = true };
		return true;
	}
}
