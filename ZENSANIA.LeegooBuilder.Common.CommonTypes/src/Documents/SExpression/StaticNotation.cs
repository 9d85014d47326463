/*
 * Writes a StaticInstruction with non-null Content as a bare quoted string and reads a bare quoted
 * string back as a new StaticInstruction. Each Try method returns false when this form does not
 * apply, and TryRead then has only skipped whitespace.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

internal static class StaticNotation
{
    public static bool TryWrite(SExpressionWriter writer, Instruction instruction)
    {
        if (instruction is not StaticInstruction staticInstruction || staticInstruction.Content is null)
        {
            return false;
        }
        writer.WriteString(staticInstruction.Content);
        return true;
    }

    public static bool TryRead(SExpressionReader reader, out Instruction? instruction)
    {
        reader.Skip();
        if (reader.End || reader.Peek() != '\'')
        {
            instruction = null;
            return false;
        }
        instruction = new StaticInstruction(reader.ReadString());
        return true;
    }
}
