/*
 * A forward-only cursor over S-expression text, used by SchemaNotation and StaticNotation. Each
 * Read method skips leading whitespace, consumes one token and advances the shared index, and
 * throws FormatException with a position when the text does not match. Strings are single-quoted,
 * and symbols are runs of letters, digits and underscores.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents.SExpression;

using System;
using System.Globalization;
using System.Text;

internal sealed class SExpressionReader
{
    private readonly string _text;
    private int _index;

    public SExpressionReader(string text)
    {
        // Null text is rejected here, so the members below can index _text without null checks.
        _text = text ?? throw new FormatException("Missing S-expression.");
    }

    public bool End => _index >= _text.Length;

    public int Index => _index;

    public void Skip()
    {
        while (!this.End && char.IsWhiteSpace(_text[_index]))
        {
            _index++;
        }
    }

    /// <summary>
    /// Neither skips whitespace nor checks End, so callers test End first; indexing past the text
    /// throws.
    /// </summary>
    public char Peek()
    {
        return _text[_index];
    }

    public void Expect(char character)
    {
        this.Skip();
        if (this.End || _text[_index] != character)
        {
            throw new FormatException($"Expected '{character}' at position {_index}.");
        }

        _index++;
    }

    public string ReadString()
    {
        this.Expect('\'');
        var result = new StringBuilder();
        while (!this.End)
        {
            var character = _text[_index++];
            if (character != '\'')
            {
                result.Append(character);
                continue;
            }
            // A doubled quote is an escaped quote, so the text 'it''s' yields it's; a single quote
            // ends the string.
            if (!this.End && _text[_index] == '\'')
            {
                result.Append('\'');
                _index++;
                continue;
            }
            return result.ToString();
        }
        throw new FormatException("A string is missing its closing quote.");
    }

    public string ReadKeyword()
    {
        this.Expect(':');
        return this.ReadSymbol();
    }

    public string ReadSymbol()
    {
        this.Skip();
        var start = _index;
        if (this.End || !IsSymbol(this.Peek()))
        {
            throw new FormatException($"Expected a name at position {_index}.");
        }
        while (!this.End && IsSymbol(this.Peek()))
        {
            _index++;
        }
        return _text[start.._index];
    }

    public bool ReadBool()
    {
        var value = this.ReadSymbol();
        // Case-insensitive, so t and f also work; TRUE is rejected.
        if (value.Equals("T", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }
        if (value.Equals("F", StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }
        throw new FormatException($"Expected T or F, found '{value}'.");
    }

    public long ReadInteger()
    {
        this.Skip();
        var start = _index;
        // A minus is accepted only directly before a digit, so -12 reads as -12 but "- 12" fails.
        if (!this.End && this.Peek() == '-')
        {
            _index++;
        }
        if (this.End || !char.IsDigit(this.Peek()))
        {
            throw new FormatException($"Expected a number at position {start}.");
        }
        while (!this.End && char.IsDigit(this.Peek()))
        {
            _index++;
        }
        // long.Parse throws OverflowException when the digits exceed the long range, for example
        // twenty nines.
        return long.Parse(_text[start.._index], CultureInfo.InvariantCulture);
    }

    public static bool IsSymbol(char character)
    {
        return char.IsLetterOrDigit(character) || character == '_';
    }
}
