namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    using System.Linq;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Helper class for script checkout/checkin processes
    /// </summary>
    public static class ScriptCheckoutHelper
    {
        /// <summary>
        /// Purifies the external source by removing header and footer regions.
        /// </summary>
        /// <param name="externalSource">The external source code.</param>
        /// <returns>The purified source code without header and footer.</returns>
        public static string PurifyExternalSource(string externalSource)
        {
            // Null and empty input are returned unchanged.
            if (string.IsNullOrEmpty(externalSource))
            {
                return externalSource;
            }

            // Regex to remove the header region.
            externalSource = HeaderRegionRegex.Replace(externalSource, string.Empty);

            // Regex to remove the footer region.
            externalSource = FooterRegionRegex.Replace(externalSource, string.Empty);

            //Remove include directive commenter again if exists after cutting header
            externalSource = externalSource.Replace(ScriptConstants.IncludeDirectiveCommenter, string.Empty,
                              System.StringComparison.InvariantCultureIgnoreCase);

            // Only trailing line breaks are removed; leading text and trailing spaces stay.
            return externalSource.TrimEnd('\n', '\r');
        }

        /// <summary>
        /// Removes invalid characters from the script name.
        /// </summary>
        ///<param name="scriptName"></param>
        /// <returns></returns>
        public static string EnsureValidScriptName(string scriptName)
        {
            // Strips file-name-invalid characters and C#-unfriendly punctuation, including '_'.
            // Example: "My-Script 2.0" becomes "MyScript20", and "3d" becomes "_3d".
            var invalidChars = System.IO.Path.GetInvalidFileNameChars().ToList();
            invalidChars.AddRange(new[] { '.', ';', '(', ')', ' ', '\u00A0', '{', '}', '\\', '/', '_', '-', '+', '\"', '\'', '[', ']', '=', '!', '?' });

            // Remove the invalid characters and return the result.
            string validScriptName = invalidChars.Aggregate(scriptName ?? "", (current, c) => current.Replace(c.ToString(), string.Empty));

            // if valid script name starts with a digit, prefix it with an underscore to make it a valid C# identifier
            if (validScriptName.Length > 0 && char.IsDigit(validScriptName[0]))
            {
                validScriptName = "_" + validScriptName;
            }

            return validScriptName;
        }

        /// <summary>
        /// The older form of <see cref="EnsureValidScriptName"/>, under which earlier compiled scripts were named:
        /// the same characters are removed except '_', and a leading digit gets no prefix.
        /// </summary>
        public static string EnsureValidScriptNameLegacy(string scriptName)
        {
            var invalidChars = System.IO.Path.GetInvalidFileNameChars().ToList();
            invalidChars.AddRange(new[] { '.', ';', '(', ')', ' ', '\u00A0', '{', '}', '\\', '/', '-', '+', '\"', '\'', '[', ']', '=', '!', '?' });
            return invalidChars.Aggregate(scriptName ?? "", (current, c) => current.Replace(c.ToString(), string.Empty));
        }
        
        /// <summary>Matches the header region plus its trailing newline (CRLF, LF or CR) so it doesn't leave dangling blank lines.</summary>
        private static readonly Regex HeaderRegionRegex = new Regex(@"#region header[\s\S]*?#endregion header(?:\r\n|\n|\r)?", RegexOptions.Compiled | RegexOptions.CultureInvariant);

        /// <summary>Matches the footer region plus its trailing newline (CRLF, LF or CR).</summary>
        private static readonly Regex FooterRegionRegex = new Regex(@"#region footer[\s\S]*?#endregion footer(?:\r\n|\n|\r)?", RegexOptions.Compiled | RegexOptions.CultureInvariant);
    }
}
