using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents Configurator translation information.
    /// </summary>
    [DataContract]
    public class ConfiguratorTranslationInfo: INotifyPropertyChanged
    {

        private string _descriptionTargetLanguage;

        /// <summary>
        /// Gets or sets the target language description.
        /// </summary>
        /// <value>
        /// The target language description.
        /// </value>
        [DataMember]
        public string DescriptionTargetLanguage
        {
            get { return _descriptionTargetLanguage; }
            set
            {
                // The flag only turns on here and is never reset in this class, so restoring the
                // old text still leaves it marked modified.
                if (_descriptionTargetLanguage != value)
                {
                    // Assigning during deserialization also sets the flag when the value differs
                    // from null.
                    this.IsDescriptionTargetLanguageModified = true;
                }
                _descriptionTargetLanguage = value;

                // The event is raised on every assignment, even when the value is unchanged.
                this.SendPropertyChanged(nameof(DescriptionTargetLanguage));
            }
        }


        /// <summary>
        /// Gets or sets the type of the translation.
        /// </summary>
        /// <value>
        /// The type of the translation.
        /// </value>
        [DataMember]
        public ConfiguratorTranslationType TranslationType { get; set; }

        /// <summary>
        /// Gets or sets the configurator ID for which the translation should be done.
        /// </summary>
        /// <value>
        /// The configurator ID for which the translation should be done.
        /// </value>
        [DataMember]
        public Guid? ConfiguratorID { get; set; }

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        /// <value>
        /// The name of the object.
        /// </value>
        [DataMember]
        public string ObjectName { get; set; }

        /// <summary>
        /// Gets or sets the basic language description.
        /// </summary>
        /// <value>
        /// The basic language description.
        /// </value>
        [DataMember]
        public string DescriptionBasicLanguage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ConfiguratorTranslationInfo"/> is modified.
        /// </summary>
        /// <value>
        ///   <c>true</c> if modified; otherwise, <c>false</c>.
        /// </value>
        public bool IsDescriptionTargetLanguageModified { get; set; }

        /// <summary>
        /// Gets or sets the configurator version number.
        /// </summary>
        /// <value>
        /// The configurator version number.
        /// </value>
        [DataMember]
        public string ConfiguratorVersionNumber { get; set; }


        /// <summary>
        /// Gets or sets the rule number.
        /// </summary>
        /// <value>
        /// The rule number.
        /// </value>
        [DataMember]
        public int? RuleNumber { get; set; }


        /// <summary>
        /// Gets or sets the reference object ID.
        /// </summary>
        /// <value>
        /// The reference object ID.
        /// </value>
        /// <remarks>
        /// For attributes and formulas this property has always to be set.
        /// For attribute values this property is ignored.
        /// </remarks>
        [DataMember]
        public Guid? ReferenceObjectID { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether this translation comes from an attribute.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is from source attribute; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsFromSourceAttribute { get; set; }


        /// <summary>
        /// Occurs when [property changed].
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            // Handlers are kept in a private field so raising goes only through
            // SendPropertyChanged.
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }
        event PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Sends the property changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void SendPropertyChanged(string propertyName = null)
        {
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Gets a value indicating whether this instance has empty target description.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has empty target description; otherwise, <c>false</c>.
        /// </value>
        public bool HasEmptyTargetDescription
        {
            get
            {
                // Only null or empty counts; whitespace counts as a description.
                return String.IsNullOrEmpty(DescriptionTargetLanguage);
            }
        }

        /// <summary>
        /// Gets the text for the configurator version.
        /// </summary>
        /// <value>
        /// The configurator version text.
        /// </value>
        public string ConfiguratorVersionText
        {
            get
            {
                if (RuleNumber.HasValue)
                {
                    // Rule number -1 stands for the ELSE rule.
                    if (RuleNumber == -1)
                    {
                        return ConfiguratorVersionNumber + " (ELSE)";
                    }
                    else
                    {
                        // For example, version "2.1" with rule 5 gives "2.1 (5)".
                        return $"{ConfiguratorVersionNumber} ({RuleNumber})";
                    }
                }
                else
                {
                    return ConfiguratorVersionNumber;
                }
            }
        }


    }
}
