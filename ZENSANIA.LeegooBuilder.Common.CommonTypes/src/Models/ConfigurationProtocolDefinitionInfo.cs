/*
 * Describes, for a class and an optional property, how changes are protocolled: the mode, the
 * action and the comment mode. A change of mode raises PropertyChanged. Setting the mode to None
 * also resets the comment mode to None.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Annotations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models;

[DataContract]
public class ConfigurationProtocolDefinitionInfo : INotifyPropertyChanged
{
    private ConfigurationProtocolMode _protocolMode;
    public event PropertyChangedEventHandler PropertyChanged;

    [DataMember]
    public string ClassName { get; set; }
    [DataMember]
    public string PropertyName { get; set; }
    [DataMember]
    public ConfigurationProtocolMode ProtocolMode
    {
        get => _protocolMode;
        set
        {
            _protocolMode = value;
            OnPropertyChanged();

            // Comment mode is reset after the notification is raised. It is an auto-property, so
            // the reset raises no event of its own.
            if (value == ConfigurationProtocolMode.None)
            {
                ProtocolCommentMode = ProtocolCommentMode.None;
            }
        } 
    }
    [DataMember]
    public ProtocolAction? ProtocolAction { get; set; }
    /// <summary>
    /// ClassName "Order" gives "Order" when PropertyName is empty, and "Order.Price" when
    /// PropertyName is "Price".
    /// </summary>
    public string FullPropertyName => string.IsNullOrEmpty(PropertyName) 
        ? ClassName
        : $"{ClassName}.{PropertyName}";
    [DataMember]
    public ProtocolCommentMode ProtocolCommentMode { get; set; }

    [NotifyPropertyChangedInvocator]
    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
