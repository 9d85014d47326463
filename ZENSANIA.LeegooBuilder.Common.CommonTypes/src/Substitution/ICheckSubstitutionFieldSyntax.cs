using System.Collections.Generic;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
{
    /// <summary>
    /// Interface für das BaseClassProject um Versionsverwechslung im ProjectBaseClasses zu vermeiden.
    /// </summary>
    public interface ICheckSubstitutionFieldSyntax
    {
        /// <summary>
        /// Building of the check dictionary at the beginning of the document creation.
        /// </summary>
        /// <param name="customDefinitionsContainerClass"></param>
        /// <returns></returns>
        Dictionary<string, string> LoadFieldSyntaxCheck(ICustomDefinitionsContainerClass customDefinitionsContainerClass);

        /// <summary>
        /// (Can be uses in a method or in a method line)
        /// In this method should enter every single field at the beginning of creating a document.
        /// At every field should be a regular expression entered. The regular expression must match with the format of the field.
        ///[CAUTION: Use whitespace in the field and not in the regular expression.] 
        /// </summary>
        /// <param name="field"></param>
        string FieldSyntaxCheckMethode(string field, ICustomDefinitionsContainerClass customDefinitionsContainerClass);

    } // interface ICheckSubstitutionFieldSyntax 
} // namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution
