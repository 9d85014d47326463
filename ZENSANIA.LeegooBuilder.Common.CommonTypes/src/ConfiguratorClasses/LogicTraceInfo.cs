/*
 * A data contract holding a description, optional validity and relevance flags, and an expression
 * both as written and after substitution.
 */
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    [DataContract]
    public class LogicTraceInfo
    {
        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool? IsValid { get; set; }

        [DataMember]
        public bool? IsRelevant { get; set; }

        [DataMember]
        public string Expression { get; set; }

        [DataMember]
        public string SubstitutedExpression { get; set; }
    }
}
