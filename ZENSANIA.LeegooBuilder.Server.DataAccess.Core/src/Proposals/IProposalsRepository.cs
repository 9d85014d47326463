namespace ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals
{
    using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
    using global::System;
    using global::System.Collections.Generic;

    /// <summary>
    /// Defines the methods, properties and events for the Proposals repository objects.
    /// </summary>
    public interface IProposalsRepository : IBaseRepository
    {
        /// <summary>
        /// Daten aus der Proposals-Tabelle mit angegebener ProposalID
        /// </summary>
        /// <returns></returns>
        Proposal LoadByProposalID(string proposalID);

        /// <summary>
        /// Ladet alle Proposal-Headerdaten.
        /// </summary>
        /// <param name="currentUser"></param>
        /// <param name="listProposalUserRightEnums"></param>
        /// <returns></returns>
        Proposals LoadHeaders(LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums);

        /// <summary>
        /// Lädt die Headerdaten aller Angebote mit passende ProjectID.
        /// </summary>
        Proposals LoadHeadersByProjectID(Guid? projectID, LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums);

        /// <summary>
        /// Get proposals of specific proposalIDs.
        /// </summary>
        Proposals GetProposals(List<Guid> proposalIds, LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums);

        /// <summary>
        /// Lädt die Headerdaten mit Filter im Quickstart Wizard für abgeschlossene Projekte.
        /// </summary>
        Proposals LoadHeadersByFilterConditions(Dictionary<string, object> filterConditions);

        /// <summary>
        /// Loads the configuration and its configurator versions for a proposal.
        /// </summary>
        void LoadConfiguration(Proposal proposal);

        /// <summary>
        /// Loads the companies for a proposal.
        /// </summary>
        void LoadCompanies(Proposal proposal, LoadCompaniesSet companiesSet);

        /// <summary>
        /// Loads the proposal custom definitions
        /// </summary>
        void LoadCustomDefinitionValues(Proposal proposal);

        /// <summary>
        /// Loads the persons for a proposal.
        /// </summary>
        void LoadPersons(Proposal proposal, LoadPersonsSet personsSet);

        /// <summary>
        /// Loads the lbusers for a proposal.
        /// </summary>
        void LoadLBUsers(Proposal proposal, LoadLBUsersSet personsSet);

        /// <summary>
        /// This overload takes a FilterQuery as well as the user and rights, and it returns
        /// ProposalsResponse instead of Proposals. The other LoadHeaders overload takes no filter.
        /// Callers switching between the two must handle the different return type.
        /// </summary>
        ProposalsResponse LoadHeaders(FilterQuery filterProposal, LBUser currentUser, List<LoadProposalUserRightEnums> listProposalUserRightEnums = null);

        /// <summary>
        /// Load proposal by ExternalID
        /// </summary>
        /// <param name="externalID"></param>
        /// <returns></returns>
        Proposal GetProposalByExternalID(string externalID);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        Proposal LoadByPrimaryKey(Guid primaryKey);

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        Proposal LoadByPrimaryKey(Guid primaryKey, bool isQueryControlFields);

        /// <summary>
        /// Saves the changes for the specified object.
        /// </summary>
        CoreErrorInfo Save(Proposal proposal);

        /// <summary>
        /// Saves the changes.
        /// </summary>
        CoreErrorInfo Save(IList<Proposal> proposal);
    }
}
