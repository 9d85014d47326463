namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Configurations;

/// <summary>
/// Values of a component document's edit status (ComponentDocument.EditStatus, column BASTATUS).
/// Saved is the edited-and-checked state, the same value as ComponentTextStatus.Fixed that the
/// component texts of the older generator modes use for the same decision.
/// </summary>
public static class EditStatus
{
    public const int Saved = 1;
}
