using System;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes;

/// <summary>
/// Wraps script arguments in an object array. KnownType lets CustomScriptArgs entries pass
/// DataContract serialization.
/// </summary>
[DataContract]
[KnownType(typeof(CustomScriptArgs))]
public class ArgsContainer
{
    /// <summary>
    /// Items of types not listed as known types fail DataContract serialization.
    /// </summary>
    [DataMember]
    public object[] Args { get; set; }

}

/// <summary>
/// Carries both the input and the result of the client-side attribute selector dialog.
/// </summary>
[DataContract]
public class OpenConfiguratorAttributeSelectorDialogOnClientEventArgs
{
    [DataMember]
    public OpenConfiguratorAttributeSelectorDialogInputArgs InputArgs { get; set; }
    [DataMember]
    public OpenConfiguratorAttributeSelectorDialogOutputArgs OutputArgs { get; set; }
    

}

/// <summary>
/// Input for the attribute selector dialog. A null AttributeTypeFilter means no filter is given.
/// </summary>
[DataContract]
public class OpenConfiguratorAttributeSelectorDialogInputArgs
{
    [DataMember]
    public string? AttributeTypeFilter { get; set; }
}

/// <summary>
/// Result of the attribute selector dialog.
/// </summary>
[DataContract]
public class OpenConfiguratorAttributeSelectorDialogOutputArgs
{
    [DataMember]
    public Guid? ConfiguratorID { get; set; }
    /// <summary>
    /// Has no DataMember, so this value is lost when the object is serialized.
    /// </summary>
    public Guid? ConfiguratorVersionID { get; set; }
    [DataMember]
    public Guid? ConfiguratorAttributeID { get; set; }
    /// <summary>
    /// Has no DataMember, so Handled reads false after a DataContract round trip.
    /// </summary>
    public bool Handled { get; set; }
}

/// <summary>
/// CurrentViewModel is untyped, so handlers must cast it to the view model they expect.
/// </summary>
public class InfoDialogEventArgs
{
    public object CurrentViewModel { get; set; }
}

/// <summary>
/// Arguments for the saving event
/// </summary>
public class SavingEventArgs: EventArgs
{
    /// <summary>
    /// indicates if the event shoud be canceled
    /// </summary>
    public bool Cancel { get; set; }
    /// <summary>
    /// If Cancel is true, this message should be displayed to the user
    /// </summary>
    public string Message { get; set; }
}

/// <summary>
/// Passes the configuration item whose subconfiguration has finished.
/// </summary>
public class SubconfigurationFinishedArgs
{
    public ConfigurationItem ConfigurationItem { get; set; }
}
