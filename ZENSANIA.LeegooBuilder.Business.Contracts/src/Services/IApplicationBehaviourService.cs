/*
 * Declares the application-behaviour service that scripts reach through IScriptContext and
 * ScriptContextBase. It offers two operations: returning string values for one configuration tree
 * node within a proposal, and reading the customer id stored in the database.
 */
using ZENSANIA.DataTransfer;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes;
// using ZENSANIA.LeegooBuilder.Common.CommonTypes.Configurator;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Api.Configurator.Configurator;
// using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.AttributeGridItem;
using ZENSANIA.LeegooBuilder.Server.CrmGateway.CrmGatewayCommonTypes;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.AttributeDefinitions;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Complements;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configuration;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Configurator;
// using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ConstructionKits;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ElementClasses;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.ProductGroups;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.System;
// using static ZENSANIA.LeegooBuilder.Common.CommonTypes.EventTypes.CrmProcessSynchronizationEventDelegate;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Has no members beyond the two methods below; IScriptContext and ScriptContextBase each hold
    /// it as a single service property.
    /// </summary>
    public interface IApplicationBehaviourService
    {
        #region methods

        /// <summary>
        /// Receives the proposal and the TreeStructureItem node that wraps the ConfigurationItem,
        /// rather than the bare item. The values come back as a sequence of strings.
        /// </summary>
        IEnumerable<string> GetAoSelectValues(Proposal proposal, TreeStructureItem<ConfigurationItem> configurationItem);

        /// <summary>
        /// Returns the customer id from the database, if any, otherwise null.        
        /// </summary>  
        Guid? ReadCustomerIdFromDatabase();
        #endregion
    }
}
