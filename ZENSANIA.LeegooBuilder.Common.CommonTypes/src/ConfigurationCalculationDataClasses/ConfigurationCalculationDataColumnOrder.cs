/*
 * Translates between logical column order and the grid's order for columns fixed to the right,
 * which DevExpress keeps reversed. ToDevExpressDisplayOrder builds a display sequence from the
 * order of the collection. RestoreLogicalPositionsFromDevExpressVisibleIndex rewrites the Position
 * values in place. Both leave their input unchanged when fewer than two columns are fixed right.
 */
using System.Collections.ObjectModel;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;
public static class ConfigurationCalculationDataColumnOrder
{
    public static ObservableCollection<ConfigurationCalculationDataColumnBase> ToDevExpressDisplayOrder(ObservableCollection<ConfigurationCalculationDataColumnBase> columns)
    {
        if (columns == null)
        {
            return null;
        }

        // With zero or one right-fixed column, reversing changes nothing, so the same instance is
        // returned rather than a copy.
        if (columns.Count(column => column.IsFixedRight) <= 1)
        {
            return columns;
        }

        IEnumerable<ConfigurationCalculationDataColumnBase> notRightFixedColumns = columns.Where(column => !column.IsFixedRight);
        // For example, A, R1, B, R2, where R1 and R2 are fixed right, becomes A, B, R2, R1.
        // Unfixed columns keep their relative order but move ahead of every right-fixed column.
        IEnumerable<ConfigurationCalculationDataColumnBase> rightFixedColumns = columns.Where(column => column.IsFixedRight).Reverse();

        return new ObservableCollection<ConfigurationCalculationDataColumnBase>(notRightFixedColumns.Concat(rightFixedColumns));
    }

    public static void RestoreLogicalPositionsFromDevExpressVisibleIndex(IEnumerable<ConfigurationCalculationDataColumnBase> columns)
    {
        if (columns == null)
        {
            return;
        }

        // Only right-fixed columns are reversed because DevExpress uses them with an inverted visibleindex.
        List<ConfigurationCalculationDataColumnBase> rightFixedColumns = columns.Where(column => column.IsFixedRight).OrderBy(column => column.Position).ToList();

        if (rightFixedColumns.Count <= 1)
        {
            return;
        }

        List<int> originalPositions = rightFixedColumns.Select(column => column.Position).ToList();
        List<ConfigurationCalculationDataColumnBase> reversedFields = rightFixedColumns.AsEnumerable().Reverse().ToList();

        for (int index = 0; index < reversedFields.Count; index++)
        {
            // Positions pair with the list sorted by Position, then reversed. Right-fixed X, Y and
            // Z at 5, 7 and 9 become Z=5, Y=7 and X=9. The same set of positions is reused.
            reversedFields[index].Position = originalPositions[index];
        }
    }
}
