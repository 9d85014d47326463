namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway
{
    /// <summary>
    /// Definition of what should happen after an import has been completed
    /// </summary>
    [IsScriptRelevant]
    public enum CrmAfterImportAction
    {
        /// <summary>
        /// Do nothing
        /// </summary>
        DoNothing = 0,
        /// <summary>
        /// Bring windows to front
        /// </summary>
        BringToFront = 1,
        /// <summary>
        /// Open configuration editor
        /// </summary>
        OpenConfigurationEditor =2,
        /// <summary>
        /// Open configurator
        /// </summary>
        OpenConfigurator =3,
    }
}
