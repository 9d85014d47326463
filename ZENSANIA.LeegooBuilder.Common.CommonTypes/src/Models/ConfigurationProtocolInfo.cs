/*
 * Holds one serialized protocol record: which class and property were touched, the action, the old
 * and new values as text, a UTC timestamp and the creator. It also has context fields such as
 * position, description, comment and language. Read-only helpers give a local-time stamp and show
 * date-like values as short dates.
 */
using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

[DataContract]
public class ConfigurationProtocolInfo
{
    [DataMember]
    public Guid? ConfigurationProtocolID { get; set; }
    [DataMember]
    public string ClassName { get; set; }
    [DataMember]
    public string PropertyName { get; set; }
    [DataMember]
    public ProtocolAction? ProtocolAction { get; set; }
    /// <summary>
    /// This has no DataMember, so it is not part of the serialized contract.
    /// </summary>
    public Guid? ReferenceID { get; set; }
    [DataMember]
    public string OldValue { get; set; }
    [DataMember]
    public string NewValue { get; set; }
    [DataMember]
    public DateTime? TimeStampUTC { get; set; }
    [DataMember]
    public Guid? Creator { get; set; }

    /// <summary>
    /// The conversion uses the time zone of the machine that reads the value. A null UTC stamp
    /// stays null.
    /// </summary>
    public DateTime? TimeStamp => TimeStampUTC?.ToLocalTime();

    public string FormattedOldValue
    {
        get
        {
            // When the text converts to a date, it is shown as a short date in the current
            // culture. Otherwise the raw text is returned unchanged, including null.
            var oldValueAsDate = CommonUtils.ConvertCustomValueStringToDateTime(OldValue);
            return oldValueAsDate == null ? OldValue : oldValueAsDate.Value.ToShortDateString();
        }
    }

    public string FormattedNewValue
    {
        get
        {
            var newValueAsDate = CommonUtils.ConvertCustomValueStringToDateTime(NewValue);
            return newValueAsDate == null ? NewValue : newValueAsDate.Value.ToShortDateString();
        }
    }
    [DataMember]
    public string Position { get; set; }
    [DataMember]
    public string Description { get; set; }
    [DataMember]
    public string Information { get; set; }
    [DataMember]
    public string Comment { get; set; }
    [DataMember]
    public string Language { get; set; }

    /// <summary>
    /// This follows the same rule as the definition: the class name alone, or "Class.Property" when
    /// a property name is set.
    /// </summary>
    public string FullPropertyName => string.IsNullOrEmpty(PropertyName)
        ? ClassName
        : $"{ClassName}.{PropertyName}";
}
