// Stand-in for TX Text Control tables. Each cell's text lies in the part's text, followed by '\n'.
using System.Drawing;

namespace TXTextControl
{
    public class Table
    {
        internal TextPart Owner;
        internal readonly List<TableRow> RowList = new List<TableRow>();

        internal Table(TextPart owner) { Owner = owner; }

        public int ID { get; set; }
        /// <summary>
        /// Fixed at 1, whereas TX Text Control reports a table's real nesting depth, which is
        /// greater for nested tables.
        /// </summary>
        public int NestedLevel => 1;
        public TableRowCollection Rows => new TableRowCollection(this);
        public TableCellCollection Cells => new TableCellCollection(this);
        public TableColumnCollection Columns => new TableColumnCollection(this);
        public int Width => RowList.Count == 0 ? 0 : RowList.Max(r => r.CellList.Sum(c => c.Width));
        public bool CanSplit => CurrentRow() is { } row && row.Row > 1;

        internal IEnumerable<TableCell> AllCells => RowList.SelectMany(r => r.CellList);
        internal int StartPos => AllCells.FirstOrDefault()?.Span.Pos ?? 0;
        internal int EndPos => (AllCells.LastOrDefault()?.Span.End ?? -1) + 1;

        public void Select()
        {
            Owner.Selection.Start = StartPos;
            Owner.Selection.Length = EndPos - StartPos;
        }

        internal bool Contains(int pos) => RowList.Count > 0 && pos >= StartPos && pos < EndPos;
        internal TableCell CurrentCell() => AllCells.FirstOrDefault(c => Owner.Selection.Start >= c.Span.Pos && Owner.Selection.Start <= c.Span.End);
        internal TableRow CurrentRow() => CurrentCell()?.RowObject;

        // Splits before (or after) the current row into two tables with an empty paragraph between.
        public bool Split(TableAddPosition position)
        {
            var row = CurrentRow();
            if (row == null) return false;
            int index = RowList.IndexOf(row) + (position == TableAddPosition.After ? 1 : 0);
            if (index <= 0 || index >= RowList.Count) return false;
            var second = new Table(Owner);
            second.RowList.AddRange(RowList.Skip(index));
            RowList.RemoveRange(index, RowList.Count - index);
            foreach (var r in second.RowList) r.Table = second;
            var first = second.RowList[0].CellList[0];
            int pos = first.Span.Pos;
            Owner.Replace(pos, 0, "\n");
            first.Span.Pos = pos + 1;
            first.Span.Len--;
            Owner.TableList.Insert(Owner.TableList.IndexOf(this) + 1, second);
            return true;
        }

        internal Table CopyTo(TextPart owner, int offset)
        {
            var copy = new Table(owner) { ID = ID };
            foreach (var r in RowList)
            {
                var row = new TableRow(copy) { IsHeader = r.IsHeader };
                foreach (var c in r.CellList) row.CellList.Add(c.CopyTo(row, offset));
                copy.RowList.Add(row);
            }
            return copy;
        }

        // Builds a table of empty cells at pos.
        internal static Table Create(TextPart owner, int pos, int rows, int columns)
        {
            var table = new Table(owner);
            owner.Replace(pos, 0, new string('\n', rows * columns));
            for (int r = 0; r < rows; r++)
            {
                var row = new TableRow(table);
                for (int c = 0; c < columns; c++)
                {
                    var cell = new TableCell(row);
                    cell.Span.Pos = pos + r * columns + c;
                    row.CellList.Add(cell);
                }
                table.RowList.Add(row);
            }
            return table;
        }
    }

    public class TableRow
    {
        internal Table Table;
        internal readonly List<TableCell> CellList = new List<TableCell>();
        internal TableRow(Table table) { Table = table; }

        public int Row => Table.RowList.IndexOf(this) + 1;
        public bool IsHeader { get; set; }

        public void Select()
        {
            if (CellList.Count == 0) return;
            Table.Owner.Selection.Start = CellList[0].Span.Pos;
            Table.Owner.Selection.Length = CellList[^1].Span.End + 1 - CellList[0].Span.Pos;
        }
    }

    public class TableColumn
    {
        internal TableColumn(Table table, int column) { Column = column; Width = table.RowList.Select(r => r.CellList.ElementAtOrDefault(column - 1)?.Width ?? 0).DefaultIfEmpty(0).Max(); }
        public int Column { get; }
        public int Width { get; }
    }

    public class TableCell
    {
        internal readonly Span Span = new Span { Sticky = true };
        internal TableRow RowObject;
        internal TableCell(TableRow row) { RowObject = row; }

        public int Row => RowObject.Row;
        public int Column => RowObject.CellList.IndexOf(this) + 1;
        public int Start => Span.Pos + 1;
        public int Length => Span.Len;
        public string Name { get; set; } = "";
        public int Width { get; set; } = 1440;
        public TableCellFormat CellFormat { get; set; } = new TableCellFormat();

        public string Text
        {
            get => RowObject.Table.Owner.Content.ToString(Span.Pos, Span.Len);
            set
            {
                int pos = Span.Pos;
                RowObject.Table.Owner.Replace(pos, Span.Len, value ?? "");
                Span.Pos = pos;
                Span.Len = (value ?? "").Length;
            }
        }

        public void Select()
        {
            RowObject.Table.Owner.Selection.Start = Span.Pos;
            RowObject.Table.Owner.Selection.Length = Span.Len;
        }

        internal TableCell CopyTo(TableRow row, int offset)
        {
            var copy = new TableCell(row) { Name = Name, Width = Width, CellFormat = CellFormat };
            copy.Span.Pos = Span.Pos + offset; copy.Span.Len = Span.Len;
            return copy;
        }
    }

