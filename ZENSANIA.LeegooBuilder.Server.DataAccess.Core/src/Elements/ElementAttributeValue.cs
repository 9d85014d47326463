/*
 * Holds one element's attribute value together with its type metadata and allowed range values,
 * and defines the response shape returned when such a value is saved. Setting Value, IsViewOnly or
 * OutputLevel first records the old value on a lazily created ObjectChangeTracker, then raises
 * PropertyChanged. SetValue turns text into a typed Value through GetDataType, which maps
 * AttributeType via CoreConstants to a string, Int32 or Single type. GetStringValue converts back
 * to text, and both directions use the invariant culture.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Serialization;
using ZENSANIA.BasicHelpers;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements
{
    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
    public class ElementAttributeValues : ObservableCollection<ElementAttributeValue>
    {
    }

    [ZENSANIA.LeegooBuilder.Common.DataTransferObjects.IsScriptRelevant]
    [DataContract()]
    public class ElementAttributeValue : INotifyPropertyChanged, IObjectWithChangeTracker
    {
        private object _Value;
        private bool _IsViewOnly;
        private int? _OutputLevel;
        private ObjectChangeTracker _changeTracker;

        /// <summary>
        /// DataContractSerializer does not run constructors, so after deserialization RangeValues
        /// holds only what the serialized data supplied.
        /// </summary>
        public ElementAttributeValue(){
            this.RangeValues = new ElementAttributeRangeValues();
        }

        #region Primitive Properties
        [DataMember()]
        public int SequentialNumber {get; set;}

        [DataMember()]
        public Guid LocalAttributeID {get; set;}

        [DataMember()]
        public Nullable<Guid> LocalAttributeValueID {get; set;}

        [DataMember()]
        public Guid InternalElementID {get; set;}

        [DataMember()]
        public string AttributeName {get; set;}

        [DataMember()]
        public string Description {get; set;}

        [DataMember()]
        public string AttributeType {get; set;}

        [DataMember()]
        public Nullable<double> RangeFrom {get; set;}

        [DataMember()]
        public Nullable<double> RangeTo {get; set;}

        [DataMember()]
        public string Format { get; set; }

        [DataMember()]
        public object Value
        {
            get { return _Value; }
            set
            {
                // Both sides are object, so this compares references: two separately boxed 5s
                // count as different and still record a change.
                if (_Value != value)
                {
                    // The old value is recorded before it is overwritten; the ChangeTracker getter
                    // creates a tracker if none exists, so this call never sees null.
                    ChangeTracker.RecordOriginalValue("Value", _Value);
                    _Value = value;
                    SendPropertyChanged("Value");
                }
            }
        }

        [DataMember()]
        public Nullable<int> Unit {get; set;}

        [DataMember()]
        public bool IsViewOnly
        {
            get { return _IsViewOnly; }
            set
            {
                if (_IsViewOnly != value)
                {
                    ChangeTracker.RecordOriginalValue("IsViewOnly", _IsViewOnly);
                    _IsViewOnly = value;
                    SendPropertyChanged("IsViewOnly");
                }
            }
        }

        [DataMember()]
        public Nullable<int> OutputLevel
        {
            get { return _OutputLevel; }
            set
            {
                // The lifted comparison treats null and 0 as different, so going from null to 0 is
                // recorded, while null to null is not.
                if (_OutputLevel != value)
                {
                    ChangeTracker.RecordOriginalValue("OutputLevel", _OutputLevel);
                    _OutputLevel = value;
                    SendPropertyChanged("OutputLevel");
                }
            }
        }

        [DataMember()]
        public string Class {get; set;}

        [DataMember()]
        public Guid ClassificationID {get; set;}

        [DataMember()]
        public ElementAttributeRangeValues RangeValues { get; private set; }

        /// <summary>
        /// Each of these flags calls CoreConstants.GetAttributeType on every read; nothing is
        /// cached, so a change to AttributeType shows up at once.
        /// </summary>
        public bool IsReal => CoreConstants.GetAttributeType(AttributeType) == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeType.Real;
        public bool IsInteger => CoreConstants.GetAttributeType(AttributeType) == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeType.Integer;
        public bool IsText => CoreConstants.GetAttributeType(AttributeType) == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeType.Text;
        public bool IsString => CoreConstants.GetAttributeType(AttributeType) == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeType.String;

        public string Mask
        {
            get
            {
                // With Format empty and an Integer type the mask is "D", and for any other type it
                // is null; a non-empty Format such as "0.00" is returned as-is whatever the type.
                if (string.IsNullOrEmpty(Format))
                {
                    if (CoreConstants.GetAttributeType(AttributeType) == ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeType.Integer)
                        return "D";
                    return null;
                }
                return Format;
            }
        }

        #endregion
        #region Change Tracking 
        /// <summary>
        /// A private backing delegate lets the Send methods below invoke the event, which outside
        /// subscribers can only add to or remove from.
        /// </summary>
        private event PropertyChangedEventHandler _propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => this._propertyChanged += value;
            remove => this._propertyChanged -= value;
        }

        protected virtual void SendPropertyChanged(string propertyName)
        {
            // With no subscribers the delegate is null and nothing is raised.
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        public string GetStringValue()
        {
            // The as-cast yields null if the conversion returns anything other than a string.
            return FieldDataTypeHelper.ConvertFieldValue(typeof(string), Value, CultureInfo.InvariantCulture) as string;
        }

        public Type GetDataType()
        {
            // The checks run in order, and anything not String, Text or Integer falls through to
            // Single, so a Real or an unrecognised AttributeType both become Single.
            if (IsString)
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.String);
            else if(IsText)
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.String);
            else if(IsInteger)
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.Int32);
            else
                return FieldDataTypeHelper.GetFieldDataType(FieldDataType.Single);
        }

        public void SetValue(string value)
        {
            // Null, empty or whitespace-only input clears Value without any conversion; the
            // assignment still goes through the setter, so the clear is change-tracked.
            if(string.IsNullOrWhiteSpace(value))
            {
                Value = null;
                return;
            }

            // For an Integer attribute, input "12" is converted to the Int32 type with the
            // invariant culture, so separators are read in the invariant form regardless of the
            // server's locale.
            Value = FieldDataTypeHelper.ConvertFieldValue(GetDataType(), value, CultureInfo.InvariantCulture);
        }

        #region ChangeTracking
        /// <summary>
        /// Order 1000 puts the tracker after the other data members when serialized.
        /// </summary>
        [DataMember(Order = 1000)]
        public ObjectChangeTracker ChangeTracker
        {
            get
            {
                if (this._changeTracker == null)
                {
                    // The handler is attached as soon as the tracker is created, so it is
                    // subscribed exactly once per tracker.
                    this._changeTracker = new ObjectChangeTracker(this);
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
                return this._changeTracker;
            }
            set
            {
                // Detaching from the old tracker stops it from calling this object; assigning null
                // is allowed, and the next read then creates a fresh tracker.
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging -= HandleObjectStateChanging;
                }
                this._changeTracker = value;
                if (this._changeTracker != null)
                {
                    this._changeTracker.ObjectStateChanging += HandleObjectStateChanging;
                }
            }
        }

        private void HandleObjectStateChanging(object sender, ObjectStateChangingEventArgs e)
        {
        }

        #endregion
    }


    public class ElementAttributeRangeValues : ObservableCollection<ElementRangeValue>
    {
    }

    [DataContract()]
    public class ElementRangeValue
    {
        [DataMember()]
        public string Value { get; set; }
        [DataMember()]
        public string Description { get; set; }

        public override string ToString()
        {
            // With Value "A" and Description "Alpha" this gives "Alpha [A]"; when the two are
            // equal, including both null, only Description is returned.
            if (this.Value != this.Description)
                return string.Format("{0} [{1}]", this.Description, this.Value);
            else
                return this.Description;
        }
    }

    [DataContract()]
    public class SaveElementAttributeValueResponse : CoreResponse<ObjectElementAttributeValueResponse>
    {
    }

    [DataContract()]
    public class ObjectElementAttributeValueResponse
    {
        /// <summary>
        /// Both identifiers are nullable, so either may be absent from a save response.
        /// </summary>
        [DataMember()]
        public Nullable<Guid> NewID { get; set; }
        [DataMember()]
        public Nullable<Guid> OldID { get; set; }
    }
}
