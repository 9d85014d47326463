using System;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.ComplementTables
{
    /// <summary>The proposal number of a master proposal; equal and ordered by its text, ignoring case.</summary>
    public class MasterProposalNumber : IComparable<MasterProposalNumber>
    {
        public string Value { get; set; }

        public int CompareTo(MasterProposalNumber other)
        {
            // A null other compares like a null Value, and null sorts before any text.
            return string.Compare(Value, other?.Value, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return obj is MasterProposalNumber other && CompareTo(other) == 0;
        }

        public override int GetHashCode()
        {
            // This must match the case-insensitive CompareTo, so "ab" and "AB" hash alike.
            return Value == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Value);
        }

        public override string ToString() => Value;
    }
}
