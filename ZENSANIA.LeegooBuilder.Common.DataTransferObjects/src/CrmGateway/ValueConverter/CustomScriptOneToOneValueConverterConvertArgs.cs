namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CrmGateway.ValueConverter
{
    /// <summary>
    /// Arguments holder
    /// </summary>
    public class CustomScriptOneToOneValueConverterConvertArgsBase
    {
        /// <summary>
        /// InputValue
        /// </summary>
        public string InputValue { get; set; }
    }

    /// <summary>
    /// Arguments holder
    /// </summary>
    public class CustomScriptOneToOneValueConverterConvertArgs : CustomScriptOneToOneValueConverterConvertArgsBase
    {
    }
}
