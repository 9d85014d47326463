/*
 * Builds S-expression text in a StringBuilder for SchemaNotation and tracks the indent level for
 * formatted output. Enter and Leave bracket each instruction being written, and the set compares
 * by reference, so an instruction that appears inside itself throws. An instance shared by two
 * siblings is allowed, because Leave removes it again.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

using System;
using System.Collections.Generic;
using System.Text;

internal sealed class SExpressionWriter
{
    private const int IndentWidth = 2;
    private readonly StringBuilder _text;
    private readonly HashSet<Instruction> _seen;
    private int _indent;

    public SExpressionWriter(bool formatted)
    {
        _text = new StringBuilder();
        _seen = new HashSet<Instruction>(ReferenceEqualityComparer.Instance);
        Formatted = formatted;
    }

    public bool Formatted { get; }

    public override string ToString()
    {
        return _text.ToString();
    }

    public void Append(char value)
    {
        _text.Append(value);
    }

    public void Append(string value)
    {
        _text.Append(value);
    }

    public void Enter(Instruction instruction)
    {
        if (!_seen.Add(instruction))
        {
            throw new InvalidOperationException("Instruction graph contains a cycle.");
        }
    }

    public void Leave(Instruction instruction)
    {
        _seen.Remove(instruction);
    }

    public void PushIndent()
    {
        _indent++;
    }

    public void PopIndent()
    {
        _indent--;
    }

    public void Break()
    {
        _text.Append('\n');
        // Each level adds two spaces, so a break at level 3 writes a newline and six spaces.
        _text.Append(new string(' ', _indent * IndentWidth));
    }

    public void WriteString(string value)
    {
        _text.Append('\'');
        foreach (var character in value)
        {
            if (character == '\'')
            {
                // A quote is doubled, the escape that SExpressionReader.ReadString undoes.
                _text.Append("''");
            }
            else
            {
                _text.Append(character);
            }
        }

        _text.Append('\'');
    }
}
