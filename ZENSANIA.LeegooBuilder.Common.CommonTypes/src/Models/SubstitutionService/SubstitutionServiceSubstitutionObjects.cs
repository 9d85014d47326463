namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService
{
    /// <summary>
    /// Property paths the substitution parser solves (passed as SubstitutionParseParameters' property name);
    /// the description paths are computed from the dictionaries (SubstitutionRules).
    /// </summary>
    public static class SubstitutionServiceSubstitutionObjects
    {
        public const string ConfigurationItemSubstitutedDescription = "ConfigurationItem.SubstitutedDescription";
    }
}
