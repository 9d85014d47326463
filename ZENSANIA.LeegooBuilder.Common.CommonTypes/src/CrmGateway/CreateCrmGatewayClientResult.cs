using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.Interfaces;

namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes
{
    /// <summary>
    /// The client created by <see cref="CrmGatewayClientBase.CreateClient"/>, or why none was.
    /// </summary>
    public class CreateCrmGatewayClientResult
    {
        public ICrmGatewayClient Client { get; set; }

        public string ErrorMessage { get; set; }

        public bool HasErrors => Client == null;
    }
}
