/*
 * A data contract reporting counts of deleted attribute values, corrected condition values and
 * corrected assignments, plus error info. HasChanges is true when any count is positive; ErrorInfo
 * does not affect it.
 */
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    [DataContract]
    public class NumericAttributeStringValuesCorrectionResult
    {
        [DataMember]
        public int DeletedAttributeValueCount { get; set; }
        [DataMember]
        public int CorrectedConditionValueCount { get; set; }
        [DataMember]
        public int CorrectedAssignmentCount { get; set; }

        [DataMember]
        public CoreErrorInfo ErrorInfo { get; set; }

        public bool HasChanges => DeletedAttributeValueCount > 0 || CorrectedConditionValueCount > 0 || CorrectedAssignmentCount > 0;
    }
}
