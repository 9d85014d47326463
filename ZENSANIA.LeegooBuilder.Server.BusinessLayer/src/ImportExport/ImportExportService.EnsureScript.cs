using System;
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ZENSANIA.LeegooBuilder.Server.Entities;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ImportExport
{
    public partial class ImportExportService
    {
        /// <summary>
        /// Links an element again to the script it pointed to before the scripts were replaced, if a
        /// script with that id was imported; otherwise the element stays without a script.
        /// </summary>
        private static void EnsureScript(Entity entity, Element element, Dictionary<Guid, Guid> scriptIdsByElement)
        {
            if (!scriptIdsByElement.TryGetValue(element.InternalElementID, out var scriptId))
                return;

            var script = entity.SYS_SCRIPTSKP.Find(scriptId);
            element.SYS_SCRIPTSKP_SCRIPTID = script;
            element.ScriptID = script?.SYS_SCRIPTSKP_ID;
        }
    }
}
