namespace ZENSANIA.LeegooBuilder.Common.DataTransferObjects.CustomLocalisation
{
    
    /// <summary>
    /// Type of the term
    /// </summary>
    public enum TermType
    {
        /// <summary>
        /// Currently available in application
        /// </summary>
        DefaultTerm =0,
        /// <summary>
        /// Term currently available in repository
        /// </summary>
        CustomizedTerm =1,
        /// <summary>
        /// Term currently available in plugin/
        /// </summary>
        PluginTerm =2,
        // names CustomLocalisationService uses for the same types
        Localisation = DefaultTerm,
        CustomLocalisation = CustomizedTerm,
        PluginLocalisation = PluginTerm
    }
}
