namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Extensions
{
    public static class VariableExtensions
    {
        /// <summary>
        /// Replaces every occurrence of each key of vars in text by its value; null text stays null.
        /// </summary>
        public static string ReplaceKeyInString(this IDictionary<string, string> vars, string text)
        {
            if (string.IsNullOrEmpty(text) || vars == null)
            {
                return text;
            }

            foreach (var pair in vars)
            {
                if (!string.IsNullOrEmpty(pair.Key))
                {
                    text = text.Replace(pair.Key, pair.Value ?? string.Empty);
                }
            }

            return text;
        }

        public static string ReplaceKeyInString(this string text, IDictionary<string, string> vars)
        {
            return vars.ReplaceKeyInString(text);
        }
    }
}
