using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents Configurator object search settings.
    /// </summary>
    [DataContract]
    public class ConfiguratorObjectSearchSettings
    {
        /// <summary>
        /// The search all expression
        /// </summary>
        public static readonly string SearchAllExpression = "*";

        /// <summary>
        /// Gets or sets the configurator version.
        /// </summary>
        /// <value>
        /// The configurator version.
        /// </value>
        [DataMember]
        public string ConfiguratorVersion { get; set; }


        /// <summary>
        /// Gets or sets the Configurator release status.
        /// </summary>
        [DataMember]
        public ConfiguratorReleaseStatus? ConfiguratorReleaseStatus { get; set; }

        /// <summary>
        /// Gets or sets the name of the attribute.
        /// </summary>
        /// <value>
        /// The name of the attribute.
        /// </value>
        [DataMember]
        public string AttributeName { get; set; }

        /// <summary>
        /// Gets or sets the value of the attribute.
        /// </summary>
        /// <value>
        /// The value of the attribute.
        /// </value>
        [DataMember]
        public string AttributeValue { get; set; }

        /// <summary>
        /// Gets or sets the name of the formula.
        /// </summary>
        /// <value>
        /// The name of the formula.
        /// </value>
        [DataMember]
        public string FormulaName { get; set; }

        /// <summary>
        /// Gets or sets the name of the query.
        /// </summary>
        /// <value>
        /// The name of the query.
        /// </value>
        [DataMember]
        public string QueryName { get; set; }



        /// <summary>
        /// Gets or sets the logic type.
        /// </summary>
        /// <value>
        /// The logic type.
        /// </value>
        [DataMember]
        public RuleHeaderLogicType? LogicType { get; set; }


        /// <summary>
        /// Gets or sets the creator ID.
        /// </summary>
        /// <value>
        /// The creator ID.
        /// </value>
        [DataMember]
        public Guid? CreatorID { get; set; }

        /// <summary>
        /// Gets or sets the create date from.
        /// </summary>
        /// <value>
        /// The create date from.
        /// </value>
        [DataMember]
        public DateTime? CreateDateFrom { get; set; }

        /// <summary>
        /// Gets or sets the create date to.
        /// </summary>
        /// <value>
        /// The create date to.
        /// </value>
        [DataMember]
        public DateTime? CreateDateTo { get; set; }

        /// <summary>
        /// Gets or sets the modifier ID.
        /// </summary>
        /// <value>
        /// The modifier ID.
        /// </value>
        [DataMember]
        public Guid? ModifierID { get; set; }

        /// <summary>
        /// Gets or sets the modify date from.
        /// </summary>
        /// <value>
        /// The modify date from.
        /// </value>
        [DataMember]
        public DateTime? ModifyDateFrom { get; set; }

        /// <summary>
        /// Gets or sets the modify date to.
        /// </summary>
        /// <value>
        /// The modify date to.
        /// </value>
        [DataMember]
        public DateTime? ModifyDateTo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [include own attribute rules] should be included.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include own attribute rules]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool MustIncludeOwnAttributeRules { get; set; }


        /// <summary>
        /// Gets or sets the name of the configurator script.
        /// </summary>
        /// <value>
        /// The name of the configurator script.
        /// </value>
        [DataMember]
        public string ConfiguratorScriptName { get; set; }

        /// <summary>
        /// Gets the ConfiguratorScriptSearchExpression.
        /// </summary>
        /// <value>
        /// The ConfiguratorScriptSearchExpression.
        /// </value>
        public string ConfiguratorScriptSearchExpression
        {
            // The expression is a text fragment matched against rule text, so it ends without a
            // closing parenthesis.
            get
            {
                // Null or empty name yields null, which means no script search.
                if (!string.IsNullOrEmpty(ConfiguratorScriptName))
                {
                    // The wildcard "*" drops the name, so any Execute call matches.
                    if (ConfiguratorScriptName == SearchAllExpression)
                    {
                        return "Execute(";
                    }
                    else
                    {
                        // For example, the name "Calc" gives "Execute(Calc", which also matches
                        // scripts whose names start with "Calc".
                        return "Execute(" + ConfiguratorScriptName;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has no configurator object names to search in rules.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has no configurator object names; otherwise, <c>false</c>.
        /// </value>
        public bool HasNoConfiguratorObjectNames
        {
            // Release status, logic type, version and the creator or date filters are not checked
            // here; only the four name fields count, and AttributeValue is ignored.
            get
            {
                return (string.IsNullOrEmpty(AttributeName) && (string.IsNullOrEmpty(FormulaName) && string.IsNullOrEmpty(QueryName) && string.IsNullOrEmpty(ConfiguratorScriptName)));
            }               
        }

    }
}
