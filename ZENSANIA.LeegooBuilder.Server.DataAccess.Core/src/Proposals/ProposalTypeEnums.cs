namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;
    using global::System;

    /// <summary>
    /// Enumeration with the values of proposaltype-bitfield
    /// </summary>
    [IsScriptRelevant]
    public static class ProposalTypeEnums
    {
        /// <summary>
        /// Valid values are: Offer, Order or Template
        /// </summary>
        [Flags]
        [IsScriptRelevant]
        public enum ProposalType
        {
            /// <summary>
            /// Value of Offer-ProposalType
            /// </summary>
            Offer = 1,

            /// <summary>
            /// Value off ChangingOrderSystem-ProposalType
            /// </summary>
            ChangingOrder = 994,

            /// <summary>
            /// Value off OrderSystem-ProposalType
            /// </summary>
            Order = 995,

            /// <summary>
            /// Value off StornoSystem-ProposalType
            /// </summary>
            Storno = 996,

            /// <summary>
            /// Value off OlddataValidSystem-ProposalType
            /// </summary>
            OlddataValid = 997,

            /// <summary>
            /// Value off OlddataCanceledSystem-ProposalType
            /// </summary>
            OlddataCanceled = 998,

            /// <summary>
            /// Value of TemplateSystem-ProposalType
            /// </summary>
            Template = 999
        }
    }
}
