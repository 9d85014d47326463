/*
 * Holds an ordered list of columns. Clone copies each column one by one, and SwapColumns exchanges
 * two positions while each position keeps its SequentialNumber.
 */
using System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomTables
{
    public class Columns : LeegooBuilderContainer<Column>, ICloneable
    {
        public Columns()
            : base()
        {
        }

        public Columns(global::System.Collections.Generic.List<Column> list)
            : base(list)
        {
        }

        public Columns(global::System.Collections.Generic.IEnumerable<Column> collection)
            : base(collection)
        {
        }

        public object Clone()
        {
            Columns cols = new Columns();
            // Each column is cloned through Column.Clone, so the new list shares no column
            // instances with this one.
            CommonUtils.ForEach(this, x => { cols.Add((Column)x.Clone()); });
            return cols;
        }

        public void SwapColumns(int indexA, int indexB)
        {
            var temp = this[indexA];
            this[indexA] = this[indexB];
            this[indexB] = temp;

            // The numbers are swapped after the positions. For example, with column A at index 0
            // holding number 1 and column B at index 2 holding number 3, after the swap B sits at
            // index 0 with number 1 and A at index 2 with number 3. Both changes go through the
            // tracked setter.
            int tmpSequence = this[indexA].SequentialNumber;
            this[indexA].SequentialNumber = this[indexB].SequentialNumber;
            this[indexB].SequentialNumber = tmpSequence;
        }
    }
}
