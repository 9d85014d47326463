/*
 * Script-facing helpers that read typed values from a ClosedXML row by column number, treating a
 * cell whose text is empty as missing and substituting 0 or today's date. Every typed reader calls
 * GetCellStringValue first, so formula cells are judged by their cached result.
 */
using ClosedXML.Excel;
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine.ScriptingExtensions
{
    [IsScriptRelevant]
    public static class ClosedXmlExtensions
    {
        public static string GetCellStringValue(this IXLRow row, int column)
        {
            string result;
            var cell = row.Cell(column);
            // Formula cells yield their last calculated value as text, not the formula.
            if (cell.FormulaA1 != "")
            {
                result = cell.CachedValue.ToString();
            }
            else
            {
                result = cell.GetValue<string>();
            }
            return result;
        }

        public static int GetCellIntValue(this IXLRow row, int column)
        {
            int result;
            var cell = row.Cell(column);
            string v = row.GetCellStringValue(column);
            // Empty text gives 0 without converting; non-empty text must still convert to int
            // through ClosedXML.
            if (cell != null && v != "")
            {
                result = cell.GetValue<int>();
            }
            else
            {
                result = 0;
            }
            return result;
        }

        public static DateTime GetCellDateValue(this IXLRow row, int column)
        {
            var cell = row.Cell(column);
            // Defaults to today's date with the time stripped when the cell text is empty.
            var result = DateTime.Today.Date;
            string v = row.GetCellStringValue(column);
            if (cell != null && v != "")
            {
                result = cell.GetValue<DateTime>().Date;
            }
            return result;
        }

        public static double GetCellDoubleValue(this IXLRow row, int column)
        {
            var cell = row.Cell(column);
            double result;
            string v = row.GetCellStringValue(column);
            if (cell != null && v != "")
            {
                result = cell.GetValue<double>();
            }
            else
            {
                result = 0;
            }
            return result;
        }
    }
}
