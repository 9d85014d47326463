/*
 * Reports a configuration tree item whose edit state changed, together with the new and the old
 * state.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class ComponentEditStateChangedArgs
{
        /// <summary>
        /// The new state comes before the old one; both share the EditState type, so swapped
        /// arguments still compile.
        /// </summary>
        public ComponentEditStateChangedArgs(TreeStructureItem<ConfigurationItem> configurationTreeItem,
                                             EditState newEditState, EditState oldEditState)
        {
            ConfigurationTreeItem = configurationTreeItem;
            NewEditState = newEditState;
            OldEditState = oldEditState;
        }
        public TreeStructureItem<ConfigurationItem> ConfigurationTreeItem { get; set; }

        public EditState NewEditState { get; set; }
        public EditState OldEditState { get; set; }
}
