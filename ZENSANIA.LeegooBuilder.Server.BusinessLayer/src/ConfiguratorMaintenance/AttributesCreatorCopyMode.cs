namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.ConfiguratorMaintenance
{
    /// <summary>
    /// Modus der Übernahme von Idividuellem Attribut (Name beginnt mit z.B. @cf_) in den entsprechenden Konfigurator
    /// </summary>
    internal enum AttributesCreatorCopyMode
    {
        /// <summary>
        /// Nutzt die Attributedefinition als Vorlage und übernimmt sie in eine Attributedefinition.
        /// </summary>
        DefinitionToDefinition,

        /// <summary>
        /// Nutzt die Attributedefinition als Vorlage und übernimmt sie in den Konfigurator.
        /// </summary>
        DefinitionToConfigurator,

        /// <summary>
        /// Nutzt den alten Konfigurator als Vorlage und überträgt sie in den neuen.
        /// </summary>
        ConfiguratorToConfigurator
    }           
}
