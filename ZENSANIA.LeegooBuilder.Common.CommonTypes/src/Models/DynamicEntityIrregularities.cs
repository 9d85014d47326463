/*
 * Collects the names of tables and fields that break structural rules, sorted into ten category
 * lists. Any reports whether at least one list has entries. ToString turns the non-empty lists
 * into a multi-line report under a single header. Both read Count on every list, so they rely on
 * the lists the constructor creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    public class DynamicEntityIrregularities
    {
        /// <summary>
        /// All ten lists start empty, so Any and ToString can read them straight after
        /// construction.
        /// </summary>
        public DynamicEntityIrregularities()
        {
            NoPrimaryKeys = new List<string>();
            MultipleFieldPrimaryKeys = new List<string>();
            WrongPkFieldNames = new List<string>();
            WrongPkDataType = new List<string>();
            TableNameWithForbiddenCharacter = new List<string>();
            FieldNameWithForbiddenCharacter = new List<string>();
            TableNameWithBlank = new List<string>();
            FieldNameWithBlank = new List<string>();
            TableNameStartsWithDigit = new List<string>();
            FieldNameStartsWithDigit = new List<string>();
        }

        public bool Any()
        {
            // Adds up all counts and compares the total with zero. For example, one entry in
            // TableNameWithBlank and none elsewhere gives a total of 1, so the result is true.
            return NoPrimaryKeys.Count + MultipleFieldPrimaryKeys.Count + WrongPkFieldNames.Count +
                   WrongPkDataType.Count + TableNameWithForbiddenCharacter.Count + FieldNameWithForbiddenCharacter.Count +
                   TableNameWithBlank.Count + FieldNameWithBlank.Count + TableNameStartsWithDigit.Count +
                   FieldNameStartsWithDigit.Count > 0;
        }

        public override string ToString()
        {
            // Returns an empty string when nothing is recorded, so a clean result produces no
            // header line.
            if (!Any()) return string.Empty;

            StringBuilder builder = new StringBuilder();
            // The header is written once, before any category block.
            builder.AppendLine("Irregular data structure exception was thrown");           

            // Each non-empty category adds its label, a newline, its entries joined by newlines
            // and a trailing newline, and AppendLine adds one more. For example, NoPrimaryKeys
            // holding "A" and "B" yields the lines "Missing primary keys:", "A", "B" and then a
            // blank line.
            if (NoPrimaryKeys.Any())
                builder.AppendLine(string.Format("Missing primary keys:{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, NoPrimaryKeys)));
            if (MultipleFieldPrimaryKeys.Any())
                builder.AppendLine(string.Format("Primary key consists of multiple fields:{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, MultipleFieldPrimaryKeys)));
            if (WrongPkFieldNames.Any())
                builder.AppendLine(string.Format("Wrong field name for primary key{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, WrongPkFieldNames)));
            if (WrongPkDataType.Any())
                builder.AppendLine(string.Format("Wrong datatype of primary key{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, WrongPkDataType)));
            if (TableNameWithForbiddenCharacter.Any())
                builder.AppendLine(string.Format("Table name contains forbidden characters{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, TableNameWithForbiddenCharacter)));
            if (FieldNameWithForbiddenCharacter.Any())
                builder.AppendLine(string.Format("Field name contains forbidden characters{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, FieldNameWithForbiddenCharacter)));
            if (TableNameWithBlank.Any())
                builder.AppendLine(string.Format("Table name contains blanks{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, TableNameWithBlank)));
            if (FieldNameWithBlank.Any())
                builder.AppendLine(string.Format("Field name contains blanks{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, FieldNameWithBlank)));
            if (TableNameStartsWithDigit.Any())
                builder.AppendLine(string.Format("Table name starts with a digit{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, TableNameStartsWithDigit)));
            if (FieldNameStartsWithDigit.Any())
                builder.AppendLine(string.Format("Field name starts with a digit{0}{1}{0}", Environment.NewLine, string.Join(Environment.NewLine, FieldNameStartsWithDigit)));

            // Categories appear in this fixed order, whatever order the entries were added in.
            return builder.ToString();
        }

        /// <summary>
        /// Each list keeps its entries in insertion order; nothing here removes duplicates.
        /// </summary>
        public List<string> NoPrimaryKeys { get; set; }
        public List<string> MultipleFieldPrimaryKeys { get; set; }
        public List<string> WrongPkFieldNames { get; set; }
        public List<string> WrongPkDataType { get; set; }
        public List<string> TableNameWithForbiddenCharacter { get; set; }
        public List<string> FieldNameWithForbiddenCharacter { get; set; }
        public List<string> TableNameWithBlank { get; set; }
        public List<string> FieldNameWithBlank { get; set; }
        public List<string> TableNameStartsWithDigit { get; set; }
        public List<string> FieldNameStartsWithDigit { get; set; }
    }
}
