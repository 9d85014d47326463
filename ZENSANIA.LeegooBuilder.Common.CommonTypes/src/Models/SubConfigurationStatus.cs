/*
 * Holds a configurator status, error and additional text, the current configuration item id and
 * status report items for a sub-configuration; the list stays null until assigned.
 */
namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

using System.Collections.Generic;
using Constants;

public class SubConfigurationStatus
{
    public ConfiguratorStatusForSubConfiguration ConfiguratorStatusForSubConfiguration
    {
        get;
        set;
    }

    public String ErrorMessage
    {
        get;
        set;
    }

    public Guid CurrentConfigurationItemID
    {
        get;
        set;
    }

    public String AdditionalInformation
    {
        get;
        set;
    }

    public List<StatusReportItemInfo> StatusReportItemInfos
    {
        get;
        set;
    }

}
