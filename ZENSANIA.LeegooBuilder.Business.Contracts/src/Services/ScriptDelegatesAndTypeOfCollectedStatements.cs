/*
 * Declares the delegate signatures for starting a script compile and for reporting a script's
 * exception. Also declares the kinds of statements that services collect.
 */
using System;
using ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomScripts;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    public delegate void StartCompilingDelegate(CustomScriptDto script);

    public delegate void OnScriptExceptionRaisedDelegate(CustomScriptDto customScriptVersion, Exception exception);


    public enum TypeOfCollectedStatements
    {
        /// <summary>
        /// Implicit values are Project 0, Proposal 1 and ConfigurationItem 2. Configuration,
        /// TransferTables and UpdateDateLastChanged all equal 2, and SqlSave equals 1, so they
        /// cannot be told apart at runtime.
        /// </summary>
        Project,
        Proposal,
        ConfigurationItem,
        // names the services use: the configuration-item statements (copy, delete) and the proposal save
        Configuration = ConfigurationItem,
        TransferTables = ConfigurationItem,
        UpdateDateLastChanged = ConfigurationItem,
        SqlSave = Proposal
    }
}
