namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Constants
{
    /// <summary>
    /// The view a configuration tree is shown in.
    /// </summary>
    public enum ConfigurationTreeContext
    {
        Configurator,
        Calculation,
        PriceList,
        Documents
    }
}
