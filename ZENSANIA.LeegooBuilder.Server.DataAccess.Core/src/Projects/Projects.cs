using System;
using System.Xml.Serialization;
using System.Linq;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects
{
    /// <summary>
    /// Tree structure with projects.
    /// </summary>
    [IsScriptRelevant]
    public class Projects: TreeStructure<Project>
    {
        /// <summary>
        /// Nothing happens here beyond skipping changes during deserialization and loading.
        /// </summary>
        protected override void OnValueChanged(TreeStructureEventArgs<Project> e)
        {
            if (IsDeserializing)
                return;
            if (IsLoading)
                return;
        }

        protected override void OnTreeItemChanged(TreeStructureEventArgs<Project> e)
        {
            if (IsDeserializing)
                return;
            if (IsLoading)
                return;
            TreeStructureItem<Project> node = e.TreeItem;
            switch (e.Change)
            {
                // A newly added child is linked to its parent node by copying the parent's
                // InternalProjectID into its ParentID. This is not done while deserializing or
                // loading, since the stored ids are already set.
                case ETreeItemEvent.ChildAdded:
                    node.Children[e.Index].Value.ParentID = node.Value.InternalProjectID;
                    break;
            }
        }       

        /// <summary>
        /// Creates an object of type 'Projects'
        /// </summary>
        public Projects()
            : base()
        {
        }

        /// <summary>
        /// Creates an object of type 'Projects' with given root item value.
        /// </summary>
        /// <remarks>
        /// The root item value is the object of tpye project from where you want to start in the tree structure.
        /// </remarks>
        public Projects(Project rootItemValue)
            : base(rootItemValue)
        {

        }
    }
}
