namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.Constants
{
    /// <summary>
    /// Indicates the uses of the information text
    /// initially used to pass through the behavior to 3D-Models in ProductConfigurationExport
    /// </summary>
    [IsScriptRelevant]
    public enum InformationTextStatus
    {
        /// <summary>
        /// Zero is None, the value of an unset field.
        /// </summary>
        None=0,
        Existing=1,
        Important=2
    }
}
