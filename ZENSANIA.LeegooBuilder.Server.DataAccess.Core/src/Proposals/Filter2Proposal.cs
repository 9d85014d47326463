namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using global::System;



    using global::System.Runtime.Serialization;

    /// <summary>
    /// Wird verwendet um nach Angeboten in der Datenbank zu suchen.
    /// </summary>
    [DataContract]
    public class Filter2Proposal : FilterQuery
    {
        /// <summary>
        /// Interne Angebots ID.
        /// </summary>
        [DataMember]
        [FilterQueryClause(DbField = "KONFIG_BELEG_ID", DbTable = "", EqualityOperator = EqualityOperatorType.Equal, LogicalOperator = LogicalOperatorType.None)]
        public Guid InternalProposalID { get => _internalProposalID; set { _internalProposalID = value; RaisePropertyChanged(nameof(this.InternalProposalID)); } }

        /// <summary>
        /// Guid is not nullable, so an unset filter still carries Guid.Empty as its value.
        /// </summary>
        private Guid _internalProposalID;
    }
}
