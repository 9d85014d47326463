/*
 * Holds one node of a tree that describes a table for query conditions, linked upward by Parent
 * and downward by Child, and raises select and insert events that carry the node. Because the
 * contract uses IsReference, a node shared by Parent and Child links is written once and
 * referenced after that. Children hands out a separate list, so adding to or removing from it
 * leaves Child unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    /// <summary>
    /// Node in a tree that mirrors a table, row or cell structure. Table, TableRow and TableCell
    /// are typed as object.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DocumentQueryConditionsTableStructureClass
    {
        [DataMember()]
        public string? TableCellId { get; set; }
        [DataMember()]
        public string? Content { get; set; }
        /// <summary>
        /// The serializer only sees object here, so it can write a value only if its runtime type
        /// is known to the data contract serializer.
        /// </summary>
        [DataMember()]
        public object? Table { get; set; }
        [DataMember()]
        public object? TableRow { get; set; }
        [DataMember()]
        public object? TableCell { get; set; }
        [DataMember()]
        public bool AllowEditing { get; set; }
        [DataMember()]
        public bool IsHeader { get; set; }
        [DataMember()]
        public string? CellString { get; set; }
        /// <summary>
        /// Points back to the node whose Child list holds this node, which makes a cycle that
        /// reference-preserving serialization can handle.
        /// </summary>
        [DataMember()]
        public DocumentQueryConditionsTableStructureClass? Parent { get; set; }
        [DataMember()]
        public int InfoEnum { get; set; }
        [DataMember()]
        public bool HasError { get; set; }
        [DataMember()]
        public bool HasFieldError { get; set; }
        [DataMember()]
        public List<DocumentQueryConditionsTableStructureClass>? Child { get; set; }

        /// <summary>
        /// Returns a copy of Child, or an empty list when Child is null.
        /// </summary>
        public IEnumerable<DocumentQueryConditionsTableStructureClass> Children
        {
            get
            {
                var arr = new List<DocumentQueryConditionsTableStructureClass>();
                // An empty Child list gives the same result as null: a new empty list.
                if (Child != null && Child.Count > 0)
                {
                    arr.AddRange(Child);
                }
                return arr;
            }
        }

        public event EventHandler? SelectQueryConditionTableStructureEvent;
        /// <summary>
        /// The node itself is passed as sender, and nothing runs when no handler is attached.
        /// </summary>
        public void OnSelectQueryConditionTableStructureEvent(QueryConditionTableStructureEventArgs e)
        {
            if (SelectQueryConditionTableStructureEvent != null)
                SelectQueryConditionTableStructureEvent(this, e);
        }

        public event EventHandler? InsertQueryConditionTableStructureEvent;
        public void OnInsertQueryConditionTableStructureEvent(QueryConditionTableStructureEventArgs e)
        {
            if (InsertQueryConditionTableStructureEvent != null)
                InsertQueryConditionTableStructureEvent(this, e);
        }

        [DataContract()]
        public class QueryConditionTableStructureEventArgs : EventArgs
        {
            /// <summary>
            /// The parameters share the property names, so this. is what makes the assignments go
            /// to the properties and not back to the parameters.
            /// </summary>
            public QueryConditionTableStructureEventArgs(string ViewModelName, DocumentQueryConditionsTableStructureClass FocusedQueryConditionTableStructure)
            {
                this.ViewModelName = ViewModelName;
                this.FocusedQueryConditionTableStructure = FocusedQueryConditionTableStructure;
            }
            [DataMember()]
            public string ViewModelName { get; set; }
            [DataMember()]
            public DocumentQueryConditionsTableStructureClass FocusedQueryConditionTableStructure { get; set; }
        }
    }
}
