/*
 * Holds one named calculation value together with the value it started with, so callers can tell
 * whether it was edited and can accept or undo the edit. Only the Value and IsEnabled setters
 * raise PropertyChanged. Name, type and original value are set by the constructor or by
 * deserialization. AcceptChanges makes the current value the new baseline, and ResetChanges
 * restores the baseline through the Value setter so that listeners are notified.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System {
    [DataContract]
    [IsScriptRelevant]
    public class CalculationField : INotifyPropertyChanged
    {
        #region private-Fields

        private object _Value;
        private bool _isEnabled;

        #endregion private-Fields

        #region Constructors

        /// <summary>
        /// The parameterless form leaves IsEnabled false, and all other members stay at their
        /// defaults.
        /// </summary>
        public CalculationField()
        { }

        /// <summary>
        /// Value and OriginalValue start out equal, so a new field is not modified. Writing _Value
        /// directly raises no change event.
        /// </summary>
        public CalculationField(string fieldName, FieldDataType dataType, object value = null)
        {
            this.FieldName = fieldName;
            this.DataType = dataType;
            this.OriginalValue = value;
            this._Value = value;
            IsEnabled = true;
        }

        #endregion Constructors

        #region Properties

        [DataMember]
        public Guid OwnerId { get; private set; }

        [DataMember]
        public string FieldName { get; private set; }

        [DataMember]
        public FieldDataType DataType { get; private set; }

        [DataMember]        
        public object OriginalValue { get; private set; }

        [DataMember]
        public Object Value
        {
            get
            {
                return _Value;
            }
            set
            {
                if (_Value != value)
                { 
                    _Value = value;
                    SendPropertyChanged("Value");
                }
            }                
        }

        [DataMember]
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            set
            {
                if (_isEnabled != value)
                {                    
                    _isEnabled = value;
                    SendPropertyChanged("IsEnabled");
                }
            }
        }


        /// <summary>
        /// False only when Value is null.
        /// </summary>
        public bool HasValue
        {
            get
            {
                var hasValue = Value != null;

                return hasValue;
            }
        }

        /// <summary>
        /// Uses object.Equals, so boxed values compare by value. A stored 5 against an original 5
        /// is unmodified, and so is null against null.
        /// </summary>
        [IgnoreDataMember]
        public bool IsModified
        {
            get
            {
                return !object.Equals(Value, OriginalValue);
            }
        }

        #region INotifyPropertyChanged-Member
        
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChanged += value;
            }
            remove
            {
                _propertyChanged -= value;
            }
        }
        private event PropertyChangedEventHandler _propertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected virtual void SendNavigationPropertyChanged(string propertyName)
        {            
            if (_propertyChanged != null)
            {
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        } 

		#endregion INotifyPropertyChanged-Member

        #endregion Properties

        /// <summary>
        /// Makes the current value the baseline, so IsModified turns false. It raises no event.
        /// </summary>
        public void AcceptChanges()
        {
            this.OriginalValue = this.Value;
        }

        /// <summary>
        /// Goes through the Value setter, so a PropertyChanged for Value can fire and reach the
        /// CalculationFields listeners.
        /// </summary>
        public void ResetChanges()
        {
            this.Value = this.OriginalValue;            
        }

        /// <summary>
        /// A null value is shown as the word null. For example, a field Qty with no value prints
        /// Qty = null, followed by its data type in parentheses.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} = {1} ({2})", this.FieldName, this.Value?.ToString() ?? "null", this.DataType);
        }

    }
}
