using Aspose.Words.Tables;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;

/// <summary>
/// One column of a table: the cell at the column's index in every row (rows shorter than that are skipped).
/// </summary>
public class Column
{
    private readonly Table _table;
    private readonly int _columnIndex;

    private Column(Table table, int columnIndex)
    {
        _table = table ?? throw new ArgumentNullException(nameof(table));
        _columnIndex = columnIndex;
    }

    public static Column FromIndex(Table table, int columnIndex) => new Column(table, columnIndex);

    public List<Cell> Cells
    {
        get
        {
            var cells = new List<Cell>();
            foreach (Row row in _table.Rows)
            {
                if (_columnIndex >= 0 && _columnIndex < row.Cells.Count)
                    cells.Add(row.Cells[_columnIndex]);
            }
            return cells;
        }
    }
}
