/*
 * Passes a proposal and one configuration tree node to a handler, which answers with the selected
 * items. The return type can be built empty or with a selection already filled in.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class GetAoSelectValuesArgs
{
    public GetAoSelectValuesArgs(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem)
    {
        Proposal = proposal;
        ConfigurationItem = configurationItem;
    }

    public Proposal Proposal { get; set; }
    public TreeStructureItem<ConfigurationItem> ConfigurationItem { get; set; }
}

public class GetAoSelectValuesReturnArgs
{
    /// <summary>
    /// Leaves SelectedItems null until a handler assigns it, so callers must allow for no
    /// selection.
    /// </summary>
    public GetAoSelectValuesReturnArgs()
    {
    }

    public GetAoSelectValuesReturnArgs(AoSelectItems selectedItems)
    {
        SelectedItems = selectedItems;
    }

    public AoSelectItems SelectedItems { get; set; }
}
