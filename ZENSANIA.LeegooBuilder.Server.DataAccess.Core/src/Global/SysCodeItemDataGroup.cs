/*
 * Gathers the per-language SYS_CODES rows that share one data group and code into a single
 * change-tracked object, in which DicOfSysCodes maps a language key to its SysCodeItem. The
 * group's own properties raise PropertyChanging and PropertyChanged through privately backed,
 * explicitly implemented events and record their original values in its ObjectChangeTracker.
 * Sequence numbers, short texts and texts are read from and written to the contained rows by
 * language. The extension class cancels changes on the group and then on each contained row.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using

    // ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Global
{
    /// <summary>
    /// Simple Class for sys_code entries related to same datagroup
    /// </summary>
    /// 
    [IsScriptRelevant]
    public class SysCodeItemDataGroup : IObjectWithChangeTracker, INotifyPropertyChanging, INotifyPropertyChanged, IBaseControlFields, INotifyDataErrorInfo
    {
        #region INotifyDataErrorInfo Members

        /// <summary>
        /// This event is never raised in this class, GetErrors returns null and HasErrors is always
        /// false, so the group always reports itself as valid.
        /// </summary>
        public event EventHandler<global::System.ComponentModel.DataErrorsChangedEventArgs> ErrorsChanged;

        public IEnumerable GetErrors(string propertyName)
        {
            return null;
        }

        public bool HasErrors
        {
            get { return false; }
        }
        #endregion

        #region Public properties

        private Guid _DataGroupID;
        [DataMember]
        public Guid DataGroupID 
        {
            get { return _DataGroupID; }
            set
            {
                // Equal GUIDs return at once; a real change records the previous ID and, through
                // SendPropertyChanged, marks the group Modified unless it is Added or Deleted.
                if (_DataGroupID != value)
                {
                    SendPropertyChanging("DataGroupID");
                    ChangeTracker.RecordOriginalValue("DataGroupID", _DataGroupID);
                    _DataGroupID = value;
                    SendPropertyChanged("DataGroupID");
                }
            }
        }

        private string _DataGroup;
        [DataMember]
        public string DataGroup
        {
            get
            {
                return this._DataGroup;
            }
            set
            {
                if (this._DataGroup != value)
                {
                    this.SendPropertyChanging("DataGroup");
                    ChangeTracker.RecordOriginalValue("DataGroup", this._DataGroup);
                    this._DataGroup = value;
                    this.SendPropertyChanged("DataGroup");
                }
            }
        }

        private int? _Code;
        [DataMember]
        public int? Code
        {
            get
            {
                return this._Code;
            }
            set
            {
                if (this._Code != value)
                {
                    this.SendPropertyChanging("Code");
                    ChangeTracker.RecordOriginalValue("Code", this._Code);
                    this._Code = value;
                    this.SendPropertyChanged("Code");
                }
            }
        }

        #endregion

        #region Navigation properties

        private MappingDatagroup _BusiFieldMappingDataGroup;
        /// <summary>
        /// Unlike the scalar properties, this navigation property records no original value and
        /// leaves the tracker state unchanged.
        /// </summary>
        [DataMember]
        public MappingDatagroup BusiFieldMappingDataGroup
        {
            get { return _BusiFieldMappingDataGroup; }
            set
            {
                if (_BusiFieldMappingDataGroup != value)
                {
                    SendPropertyChanging("BusiFieldMappingDataGroup");
                    _BusiFieldMappingDataGroup = value;

                    SendNavigationPropertyChanged("BusiFieldMappingDataGroup");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Event to send when a property is changed.
        /// </summary>
        event global::System.ComponentModel.PropertyChangedEventHandler global::System.ComponentModel.INotifyPropertyChanged.PropertyChanged
        {
            // Because the event is implemented explicitly, handlers attach only through an
            // INotifyPropertyChanged reference and are stored in the private _propertyChanged
            // event.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        event global::System.ComponentModel.PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Method to raise the PropertyChanged event
        /// </summary>
        /// <param name="propertyName">The name of the property that has changed</param>
        protected virtual void SendPropertyChanged(String propertyName)
        {
            // Same rule as for a single row: a change moves a group that is neither Added nor
            // Deleted to Modified.
            if ((ChangeTracker.State != ObjectState.Added) &&
                (ChangeTracker.State != ObjectState.Deleted))
            {
                ChangeTracker.State = ObjectState.Modified;
            }

            if ((_propertyChanged != null))
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if ((_propertyChanged != null))
            {
                _propertyChanged(this, new global::System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// Maps a language key to its row. The getter creates the dictionary on first access and
        /// there is no setter, so callers fill the returned dictionary instead of replacing it.
        /// </summary>
        private SystemCodesDictionary _DicOfSysCodes;
        [DataMember]
        public SystemCodesDictionary DicOfSysCodes 
        {
            get
            {
                if (_DicOfSysCodes == null)
                    _DicOfSysCodes = new SystemCodesDictionary();

                return _DicOfSysCodes;
            }
        }


        #endregion

        #region INotifyPropertyChanging Members

        /// <summary>
        /// Event to send when a property is changing.
        /// </summary>
        event global::System.ComponentModel.PropertyChangingEventHandler global::System.ComponentModel.INotifyPropertyChanging.PropertyChanging
        {
            // Handlers attach only through an INotifyPropertyChanging reference and are kept in
            // _propertyChanging.
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }
        event global::System.ComponentModel.PropertyChangingEventHandler _propertyChanging;


        /// <summary>
        /// Method to raise the PropertyChanging event
        /// </summary>
        /// <param name="propertyName">The name of the property that is changing</param>
        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((_propertyChanging != null))
            {
                _propertyChanging(this, new global::System.ComponentModel.PropertyChangingEventArgs(propertyName));
            }
        }

        #endregion

        #region Change-Tracking

        [DataMember]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                // Created on first access with the state-change handler attached; any property
                // setter triggers this.
                if (_changeTracker == null)
                {
                    _changeTracker = new ObjectChangeTracker(this);
                    _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return _changeTracker;
            }
            set
            {
                // Moves the state-change subscription to the new tracker so a replaced tracker no
                // longer reaches HandleObjectStateChanging.
                if (_changeTracker != null) _changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                _changeTracker = value;
                if (_changeTracker != null) _changeTracker.ObjectStateChanging += HandleObjectStateChanging;
            }
        }

        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// Clears the properties when the object is deleted.
        /// </summary>
        void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
            var newState = e.NewState;
            if (newState == ObjectState.Deleted)
            {
                ClearProperties();
            }
        }

        private void ClearProperties()
        {
        }


        #region update lock

        /// <summary>
        /// Nesting depth of BeginUpdate calls; only the outermost BeginUpdate saves and stops
        /// tracking on the group, and only the matching outermost EndUpdate restores it, so Begin,
        /// Begin, End, End restores on the last End.
        /// </summary>
        private int lockUpdate = 0;
        private bool oldChangeTrackingEnabled;

        /// <summary>
        /// Locks the this instance until <see cref="EndUpdate"/> called.
        /// </summary>
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }

        /// <summary>
        /// Unlocks the this instance if <see cref="BeginUpdate"/> was called before
        ///  .
        /// </summary>
        public virtual void EndUpdate()
        {
            if (--lockUpdate == 0)
            {
                this.SetChangeTrackingEnabled(oldChangeTrackingEnabled);
            }
        }

        public bool IsLockUpdate { get { return lockUpdate != 0; } }

        #endregion

        /// <summary>
        /// Called during deserialization to set navigation properties
        /// with the correct instance references.
        /// </summary>
        [OnDeserializing]
        public void OnDeserializingMethod(StreamingContext context)
        {
            IsDeserializing = true;
        }

        /// <summary>
        /// Called during deserialization to set navigation properties
        /// with the correct instance references.
        /// </summary>
        [OnDeserialized]
        public void OnDeserializedMethod(StreamingContext context)
        {
            // Binds the deserialized tracker to this group and turns tracking on for later edits.
            _changeTracker.Owner = this;
            IsDeserializing = false;
            ChangeTracker.ChangeTrackingEnabled = true;
        }

        protected bool IsDeserializing { get; private set; }

        /// <summary>
        /// Prefers the Text of the en-US row and falls back to DataGroup when there is no
        /// dictionary, no en-US row or that Text is null; the field is read directly so ToString
        /// never creates the dictionary. Example: Code 5 with en-US text "Open" gives "[ 5 ] Open",
        /// and a null Code leaves the brackets empty.
        /// </summary>
        public override string ToString()
        {
            string name = null;
            if (_DicOfSysCodes != null)
            {
                string key = "en-US";
                SysCodeItem item = null;
                if (_DicOfSysCodes.TryGetValue(key, out item))
                {
                    name = item.Text;
                }
            }

            name = name ?? DataGroup;
            return string.Format("[ {0} ] {1}", Code, name);
        }

        public void SetSequentialNumber(int seq, string language = null)
        {
            // A null language sets the number on every row; otherwise only the row for that key is
            // changed, and an absent key changes nothing. Each row's own setter does the tracking.
            if (language == null)
            {
                foreach (var sysCode in DicOfSysCodes.Values)
                {
                    sysCode.SequentialNumber = seq;
                }
            }
            else
            {
                SysCodeItem item;
                if (DicOfSysCodes.TryGetValue(language, out item))
                {
                    item.SequentialNumber = seq;
                }
            }
        }

        /// <summary>
        /// Gets SequentialNumber for specified language.
        /// </summary>
        /// <param name="language">language key.</param>
        /// <returns></returns>
        public int? GetSequentialNumber(string language)
        {
            SysCodeItem item;
            // Null means either that there is no row for the language or that the row has no
            // number.
            if (DicOfSysCodes.TryGetValue(language, out item))
            {
                return item.SequentialNumber;
            }

            return null;
        }

        /// <summary>
        /// Gets shortText for specified language.
        /// </summary>
        /// <param name="language">language key.</param>
        /// <returns></returns>
        public string GetShortText(string language)
        {
            SysCodeItem item;
            // Null stands both for a missing language and for a row whose short text is null.
            if (DicOfSysCodes.TryGetValue(language, out item))
            {
                return item.ShortText;
            }

            return null;
        }

        /// <summary>
        /// Gets text for specified language.
        /// </summary>
        /// <param name="language">language key.</param>
        /// <returns></returns>
        public string GetText(string language)
        {
            SysCodeItem item;
            if (DicOfSysCodes.TryGetValue(language, out item))
            {
                return item.Text;
            }

            return null;
        }
        #endregion
    }

    [IsScriptRelevant]
    public static class SysCodeItemDataGroupExtension
    {
        /// <summary>
        /// Throws ArgumentNullException for a null group, then cancels the group's own changes
        /// before those of each contained row.
        /// </summary>
        public static void CancelAllChanges<T>(this T sysCodeItemDataGroup)
            where T : SysCodeItemDataGroup
        {
            if (sysCodeItemDataGroup == null)
                throw new ArgumentNullException("sysCodeItemDataGroup");

            sysCodeItemDataGroup.CancelChanges();

            sysCodeItemDataGroup.DicOfSysCodes.Values.ForEach(x => x.CancelChanges());
        }
    }
}
