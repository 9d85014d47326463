/*
 * Extends the shared DocumentHelperClass for the server with a few character constants and a
 * routine that deletes every table row whose cells all hold empty text from a ServerTextControl.
 * The routine first copies the document's tables into a dictionary keyed from 1, then visits
 * tables from last to first and each table's rows from last to first. A row is kept when any of
 * its cells has non-empty text; otherwise it is selected and removed.
 */
namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration
{
    using System.Collections.Generic;
    using System.ServiceModel;

    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses;
    using System;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
    using ZENSANIA.LeegooBuilder.Server.BusinessLayer.ScriptEngine;
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

    using TXTextControl;
    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
    using System.Linq;

    using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

    public class DocumentHelperClass : global::ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses.DocumentHelperClass
    {
        private const string keychar = "<*D*>";
        public const char ReplacementCrunchFieldStart = '»';
        public const char ReplacementCrunchFieldEnd = '«';

        /// <summary>
        /// Deletes all Table-Rows which have no content at all.
        /// </summary>
        /// <param name="TextControl">The text control.</param>       
        public static void MarkEmptyTableRows(TXTextControl.ServerTextControl TextControl)
        {
            // Keys run 1..n in the order Tables enumerates, so with three tables the keys are 1,
            // 2, 3 and the loop below visits 3, 2, 1 without walking Tables while rows are
            // removed.
            Dictionary<int, TXTextControl.Table> tableDictionary = new Dictionary<int, TXTextControl.Table>();
            int i = 0;
            foreach (TXTextControl.Table table in TextControl.Tables)
            {
                i = i + 1;
                tableDictionary.Add(i, table);
            }
            // With no tables the dictionary is empty and nothing is changed.
            if ((tableDictionary != null) && (tableDictionary.Count != 0))
            {
                TXTextControl.Table table = null;
                for (int key = tableDictionary.Count; key >= 1; key--)
                {
                    // Keys are contiguous from 1 to Count, so every lookup in this loop finds a
                    // table.
                    tableDictionary.TryGetValue(key, out table);
                    // Rows are walked from last to first, so removing a row never shifts a row
                    // that has not been visited yet.
                    for (int rowIndex = table.Rows.Count; rowIndex >= 1; rowIndex--)
                    {
                        // Row and column indexes in TX Text Control collections here are 1-based.
                        TXTextControl.TableRow tableRow = table.Rows.GetItem(rowIndex);
                        bool foundContent = false;
                        // Stop if the index is past the rows that are left in this table.
                        if (rowIndex > table.Rows.Count) { break; }
                        // Every column is checked; for a row with cells "", "" and "x"
                        // foundContent becomes true and the row stays, while three "" cells leave
                        // it false. A cell that GetItem returns as null counts as empty.
                        for (int column = 1; column <= table.Columns.Count; column++)
                        {
                            if ((table.Cells != null) && (table.Cells.GetItem(tableRow.Row, column) != null) && (table.Cells.GetItem(tableRow.Row, column).Text != ""))
                            {
                                foundContent = true;
                            }
                        }

                        if (!foundContent)
                        {
                            // Rows.Remove() takes no row argument here, so the row must be
                            // selected first for it to be the one removed.
                            table.Rows.GetItem(tableRow.Row).Select();
                            table.Rows.Remove();
                        }
                    }
                }
            }
        }
    }
}
