namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorLogic.ProposalServiceLogic
{
    /// <summary>
    /// How the structure item logic runs its pre-selection. The value goes where the validator takes the
    /// count of invalid attributes, so the pre-selection alone counts none.
    /// </summary>
    public enum StructureItemPreSelectionMode
    {
        JustStructureItemPreSelection = 0
    }
}
