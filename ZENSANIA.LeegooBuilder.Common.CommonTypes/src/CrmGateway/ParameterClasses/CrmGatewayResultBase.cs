namespace ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes.ParameterClasses
{
    /// <summary>
    /// Outcome of a call to a CRM gateway client: success, error text and the time it took.
    /// </summary>
    public abstract class CrmGatewayResultBase
    {
        protected CrmGatewayResultBase()
        {
            Successful = true;
        }

        protected CrmGatewayResultBase(bool successful, DateTime startTime, string errorMessage)
        {
            Successful = successful;
            ErrorMessage = errorMessage;
            ProcessingTime = Convert.ToInt32((DateTime.Now - startTime).TotalMilliseconds);
        }

        public bool Successful { get; set; }

        public bool HasErrors => !Successful || !string.IsNullOrEmpty(ErrorMessage);

        public string ErrorMessage { get; set; }

        /// <summary>
        /// Milliseconds the call took.
        /// </summary>
        public int ProcessingTime { get; set; }
    }
}
