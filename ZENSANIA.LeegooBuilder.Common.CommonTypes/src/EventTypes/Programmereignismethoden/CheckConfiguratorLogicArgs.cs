/*
 * Carries the configurator attribute list to check and logs only its size.
 */
using System.Collections.Generic;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CheckConfiguratorLogicArgs
{
    /// <summary>
    /// ToString overridden for logging
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // A null list prints as 0, the same as an empty list, so the log cannot tell them apart.
        return $"Attributes.Count = {Attributes?.Count ?? 0}";
        }

    public List<ConfiguratorAttributeInfo> Attributes { get; set; }
}
