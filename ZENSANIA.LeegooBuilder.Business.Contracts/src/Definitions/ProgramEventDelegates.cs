/*
 * Declares two delegate types that server code uses to have the client open a dialog. One passes a
 * list of special requirements. The other sends input arguments and receives output arguments for
 * the configurator attribute selector.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Caching;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ScriptingToolsAndUtilities;
// using static ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.CrmProcessSynchronizationEventDelegate;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Definitions
{
    public delegate void OpenSpecialRequirementsDialogOnClientDelegate(List<SpecialRequirement> specialRequirements);

    /// <summary>
    /// Because outArgs is an out parameter, every handler must assign it before returning, and the
    /// caller reads it right after the call.
    /// </summary>
    public delegate void OpenConfiguratorAttributeSelectorDialogOnClientDelegate(OpenConfiguratorAttributeSelectorDialogInputArgs inpArgs,
                                                                                 out OpenConfiguratorAttributeSelectorDialogOutputArgs outArgs);
}
