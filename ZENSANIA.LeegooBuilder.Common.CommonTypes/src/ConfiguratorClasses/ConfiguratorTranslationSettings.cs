using System;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ConfiguratorClasses
{
    /// <summary>
    /// Represents settings for the configurator translation.
    /// </summary>
    public class ConfiguratorTranslationSettings
    {
        /// <summary>
        /// Gets or sets the target language.
        /// </summary>
        /// <value>
        /// The target language.
        /// </value>
        public string TargetLanguage { get; set; }

        /// <summary>
        /// Gets or sets the configurator ID.
        /// </summary>
        /// <value>
        /// The configurator ID.
        /// </value>
        public Guid? ConfiguratorID { get; set; }


        /// <summary>
        /// Gets or sets the search basic language description, or a mask with a *.
        /// </summary>
        /// <value>
        /// The search basic language description.
        /// </value>
        public string SearchBasicLanguageDescription { get; set; }

        /// <summary>
        /// Gets or sets the search target language description, or a mask with a *.
        /// </summary>
        /// <value>
        /// The search target language description.
        /// </value>
        public string SearchTargetLanguageDescription { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use translation objects with only empty target language descriptions.
        /// In this case the SearchTargetLanguageDescription field is ignored.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use only empty target language descriptions]; otherwise, <c>false</c>.
        /// </value>
        public bool UseOnlyEmptyTargetLanguageDescriptions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to include configurator data cards. 
        /// </summary>
        /// <value>
        ///   <c>true</c> if [include configurator data cards]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeConfiguratorDataCards { get; set; }
    }
}
