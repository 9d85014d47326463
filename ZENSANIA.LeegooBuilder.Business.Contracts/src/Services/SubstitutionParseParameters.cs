using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService;

namespace ZENSANIA.LeegooBuilder.Business.Contracts.Services
{
    /// <summary>
    /// Input of ISubstitutionService.TryParse: the objects to start from and the property path to solve
    /// (e.g. "ConfigurationItem.VKField.F1"). Null LanguageOptions means the login language.
    /// </summary>
    public class SubstitutionParseParameters
    {
        public SubstitutionParseParameters(SubstitutionStartObjects startObjects, string fullyQualifiedPropertyName)
        {
            StartObjects = startObjects;
            FullyQualifiedPropertyName = fullyQualifiedPropertyName;
        }

        public SubstitutionStartObjects StartObjects { get; set; }

        public string FullyQualifiedPropertyName { get; set; }

        public LanguageOptions LanguageOptions { get; set; }

        /// <summary>No SysCode values are substituted; overrules the syscode part of the property name.</summary>
        public bool DoNotSubstituteSysCode { get; set; }

        public bool UseInheritance { get; set; }
    }
}
