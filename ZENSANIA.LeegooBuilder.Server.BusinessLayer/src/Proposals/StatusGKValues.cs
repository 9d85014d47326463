namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Proposals;

/// <summary>
/// Values of a proposal's StatusGK code; a newly created proposal is in progress.
/// </summary>
public enum StatusGKValues
{
    InProgress = 2
}
