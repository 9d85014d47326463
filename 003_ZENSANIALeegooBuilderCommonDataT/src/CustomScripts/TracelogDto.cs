using System;

using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;
public class TracelogDto : DtoBaseClass, IDto
{
    /// <summary>
    /// Parsed on every read; throws if Reference is null or not a valid GUID.
    /// </summary>
    public Guid PrimaryKey => Guid.Parse(Reference);

    public NotificationEvent NotificationEvent { get; set; }
    public EventSeverity Severity { get; set; }
    public EventOrigin Origin { get; set; }

    public string? Message { get; set; }
    public string? Host { get; set; }
    public string? Reference { get; set; }
}
