/*
 * Describes nested TX Text Control tables as a tree: each definition records a table, the outer
 * table and cell that hold it, its parent definition and its child definitions.
 */
using System.Collections.Generic;
using TXTextControl;
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    public class DocumentRepetitionAreaNestedTableClass
    {
        public class NestedTableDefinition
        {
            public Table NestedTable { get; set; }
            public Table OuterTable { get; set; }
            public TableCell OuterTableCell { get; set; }
            public NestedTableDefinition? Parent { get; set; }
            public List<NestedTableDefinition>? Child { get; set; }

            /// <summary>
            /// Returns a fresh copy of Child, empty when Child is null, so callers can enumerate it
            /// without a null check.
            /// </summary>
            public IEnumerable<NestedTableDefinition> Children
            {
                get
                {
                    var arr = new List<NestedTableDefinition>();
                    if (Child != null && Child.Count > 0)
                    {
                        arr.AddRange(Child);
                    }
                    return arr;
                }
            }
        }
    }
}
