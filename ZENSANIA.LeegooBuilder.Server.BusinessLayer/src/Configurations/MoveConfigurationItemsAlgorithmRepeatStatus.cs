namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

/// <summary>
/// Tells ConfigurationService.MoveConfigurationItemsAsync whether to run another move step.
/// </summary>
public enum MoveConfigurationItemsAlgorithmRepeatStatus
{
    Repeat,
    Break
}
