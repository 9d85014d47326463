/*
 * Requests view names for a module, optionally narrowed to a system view header or web header id,
 * with a web-view flag.
 */
using System;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    public class LoadViewNamesParameter
    {
        public ModuleName ModuleName { get; set; }

        public Guid? SystemViewHeaderId { get; set; }

        public Guid? SystemViewWebHeaderId { get; set; }

        public bool UseWebView { get; set; }
    }
}
