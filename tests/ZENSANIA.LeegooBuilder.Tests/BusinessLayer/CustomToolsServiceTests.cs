/*
 * Creates a ribbon group and a command under the elements view through the
 * project-and-configuration service, then deletes the command and reloads the tree. A user holding
 * every security claim is logged in first.
 */
using Autofac;
using Xunit;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Tests.Support;

namespace ZENSANIA.LeegooBuilder.Tests.BusinessLayer;

// Custom tools (the ribbon's tree of views, groups and commands) through the hosted service.
public class CustomToolsServiceTests
{
    [Fact]
    public void A_tool_created_under_a_new_group_is_found_read_and_deleted_in_the_same_session()
    {
        using var database = new TestDatabase();
        using var container = BusinessLayerContainer.Build();
        ElementsServiceTests.LogIn(container);
        var hosted = container.Resolve<IProjectAndConfigurationService>();
        var view = hosted.GetCustomToolInfos(true).Root.RootTreeItem.Children.Single(x => x.Value.ProgramId == ProgramId.ElementsView);

        // CreateCustomTool returns the new tree item; the command below uses the group's ToolId as
        // its parent.
        var group = hosted.CreateCustomTool(view.Value.ToolId, ProgramId.ElementsView, ToolType.RibbonPageGroup, "My tools");
        var tool = hosted.CreateCustomTool(group.Value.ToolId, ProgramId.ElementsView, ToolType.RibbonCommand, "Run");

        // The command hangs under the very group object returned a line earlier, not under a copy.
        Assert.Same(group, tool.Parent);
        Assert.Contains(hosted.GetCustomToolDictionary(tool.Value.ToolId), x => x.Description == "Run");
        Assert.Null(hosted.DeleteCustomTool(tool.Value.ToolId));
        // After reloading the tree from the service, the group still exists after the command's
        // deletion and now has no children.
        var reloaded = hosted.GetCustomToolInfos(true).FindInDepth(x => x.Value.ToolId == group.Value.ToolId);
        Assert.NotNull(reloaded);
        Assert.Empty(reloaded.Children);
    }
}
