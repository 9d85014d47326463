/*
 * Provides a string list with name=value access and a text round trip. The abstract TStrings
 * builds name lookup, value setting, and DelimitedText writing and parsing on the abstract Count,
 * indexer, Add, Delete and Clear. TStringList supplies those over a List of TStringItem and checks
 * bounds. Enumeration is handed to TStringsEnumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core
{
	/// <summary>
	/// A list of strings with "name=value" access and a delimited text form (',' separated,
	/// entries with blanks, quotes or delimiters in '"' quotes). Names compare without case.
	/// </summary>
	public abstract class TStrings : IEnumerable
	{
		public char Delimiter { get; set; } = ',';

		public char QuoteChar { get; set; } = '"';

		public char NameValueSeparator { get; set; } = '=';

		public abstract int Count { get; }

		public abstract string this[int index] { get; set; }

		public abstract int Add(string value);

		public abstract void Clear();

		public abstract void Delete(int index);

		/// <summary>
		/// The name part of the entry at the index ("" when it has no separator).
		/// </summary>
		public string Names(int index)
		{
			// The name ends at the first separator, so a=b=c has the name a. In TStringList an
			// out-of-range index throws TStringListError.
			var entry = this[index];
			var position = entry.IndexOf(NameValueSeparator);
			return position < 0 ? string.Empty : entry.Substring(0, position);
		}

		/// <summary>
		/// The value of the named entry, "" when there is none.
		/// </summary>
		public string Values(string name)
		{
			var index = IndexOfName(name);
			// Skipping name.Length + 1 works because an ordinal ignore-case match has the same
			// length as the stored name. Example: with entry Color=Red, Values("color") gives Red;
			// with entry Color= it gives an empty string.
			return index < 0 ? string.Empty : this[index].Substring(name.Length + 1);
		}

		/// <summary>
		/// Sets the value of the named entry; an empty value removes the entry.
		/// </summary>
		public void Values(string name, string value)
		{
			var index = IndexOfName(name);
			// Null or empty deletes the entry, so an empty value can't be stored through this
			// method. A new name is appended; an existing entry is replaced in place, using the
			// caller's casing of the name.
			if (string.IsNullOrEmpty(value))
			{
				if (index >= 0)
					Delete(index);
				return;
			}
			if (index < 0)
				Add(name + NameValueSeparator + value);
			else
				this[index] = name + NameValueSeparator + value;
		}

		public int IndexOfName(string name)
		{
			// The first match wins, and entries without a separator are skipped.
			for (var i = 0; i < Count; i++)
			{
				var entry = this[i];
				var position = entry.IndexOf(NameValueSeparator);
				if (position >= 0 && string.Compare(entry.Substring(0, position), name, StringComparison.OrdinalIgnoreCase) == 0)
					return i;
			}
			return -1;
		}

		public int IndexOf(string value)
		{
			for (var i = 0; i < Count; i++)
			{
				if (string.Compare(this[i], value, StringComparison.OrdinalIgnoreCase) == 0)
					return i;
			}
			return -1;
		}

		public string DelimitedText
		{
			get
			{
				// A lone empty entry is written as two quote characters, since an empty result
				// would read back as an empty list. Example: entries `a b` and c give "a b",c, and
				// entries a and an empty one give a, which parses back the same.
				if (Count == 1 && this[0].Length == 0)
					return new string(QuoteChar, 2);
				var result = new StringBuilder();
				for (var i = 0; i < Count; i++)
				{
					if (i > 0)
						result.Append(Delimiter);
					result.Append(NeedsQuotes(this[i]) ? Quote(this[i]) : this[i]);
				}
				return result.ToString();
			}
			set
			{
				// Parsing replaces all entries. An unquoted entry ends at any blank or delimiter,
				// so a b,c reads as a, b and c. a,,b gives a, an empty entry and b, and a trailing
				// delimiter as in a, adds a final empty entry.
				Clear();
				var text = value ?? string.Empty;
				var position = 0;
				SkipBlanks(text, ref position);
				while (position < text.Length)
				{
					string entry;
					if (text[position] == QuoteChar)
					{
						entry = ReadQuoted(text, ref position);
					}
					else
					{
						var start = position;
						while (position < text.Length && text[position] > ' ' && text[position] != Delimiter)
							position++;
						entry = text.Substring(start, position - start);
					}
					Add(entry);
					SkipBlanks(text, ref position);
					if (position < text.Length && text[position] == Delimiter)
					{
						position++;
						SkipBlanks(text, ref position);
						if (position >= text.Length)
							Add(string.Empty);
					}
				}
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new TStringsEnumerator(this);
		}

		private bool NeedsQuotes(string value)
		{
			foreach (var c in value)
			{
				// Every character up to space, control characters included, forces quotes; an
				// empty string does not.
				if (c <= ' ' || c == QuoteChar || c == Delimiter)
					return true;
			}
			return false;
		}

		private string Quote(string value)
		{
			var quote = QuoteChar.ToString();
			return quote + value.Replace(quote, quote + quote) + quote;
		}

		private string ReadQuoted(string text, ref int position)
		{
			var result = new StringBuilder();
			// Skips the opening quote. A doubled quote yields one quote character, and a missing
			// closing quote reads to the end of the text.
			position++;
			while (position < text.Length)
			{
				if (text[position] == QuoteChar)
				{
					if (position + 1 < text.Length && text[position + 1] == QuoteChar)
					{
						result.Append(QuoteChar);
						position += 2;
						continue;
					}
					position++;
					break;
				}
				result.Append(text[position++]);
			}
			return result.ToString();
		}

		private static void SkipBlanks(string text, ref int position)
		{
			while (position < text.Length && text[position] <= ' ')
				position++;
		}
	}

	public class TStringList : TStrings
	{
		private readonly List<TStringItem> _items = new List<TStringItem>();

		public override int Count => _items.Count;

		public override string this[int index]
		{
			get
			{
				CheckIndex(index);
				return _items[index].FString;
			}
			set
			{
				CheckIndex(index);
				_items[index].FString = value;
			}
		}

		public override int Add(string value)
		{
			// Null is stored as empty; the returned index is always the last one.
			_items.Add(new TStringItem(value ?? string.Empty, null));
			return _items.Count - 1;
		}

		public override void Clear()
		{
			_items.Clear();
		}

		public override void Delete(int index)
		{
			CheckIndex(index);
			_items.RemoveAt(index);
		}

		private void CheckIndex(int index)
		{
			if (index < 0 || index >= _items.Count)
				throw new TStringListError($"List index out of bounds ({index})");
		}
	}
}
