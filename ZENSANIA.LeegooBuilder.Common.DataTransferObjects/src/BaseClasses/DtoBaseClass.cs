/*
 * Holds the audit data a record carries (creation and modification timestamps, creator and
 * modifier ids and names) in two parallel bindable base classes. Each property keeps its value in
 * a private backing field and writes through the inherited SetProperty, so every assignment goes
 * through BindableBase. DtoBaseClass tags each property as a DataMember for data-contract
 * serialization, while InfoBaseClass has the same six properties without those tags.
 */
using System;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.BaseClasses;

/// <summary>
/// Matches six of IDto's seven members, all but PrimaryKey, without declaring IDto itself; a
/// derived type that implements IDto can satisfy those six with these inherited public properties.
/// </summary>
public class DtoBaseClass : BindableBase
{
    #region fields

    /// <summary>
    /// Until a setter assigns them, these fields hold their defaults: DateTime.MinValue, Guid.Empty
    /// and null for the names.
    /// </summary>
    private DateTime _creationDate;
    private DateTime _modificationDate;
    private Guid _creatorId;
    private Guid _modifierId;
    private string _creatorName;
    private string _modifierName;

    #endregion // fields

    #region serializable properties

    /// <summary>
    /// creation date of this object
    /// </summary>
    [DataMember]
    public DateTime CreationDate
    {
        get => _creationDate;
        // The field is passed by ref so SetProperty stores the new value into it directly; writing
        // the field here instead would skip BindableBase's handling.
        set => SetProperty(ref _creationDate, value);

    }

    /// <summary>
    /// modification date of this object
    /// </summary>
    [DataMember]
    public DateTime ModificationDate
    {
        get => _modificationDate;
        set => SetProperty(ref _modificationDate, value);
    }

    /// <summary>
    /// id of user, from which was created the object
    /// </summary>
    [DataMember]
    public Guid CreatorId
    {
        get => _creatorId;
        set => SetProperty(ref _creatorId, value);
    }

    /// <summary>
    /// id of user, from which was modified the object
    /// </summary>
    [DataMember]
    public Guid ModifierId
    {
        get => _modifierId;
        set => SetProperty(ref _modifierId, value);
    }

    /// <summary>
    /// The full name of the user who created the object
    /// </summary>
    [DataMember]
    public string CreatorName
    {
        get => _creatorName;
        set => SetProperty(ref _creatorName, value);
    }

    /// <summary>
    /// Has no summary like the others, but it is serialized as a DataMember exactly as CreatorName
    /// is.
    /// </summary>
    [DataMember]
    public string ModifierName
    {
        get => _modifierName;
        set => SetProperty(ref _modifierName, value);
    }
    #endregion // serializable properties
}

/// <summary>
/// Same fields, properties and SetProperty setters as DtoBaseClass, only without the DataMember
/// attributes.
/// </summary>
public class InfoBaseClass : BindableBase
{
    #region fields

    private DateTime _creationDate;
    private DateTime _modificationDate;
    private Guid _creatorId;
    private Guid _modifierId;
    private string _creatorName;
    private string _modifierName;

    #endregion // fields

    public DateTime CreationDate
    {
        get => _creationDate;
        set => SetProperty(ref _creationDate, value);

    }

    public DateTime ModificationDate
    {
        get => _modificationDate;
        set => SetProperty(ref _modificationDate, value);
    }

    public Guid CreatorId
    {
        get => _creatorId;
        set => SetProperty(ref _creatorId, value);
    }

    public Guid ModifierId
    {
        get => _modifierId;
        set => SetProperty(ref _modifierId, value);
    }

    public string CreatorName
    {
        get => _creatorName;
        set => SetProperty(ref _creatorName, value);
    }

    public string ModifierName
    {
        get => _modifierName;
        set => SetProperty(ref _modifierName, value);
    }
}
