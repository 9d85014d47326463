/*
 * Pairs a notification event with a flag saying whether it is active.
 */
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System
{
    public class SystemEmailNotification
    {
        public CoreNotificationEvent NotificationEvent { get; set; }
        public bool Active { get; set; }
    }
}
