/*
 * Arranges ProposalDocument items into a tree. Whenever a child is added outside loading and
 * deserialization, the child's Parent value is set to its parent node's ProposalTextID.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Documents
{
    public class ProposalDocumentsTree : TreeStructure<ProposalDocument>
    {

        public ProposalDocumentsTree()
        {
        }

        public ProposalDocumentsTree(ProposalDocument rootItemValue) : base(rootItemValue)
        {
        }

        /// <summary>
        /// Builds the tree from a flat list by giving TreeStructureCreator the property names
        /// ProposalTextID and Parent, with the work placed between BeginInit and EndInit.
        /// </summary>
        public ProposalDocumentsTree(IList<ProposalDocument> list)
        {
            this.BeginInit();

            TreeStructureCreator creator = new TreeStructureCreator("ProposalTextID", "Parent");

            creator.CreateAllTreeStructureItems(this, list);

            EndInit();
        }
        // Value changed on this instance
        protected override void OnValueChanged(TreeStructureEventArgs<ProposalDocument> e)
        {
            // nothing we are interested in
            if (IsDeserializing) return;

            if (IsLoading) return;
        }

        // Tree item changed
        protected override void OnTreeItemChanged(TreeStructureEventArgs<ProposalDocument> e)
        {
            if (IsDeserializing) return;

            if (IsLoading) return;

            TreeStructureItem<ProposalDocument> treeItem = e.TreeItem;

            // Example: adding a document under a node whose ProposalTextID is X sets the new
            // child's Parent to X. Removals and every other change leave Parent as it is.
            if (e.Change == ETreeItemEvent.ChildAdded)
            {
                treeItem.Children[e.Index].Value.Parent = treeItem.Value.ProposalTextID;
            }
        }
    }
}
