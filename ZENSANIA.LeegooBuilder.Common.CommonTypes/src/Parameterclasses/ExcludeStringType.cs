using ZENSANIA.LeegooBuilder.Common.DataTransferObjects;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Parameterclasses
{
    /// <summary>
    /// String exclusion rules. Values step by 10, so stored numbers stay valid if members are added
    /// between them. The four plain rules compare with the case rules of the language setting's
    /// culture; Regex uses a regular expression.
    /// </summary>
    [IsScriptRelevant]
    public enum ExcludeStringType
    {
        /// <summary>
        /// Exact string match. The string is compared with the language setting culture senseful upper/lower case. 
        /// </summary>
        Exact = 10,
        /// <summary>
        /// Determines whether a substring occurs within this string. The string is compared with the language setting culture senseful upper/lower case.  
        /// </summary>
        Contains = 20,
        /// <summary>
        /// Determines whether this string instance starts with the specified substring. The string is compared with the language setting culture senseful upper/lower case. 
        /// </summary>
        StartsWith = 30,
        /// <summary>
        /// Determines whether this string instance ends with the specificed substring. The string is compared with the language setting culture senseful upper/lower case. 
        /// </summary>
        EndsWith = 40,
        /// <summary>
        /// Determines whether this string instance matches a string in the specified regular expression.
        /// </summary>
        Regex = 50
    }
}
