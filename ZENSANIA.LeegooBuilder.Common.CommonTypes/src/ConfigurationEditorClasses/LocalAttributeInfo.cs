/*
 * Wraps a BaseLocalAttributeInfo with a locally set value and the change notifications that a
 * bound view needs. The descriptive properties pass reads through to the wrapped base and yield
 * null, false or 0 when no base is assigned. DataValue reads the local DynamicDataValue and falls
 * back to the base value. IsValueSpecialized and IsValide hold no state: they are recomputed from
 * those two values on every read.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationEditorClasses
{
    [DataContract]
    public class LocalAttributeInfo : INotifyPropertyChanged
    {

        /// <summary>
        /// Every pass-through property below reads this object. Replacing it raises no
        /// PropertyChanged.
        /// </summary>
        public BaseLocalAttributeInfo BaseLocalAttributeInfo { get; set; }

        public object BaseDataValue => BaseLocalAttributeInfo?.BaseDataValue;

        public string AttributeName => BaseLocalAttributeInfo?.AttributeName;

        public string Description => BaseLocalAttributeInfo?.Description;

        public string AttributeType => BaseLocalAttributeInfo?.AttributeType;

        public double? RangeFrom => BaseLocalAttributeInfo?.RangeFrom;

        public double? RangeTo => BaseLocalAttributeInfo?.RangeTo;

        public event ValueChanged ValueChangedEvent;

        [DataMember]
        public Guid LocalConfigurationAttributeId { get; set; }

        /// <summary>
        /// LocalAttributeId
        /// </summary>
        public Guid? LocalAttributeId => BaseLocalAttributeInfo?.LocalAttributeId;

        /// <summary>
        /// RangeValues
        /// </summary>
        public ElementAttributeRangeValues RangeValues => BaseLocalAttributeInfo?.RangeValues;

        public bool IsViewOnly => BaseLocalAttributeInfo?.IsViewOnly ?? false;

        public string Class => BaseLocalAttributeInfo?.Class;

        public int OutputLevel => BaseLocalAttributeInfo?.OutputLevel ?? 0;

        public int Unit => BaseLocalAttributeInfo?.Unit ?? 0;

        public string Mask => BaseLocalAttributeInfo?.Mask;

        /// <summary>
        /// DynamicDataValue
        /// </summary>
        [DataMember]
        public object DynamicDataValue { get; set; }

        /// <summary>
        /// True if the local user changed the value.
        /// </summary>
        public bool IsValueSpecialized
        {
            get
            {
                // With no local value the base is in effect, so nothing is specialized. A local
                // value against a null base always counts as specialized.
                if (DynamicDataValue == null)
                {
                    return false;
                }
                if (BaseDataValue == null)
                {
                    return true;
                }
                // Type "R" compares the values as decimals rounded to 10 places, so float noise is
                // ignored. A local 1.00000000001 and a base 1.0 both round to 1.0000000000, giving
                // false.
                if (AttributeType == "R")
                {
                    {
                        try
                        {
                            var dynamicValue = Convert.ToDecimal(DynamicDataValue);
                            var baseValue = Convert.ToDecimal(BaseDataValue);
                            var dynamicValueRounded = Math.Round(dynamicValue, 10);
                            var baseValueRounded = Math.Round(baseValue, 10);
                            return dynamicValueRounded != baseValueRounded;
                        }
                        catch
                        {
                            // Reached when either value cannot become a decimal, such as a
                            // non-numeric string. Equals then compares the boxed objects, so the
                            // string "1" and a double 1 differ.
                            return !DynamicDataValue.Equals(BaseDataValue);
                        }
                    }
                }
                else
                {
                    // A boxed int 5 and a boxed long 5 are not equal here.
                    return !DynamicDataValue.Equals(BaseDataValue);
                }
            }
        }

        /// <summary>
        /// True if the attribute value is valid.
        /// </summary>
        public bool IsValide
        {
            get
            {
                // Only "I" and "R" are range-checked; every other type is always valid. An absent
                // or empty string value is also valid.
                if (AttributeType == "I" || AttributeType == "R")
                {
                    if (DataValue == null || DataValue is string && string.IsNullOrEmpty((string)DataValue))
                    {
                        return true;
                    }
                    // A non-numeric string counts as invalid.
                    double value;
                    try
                    {
                        // Strings are parsed in the current culture. Only FormatException is
                        // caught, so other conversion exceptions leave this getter.
                        value = System.Convert.ToDouble(DataValue);
                    }
                    catch (FormatException)
                    {
                        return false;
                    }
                    // A missing bound becomes double.MinValue or double.MaxValue, which leaves
                    // that side open. Both bounds are inclusive: with RangeFrom 0 and no RangeTo,
                    // "5" is valid and "-1" is not.
                    var rangeFrom = RangeFrom.HasValue ? System.Convert.ToDouble(RangeFrom) : double.MinValue;
                    var rangeTo = RangeTo.HasValue ? System.Convert.ToDouble(RangeTo) : double.MaxValue;
                    return value >= rangeFrom && value <= rangeTo;
                }
                return true;
            }
        }

        /// <summary>
        /// The current attribute value of the website fact.
        /// </summary>
        public object DataValue
        {
            // Assigning null clears the local override, so the base value shows again.
            get => DynamicDataValue ?? BaseDataValue;
            set
            {
                // This compares references, so two separately boxed 5s count as a change. Only the
                // same instance, or null over null, counts as unchanged.
                var changed = DynamicDataValue != value;
                DynamicDataValue = value;
                // Fires on every assignment, changed or not, and before any PropertyChanged.
                if (ValueChangedEvent != null)
                {
                    ValueChangedEvent(this);
                }
                if (changed)
                {
                    // The two derived properties depend on DataValue, so their bindings are
                    // refreshed too.
                    SendPropertyChanged(nameof(DataValue));
                    SendPropertyChanged(nameof(IsValueSpecialized));
                    SendPropertyChanged(nameof(IsValide));
                }
            }
        }

        /// <summary>
        /// Gets/sets the value source.
        /// </summary>
        [DataMember]
        public int? ValueSource { get; set; }

        /// <summary>
        /// A typed view over the serialized ValueSource integer: null stays null and any other
        /// number is cast to the enum.
        /// </summary>
        public PropertyValueSource? PropertyValueSource
        {
            get
            {
                if (ValueSource == null)
                {
                    return null;
                }
                return (PropertyValueSource)ValueSource;
            }
            set
            {
                int? newta = (int?)value;
                var oldta = ValueSource;
                ValueSource = (int?)value;
                // Silent when the underlying integer is unchanged.
                if (oldta != newta)
                {
                    SendPropertyChanged(nameof(PropertyValueSource));
                }
            }
        }

        public PropertyValueSource? PropertyValueSourceRequested { get; set; }

        /// <summary>
        /// Handlers are combined into _propertyChanged, so subscribing the same handler twice makes
        /// it run twice.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        private PropertyChangedEventHandler _propertyChanged;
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

    }
}
