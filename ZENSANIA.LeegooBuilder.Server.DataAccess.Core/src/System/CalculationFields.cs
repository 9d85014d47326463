/*
 * Keeps calculation fields by name and turns any field's Value change into one collection-level
 * event. Added fields get the collection's PropertyChanged handler, removed or cleared fields lose
 * it, and the handler forwards only Value changes. Before CalculatonFieldValueChanged is raised,
 * the owning tracked object is marked modified if its tracking is on and it is still unchanged.
 * Editing a field therefore marks its owner as modified.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
// using ZENSANIA.LeegooBuilder.DataAccess.Core.Table;
using System.Collections.Specialized;
namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System {
    [CollectionDataContract(Name = "CalculationFieldsDic",
                                ItemName = "CalculationFields",
                                KeyName = "FieldName",
                                ValueName = "CalculationField")]
    [IsScriptRelevant]                                
    public class CalculationFields : ObservableDictionary<string, CalculationField>
    {
        #region ctor

        public CalculationFields()
        {
        }

        /// <summary>
        /// Owner is not serialized. After deserialization it is null, and value changes mark no
        /// owner until it is set again.
        /// </summary>
        public CalculationFields(IObjectWithChangeTracker Owner)
            : this()
        {
            this.Owner = Owner;
        }

        #endregion ctor

        #region public Properties

        [IgnoreDataMember]
        public IObjectWithChangeTracker Owner { get; set; }

        #endregion public Properties

        #region Overriden methods

        /// <summary>
        /// Returns null for an unknown key instead of throwing. The setter passes straight through
        /// to the base indexer.
        /// </summary>
        new public CalculationField this[string key]
        {
            get
            {
                CalculationField calcField;
                if (TryGetValue(key, out calcField))
                    return calcField;
                return null;
            }
            set
            {
                base[key] = value;
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Detaching before attaching keeps a single subscription from this collection,
                    // even if the same field instance is added again.
                    foreach (var item in args.NewItems.Cast<KeyValuePair<string, CalculationField>>())
                    {
                        item.Value.PropertyChanged -= this.Item_PropertyChanged;
                        item.Value.PropertyChanged += this.Item_PropertyChanged;
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in args.OldItems.Cast<KeyValuePair<string, CalculationField>>())
                    {
                        item.Value.PropertyChanged -= this.Item_PropertyChanged;
                    }
                    break;
            }


            // Actions other than Add and Remove leave the subscriptions as they are before the
            // base notification runs.
            base.OnCollectionChanged(args);
        }

        /// <summary>
        /// Detaches every field before the base clears them, so cleared fields keep no handler
        /// pointing back to this collection.
        /// </summary>
        protected override bool ClearEntries()
        {
            //Handle, die ReSharper-Warnungen bzgl. Changed-Handler muessen bleiben um performance von EventHandler.Combine/Remove zu vermeiden!
            foreach (var calculationField in Values)
            {
                calculationField.PropertyChanged -= this.Item_PropertyChanged;
            }
            return base.ClearEntries();
        }

        #endregion Overriden methods

        #region Events

        /// <summary>
        /// Other property changes, such as IsEnabled, are ignored here.
        /// </summary>
        void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var calcField = sender as CalculationField;

            if (e.PropertyName == "Value")
            {
                OnCalculationFieldValueChanged(calcField);
            }
        }

        public event CalculationFieldValueChangedEventHandler CalculatonFieldValueChanged;

        /// <summary>
        /// Raises the <see cref="CalculatonFieldValueChanged" /> event.
        /// </summary>
        /// <param name="calcField"></param>
        protected virtual void OnCalculationFieldValueChanged(CalculationField calcField)
        {
            // Only an owner that is Unchanged and has tracking enabled gets marked. An owner in
            // any other state keeps that state, and so does an owner whose tracking is off.
            if (this.Owner != null)
            {
                if (this.Owner.GetChangeTrackingEnabled() && this.Owner.State() == ObjectState.Unchanged)
                {
                    this.Owner.MarkAsModified();
                }
            }


            // Copies the delegate first, so that a handler removed between the check and the call
            // does not lead to a null invocation.
            var handler = CalculatonFieldValueChanged;
            if (handler != null)
            {
                handler(this, new CalculationFieldValueChangedEventArgs(calcField));
            }
        }
        #endregion Events
    }

    /// <summary>
    /// Carries the field whose Value changed; the property is set once, in the constructor.
    /// </summary>
    public class CalculationFieldValueChangedEventArgs : EventArgs
    {
        public CalculationFieldValueChangedEventArgs(CalculationField calcField)
        {
            this.CalculationField = calcField;
        }

        public virtual CalculationField CalculationField { get; }
    }
}
