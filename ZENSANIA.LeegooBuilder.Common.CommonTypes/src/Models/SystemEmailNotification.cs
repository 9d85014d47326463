/*
 * Pairs a display name with a NotificationEvent and an Active flag, which defaults to false; the
 * class holds no logic.
 */
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

// ReSharper disable once CheckNamespace

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

public class SystemEmailNotification
{
    public string DisplayName
    {
        get;
        set;
    }

    public NotificationEvent NotificationEvent
    {
        get;
        set;
    }

    public Boolean Active
    {
        get;
        set;
    }
}
