/*
 * Converts instructions to and from S-expression text by following the slot schema that
 * InstructionSchema gives for each runtime type. Write emits the head, the leading string
 * positionals, the keyword slots, the other positionals and then the instruction list items.
 * ReadTail fills an existing instance from the text after its head: bare values go to positionals
 * by a cursor and keyword values go by name. Nested instructions recurse through
 * InstructionSExpression, and plain objects are written and read as keyword-only lists.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

using System;
using System.Collections;
using Shape = ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression.InstructionSchema.Shape;

internal static class SchemaNotation
{
    /// <summary>
    /// head replaces the schema's head word; suppressedName drops one keyword slot, matched
    /// case-insensitively, from both the output and the IsSimple check.
    /// </summary>
    public static void Write(SExpressionWriter writer, Instruction instruction, string? head = null, string? suppressedName = null)
    {
        // Enter throws if this instance is already being written further up, which stops a cyclic
        // graph; Leave at the end releases it.
        writer.Enter(instruction);
        var schema = InstructionSchema.For(instruction.GetType());
        // Only an instance with more than its head and leading strings spans lines, so (head 'a')
        // stays on one line even when formatted.
        var multiline = writer.Formatted && !IsSimple(instruction, schema, suppressedName);
        writer.Append('(');
        writer.Append(head ?? schema.Head);
        var positional = 0;
        // Counts the leading String positionals; for [Text: String, Caption: String, Body:
        // Instruction] the count is 2.
        while (positional < schema.Positionals.Count && schema.Positionals[positional].Shape == Shape.String)
        {
            positional++;
        }

        var stringGap = false;
        for (var index = 0; index < positional; index++)
        {
            var slot = schema.Positionals[index];
            if (InstructionSchema.Omit(instruction, slot))
            {
                stringGap = true;
                continue;
            }

            // After an omitted string, later present strings are written as keywords: with Text
            // omitted, Caption becomes :CAPTION 'x'. ReadKeyword then moves the cursor past
            // Caption, so a bare value is not taken for Text.
            if (stringGap)
            {
                // Passing false keeps these keywords on the head line, before the indent is
                // pushed.
                WriteKeyword(writer, instruction, slot, false);
                continue;
            }

            writer.Append(' ');
            writer.WriteString((string)slot.Property.GetValue(instruction)!);
        }

        if (multiline)
        {
            writer.PushIndent();
        }

        foreach (var keyword in schema.Keywords)
        {
            if (!IsSuppressed(keyword, suppressedName) && !InstructionSchema.Omit(instruction, keyword))
            {
                WriteKeyword(writer, instruction, keyword, multiline);
            }
        }

        // Positionals after the strings are written bare, in order, until the first omitted one;
        // after that, present ones become keywords, because a bare value would be read into the
        // omitted slot.
        var barePassing = true;
        for (var index = positional; index < schema.Positionals.Count; index++)
        {
            var slot = schema.Positionals[index];
            if (barePassing && !InstructionSchema.Omit(instruction, slot))
            {
                WriteBare(writer, (Instruction)slot.Property.GetValue(instruction)!, multiline);
                continue;
            }
            barePassing = false;
            if (!InstructionSchema.Omit(instruction, slot))
            {
                WriteKeyword(writer, instruction, slot, multiline);
            }
        }

        // List items come after every positional, which matches ReadBare, since it adds to the
        // list only once the cursor has passed all positionals; items that are not Instruction are
        // skipped.
        if (schema.InstructionList?.Property.GetValue(instruction) is IEnumerable instructions)
        {
            foreach (var item in instructions)
            {
                if (item is Instruction child)
                {
                    WriteBare(writer, child, multiline);
                }
            }
        }

        if (multiline)
        {
            writer.PopIndent();
        }

        writer.Append(')');
        writer.Leave(instruction);
    }

    /// <summary>
    /// Reads up to, but not including, the closing parenthesis, which is left for the caller, and
    /// stops without error at the end of the text; a colon selects a keyword and anything else is a
    /// bare value.
    /// </summary>
    public static void ReadTail(SExpressionReader reader, Instruction instruction)
    {
        var schema = InstructionSchema.For(instruction.GetType());
        // cursor is the index of the next positional that takes a bare value, and keyword reads
        // can move it too.
        var cursor = 0;
        reader.Skip();
        while (!reader.End && reader.Peek() != ')')
        {
            if (reader.Peek() == ':')
            {
                ReadKeyword(reader, schema, instruction, ref cursor);
            }
            else
            {
                ReadBare(reader, schema, instruction, ref cursor);
            }

            reader.Skip();
        }
    }

    private static void ReadKeyword(SExpressionReader reader, InstructionSchema.Schema schema, Instruction instruction, ref int cursor)
    {
        var name = reader.ReadKeyword();
        if (!schema.ByName.TryGetValue(name, out var slot))
        {
            throw new FormatException($"Unknown keyword :{name} on {schema.Head}.");
        }
        if (slot.Shape == Shape.List)
        {
            throw new FormatException($"Keyword :{name} is a list. Write the items after the keywords.");
        }
        reader.Skip();
        slot.Property.SetValue(instruction, ReadSlot(reader, slot));
        // With positionals [A, B, C], :B 'x' sets cursor to 2, so the next bare value fills C;
        // Math.Max keeps the cursor from moving back when an earlier positional comes later as a
        // keyword.
        var position = schema.Positionals.IndexOf(slot);
        if (position >= 0)
        {
            cursor = Math.Max(cursor, position + 1);
        }
    }

    private static void ReadBare(SExpressionReader reader, InstructionSchema.Schema schema, Instruction instruction, ref int cursor)
    {
        if (cursor < schema.Positionals.Count)
        {
            var slot = schema.Positionals[cursor];
            // A positional that already holds a non-null value, such as one set when the instance
            // was created, is rejected instead of overwritten.
            if (slot.Property.GetValue(instruction) is not null)
            {
                throw new FormatException($"{schema.Head} already has {slot.Name}.");
            }
            // The shape alone decides: a String slot needs a quoted string, and any other shape is
            // read as a nested instruction.
            slot.Property.SetValue(instruction, slot.Shape == Shape.String ? reader.ReadString() : InstructionSExpression.ReadInstruction(reader));
            cursor++;
            return;
        }
        // Once every positional is filled, further bare values become list items; without a list
        // they are an error.
        if (schema.InstructionList is not null)
        {
            Add(schema.InstructionList, instruction, InstructionSExpression.ReadInstruction(reader));
            return;
        }
        throw new FormatException($"Unexpected value in {schema.Head}.");
    }

    private static object ReadSlot(SExpressionReader reader, InstructionSchema.Slot slot)
        => slot.Shape switch
        {
            Shape.Instruction => InstructionSExpression.ReadInstruction(reader),
            Shape.Object => ReadObject(reader, slot.Property.PropertyType),
            Shape.String => reader.ReadString(),
            Shape.Bool => reader.ReadBool(),
            Shape.Integer => ReadNumber(reader, slot.Property.PropertyType),
            Shape.Enum => ReadEnum(reader, slot.Property.PropertyType),
            _ => throw new FormatException($"Cannot read {slot.Name}."),
        };

    /// <summary>
    /// Nested objects take keywords only, in any order; Activator.CreateInstance needs a public
    /// parameterless constructor on the type.
    /// </summary>
    private static object ReadObject(SExpressionReader reader, Type type)
    {
        reader.Expect('(');
        var schema = InstructionSchema.ForObject(type);
        var value = Activator.CreateInstance(type) ?? throw new FormatException($"Cannot create {type.Name}.");
        reader.Skip();
        while (!reader.End && reader.Peek() != ')')
        {
            if (reader.Peek() != ':')
            {
                throw new FormatException($"Expected a keyword in {type.Name}.");
            }
            var name = reader.ReadKeyword();
            if (!schema.ByName.TryGetValue(name, out var slot))
            {
                throw new FormatException($"Unknown keyword :{name} on {type.Name}.");
            }
            reader.Skip();
            slot.Property.SetValue(value, ReadSlot(reader, slot));
            reader.Skip();
        }

        // Unlike ReadTail, this consumes the object's own closing parenthesis.
        reader.Expect(')');
        return value;
    }

    private static object ReadEnum(SExpressionReader reader, Type type)
    {
        var enumType = Nullable.GetUnderlyingType(type) ?? type;
        reader.Skip();
        // A leading digit or minus selects the numeric form, and Enum.ToObject accepts any
        // integer, even one with no named member; otherwise the name is matched
        // case-insensitively, so the upper-case names written by WriteValue read back.
        if (!reader.End && (char.IsDigit(reader.Peek()) || reader.Peek() == '-'))
        {
            return Enum.ToObject(enumType, reader.ReadInteger());
        }

        var name = reader.ReadSymbol();
        return Enum.TryParse(enumType, name, true, out var value) ? value! : throw new FormatException($"Unknown {enumType.Name} '{name}'.");
    }

    private static object ReadNumber(SExpressionReader reader, Type type)
    {
        var numberType = Nullable.GetUnderlyingType(type) ?? type;
        // Narrowing from long throws OverflowException when the value does not fit, for example
        // 3000000000 for an int.
        return Convert.ChangeType(reader.ReadInteger(), numberType, System.Globalization.CultureInfo.InvariantCulture);
    }

    private static void Add(InstructionSchema.Slot slot, Instruction owner, Instruction child)
    {
        var values = slot.Property.GetValue(owner) as IList;
        if (values is null)
        {
            // A missing list is created from the property's declared type and stored, so that type
            // must be a creatable IList such as List<Instruction>.
            values = (IList)Activator.CreateInstance(slot.Property.PropertyType)!;
            slot.Property.SetValue(owner, values);
        }
        values.Add(child);
    }

    private static void WriteKeyword(SExpressionWriter writer, object owner, InstructionSchema.Slot slot, bool multiline)
    {
        if (multiline)
        {
            writer.Break();
        }
        else
        {
            writer.Append(' ');
        }
        writer.Append(':');
        writer.Append(slot.Name.ToUpperInvariant());
        var value = slot.Property.GetValue(owner);
        // On multiline owners, instruction and object values go on their own indented line, while
        // other values stay beside the keyword; a single-line owner passes inline, so nested
        // objects stay on one line too.
        if (multiline && NeedsOwnLine(slot))
        {
            WriteValueOnNewLine(writer, value, slot);
        }
        else
        {
            writer.Append(' ');
            WriteValue(writer, value, slot, inline: !multiline);
        }
    }

    private static void WriteBare(SExpressionWriter writer, Instruction instruction, bool multiline)
    {
        if (multiline)
        {
            writer.Break();
        }
        else
        {
            writer.Append(' ');
        }
        InstructionSExpression.WriteInstruction(writer, instruction);
    }

    /// <summary>
    /// True when only the head and leading strings would be written: no active keyword, no present
    /// non-string positional and no list to emit.
    /// </summary>
    private static bool IsSimple(object owner, InstructionSchema.Schema schema, string? suppressedName)
        => !System.Linq.Enumerable.Any(schema.Keywords, keyword => !IsSuppressed(keyword, suppressedName) && !InstructionSchema.Omit(owner, keyword)) &&
           !System.Linq.Enumerable.Any(schema.Positionals, slot => slot.Shape != Shape.String && !InstructionSchema.Omit(owner, slot)) &&
           (schema.InstructionList is null || InstructionSchema.Omit(owner, schema.InstructionList));

    private static bool IsSuppressed(InstructionSchema.Slot slot, string? suppressedName)
        => suppressedName is not null && slot.Name.Equals(suppressedName, StringComparison.OrdinalIgnoreCase);

    private static bool NeedsOwnLine(InstructionSchema.Slot slot)
        => slot.Shape is Shape.Instruction or Shape.Object;

    private static void WriteValueOnNewLine(SExpressionWriter writer, object? value, InstructionSchema.Slot slot)
    {
        // A null value leaves the keyword with nothing after it.
        if (value is null)
        {
            return;
        }
        writer.PushIndent();
        writer.Break();
        WriteValue(writer, value, slot, inline: false);
        writer.PopIndent();
    }

    private static void WriteValue(SExpressionWriter writer, object? value, InstructionSchema.Slot slot, bool inline)
    {
        if (value is null)
        {
            return;
        }
        switch (slot.Shape)
        {
            case Shape.String:
                writer.WriteString((string)value);
                break;
            case Shape.Bool:
                writer.Append((bool)value ? 'T' : 'F');
                break;
            case Shape.Integer:
                // Invariant culture keeps numbers in the plain form that ReadInteger parses.
                writer.Append(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)!);
                break;
            case Shape.Enum:
                writer.Append(value.ToString()!.ToUpperInvariant());
                break;
            case Shape.Instruction:
                InstructionSExpression.WriteInstruction(writer, (Instruction)value);
                break;
            case Shape.Object:
                WriteObject(writer, value, InstructionSchema.ForObject(slot.Property.PropertyType), inline);
                break;
            default:
                throw new NotSupportedException($"Cannot write {slot.Name}.");
        }
    }

    private static void WriteObject(SExpressionWriter writer, object value, InstructionSchema.Schema schema, bool inline)
    {
        // Only the keywords this value does not omit are written, and positionals never are, which
        // matches ReadObject.
        var active = System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(schema.Keywords, keyword => !InstructionSchema.Omit(value, keyword)));
        var multiline = writer.Formatted && !inline && ObjectNeedsMultipleLines(active);
        writer.Append('(');
        if (multiline)
        {
            writer.PushIndent();
        }
        var first = true;
        foreach (var keyword in active)
        {
            if (multiline)
            {
                writer.Break();
            }
            else if (!first)
            {
                writer.Append(' ');
            }
            first = false;
            writer.Append(':');
            writer.Append(keyword.Name.ToUpperInvariant());
            if (multiline && NeedsOwnLine(keyword))
            {
                WriteValueOnNewLine(writer, keyword.Property.GetValue(value), keyword);
            }
            else
            {
                writer.Append(' ');
                WriteValue(writer, keyword.Property.GetValue(value), keyword, inline: !multiline);
            }
        }
        if (multiline)
        {
            writer.PopIndent();
        }
        writer.Append(')');
    }

    private static bool ObjectNeedsMultipleLines(System.Collections.Generic.List<InstructionSchema.Slot> active)
        => active.Count == 1 ? NeedsOwnLine(active[0]) : active.Count > 1;
}
