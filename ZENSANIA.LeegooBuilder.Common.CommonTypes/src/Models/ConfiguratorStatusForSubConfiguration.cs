namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models
{
    /// <summary>
    /// State of a configurator run that creates a sub configuration.
    /// </summary>
    public enum ConfiguratorStatusForSubConfiguration
    {
        Normal,
        ContinueRun,
        Questioning,
        StoppedByUser,
        AbortedDueToError,
        AbortedForOpenConfigurator,
        NoConfigurationCreated,
        PrerequisitesNotSatisfied
    }
}
