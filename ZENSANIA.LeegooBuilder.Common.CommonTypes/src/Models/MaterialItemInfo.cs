/*
 * Holds one material line item. It has five fixed values with change notification, a tag saying
 * whether it came from an element or a component, and an open dictionary of extra calculation
 * fields. The constructors map several source item kinds onto this shape, and one of them copies
 * another MaterialItemInfo. The string indexer gives one access path to both the fixed properties
 * and the dictionary entries. Each fixed setter raises PropertyChanged. The source tag and the
 * dictionary property raise nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Annotations;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Entity;
using ConfigMaterialDataItem = ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration.ConfigMaterialDataItem;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    [DataContract]
    public class MaterialItemInfo : INotifyPropertyChanged
    {
        #region Properties

        private int? _sequentialNumber;
        [DataMember]
        public int? SequentialNumber
        {
            get
            {
                return _sequentialNumber;
            }
            set
            {
                _sequentialNumber = value;
                // The property name is passed as a literal instead of relying on CallerMemberName.
                // Each of the five fixed setters does the same, so renaming a property means
                // updating its string too.
                OnPropertyChanged("SequentialNumber");
            }
        }

        private string _materialDataID;
        [DataMember]
        public string MaterialDataID
        {
            get
            {
                return _materialDataID;
            }
            set
            {
                _materialDataID = value;
                OnPropertyChanged("MaterialDataID");
            }
        }

        private string _description;
        [DataMember]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                OnPropertyChanged("Description");
            }
        }

        private string _remark;
        [DataMember]
        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                _remark = value;
                OnPropertyChanged("Remark");
            }
        }

        private double? _quantity;
        [DataMember]
        public double? Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                _quantity = value;
                OnPropertyChanged("Quantity");
            }
        }

        /// <summary>
        /// Set by the constructors; the private setter lets the serializer restore it.
        /// </summary>
        [DataMember]
        public MaterialItemInfoSource MaterialItemInfoSource { get; private set; }

        /// <summary>
        /// Auto-property. Replacing the dictionary or changing its entries raises no
        /// PropertyChanged, unlike the five fixed properties.
        /// </summary>
        [DataMember]
        public MaterialDataFieldValues MaterialDataFieldValues { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Returns the instance itself, not a copy.
        /// </summary>
        public MaterialItemInfo Value
        {
            get
            {
                return this;
            }
        }
        /// <summary>
        /// Sets only the source tag and an empty field dictionary. The five fixed properties stay
        /// null.
        /// </summary>
        public MaterialItemInfo(MaterialItemInfoSource materialItemInfoSource)
        {

            MaterialDataFieldValues = new MaterialDataFieldValues();

            MaterialItemInfoSource = materialItemInfoSource;
        }

        /// <summary>
        /// Maps a StammMaterialDataItem, tags it as Element, and copies each calculation field into
        /// the dictionary by FieldName. The setters raise PropertyChanged here, but no handler can
        /// be attached yet.
        /// </summary>
        public MaterialItemInfo(StammMaterialDataItem stammMaterialDataItem)
        {
            this.SequentialNumber = stammMaterialDataItem.SequentialNumber;
            this.MaterialDataID = stammMaterialDataItem.MaterialDataID;
            this.Description = stammMaterialDataItem.Description;
            this.Remark = stammMaterialDataItem.Remark;
            this.Quantity = stammMaterialDataItem.Quantity;
            this.MaterialItemInfoSource = MaterialItemInfoSource.Element;

            this.MaterialDataFieldValues = new MaterialDataFieldValues();
            // Dictionary.Add throws ArgumentException if two calculation fields share a FieldName.
            foreach (var field in stammMaterialDataItem.CalculationFields.Values)
            {
                this.MaterialDataFieldValues.Add(field.FieldName, field.Value);
            }
        }

        /// <summary>
        /// Also tagged Element, but MaterialDataID comes from the item's ID. No calculation fields
        /// are copied, so the dictionary stays empty.
        /// </summary>
        public MaterialItemInfo(ElementCalculationMaterialData elementCalculationMaterialData)
        {
            this.SequentialNumber = elementCalculationMaterialData.SequentialNumber;
            this.Description = elementCalculationMaterialData.Description;
            this.Remark = elementCalculationMaterialData.Remark;
            this.Quantity = elementCalculationMaterialData.Quantity;
            this.MaterialItemInfoSource = MaterialItemInfoSource.Element;
            this.MaterialDataID = elementCalculationMaterialData.ID;
            this.MaterialDataFieldValues = new MaterialDataFieldValues();
        }

        /// <summary>
        /// Same mapping as the StammMaterialDataItem constructor, but tagged Component.
        /// </summary>
        public MaterialItemInfo(ConfigMaterialDataItem configMaterialDataItem)
        {
            this.SequentialNumber = configMaterialDataItem.SequentialNumber;
            this.MaterialDataID = configMaterialDataItem.MaterialDataID;
            this.Description = configMaterialDataItem.Description;
            this.Remark = configMaterialDataItem.Remark;
            this.Quantity = configMaterialDataItem.Quantity;
            this.MaterialItemInfoSource = MaterialItemInfoSource.Component;

            this.MaterialDataFieldValues = new MaterialDataFieldValues();
            foreach (var field in configMaterialDataItem.CalculationFields.Values)
            {
                this.MaterialDataFieldValues.Add(field.FieldName, field.Value);
            }
        }

        /// <summary>
        /// The dictionary is new, so adding or removing fields on the copy leaves the original
        /// untouched. The field values themselves are the same object references.
        /// </summary>
        public MaterialItemInfo(MaterialItemInfo materialItemInfo)
        {
            this.SequentialNumber = materialItemInfo.SequentialNumber;
            this.MaterialDataID = materialItemInfo.MaterialDataID;
            this.Description = materialItemInfo.Description;
            this.Remark = materialItemInfo.Remark;
            this.Quantity = materialItemInfo.Quantity;
            this.MaterialItemInfoSource = materialItemInfo.MaterialItemInfoSource;

            this.MaterialDataFieldValues = new MaterialDataFieldValues();
            foreach (var field in materialItemInfo.MaterialDataFieldValues)
            {
                this.MaterialDataFieldValues.Add(field.Key, field.Value);
            }
        }
        #endregion

        #region indexer support 

        /// <summary>
        /// Fixed names win. For example, this["Quantity"] always reads the Quantity property, so a
        /// dictionary entry keyed "Quantity" cannot be reached through this indexer.
        /// </summary>
        public object this[string fieldName]

        {
            get
            {
                switch (fieldName)
                {
                    case nameof(MaterialItemInfo.SequentialNumber):
                        return SequentialNumber;
                    case nameof(MaterialItemInfo.MaterialDataID):
                        return MaterialDataID;
                    case nameof(MaterialItemInfo.Description):
                        return Description;
                    case nameof(MaterialItemInfo.Remark):
                        return Remark;
                    case nameof(MaterialItemInfo.Quantity):
                        return Quantity;

                    default:
                        // An unknown name returns null instead of throwing, because the
                        // MaterialDataFieldValues indexer returns null for a missing key. A null
                        // dictionary also gives null.
                        return MaterialDataFieldValues?[fieldName];
                }
            }

            set {

                switch (fieldName)
                {
                    case nameof(MaterialItemInfo.SequentialNumber):
                        // Explicit unboxing: value must be a boxed int or null. A boxed long such
                        // as 5L throws InvalidCastException.
                        SequentialNumber = (int?)value;
                        break;
                    case nameof(MaterialItemInfo.MaterialDataID):
                        MaterialDataID = (string)value;
                        break;
                    case nameof(MaterialItemInfo.Description):
                        // Description and Remark accept any object through ToString, so 5 is
                        // stored as "5".
                        Description = value?.ToString();
                        break;
                    case nameof(MaterialItemInfo.Remark):
                        Remark = value?.ToString();
                        break;
                    case nameof(MaterialItemInfo.Quantity):
                        // Requires a boxed double or null. A boxed int 3 throws
                        // InvalidCastException, while 3.0 works.
                        Quantity = (double?)value;
                        break;
                    default:
                        // Adds the key if it is absent, otherwise overwrites the value.
                        MaterialDataFieldValues[fieldName] = value;
                        break;
                }
            }
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Raises the event only when a handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
    /// <summary>
    /// Dictionary whose string indexer returns null for a missing key instead of throwing
    /// KeyNotFoundException. The indexer hides the base one, so code that holds the object as a
    /// Dictionary&lt;string, object&gt; still gets the throwing base indexer.
    /// </summary>
    public class MaterialDataFieldValues : System.Collections.Generic.Dictionary<string, object>
    {

        public object this[string fieldName]
        {
            get
            {
                return ContainsKey(fieldName) ? base[fieldName] : null;
            }
            set
            {
                base[fieldName] = value;
            }
        }
    }

}
