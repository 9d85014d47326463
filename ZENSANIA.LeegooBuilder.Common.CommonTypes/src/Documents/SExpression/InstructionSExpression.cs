/*
 * Converts a single instruction to and from S-expression text. Writing offers the instruction to
 * the static, condition and calculation-data notations in turn and falls back to the schema
 * keyword form. Reading lets the static notation take a bare form; otherwise it reads a
 * parenthesized head, creates an empty instruction for it, and lets SchemaNotation fill its
 * arguments before the closing parenthesis.
 */
using System;
using System.Linq;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

/// <summary>
/// The single S-Expression notation. Each instruction becomes a head keyword followed by its
/// arguments.
/// </summary>
///
/// <remarks>
/// <para>
/// The special spellings are tried before the general keyword form:
/// <see cref="StaticNotation"/>, <see cref="ConditionNotation"/> and <see cref="CalculationDataNotation"/>.
/// </para>
/// </remarks>
internal static class InstructionSExpression
{
	public static string Write(Instruction instruction, bool formatted = false)
	{
		var writer = new SExpressionWriter(formatted);
		WriteInstruction(writer, instruction);
		return writer.ToString();
	}

	public static Instruction Read(string text)
	{
		var reader = new SExpressionReader(text);
		var instruction = ReadInstruction(reader);

		// Anything left after the instruction, such as a second form, raises FormatException
		// instead of being ignored.
		reader.Skip();

		if (!reader.End)
		{
			throw new FormatException("Unexpected text after the S-expression.");
		}

		return instruction;
	}

	internal static void WriteInstruction(SExpressionWriter writer, Instruction instruction)
	{
		if (StaticNotation.TryWrite(writer, instruction)) return;
		if (ConditionNotation.TryWrite(writer, instruction)) return;
		if (CalculationDataNotation.TryWrite(writer, instruction)) return;

		SchemaNotation.Write(writer, instruction, null, null);
	}

	internal static Instruction ReadInstruction(SExpressionReader reader)
	{
		reader.Skip();

		if (reader.End)
		{
			throw new FormatException("Unexpected end of S-expression.");
		}

		if (StaticNotation.TryRead(reader, out var bare))
		{
			return bare;
		}

		if (reader.Peek() != '(')
		{
			throw new FormatException($"Expected an instruction at position {reader.Index}.");
		}

		return ReadForm(reader);
	}

	private static Instruction ReadForm(SExpressionReader reader)
	{
		reader.Expect('(');
		reader.Skip();

		var instruction = Create(reader.ReadSymbol());
		SchemaNotation.ReadTail(reader, instruction);

		reader.Expect(')');
		return instruction;
	}

	private static Instruction Create(string head)
	{
		// TXT is tried before the head table, and operator names only after it, so a listed head
		// never parses as an operator.
		if (CalculationDataNotation.TryCreate(head, out var calculationData)) return calculationData;
		if (InstructionSchema.TryGetType(head, out var type)) return (Instruction)Activator.CreateInstance(type)!;
		if (ConditionNotation.TryCreate(head, out var condition)) return condition;

		throw new FormatException($"Unknown instruction '{head}'.");
	}
}
