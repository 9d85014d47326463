using System.Collections.Generic;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Business.Contracts.Services;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Substitution;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.Substitution
{
    /// <summary>
    /// Funktionalität der Syntaxprüfung transitorischer Substitutionfelder.
    /// Die tatsächlichen Substitutionsfelder sind in der Datenbank und hier ist das nicht wirklich überprüfbar.
    /// </summary>
    public interface ICheckSubstitutionFieldSyntax
    {
        /// <summary>
        /// Supplies the custom definitions that are used when fields are checked.
        /// </summary>
        ICustomDefinitionsContainer CustomDefinitionsContainer { get; }

        /// <summary>
        /// API: Ermittelt die verfügbaren Substitutionsfelder und prüft ob das Syntaxformat der Substitutionsfelder korrekt ist.
        /// </summary>
        /// <returns></returns>

        Dictionary<string, string> LoadFieldSyntaxCheck();

        /// <summary>
        /// Prüft den Parameter auf einfeldrige Substitutionsfelder.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        string FieldSyntaxCheckMethode(string field);

        /// <summary>
        /// Prüft ob das Substitutionsfeld bisher gültig verwendet wird.
        /// </summary>
        /// <param name="field"></param>
        /// <returns></returns>
        bool IsValidFieldSyntax(string field);
    }
}