    public class TableCellFormat
    {
        public Color BackColor { get; set; } = Color.White;
        public Color TopBorderColor { get; set; } = Color.Black;
        public Color BottomBorderColor { get; set; } = Color.Black;
        public Color LeftBorderColor { get; set; } = Color.Black;
        public Color RightBorderColor { get; set; } = Color.Black;
        public int TopBorderWidth { get; set; }
        public int BottomBorderWidth { get; set; }
        public int LeftBorderWidth { get; set; }
        public int RightBorderWidth { get; set; }
        public int TopTextDistance { get; set; }
        public int BottomTextDistance { get; set; }
        public int LeftTextDistance { get; set; }
        public int RightTextDistance { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
    }

    public class TableCollection : IEnumerable<Table>
    {
        private readonly TextPart part;
        internal TableCollection(TextPart part) { this.part = part; }

        public int Count => part.TableList.Count;
        public bool GridLines { get; set; }

        public Table GetItem() => part.TableList.LastOrDefault(t => t.Contains(part.Selection.Start));
        public Table GetItem(int id) => part.TableList.FirstOrDefault(t => t.ID == id);

        public bool Add(int rows, int columns, int id)
        {
            var table = Table.Create(part, part.Selection.Start, rows, columns);
            table.ID = id;
            part.TableList.Add(table);
            part.TableList.Sort((a, b) => a.StartPos.CompareTo(b.StartPos));
            return true;
        }

        public bool Remove(int id) => Remove(GetItem(id));

        public bool Remove() => Remove(GetItem());

        private bool Remove(Table table)
        {
            if (table == null) return false;
            int start = table.StartPos, end = table.EndPos;
            part.TableList.Remove(table);
            part.Replace(start, end - start, "");
            return true;
        }

        public void Clear()
        {
            foreach (var t in part.TableList.ToList()) Remove(t);
        }

        public IEnumerator<Table> GetEnumerator() => part.TableList.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TableRowCollection : IEnumerable<TableRow>
    {
        private readonly Table table;
        internal TableRowCollection(Table table) { this.table = table; }

        public int Count => table.RowList.Count;
        public TableRow this[int row] => GetItem(row);
        public TableRow GetItem(int row) => row >= 1 && row <= Count ? table.RowList[row - 1] : null;
        public TableRow GetItem() => table.CurrentRow();
        public bool CanRemove => table.RowList.Count > 1 && table.CurrentRow() != null;

        // Adds count empty rows (as many cells as the current row) before or after the current row.
        public bool Add(TableAddPosition position, int count)
        {
            var current = table.CurrentRow() ?? table.RowList.LastOrDefault();
            if (current == null || count <= 0) return false;
            int index = table.RowList.IndexOf(current) + (position == TableAddPosition.After ? 1 : 0);
            int pos = index < table.RowList.Count ? table.RowList[index].CellList[0].Span.Pos : table.EndPos;
            int columns = current.CellList.Count;
            var next = index < table.RowList.Count ? table.RowList[index].CellList[0] : null;
            table.Owner.Replace(pos, 0, new string('\n', count * columns));
            if (next != null) { next.Span.Pos += count * columns; next.Span.Len -= count * columns; }
            for (int r = 0; r < count; r++)
            {
                var row = new TableRow(table);
                for (int c = 0; c < columns; c++)
                {
                    var cell = new TableCell(row) { Width = current.CellList[c].Width, CellFormat = current.CellList[c].CellFormat };
                    cell.Span.Pos = pos + r * columns + c;
                    row.CellList.Add(cell);
                }
                table.RowList.Insert(index + r, row);
            }
            return true;
        }

        // Removes the current row with its text.
        public bool Remove()
        {
            var row = table.CurrentRow();
            if (row == null) return false;
            int start = row.CellList[0].Span.Pos, end = row.CellList[^1].Span.End + 1;
            table.RowList.Remove(row);
            table.Owner.Replace(start, end - start, "");
            if (table.RowList.Count == 0) table.Owner.TableList.Remove(table);
            return true;
        }

        public IEnumerator<TableRow> GetEnumerator() => table.RowList.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TableCellCollection : IEnumerable<TableCell>
    {
        private readonly Table table;
        internal TableCellCollection(Table table) { this.table = table; }

        public int Count => table.AllCells.Count();
        public TableCell GetItem() => table.CurrentCell();
        public TableCell GetItem(int row, int column) =>
            row >= 1 && row <= table.RowList.Count && column >= 1 && column <= table.RowList[row - 1].CellList.Count
                ? table.RowList[row - 1].CellList[column - 1] : null;
        public bool CanRemove => table.CurrentCell() != null;

        // Empties the current cell.
        public bool Remove()
        {
            var cell = table.CurrentCell();
            if (cell == null) return false;
            cell.Text = "";
            return true;
        }

        public IEnumerator<TableCell> GetEnumerator() => table.AllCells.ToList().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class TableColumnCollection : IEnumerable<TableColumn>
    {
        private readonly Table table;
        internal TableColumnCollection(Table table) { this.table = table; }

        public int Count => table.RowList.Count == 0 ? 0 : table.RowList.Max(r => r.CellList.Count);
        public TableColumn GetItem() => table.CurrentCell() is { } cell ? new TableColumn(table, cell.Column) : null;
        public TableColumn GetItem(int column) => column >= 1 && column <= Count ? new TableColumn(table, column) : null;
        public IEnumerator<TableColumn> GetEnumerator() => Enumerable.Range(1, Count).Select(c => new TableColumn(table, c)).GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
