namespace ZENSANIA.Text;

/// <summary>
/// Keys of the user-facing texts. The server only passes the key on (callers take nameof);
/// the client looks the text up in its own localisation, so each key reads as itself here.
/// </summary>
public static class Translation
{
    public static string NoProjectSelected => nameof(NoProjectSelected);
    public static string NotAllowedToDeleteProject => nameof(NotAllowedToDeleteProject);
    public static string NotAllowedToEditProject => nameof(NotAllowedToEditProject);
    public static string NotAllowedToRemoveLockProject => nameof(NotAllowedToRemoveLockProject);
    public static string NotAllowedToViewProject => nameof(NotAllowedToViewProject);
    public static string ProjectIsLocked => nameof(ProjectIsLocked);
    public static string ProjectNotLocked => nameof(ProjectNotLocked);
}
