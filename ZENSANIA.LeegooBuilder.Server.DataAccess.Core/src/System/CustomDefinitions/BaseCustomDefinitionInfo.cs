/*
 * Wraps one custom-field definition item and exposes its values to bindings, scripts and
 * serialization. Nearly every data property reads and writes straight through to Item, so the
 * wrapper keeps no copy of them, and its change tracker is the item's own. Only the type flags,
 * the calculated-field settings, NewColumn and the refresh signal live on the wrapper. On the
 * wire, Item travels through the private _item member, whose known types cover the six item kinds.
 * TypeInfo maps the item's runtime kind to a table type, which picks the default field
 * description, and BeginUpdate and EndUpdate nest to suspend tracking during bulk changes.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AddressData;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Constructionkit;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Elements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Projects;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System.ComponentModel.DataAnnotations;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Enums;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System.CustomDefinitions
{
    /// <summary>
    /// Only members marked DataMember are serialized, so the forwarding properties, which carry
    /// none, reach the other side inside the serialized item rather than on their own.
    /// </summary>
    [IsScriptRelevant]
    [DataContract]
    [KnownType(typeof(ProjectCustomDefinitionItem))]
    [KnownType(typeof(ProposalCustomDefinitionItem))]
    [KnownType(typeof(ComponentCustomDefinitionItem))]
    [KnownType(typeof(ElementCustomDefinitionItem))]
    [KnownType(typeof(ConstructionKitCustomDefinitionItem))]
    [KnownType(typeof(CompanyCustomDefinitionItem))]
    public class BaseCustomDefinitionInfo : IObjectWithChangeTracker, INotifyPropertyChanged, IControlFields, IBaseControlFields, INotifyDataErrorInfo
    {
        [IgnoreDataMember]
        public ObjectChangeTracker ChangeTracker
        {
            // Taken from the item, so a wrapper built without one throws NullReferenceException
            // here and in every forwarding property until Item is assigned.
            get { return this.Item.ChangeTracker; }
        }

        public virtual String CustomDataType
        {
            get { return this.Item.CustomDataType; }
            set { this.Item.CustomDataType = value; }
        }

        public virtual String CustomFieldDescription
        {
            get { return this.Item.CustomFieldDescription; }
            set { this.Item.CustomFieldDescription = value; }
        }

        public virtual int? CustomFieldLength
        {
            get { return this.Item.CustomFieldLength; }
            set { this.Item.CustomFieldLength = value; }
        }

        public virtual String CustomFieldName
        {
            get { return this.Item.CustomFieldName; }
            set { this.Item.CustomFieldName = value; }
        }

        public virtual int? CustomFieldScale
        {
            get { return this.Item.CustomFieldScale; }
            set { this.Item.CustomFieldScale = value; }
        }

        public virtual String CustomPropertyName
        {
            get { return this.Item.CustomPropertyName; }
            set {
                // The name is stored first and a description is then derived from it. For a
                // project item and the value "Color", the description becomes
                // "Project.CustomDefinition.Color". Each supported type yields a non-empty prefix,
                // so every name change overwrites any description set earlier, and a null name
                // leaves a description that ends in a dot.
                Item.CustomPropertyName = value;

                var customFieldDescription = GetCustomFieldDescription(value);
                if (!String.IsNullOrEmpty(customFieldDescription))
                    CustomFieldDescription = customFieldDescription;

            }
        }

        public virtual String DataGroup
        {
            get { return this.Item.DataGroup; }
            set { this.Item.DataGroup = value; }
        }

        public virtual Guid ID
        {
            get { return this.Item.ID; }
            set { this.Item.ID = value; }
        }

        /// <summary>
        /// The setter is protected, so outside subclasses the item is set only by the constructor
        /// or by deserialization through _item.
        /// </summary>
        [IgnoreDataMember]
        public ICustomDefinitionInfo Item { get;protected set; }

        private bool _RefreshDataSignal;
        public bool RefreshDataSignal
        {
            get { return _RefreshDataSignal; }
            set
            {
                if (_RefreshDataSignal != value)
                {
                    _RefreshDataSignal = value;
                    SendPropertyChanged("RefreshDataSignal");
                }
            }
        }

        public virtual int? SequentialNumber
        {
            get { return this.Item.SequentialNumber; }
            set { this.Item.SequentialNumber = value; }
        }

        /// <summary>
        /// This is not a data member, so it is not serialized, unlike the three settings at the end
        /// of the class.
        /// </summary>
        public SysCodeFunctionsType SysCodeFunction{get;set;}

        [IgnoreDataMember]
        public CustomDefinitionTableType TypeInfo
        {
            get
            {
                // The checks run in this order against the item's runtime type. A null item or any
                // other implementation falls through to the ArgumentException, which also makes
                // GetCustomFieldDescription and the CustomPropertyName setter throw.
                if (Item is ProjectCustomDefinitionItem)
                    return CustomDefinitionTableType.Project;
                else if (Item is ProposalCustomDefinitionItem)
                    return CustomDefinitionTableType.Proposal;
                else if (Item is ComponentCustomDefinitionItem)
                    return CustomDefinitionTableType.Component;
                else if (Item is ElementCustomDefinitionItem)
                    return CustomDefinitionTableType.Element;
                else if (Item is ConstructionKitCustomDefinitionItem)
                    return CustomDefinitionTableType.ConstructionKit;
                else if (Item is CompanyCustomDefinitionItem)
                    return CustomDefinitionTableType.Company;
                else
                    throw new ArgumentException("Unsupported info type.");
            }
        }

        public virtual Int32? Unit
        {
            get { return this.Item.Unit; }
            set { this.Item.Unit = value; }
        }

        /// <summary>
        /// The item is serialized as object so that the known types listed on the class decide
        /// which item class is written and read back. A value that does not implement
        /// ICustomDefinitionInfo becomes a null item through the as cast.
        /// </summary>
        [DataMember]
        private object _item
        {
            get { return Item; }
            set { Item = value as ICustomDefinitionInfo; }
        }

        /// <summary>
        /// The value is appended after a dot to a prefix chosen from the table type. For example, a
        /// component item and "Weight" give "ConfigurationItem.CustomDefinition.Weight". The null
        /// return applies only when no prefix was chosen.
        /// </summary>
        public string GetCustomFieldDescription(string value)
        {
            string description = null;
            switch (this.TypeInfo)
            {
                case CustomDefinitionTableType.Component:
                    description = "ConfigurationItem.CustomDefinition";
                    break;
                case CustomDefinitionTableType.Proposal:
                    description = "Proposal.CustomDefinition";
                    break;
                case CustomDefinitionTableType.Project:
                    description = "Project.CustomDefinition";
                    break;
                case CustomDefinitionTableType.Element:
                    description = "Element.CustomDefinition";
                    break;
                case CustomDefinitionTableType.ConstructionKit:
                    description = "ConstructionKit.CustomDefinition";
                    break;
                case CustomDefinitionTableType.Company:
                    description = "Company.CustomDefinition";
                    break;
            }

            if (!String.IsNullOrEmpty(description))
                return description + "." + value;
            else
                return null;
        }

        /// <summary>
        /// Fires one change notification for RefreshDataSignal so that bound views reload. Without
        /// change tracking, the notification is wrapped in BeginUpdate and EndUpdate, so anything
        /// it triggers is not recorded by the tracker.
        /// </summary>
        public void RefreshData(bool useChangeTracking)
        {
            if (!useChangeTracking)
                this.BeginUpdate();
            // The setter raises PropertyChanged only when the value changes. Resetting the backing
            // field straight afterwards, without a notification, leaves it false, so the next call
            // fires again.
            this.RefreshDataSignal = true;
            this._RefreshDataSignal = false;
            if (!useChangeTracking)
                this.EndUpdate();
        }

        public BaseCustomDefinitionInfo()
        { }

        public BaseCustomDefinitionInfo(ICustomDefinitionInfo item)
        {
            this.Item = item;
        }

        #region INotifyDataErrorInfo Support

        /// <summary>
        /// This class never raises it and reports no errors: GetErrors returns null and HasErrors
        /// returns false unless a subclass overrides them.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public virtual IEnumerable GetErrors(string propertyName)
        {
            return null;
        }

        public virtual bool HasErrors
        {
            get
            {
                return false;
            }
        }

        #endregion

        /// <summary>
        /// Each type check is an exact, case-sensitive comparison of the stored type string with
        /// the enum's string form, so a differently cased or null CustomDataType matches none of
        /// them.
        /// </summary>
        public bool IsNVarChar
        {
            get { return CustomDataType == CustomDefinitionFieldDataType.NVarChar.EnumToString(); }
        }

        public bool IsFloat
        {
            get { return CustomDataType == CustomDefinitionFieldDataType.Float.EnumToString(); }
        }

        public bool IsInteger
        {
            get { return CustomDataType == CustomDefinitionFieldDataType.Integer.EnumToString(); }
        }

        public bool IsDateTime
        {
            get { return CustomDataType == CustomDefinitionFieldDataType.DateTime.EnumToString(); }
        }

        public bool IsDate
        {
            get { return CustomDataType == CustomDefinitionFieldDataType.Date.EnumToString(); }
        }

        /// <summary>
        /// True for either date variant; IsNumericType below does the same for integer and float.
        /// </summary>
        public bool IsDateType
        {
            get { return IsDateTime || IsDate; }
        }

        public bool IsBoolean
        {
            get { return CustomDataType == CustomDefinitionFieldDataType.Boolean.EnumToString(); }
        }

        public bool IsNumericType
        {
            get { return IsInteger || IsFloat; }
        }

        /// <summary>
        /// This is the same test as IsNVarChar, so the two always agree.
        /// </summary>
        public bool IsText
        {
            get { return CustomDataType == CustomDefinitionFieldDataType.NVarChar.EnumToString(); }
        }

        /// <summary>
        /// This flag is kept on the wrapper, not in the item. Unlike RefreshDataSignal, its setter
        /// notifies on every assignment, even when the value does not change.
        /// </summary>
        private bool newColumn;
        public bool NewColumn
        {
            get { return newColumn; }
            set
            {
                newColumn = value;
                SendPropertyChanged("NewColumn");
            }
        }

        public virtual Nullable<DateTime> CreateDate
        {
            get { return this.Item.CreateDate; }
            set { this.Item.CreateDate = value; }
        }

        public virtual Nullable<DateTime> ModifyDate
        {
            get { return this.Item.ModifyDate; }
            set { this.Item.ModifyDate = value; }
        }

        public virtual Nullable<Guid> Creator
        {
            get { return this.Item.Creator; }
            set { this.Item.Creator = value; }
        }

        public virtual Nullable<Guid> Modifier
        {
            get { return this.Item.Modifier; }
            set { this.Item.Modifier = value; }
        }

        public virtual String CreatorName
        {
            get { return this.Item.CreatorName; }
            set { this.Item.CreatorName = value; }
        }

        public virtual String ModifierName
        {
            get { return this.Item.ModifierName; }
            set { this.Item.ModifierName = value; }
        }
        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion // INotifyPropertyChanged Members

        #region BeginUpdate And EndUpdate Support
        /// <summary>
        /// Holds the nesting depth of BeginUpdate calls; the flag below holds the tracking state
        /// saved by the outermost call. For Begin, Begin, End, End, tracking stops at the first
        /// call and the saved flag is restored only at the last. An extra EndUpdate pushes the
        /// count below zero, after which no later EndUpdate restores the flag.
        /// </summary>
        private int lockUpdate;
        private bool oldChangeTrackingEnabled;
        public virtual void BeginUpdate()
        {
            if (lockUpdate++ == 0)
            {
                oldChangeTrackingEnabled = this.GetChangeTrackingEnabled();
                this.StopTracking();
            }
        }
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
        /// These three settings are stored on the wrapper itself and serialized alongside the item.
        /// </summary>
        [DataMember]
        public bool IsCalculatedField { get; set; }
        [DataMember]
        public int DecimalPlaces { get; set; }
        [DataMember]
        public bool IsReadOnly { get; set; }
    }
}
