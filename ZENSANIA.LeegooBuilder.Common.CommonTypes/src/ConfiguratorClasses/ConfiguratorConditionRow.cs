using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator.Logic;


namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    [DataContract]
    public class ConfiguratorConditionRow : INotifyPropertyChanged, System.ComponentModel.IDataErrorInfo
    {
        // Helper functions for the client - do not serialize with DataContractSerializer! Only for WPF.

        /// <summary>
        /// Function for translating an UI resource
        /// </summary>
        private Func<string, string> _getTranslatedText;

        /// <summary>
        /// Function for getting the attribute name of the rule header of this LogicAssignment (needed for checking whether a condition is being added that would cause an infinite loop)
        /// </summary>
        private Func<string> _getRuleHeaderAttributeName;

        /// <summary>
        /// Function for getting a ConfiguratorAttribute by name
        /// </summary>
        private Func<string, ConfiguratorAttribute> _getAttributeByName;

        /// <summary>
        /// Property for caching the attribute name of the rule header of this LogicAssignment
        /// </summary>
        private string _attributeNameOfRuleHeader;

        /// <summary>
        /// Property for caching the ConfiguratorAttribute object for this row's condition
        /// </summary>
        private ConfiguratorAttribute _configuratorAttribute;

        /// <summary>
        /// The ruleconditionattribute for this configurator condition row
        /// </summary>
        [DataMember]
        public RuleConditionAttribute RuleConditionAttribute { get; set; }

        /// <summary>
        /// A dictionary indicating the operator radio buttons and their associated condition value text box for each multiselect value of the RuleConditionAttribute.
        /// Key = MultiselectValueRank of the AttributeValue, Value = RuleConditionValue
        /// </summary>
        [DataMember]
        public Dictionary<int, RuleConditionValue> OperatorAndValueInfos { get; set; }

        /// <summary>
        /// Because a row's RuleConditionAttribute could be shared across multiple rules we have this property for the attribute name, so an action is taken on this row only
        /// </summary>
        public string AttributeName
        {
            get
            {
                return RuleConditionAttribute.AttributeName;
            }
            set
            {
                RuleConditionAttribute.AttributeName = value;
                SendPropertyChanged(nameof(AttributeName));

                // Reset these attribute properties whenever the attribute name changes
                _configuratorAttribute = null;
                SendPropertyChanged(nameof(IsConditionAttributeMultiselect));
            }
        }

        public bool IsModified
        {
            get
            {
                // Unlike the value check below, a Deleted condition attribute also counts as an
                // unsaved change.
                if (RuleConditionAttribute.State().EqualsAny(ObjectState.Added, ObjectState.Modified, ObjectState.Deleted))
                    return true;

                // Throws if OperatorAndValueInfos is null. A deleted value alone does not mark the
                // row modified.
                if (OperatorAndValueInfos.Any(item => item.Value.State().EqualsAny(ObjectState.Added, ObjectState.Modified)))
                    return true;

                return false;
            }
        }

        public override string ToString()
        {
            return $"[{RuleConditionAttribute.ConditionNumber}] {AttributeName}";
        }


        #region RuleConditionAttribute wrappers for UI binding

        public int? ConditionNumber
        {
            get
            {
                return RuleConditionAttribute?.ConditionNumber;
            }
            set
            {
                RuleConditionAttribute.ConditionNumber = value;
                SendPropertyChanged(nameof(ConditionNumber));
            }
        }

        

        #endregion RuleConditionAttribute wrappers for UI binding
        

        /// <summary>
        /// This publicly available method allows triggering the RefreshOperatorAndValueInfos property change from e.g. a multiValue converter
        /// without requiring to the property be settable, which could be dangerous.
        /// </summary>
        public void RefreshOperatorAndValueInfos()
        {           
            // Lets bindings re-read the dictionary after its contents change in place, since
            // replacing the instance would not be noticed otherwise.
            SendPropertyChanged(nameof(OperatorAndValueInfos));
        }      

        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion PropertyChanged


        #region IDataErrorInfo for ConfiguratorConditionRow

        public string this[string columnName]
        {
            get
            {
                // No per-column errors are reported; all validation goes through Error.
                return null;
            }
        }
        public string Error
        {
            get
            {
                // Implement the property getter
                string errorCode = null;

                if (string.IsNullOrEmpty(AttributeName))
                {
                    // An empty or missing attribute name is checked first, so a row with no
                    // attribute never reaches the self-reference check.
                    errorCode = "MSG_MissingAttribute";
                }
                else if (AttributeName == AttributeNameOfRuleHeader)
                {
                    // A condition on the rule header's own attribute is rejected, since that rule
                    // would depend on its own result and loop.
                    errorCode = "MSG_CantUseAttributeInOwnLogic";
                }

                if (string.IsNullOrEmpty(errorCode))
                {
                    return null; // don't translate here!
                }
                else
                {
                    // Without a translation function, or if it returns null, the raw resource key
                    // is shown instead.
                    return _getTranslatedText?.Invoke(errorCode) ?? errorCode;
                }
            }
        }

        #endregion IDataErrorInfo for ConfiguratorConditionRow


        #region Helper function

        /// <summary>
        /// Executes the function provided in SetHelperFunctions to provide the AttributeName for the rule header of this LogicAssignment
        /// </summary>
        public string AttributeNameOfRuleHeader
        {
            get
            {
                // The header attribute name is cached after the first non-null result. A null
                // result is not cached, so the function is called again on the next read.
                if (_attributeNameOfRuleHeader != null)
                    return _attributeNameOfRuleHeader;

                if (_getRuleHeaderAttributeName != null)
                {
                    _attributeNameOfRuleHeader = _getRuleHeaderAttributeName();
                    return _attributeNameOfRuleHeader;
                }

                return null;
            }
        }

        public ConfiguratorAttribute ConfiguratorAttribute
        {
            get
            {
                // The looked-up attribute is cached until the AttributeName setter clears it. A
                // null lookup result is not cached and is retried on later reads.
                if (_configuratorAttribute != null)
                    return _configuratorAttribute;

                // No lookup is made for an empty name or before SetHelperFunctions has supplied a
                // lookup function. Null is returned in that case.
                if (!string.IsNullOrEmpty(AttributeName) && _getAttributeByName != null)
                {
                    _configuratorAttribute = _getAttributeByName(AttributeName);
                    return _configuratorAttribute;
                }

                return null;
            }
        }

        /// <summary>
        /// With no resolvable attribute, this and the two properties below report false.
        /// </summary>
        public bool IsConditionAttributeMultiselect => ConfiguratorAttribute?.IsMultiselect ?? false;

        public bool IsConditionAttributeNumeric => ConfiguratorAttribute?.IsNumericAttribute ?? false;

        public bool IsConditionAttributeString => ConfiguratorAttribute?.IsStringAttribute ?? false;

        #endregion Helper function


        /// <summary>
        /// Sets the helper functions used to translate UI resources and to look up the rule header attribute name and attributes
        /// </summary>
        /// <param name="getTranslatedText"></param>
        /// <param name="getRuleHeaderAttributeName"></param>
        /// <param name="getAttributeByName"></param>
        public void SetHelperFunctions(
            Func<string, string> getTranslatedText,
            Func<string> getRuleHeaderAttributeName, 
            Func<string, ConfiguratorAttribute> getAttributeByName)
        {
            // These functions are not data members, so they are lost on serialization and must be
            // set again on each deserialized row. Changing them does not clear values that are
            // already cached.
            _getTranslatedText = getTranslatedText;
            _getRuleHeaderAttributeName = getRuleHeaderAttributeName;
            _getAttributeByName = getAttributeByName;
        }
    }
}
