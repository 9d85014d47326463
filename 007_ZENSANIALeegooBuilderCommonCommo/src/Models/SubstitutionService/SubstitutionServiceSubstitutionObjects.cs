namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Models.SubstitutionService
{
    /// <summary>
    /// What a substitution run produces, passed with its start objects to the substitution parser.
    /// </summary>
    public enum SubstitutionServiceSubstitutionObjects
    {
        ConfigurationItemSubstitutedDescription
    }
}
