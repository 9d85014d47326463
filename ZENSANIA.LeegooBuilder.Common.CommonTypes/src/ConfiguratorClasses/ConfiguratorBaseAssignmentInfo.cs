/*
 * Abstract serializable base for a rule assignment entry whose string values are looked up by rule
 * number. Modification state is read from the shared rule header's assignment collections, and the
 * read-only flag notifies bound views when it is set.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;


namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// KnownType lets DataContractSerializer accept the two derived types wherever this base type
    /// is declared.
    /// </summary>
    [DataContract]
    [KnownType(typeof(ConfiguratorAttributeAssignmentInfo))]
    [KnownType(typeof(ConfiguratorStructureItemAssignmentInfo))]
    public abstract class ConfiguratorBaseAssignmentInfo : INotifyPropertyChanged
    {
        public abstract string this [int ruleNumber] { get; set; }

        /// <summary>
        /// RuleHeaderInfo has no DataMember, so it is not serialized and must be reassigned after
        /// deserialization.
        /// </summary>
        [DataMember]
        protected int ResultFieldTypeAsInt { get; set; }

        public ConfiguratorRuleHeaderInfo RuleHeaderInfo { get; set; }


        public abstract string FieldName { get; }


        private bool _isReadOnly;

        public bool IsModified
        {
            get
            {
                // Checks every assignment on the header, not only this entry; a null collection
                // counts as unmodified, but RuleHeaderInfo itself must be set.
                if (RuleHeaderInfo.AttributeRuleAssignments?.Any(f => f.State().EqualsAny(ObjectState.Added, ObjectState.Modified)) ?? false)
                    return true; // <=== RETURN HERE

                if (RuleHeaderInfo.StructureItemRuleAssignments?.Any(f => f.State().EqualsAny(ObjectState.Added, ObjectState.Modified)) ?? false)
                    return true; // <=== RETURN HERE

                return false;
            }
        }

        #region PropertyChanged

        /// <summary>
        /// WPF: Property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            // Without subscribers the event is null, so it is skipped.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
                // Notifies even when the new value equals the old one.
                SendPropertyChanged(nameof(IsReadOnly));
            }
        }

        #endregion PropertyChanged
    }
}
