/*
 * Keeps this item's ObjectChangeTracker and the bookkeeping around it. The tracker is created on
 * first read and always has HandleObjectStateChanging attached. Before serialization, recorded
 * original values that are themselves change-tracked objects are stripped. BeginUpdate and
 * EndUpdate form a nestable pair that switches tracking off for a batch of edits and restores the
 * earlier setting when the outermost pair closes.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.BasicHelpers;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator
{
  public partial class ConfiguratorItem : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged
  {
    private ObjectChangeTracker _changeTracker;

    [DataMember(Order = 1000)]
    public ObjectChangeTracker ChangeTracker
    {
      get
      {
        // Creating the tracker on first access means the getter never returns null, and each new
        // tracker gets the state-change handler attached.
        if (_changeTracker == null)
        {
          _changeTracker = new ObjectChangeTracker(this);
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
        return _changeTracker;
      }
      set
      {
        // Detach from the old tracker before replacing it, so the old tracker no longer calls back
        // into this item.
        if (_changeTracker != null)
        {
          _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
        }
        _changeTracker = value;
        if (_changeTracker != null)
        {
          _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
        }
      }
    }
    private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
    {
    }
    [OnSerializing]
    public void OnSerializingMethod(StreamingContext context)
    {
      // With no tracker there is nothing to strip; reading ChangeTracker here would create an
      // empty one.
      if (_changeTracker == null) 
        return;
      // Keys are collected first and removed in a second pass, so OriginalValues is not modified
      // while it is being enumerated.
      var lights = new global::System.Collections.Generic.List<string>();
      foreach (var pair in ChangeTracker.OriginalValues)
      {
        if (pair.Value is IObjectWithChangeTracker)
        {
          lights.Add(pair.Key);
        }
      }
      lights.ForEach(x => ChangeTracker.OriginalValues.Remove(x));      
    }

    public virtual void BeginUpdate()
    {
      // Only the outermost call saves the tracking flag and stops tracking. For example, Begin,
      // Begin, End, End restores tracking only at the second End.
      if (lockUpdate++ == 0)
      {
        oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
        this.StopTracking();
      }
    }
    public virtual void EndUpdate()
    {
      // Each EndUpdate must pair with an earlier BeginUpdate, because the saved flag comes back
      // only when the counter reaches zero.
      if (--lockUpdate == 0)
      {      
        this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
      }
    }
    int lockUpdate = 0;
    public bool IsLockUpdate
    {
      get { return lockUpdate != 0; }
    }
    bool oldChangeTrackingEnabled;
  }
}
