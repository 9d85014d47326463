using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.SystemViews
{
    /// <summary>
    /// A configuration item as the preview views show it: the item plus its anchor and its path in the tree.
    /// SystemViewsService names the view columns after these members.
    /// </summary>
    public class PreviewConfigurationItem : ConfigurationItem
    {
        public string Anchor { get; set; }

        public string PathAsString => TreeItem?.PathAsString ?? string.Empty;
    }
}
