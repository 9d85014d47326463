namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// The view a navigation starts from.
    /// </summary>
    public enum NavigationSource
    {
        Unknown,
        ProjectAndProposalView,
        ConfiguratorView,
        CalculationView,
        DocumentsView,
        ElementsView,
        CompaniesView,
        ProgramEvent
    }
}
