/*
 * Serializable root object that carries the list of column views as a data contract.
 */
using System.Runtime.Serialization;

using ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses.ConfigurationCalculationDataColumns;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfigurationCalculationDataClasses;

[DataContract]
public class ConfigurationCalculationData
{
    /// <summary>
    /// Initialisiert eine neue Instanz der <see cref="ConfigurationCalculationData" />-Klasse
    /// </summary>
    public ConfigurationCalculationData()
    {
        // Starts empty so that a newly built instance never has null Views. Data contract
        // deserialization does not run constructors, so a deserialized instance gets null if the
        // member is absent.
        Views = [];
    }

    [DataMember]
    public List<ConfigurationCalculationDataColumnView> Views { get; set; }
}
