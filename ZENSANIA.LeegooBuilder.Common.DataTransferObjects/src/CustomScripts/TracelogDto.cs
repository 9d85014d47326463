/*
 * Carries one trace log entry as a data transfer object: a key, its notification event, severity
 * and origin, and optional text details.
 */
using System;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
public class TracelogDto : DtoBaseClass, IDto
{
    public Guid PrimaryKey { get; set; }

    public NotificationEvent NotificationEvent { get; set; }
    public EventSeverity Severity { get; set; }
    public EventOrigin Origin { get; set; }

    /// <summary>
    /// These strings are nullable, so an entry may have no message, host or reference.
    /// </summary>
    public string? Message { get; set; }
    public string? Host { get; set; }
    public string? Reference { get; set; }
}
