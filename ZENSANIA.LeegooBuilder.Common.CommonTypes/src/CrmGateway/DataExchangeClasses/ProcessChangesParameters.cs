using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway;

namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.DataExchangeClasses
{
    /// <summary>
    /// The changes an export sends to the CRM system: properties, components and documents.
    /// </summary>
    public class ProcessChangesParameters
    {
        public CrmDataUpdateProperties Properties { get; set; }

        public List<CrmObject> Components { get; set; }

        public List<CrmDocument> Documents { get; set; }
    }
}
