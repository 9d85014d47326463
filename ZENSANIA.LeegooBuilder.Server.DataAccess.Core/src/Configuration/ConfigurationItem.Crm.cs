using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration
{
    public partial class ConfigurationItem
    {
        /// <summary>
        /// Calculation block of the item (4: post-calculation cost item, which the CRM import copies between proposals).
        /// No column stores it; it lives with the item in memory.
        /// </summary>
        [DataMember]
        public int? CalculationBlockType { get; set; }
    }
}
