namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// The view a navigation goes to.
    /// </summary>
    public enum NavigationTargets
    {
        ProjectAndProposalView,
        ConfiguratorView,
        CalculationView,
        DocumentsView,
        DocumentGeneratorView
    }
}
