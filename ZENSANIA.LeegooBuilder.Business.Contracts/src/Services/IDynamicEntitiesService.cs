using ZENSANIA.LeegooBuilder.Common.CommonTypes.Interfaces;
using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;
using System;
using System.Collections.Generic;
using System.Reflection;
using ZENSANIA.DataTransfer.DTO.Common;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Contract for the runtime-compiled assembly that holds entities generated from the database
    /// structure.
    /// </summary>
    public interface IDynamicEntitiesService
    {
        /// <summary>
        /// Ensures that an instance of the assembly containing the generated database entities is created. 
        /// Recompiles if necessary.
        /// </summary>
        object EnsureInstanceIsCreated(bool skipRecompile);

        /// <summary>
        /// Writable flag that records whether creating the dynamic entities failed.
        /// </summary>
        bool ErrorCreatingDynamicEntities { get; set; }

        /// <summary>
        /// Gets the single instance of the assembly containing the generated database entities.
        /// </summary>
        object GetDynamicEntityInstance();

        Assembly GetDynamicEntityAssembly();

        /// <summary>
        /// forceInitialize defaults to true.
        /// </summary>
        string GetAssemblyFileName(bool forceInitialize = true);

        bool AssemblyHasJustBeenUpdated();

        string GetLatestCalculatedHashCode();

        List<string> GetDynamicEntitiesDbSetClasses();

        /// <summary>
        /// The new assembly is returned through newAssembly, and the result tells whether an update
        /// took place; setting reReadDataStructureFromServer reads the structure from the server
        /// again.
        /// </summary>
        bool UpdateIfNeccessary(string latestHashCode, out Assembly newAssembly, bool reReadDataStructureFromServer = false);

        string GetDbStructureHashCodeTerm();

        bool IsAssemblyIsReadyToUse();

        void EnsureAssemblyIsReadyToUse();

        /// <summary>
        /// This overload returns the instances for one entity name, unlike the parameterless
        /// overload, which returns the single assembly instance.
        /// </summary>
        IEnumerable<object> GetDynamicEntityInstance(string entityName);

        /// <summary>
        /// konfigBaseChanges maps source ids to destination ids so copied rows can be linked to the
        /// destination proposal.
        /// </summary>
        void CopyDynamicTables(IIdentityService identityService, Proposal sourceProposal, Proposal destinationProposal, Dictionary<Guid, Guid> konfigBaseChanges);

        Type GetType(string typeName);

        /// <summary>
        /// Invalidates the current assembly and reports the outcome as an OperationResult.
        /// </summary>
        OperationResult Invalidate();
    }
}
