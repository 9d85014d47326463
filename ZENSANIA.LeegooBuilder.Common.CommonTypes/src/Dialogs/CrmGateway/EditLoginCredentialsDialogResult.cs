namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Dialogs.CrmGateway
{
    /// <summary>
    /// How the login credentials dialog was closed.
    /// </summary>
    public enum EditLoginCredentialsDialogResult
    {
        Ok,
        Cancel
    }
}
