/*
 * Notification kinds; ExceptionOccured is the only member, value zero.
 */
namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

public enum NotificationEvent
{
    ExceptionOccured
}
