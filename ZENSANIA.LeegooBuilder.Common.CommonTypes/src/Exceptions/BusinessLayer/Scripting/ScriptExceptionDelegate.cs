using ZENSANIA.LeegooBuilder.Server.DataAccess.Core.Proposals;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Exceptions.BusinessLayer.Scripting;

/// <summary>
/// Delegate that informs the scripting framework about an exception that has occured in a script.
/// </summary>
/// <param name="e">Exception that was catched.</param>
/// <param name="newProposal">State of the proposal.</param>
public delegate void ScriptExceptionDelegate(Exception e, Proposal newProposal);
