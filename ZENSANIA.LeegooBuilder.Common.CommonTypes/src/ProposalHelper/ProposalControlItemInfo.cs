/*
 * Holds the bindable UI state of one proposal control, keyed by control name: combo box items for
 * self-defined lists, plus read-only, edit mode and required flags. Setters of those five raise
 * PropertyChanged with the property name so bound views refresh; ControlName and
 * PricingRequirement are plain properties and raise nothing.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProposalHelper
{
    public class ProposalControlItemInfo : INotifyPropertyChanged
    {
        public string ControlName { get; set; }
        public List<string> SelfComboBoxListItems
        {
            get { return selfComboBoxListItems; }
            // Raises the event on every set, even when the same value is assigned again.
            set { selfComboBoxListItems = value; SendPropertyChanged("SelfComboBoxListItems"); }
        }
        public Dictionary<int, string> SelfComboBoxDictionaryItems
        {
            get { return selfComboBoxDictionaryItems; }
            set { selfComboBoxDictionaryItems = value; SendPropertyChanged("SelfComboBoxDictionaryItems"); }
        }

        public bool IsReadOnlyForInfo
        {
            get { return isReadOnlyForInfo; }
            set { isReadOnlyForInfo = value; SendPropertyChanged("IsReadOnlyForInfo"); }
        }

        public bool EditMode
        {
            get { return editMode; }
            set { editMode = value; SendPropertyChanged("EditMode"); }
        }

        public string PricingRequirement { get; set; }
            
        public bool Required
        {
            get { return required; }
            set { required = value; SendPropertyChanged("Required"); }
        }
            
        /// <summary>
        /// Only the name is set; all other state starts at default values.
        /// </summary>
        public ProposalControlItemInfo(string controlName)
        {
            ControlName = controlName;
        }

        #region INotifyPropertyChanged Member

        private System.Collections.Generic.List<string> selfComboBoxListItems;
        private System.Collections.Generic.Dictionary<int, string> selfComboBoxDictionaryItems;
        private bool isReadOnlyForInfo;
        private bool editMode;
        private bool required;

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Copies the handler to a local first so a subscriber removed between the null check
            // and the call cannot cause a NullReferenceException.
            var theEvent = PropertyChanged;

            theEvent?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion INotifyPropertyChanged Member
    }
}
