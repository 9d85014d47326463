/*
 * A data contract pairing a name with a MathParserExpressionType. ToString returns Name, and the
 * unserialized Description returns the enum member's name.
 */
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants;
using System.Runtime.Serialization;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    [DataContract]
    public class MathParserExpressionInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public MathParserExpressionType ExpressionType { get; set; }

        public override string ToString()
        {
            return Name;
        }

        public string Description => ExpressionType.ToString();
    }
}
