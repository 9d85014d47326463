using ZENSANIA.DataTransfer.DTO.DynamicQuery;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// Which system view (module, view name, tab, header) to load the columns of, for the Windows
    /// client or the web view.
    /// </summary>
    public class LoadViewColumnsParameter
    {
        public ModuleName Module { get; set; }

        public string SystemViewName { get; set; }

        public string TabName { get; set; }

        public Guid? SystemViewHeaderId { get; set; }

        public Guid? SystemWebViewHeaderId { get; set; }

        public bool UseWebView { get; set; }

        public string LoginLanguage { get; set; }

        public QuerySettings QuerySettings { get; set; }

        public string RootEntityName { get; set; }

        public Guid? StartSelectionOnViewItemId { get; set; }
    }
}
