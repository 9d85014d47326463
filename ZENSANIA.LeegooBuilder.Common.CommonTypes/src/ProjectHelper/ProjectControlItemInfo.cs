/*
 * Per-control state for a project view. It raises PropertyChanged whenever its combo box item
 * sources, read-only flag or edit mode are set, so data bindings can refresh. ControlName and
 * PricingRequirement are plain auto-properties and raise nothing. The setters notify on every
 * assignment, even when the value is unchanged.
 */
using System.Runtime.Serialization;
using System.ComponentModel;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ProjectHelper
{
    [DataContract]
    public class ProjectControlItemInfo : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the four notifying properties. Only their setters write them in this
        /// class, so every change goes through SendPropertyChanged.
        /// </summary>
        private List<string> selfComboBoxListItems;
        private Dictionary<int, string> selfComboBoxDictionaryItems;
        private bool isReadOnlyForInfo;
        private bool editMode;

        [DataMember]
        public string ControlName { get; set; }

        [DataMember]
        public List<string> SelfComboBoxListItems
        {
            get => this.selfComboBoxListItems;
            set
            {
                this.selfComboBoxListItems = value;
                this.SendPropertyChanged(nameof(SelfComboBoxListItems));
            }
        }

        [DataMember]
        public Dictionary<int, string> SelfComboBoxDictionaryItems
        {
            get => this.selfComboBoxDictionaryItems;
            set
            {
                this.selfComboBoxDictionaryItems = value;
                this.SendPropertyChanged(nameof(SelfComboBoxDictionaryItems));
            }
        }

        [DataMember]
        public bool IsReadOnlyForInfo
        {
            get => this.isReadOnlyForInfo;
            set
            {
                this.isReadOnlyForInfo = value;
                this.SendPropertyChanged(nameof(IsReadOnlyForInfo));
            }
        }

        [DataMember]
        public bool EditMode
        {
            get => this.editMode;
            set
            {
                this.editMode = value;
                this.SendPropertyChanged(nameof(EditMode));
            }
        }

        [DataMember]
        public string PricingRequirement { get; set; }

        /// <summary>
        /// DataContractSerializer creates instances without running constructors, so a deserialized
        /// object gets ControlName only from the serialized data.
        /// </summary>
        public ProjectControlItemInfo(string controlName)
        {
            this.ControlName = controlName;
        }

        /// <summary>
        /// The public event forwards subscriptions to the private _propertyChanged field. The event
        /// is not a data member, so subscribers are not serialized.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { this._propertyChanged += value; }
            remove { this._propertyChanged -= value; }
        }

        private event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Returns without doing anything when no handler is attached. Because it is virtual, a
        /// derived type can change how notifications are raised.
        /// </summary>
        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (this._propertyChanged != null)
                this._propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
