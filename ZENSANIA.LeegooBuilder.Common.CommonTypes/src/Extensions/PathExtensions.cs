/*
 * Expands special folder placeholders in configured paths.
 */
using System.Text.RegularExpressions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions
{
    public static class PathExtensions
    {
        /// <summary>
        /// Replaces each "${specialfolder:folder=Name}" by the path of Environment.SpecialFolder.Name.
        /// </summary>
        public static string SubstituteSpecialFolder(this string path)
        {
            // \w+ takes the folder name, which Enum.Parse matches ignoring case; an unknown name
            // throws ArgumentException, and a null path throws ArgumentNullException.
            return Regex.Replace(path, @"\$\{specialfolder:folder=(\w+)\}",
                match => Environment.GetFolderPath(Enum.Parse<Environment.SpecialFolder>(match.Groups[1].Value, true)),
                RegexOptions.IgnoreCase);
        }
    }
}
