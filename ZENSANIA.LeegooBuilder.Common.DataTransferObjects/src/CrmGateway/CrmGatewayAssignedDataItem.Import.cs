using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    public partial class CrmGatewayAssignedDataItem
    {
        /// <summary>
        /// The CRM value as it goes into the local system: the external item's value through the value converter.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public string FinalValue => ValueConverter != null ? ValueConverter.Convert(ExternalItem?.DataValue) : ExternalItem?.DataValue;

        /// <summary>
        /// The local data item that receives the value; made from the internal path and <see cref="FinalValue"/>
        /// when the assignment was loaded without it.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public CrmGatewayLeegooBuilderDataItem CrmGatewayDataItem => InternalItem ??= new CrmGatewayLeegooBuilderDataItem
        {
            FullyQualifiedPropertyName = InternalItemFullyQualifiedPropertyName,
            PropertyName = InternalItemFullyQualifiedPropertyName?.Split('.').Last(),
            DataValue = FinalValue
        };

        /// <summary>
        /// The node of the local data model: project fields ("LeegooBuilderDataModel.Project..."), the project data
        /// reached through the proposal ("LeegooBuilderDataModel.Proposal.Project...") or the proposal's own fields.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public DataModelNode DataModelNode
        {
            get
            {
                var path = InternalItemFullyQualifiedPropertyName?.Split('.') ?? Array.Empty<string>();
                if (path.Length > 1 && path[1].Equals("Project", StringComparison.InvariantCultureIgnoreCase))
                    return DataModelNode.LeegooProjektfelder;
                if (path.Length > 3 && path[2].Equals("Project", StringComparison.InvariantCultureIgnoreCase))
                    return DataModelNode.LeegooProjektAngebotdaten;
                return DataModelNode.LeegooBuilderAngebote;
            }
        }

        /// <summary>
        /// The local property the assignment writes into (known once the project's or proposal's property cache was built).
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public CrmGatewayPropertyInfo PropertyInfo => CrmGatewayPropertyInfo.Find(InternalItemFullyQualifiedPropertyName);

        /// <summary>
        /// Class that holds the local property.
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public string ClassName => PropertyInfo?.ClassName;
    }
}
