/*
 * Holds a serializable snapshot of a construction kit item for display and editing.
 * AssignFromConstructionKitItem in the base class copies general fields from a ConstructionKitItem
 * and its Element, and the derived override adds the root and selection flags. Only
 * MustBeConfirmed and IsAlwaysSelected raise PropertyChanged and set IsModified when their value
 * changes. The override clears IsModified at its end, so a freshly loaded item counts as
 * unmodified.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConstructionKitClasses
{
  [DataContract]
  public class ConstructionKitItemInfo : ConstructionKitItemInfoBase
  {
    [DataMember]
    public bool HasRules { get; set; }

    /// <summary>
    /// The backing field, not the property, is the data member, so deserialization fills it
    /// directly without raising PropertyChanged or touching IsModified.
    /// </summary>
    [DataMember]
    private bool _mustBeConfirmed;
    public bool MustBeConfirmed
    {
      get { return this._mustBeConfirmed; }
      set
      {
        // IsModified is only ever set here, never cleared; assigning the same value leaves it
        // unchanged but still raises PropertyChanged.
        if (_mustBeConfirmed != value)
        {
          IsModified = true;
        }

        this._mustBeConfirmed = value;
        SendPropertyChanged("MustBeConfirmed");
      }
    }

    [DataMember]
    private bool _isAlwaysSelected;
    public bool IsAlwaysSelected
    {
      get { return this._isAlwaysSelected; }
      set
      {
        if (_isAlwaysSelected != value)
        {
          IsModified = true;
        }

        this._isAlwaysSelected = value;
        SendPropertyChanged("IsAlwaysSelected");
      }
    }

    /// <summary>
    /// Not a data member, so it is not carried through serialization and reads false on a
    /// deserialized copy.
    /// </summary>
    public bool IsModified { get; set; }

    [DataMember]
    public string ElementScriptName { get; set; }

    [DataMember]
    public string DummyValue1 { get; set; }

    [DataMember]
    public string DummyValue2 { get; set; }
    /// <summary>
    /// Set only by AssignFromConstructionKitItem and not a data member, so a deserialized instance
    /// reports false.
    /// </summary>
    public bool IsRoot { get; private set; }

    public override void AssignFromConstructionKitItem(ConstructionKitItem constructionKitTreeItemSource)
    {
      base.AssignFromConstructionKitItem(constructionKitTreeItemSource);

      IsRoot = constructionKitTreeItemSource.IsRoot;
      // A null source flag counts as 0. A root item is always selected: for example, a null
      // IsAlwaysSelected with IsRoot true gives true.
      IsAlwaysSelected = (constructionKitTreeItemSource.IsAlwaysSelected.GetValueOrDefault() == 1 || IsRoot);
      // A root item never needs confirmation, even when the source flag is 1.
      MustBeConfirmed = constructionKitTreeItemSource.MustBeConfirmed.GetValueOrDefault() == 1 && !IsRoot;
      // Must follow the two setters above, which set IsModified whenever the new value differs
      // from the old one.
      IsModified = false;
    }
  }

  [DataContract]
  public class ConstructionKitItemInfoBase : INotifyPropertyChanged
  {
    private Guid _masterStructureItemId;
    [DataMember]
    public Guid MasterStructureItemID
    {
      get { return this._masterStructureItemId; }
      set
      {
        this._masterStructureItemId = value;
      }
    }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public string CatalogueID { get; set; }

    [DataMember]
    public string ElementID { get; set; }

    [DataMember]
    public Guid InternalElementId { get; set; }

    [DataMember]
    public int IconIndex { get; set; }

    [DataMember]
    public DateTime? DateValidFrom { get; set; }

    [DataMember]
    public DateTime? DateValidTo { get; set; }

    [DataMember]
    public bool IsGeneralLock { get; set; }

    [DataMember]
    public string Status { get; set; }

    [DataMember]
    public string TechnicalData { get; set; }

    /// <summary>
    /// Reads Element several times, so the source item must have an Element. None of the properties
    /// filled here raise PropertyChanged.
    /// </summary>
    public virtual void AssignFromConstructionKitItem(ConstructionKitItem constructionKitTreeItemSource)
    {
      MasterStructureItemID = constructionKitTreeItemSource.MasterStructureItemID;
      CatalogueID = constructionKitTreeItemSource.CatalogueIDEffective;
      Description = constructionKitTreeItemSource.Description;
      ElementID = constructionKitTreeItemSource.Element.ElementID;
      InternalElementId = constructionKitTreeItemSource.Element.InternalElementID;
      IconIndex = constructionKitTreeItemSource.GetIconIndex();
      DateValidFrom = constructionKitTreeItemSource.DateValidFrom;
      DateValidTo = constructionKitTreeItemSource.DateValidTo;
      IsGeneralLock = constructionKitTreeItemSource.Element.Flag2_WithGeneralLock;
      Status = constructionKitTreeItemSource.Status;
      TechnicalData = constructionKitTreeItemSource.Element.TechnicalData;
    }

    #region [ INotifyPropertyChanged ]

    /// <summary>
    /// Subscriptions are kept in the private event _propertyChanged, which SendPropertyChanged
    /// raises for this class and derived classes.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      add { _propertyChanged += value; }
      remove { _propertyChanged -= value; }
    }

    protected virtual void SendPropertyChanged(String propertyName)
    {
      // Nothing is raised when no handler is subscribed.
      if (_propertyChanged != null)
        _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    private event PropertyChangedEventHandler _propertyChanged;
    #endregion [ INotifyPropertyChanged ]
  }
}
