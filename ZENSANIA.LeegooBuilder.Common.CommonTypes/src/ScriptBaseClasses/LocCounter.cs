namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.ScriptBaseClasses
{
    using System;
    using System.Text;

    public static class ScriptConstants
    {
        public static string IncludeDirectiveCommenter = "//former snippet directive (do not remove this line):" + '\u00A0';
    }


    public static class LocCounter
    {
        /// <summary>
        /// Returns 0 and an empty cleanCode for null or empty input.
        /// </summary>
        public static int GetLinesOfCode(this string sourceCode, out string cleanCode)
        {
            cleanCode = string.Empty;
            if (string.IsNullOrEmpty(sourceCode))
                return 0;

            // Only the platform newline splits lines, so on Windows a text with bare "\n" endings
            // is read as one single line.
            string[] lines = sourceCode.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            int locCount = 0;
            int inComment = 0;         

            StringBuilder sb = new StringBuilder();

            foreach (var line in lines)
            {
                var trimmed = line.Trim();
                
                if (IsRealCode(trimmed, ref inComment))
                {
                    // Lines are stored trimmed, so "    int x = 1;" counts as 1 and is kept as
                    // "int x = 1;".
                    sb.AppendLine(trimmed);
                    locCount++;
                }
            }

            cleanCode = sb.ToString();
            return locCount;
        }

        public static int GetLinesOfComments(string sourceCode)
        {
            if (string.IsNullOrEmpty(sourceCode))
                return 0;

            string[] lines = sourceCode.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            int commentCount = 0;
            int inComment = 0;

            foreach (var line in lines)
            {
                var trimmed = line.Trim();

                if (IsComment(trimmed, ref inComment))
                {
                    commentCount++;
                }
            }

            return commentCount;
        }
        private static bool IsComment(string trimmed, ref int inComment)
        {
            if (string.IsNullOrEmpty(trimmed))
                return false;

            if (trimmed.StartsWith("//"))
                return true;

            if (trimmed.StartsWith("/*") && trimmed.EndsWith("*/"))
                return true;

            if (trimmed.Contains("/*"))
            {
                if (trimmed.LastIndexOf("/*") > trimmed.LastIndexOf("*/"))
                    inComment++;
                return true;
            }

            if (trimmed.EndsWith("*/"))
            {
                inComment--;
                return true;
            }

            // A line with no comment marks is a comment only while a block is open.
            return inComment > 0;
        }

        /// <summary>
        /// Outside a block, a line counts when it starts with if, else if, using ( or
        /// public/private/protected, or contains ';'. Under this rule a line holding only "{" or
        /// "foreach (var x in y)" is not counted.
        /// </summary>
        private static bool IsRealCode(string trimmed, ref int inComment)
        {
            if (trimmed.StartsWith("/*") && trimmed.EndsWith("*/"))
                return false;

            if (trimmed.StartsWith("/*"))
            {
                inComment++;
                return false;
            }

            if (inComment > 0 && trimmed.EndsWith("*/"))
            {
                inComment--;
                return false;
            }

            return inComment == 0 &&
                   !trimmed.StartsWith("//") &&
                   (trimmed.StartsWith("if") || trimmed.StartsWith("else if") || trimmed.StartsWith("using (") || trimmed.StartsWith("else  if") ||   trimmed.Contains(";")
                    || trimmed.StartsWith("public")
                    || trimmed.StartsWith("private")
                    || trimmed.StartsWith("protected"));
        }
    }
}
