/*
 * Holds the value of one grid cell, keyed by a component id and a field name, together with a
 * view-only state, a specialized flag and a derived HasValue flag. The abstract base keeps the
 * shared state and the PropertyChanging/PropertyChanged plumbing. The generic subclass holds a
 * typed value, read from a CellDataObject or passed in directly. The long-text subclass holds an
 * untyped object. Both Value setters work in the same order: raise Changing, store the value,
 * recompute HasValue, raise Changed, then invoke ValueHasChangedEvent with the component id, the
 * column and the new value.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using FieldCategory = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.FieldCategory;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// Base class of a single grid cell. Change events are raised only through the explicitly
    /// implemented interface events.
    /// </summary>
    [DataContract]
    public abstract class GridCellDataObject : INotifyPropertyChanging, INotifyPropertyChanged
    {
        /// <summary>
        /// In this code isViewOnly and reasonForViewOnly are written only through SetIsViewOnly,
        /// because their properties have private setters.
        /// </summary>
        private bool isSpecialized;
        private bool isHideValue;
        private bool isViewOnly;
        private string reasonForViewOnly;

        [DataMember]
        public Guid ComponentId { get; set;  }

        [DataMember]
        public string Fieldname { get; set; }

        [DataMember]
        public FieldCategory FieldCategory { get; set; }

        public override string ToString()
        {
            return $"Fieldname: {Fieldname} [ComponentId: {ComponentId}]";
        }

        /// <summary>
        /// Each subclass returns its stored value boxed. The generic Value setter calls this right
        /// after storing the field to derive HasValue.
        /// </summary>
        public abstract object GetValue();

        /// <summary>
        /// source must not be null, since its flags are read at once. IsSpecialized raises its
        /// events here when the flag is set, but no handler can be attached to a new object yet.
        /// </summary>
        public GridCellDataObject(string fieldName, FieldCategory fieldCategory, CellDataObject source , Guid componentId)
        {
            // Takes only the Specialized flag from the source cell; the value itself is read by
            // the generic subclass.
            IsSpecialized = (source.CellDataObjectFlag & CellDataObjectFlag.IsSpecialized) != 0;
            IsViewOnlyPropertyAlreadySet = false;
            ComponentId = componentId;
            Fieldname = fieldName;
            FieldCategory = fieldCategory;
        }
    
        /// <summary>
        /// This constructor leaves IsSpecialized and IsViewOnlyPropertyAlreadySet at false.
        /// </summary>
        public GridCellDataObject(string fieldName , Guid componentId)
        {
            ComponentId = componentId;
            Fieldname = fieldName;
            FieldCategory = FieldCategory.None;

        }
        /// <summary>
        /// The subclass constructors that take a configuration item store that TreeStructureItem
        /// here.
        /// </summary>
        [DataMember]
        public object Tag { get; set; }

        [DataMember]
        public bool IsViewOnly
        {
            get { return isViewOnly; }
            private set { isViewOnly = value; }
        }

        [DataMember]
        public string ReasonForViewOnly
        {
            get { return reasonForViewOnly; }
            private set { reasonForViewOnly = value; }
        }

        /// <summary>
        /// In this code the flag is only cleared in the first constructor; SetIsViewOnly does not
        /// touch it.
        /// </summary>
        [DataMember]
        public bool IsViewOnlyPropertyAlreadySet { get; set; }

        /// <summary>
        /// PropertyChanged fires only when the flag changes, but the reason is stored on every
        /// call.
        /// </summary>
        public void SetIsViewOnly(bool viewOnly, string reason)
        {
            // For example, a cell that is already view-only and gets (true, "locked") raises no
            // event, yet its reason becomes "locked".
            bool valueChanged = isViewOnly != viewOnly;

            isViewOnly =  viewOnly;

            if (valueChanged)
            {
                SendPropertyChanged("IsViewOnly");
            }
            // No notification is raised for the reason; it is set after IsViewOnly has already
            // been announced.
            reasonForViewOnly = reason;
        }

        [DataMember]
        public bool IsSpecialized
        {
            get { return isSpecialized;}
            set
            {
                // Sends Changing and Changed only when the value really differs.
                if (isSpecialized != value)
                {
                    SendPropertyChanging("IsSpecialized");
                    isSpecialized = value;
                    SendPropertyChanged("IsSpecialized");
                }
            }
        }


        /// <summary>
        /// Filled by the subclass constructors that take a column, and passed to
        /// ValueHasChangedEvent.
        /// </summary>
        [DataMember]
        public ConfigurationCalculationDataColumnBase Column { get; set; }

        [DataMember]
        public bool IsHideValue
        {
            get { return isHideValue;}
            set { isHideValue = value; }
        }

        [DataMember]
        public BasicPriceEditable BasicPriceEditable { get; set; }

        /// <summary>
        /// Has no notification of its own; the subclass Value setters recompute it whenever the
        /// value changes.
        /// </summary>
        bool hasValue;

        [DataMember]
        public bool HasValue
        {
            get { return hasValue; }
            set { hasValue = value; }
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Private backing event. SendPropertyChanged and SendNavigationPropertyChanged both raise
        /// it with the same arguments.
        /// </summary>
        event PropertyChangedEventHandler _propertyChanged;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Its body matches SendPropertyChanged, but it is a separate virtual, so a subclass can
        /// override either one alone.
        /// </summary>
        protected virtual void SendNavigationPropertyChanged(String propertyName)
        {
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanged Members

        #region INotifyPropertyChanging Members

        event PropertyChangingEventHandler _propertyChanging;

        event PropertyChangingEventHandler INotifyPropertyChanging.PropertyChanging
        {
            add { _propertyChanging += value; }
            remove { _propertyChanging -= value; }
        }

        protected virtual void SendPropertyChanging(String propertyName)
        {
            if ((this._propertyChanging != null))
                _propertyChanging(this, new PropertyChangingEventArgs(propertyName));
        }

        #endregion INotifyPropertyChanging Members
    }

    /// <summary>
    /// Typed cell. HasValue is derived from TValue's runtime value by the rules in the Value
    /// setter.
    /// </summary>
    [DataContract]
    public class GridCellDataObject<TValue> : GridCellDataObject
    {
        private TValue value;

        /// <summary>
        /// A null source value assigns default(TValue), which equals the field's initial value. The
        /// setter then does nothing, so HasValue stays false. For TValue int the value is 0; for
        /// int? it is null.
        /// </summary>
        public GridCellDataObject(string fieldname, FieldCategory fieldCategory, CellDataObject source, Guid componentId) : base(fieldname, fieldCategory, source, componentId)
        {
            if (source.Value == null)
            {
                Value = default(TValue);
            }
            else
            {
                // Converts to the underlying type of a Nullable<T>; for example, a source value of
                // "5" with TValue int? gives 5.
                var underlying = Nullable.GetUnderlyingType(typeof(TValue)) ?? typeof(TValue);

                // Convert.ChangeType throws when the source value cannot be converted to the
                // target type, and then no cell is built.
                Value = (TValue)Convert.ChangeType(source.Value, underlying);
            }
        }

        /// <summary>
        /// column and configurationItem must not be null. The callback is attached after Value is
        /// assigned, so the initial value does not invoke the supplied ValueHasChanged.
        /// </summary>
        public GridCellDataObject(ConfigurationCalculationDataColumnBase column, TreeStructureItem<ConfigurationItem> configurationItem, TValue value, ValueHasChanged valueHasChangedEvent) : base(column.FieldName, configurationItem.Value.ComponentID)
        {
            Column = column;
            Value = value;
            ValueHasChangedEvent = valueHasChangedEvent;
            Tag = configurationItem;
        }

        /// <summary>
        /// Sets only the component id and the fixed field name. Value stays default(TValue), and
        /// Column and Tag stay null.
        /// </summary>
        public GridCellDataObject(TreeStructureItem<ConfigurationItem> configurationItem) : base("ConfigurationTreeItem", configurationItem.Value.ComponentID)
        {
        }

        [DataMember]
        public TValue Value
        {
            get
            {
                return value;
            }
            set
            {
                // The Equals guard means an unchanged value raises no events and does not
                // recompute HasValue.
                if (!Equals(this.value, value))
                {
                    SendPropertyChanging("Value");

                    this.value = value;

                    // HasValue is derived by runtime type. Zero and empty strings count as no
                    // value, any bool counts as a value, and a type not listed throws.
                    var valueAsObject = GetValue();
                    // For a nullable TValue that holds a value, boxing gives the underlying type,
                    // so an int? of 5 is checked as int and yields true. A boxed DateTime cast to
                    // DateTime? always has a value, so every DateTime counts.
                    if (valueAsObject == null)
                        HasValue = false;
                    else
                    {
                        Type type = valueAsObject.GetType();
                        if (type == typeof(String))
                            HasValue = !String.IsNullOrEmpty((String)valueAsObject);
                        else if (type == typeof(int))
                            HasValue = (int)valueAsObject != 0;
                        else if (type == typeof(double))
                            HasValue = (double)valueAsObject != 0;
                        else if (type == typeof(bool))
                            HasValue = true;
                        else if (type == typeof(DateTime))
                            HasValue = ((DateTime?)valueAsObject).HasValue;
                        else if (type == typeof(EditState))
                            HasValue = (EditState)valueAsObject != EditState.None;
                        else
                            throw new Exception($"unknown type {type}");
                    }
                    // If the type check throws, the new value stays stored and Changing has been
                    // raised, but Changed and the callback are not.
                    SendPropertyChanged("Value");
                    // The value-changed callback runs after PropertyChanged, so it sees the new
                    // value.
                    SendOnValueChanged();
                }
            }
        }

        /// <summary>
        /// Receives the component id, the column and the value after each real change of Value.
        /// </summary>
        public event ValueHasChanged ValueHasChangedEvent;

        void SendOnValueChanged()
        {
            if (ValueHasChangedEvent != null)
            {
                ValueHasChangedEvent(ComponentId, Column, Value);
            }
        }
        public override object GetValue()
        {
            return Value;
        }


        /// <summary>
        /// Starts as null. It has no link to Value or HasValue. For example, setting 2 gives 2,
        /// setting 2 again gives null, and setting 3 then gives 3.
        /// </summary>
        private int? _anchor = null;
        [DataMember]
        public int? Anchor
        {
            get { return _anchor; }
            // Setting the current anchor again clears it to null, so repeated setting toggles it.
            // PropertyChanged is raised on every set.
            set { _anchor = (_anchor == value) ? null : value; SendPropertyChanged("Anchor"); }
        }
    }

    /// <summary>
    /// Long-text cell. Its value is stored as Object even though the constructor takes a String.
    /// </summary>
    [DataContract]
    public class GridCellDataLongtextObject : GridCellDataObject
    {
        private Object value;

        /// <summary>
        /// As in the generic cell, the callback is attached after Value is assigned, so the initial
        /// assignment does not invoke it. A null value equals the initial field, so nothing fires
        /// and HasValue stays false.
        /// </summary>
        public GridCellDataLongtextObject(ConfigurationCalculationDataColumnBase column, TreeStructureItem<ConfigurationItem> configurationItem, String value, ValueHasChanged valueHasChangedEvent) : base(column.FieldName, configurationItem.Value.ComponentID)
        {
            Column = column;
            Value = value;
            ValueHasChangedEvent = valueHasChangedEvent;
            Tag = configurationItem;
            AlreadyTriedToLoadLongtext = false;
        }

        [DataMember]
        public Object Value
        {
            get
            {
                return value;
            }
            set
            {
                // Equals compares by value, so assigning an equal string raises no events and
                // leaves HasValue as it was.
                if (!Equals(this.value, value))
                {
                    SendPropertyChanging("Value");

                    this.value = value;

                    // Only a non-empty string counts as a value; any other object leaves HasValue
                    // false.
                    HasValue = value is String && !String.IsNullOrEmpty((String)value);

                    SendPropertyChanged("Value");
                    SendOnValueChanged();
                }
            }
        }

        public override object GetValue()
        {
            return Value;
        }

        public event ValueHasChanged ValueHasChangedEvent;

        void SendOnValueChanged()
        {
            if (ValueHasChangedEvent != null)
            {
                ValueHasChangedEvent(ComponentId, Column, Value);
            }
        }

        /// <summary>
        /// A plain flag with no notification. In this code it is only cleared by the constructor
        /// and exposed for callers to read and set.
        /// </summary>
        private bool _alreadyTriedToLoadLongtext;

        [DataMember]
        public bool AlreadyTriedToLoadLongtext
        {
            get { return _alreadyTriedToLoadLongtext; }
            set
            {
                _alreadyTriedToLoadLongtext = value;
            }
        }
    }
}
