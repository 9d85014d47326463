/*
 * A tree of conditions: each node keeps a condition string, start and end positions, a flag, an
 * error mark, a Parent link and separate Then and Else child lists. Nodes raise events when a
 * condition is about to be selected, is selected or is inserted. Everything except
 * TxHelperProxyData is a data member, so the tree can be serialized without that byte array.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.DocumentGeneratorClasses
{
    /// <summary>
    /// IsReference = true makes DataContractSerializer keep object identity, so the Parent
    /// back-links and the child lists that point at each other serialize without endless recursion.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DocumentQueryConditionsClass
    {
        [DataMember()]
        public string? OwnerViewModel { get; set; }
        [DataMember()]
        public string? Conditions { get; set; }
        [DataMember()]
        public int Startposition { get; set; }
        [DataMember()]
        public int Endposition { get; set; }
        [DataMember()]
        public int Flag { get; set; }
        public byte[]? TxHelperProxyData { get; set; }
        [DataMember()]
        public bool HasError { get; set; }
        [DataMember()]
        public DocumentQueryConditionsClass? Parent { get; set; }
        [DataMember()]
        public List<DocumentQueryConditionsClass>? ThenCase { get; set; }
        [DataMember()]
        public List<DocumentQueryConditionsClass>? ElseCase { get; set; }

        /// <summary>
        /// Builds a new list on each read, with Then children before Else children. It is empty
        /// when both lists are null or empty, and changing it does not touch ThenCase or ElseCase.
        /// </summary>
        public IEnumerable<DocumentQueryConditionsClass> Children
        {
            get
            {
                var arr = new List<DocumentQueryConditionsClass>();
                if (ThenCase != null && ThenCase.Count > 0)
                {
                    arr.AddRange(ThenCase);
                }
                if (ElseCase != null && ElseCase.Count > 0)
                {
                    arr.AddRange(ElseCase);
                }
                return arr;
            }
        }

        public event EventHandler? BeforeSelectQueryCondition;
        /// <summary>
        /// Each raiser passes this node as the sender and does nothing when no handler is attached.
        /// Handlers receive plain EventArgs and must cast to QueryConditionEventArgs to read its
        /// members.
        /// </summary>
        public void OnBeforeSelectQueryCondition(QueryConditionEventArgs e)
        {
            BeforeSelectQueryCondition?.Invoke(this, e);
        }

        public event EventHandler? SelectQueryCondition;
        public void OnSelectQueryCondition(QueryConditionEventArgs e)
        {
            SelectQueryCondition?.Invoke(this, e);
        }

        public event EventHandler? InsertQueryCondition;
        public void OnInsertQueryCondition(QueryConditionEventArgs e)
        {
            if (InsertQueryCondition != null)
                InsertQueryCondition(this, e);
        }

        [DataContract()]
        public class QueryConditionEventArgs : EventArgs
        {
            public QueryConditionEventArgs(string viewModelName, DocumentQueryConditionsClass focusedQueryCondition, 
                int textStartPosition, string condition, TXTextControl.TableCell? selectedTableCell)
            {
                this.ViewModelName = viewModelName;
                this.FocusedQueryCondition = focusedQueryCondition;
                this.TextStartPosition = textStartPosition;
                this.Condition = condition;
                this.SelectedTableCell = selectedTableCell;
            }
            [DataMember()]
            public string ViewModelName { get; set; }
            [DataMember()]
            public DocumentQueryConditionsClass FocusedQueryCondition { get; set; }
            [DataMember()]
            public int TextStartPosition { get; set; }
            [DataMember()]
            public string Condition { get; set; }
            [DataMember()]
            public TXTextControl.TableCell? SelectedTableCell { get; set; }
        }
    }
}
