/*
 * Pairs the component about to be inserted with its released counterpart, so that a handler can
 * compare them.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.Programmereignismethoden;

public class CompareWithReleasedComponentArgs
{
    public ConfigurationItem ComponentToBeInserted { get; set; }
    public ConfigurationItem ReleasedComponent { get; set; }

    /// <summary>
    /// Stores both items as given; neither is checked for null.
    /// </summary>
    public CompareWithReleasedComponentArgs(ConfigurationItem componentToBeInserted, ConfigurationItem releasedComponent)
    {
            ComponentToBeInserted = componentToBeInserted;
            ReleasedComponent = releasedComponent;
    }
}
