/*
 * Finds class declarations in C# snippet text and, when the snippet has methods outside any type,
 * moves that loose text into a generated helper class. ConvertSnippetSourceToScriptHelper drives
 * the work: it reads class names, asks HasMethodsOutsideTypes, builds a non-colliding class name
 * and calls WrapLooseMembersInClass. Type and method detection runs on a copy from
 * MaskCommentsAndStrings in which comments and literals become spaces of equal length. That means
 * every index found in the copy points at the same place in the unmasked text used for slicing.
 * Type extents come from brace matching after each declaration, and nested types fold into their
 * outer span.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace ZENSANIA.LeegooBuilder.Common.CommonTypes.Helpers;

/// <summary>
/// Inspects script-snippet source code to discover class/method declarations and to wrap
/// loose (top-level) methods in a helper class so the snippet becomes valid,
/// compilable and invocable.
/// </summary>
public static class ScriptSourceCodeAnalyzer
{
    /// <summary>
    /// Spaces put before each line of loose members when they are placed in the helper class.
    /// </summary>
    public const int ClassMemberIndentSize = 4;

    /// <summary>
    /// Matches optional modifiers followed by "class" and captures the identifier in the "name"
    /// group; it is run over unmasked text.
    /// </summary>
    public const string ClassDeclarationPattern = @"\b(?:(?:public|internal|private|protected|file|static|partial|sealed|abstract|unsafe|new)\s+)*class\s+(?<name>[A-Za-z_][A-Za-z0-9_]*)";

    /// <summary>
    /// Wider than the class pattern: it also catches struct, interface, enum and record forms,
    /// including prefixes such as "readonly ref struct" or "record struct", and is used only to
    /// find type spans.
    /// </summary>
    private const string TypeDeclarationPattern = @"\b(?:(?:public|internal|private|protected|file|static|partial|sealed|abstract|unsafe|new|readonly|ref)\s+)*(?:record\s+)?(?:class|struct|interface|enum|record)\s+(?<name>[A-Za-z_][A-Za-z0-9_]*)";

    /// <summary>
    /// Matches modifiers, a return type, a name, optional generic parameters and the opening
    /// parenthesis. A return type is a keyword, Task or any dotted identifier with balanced generic
    /// arguments (the d group counts '&lt;' against '&gt;' and the conditional fails if any stay
    /// open), or a tuple with a comma. The lookahead keeps statements such as "return Foo(" or
    /// "await Bar(" from counting as declarations, and the start alternative lets a tuple type
    /// beginning with '(' match where \b would not.
    /// </summary>
    private const string MethodDeclarationPattern = @"(?:\b|(?=\())(?:(?:public|private|protected|internal|static|async|override|virtual|sealed|abstract|extern|unsafe|partial|new)\s+)*(?:void|bool|byte|sbyte|char|decimal|double|float|int|uint|nint|nuint|long|ulong|short|ushort|string|object|dynamic|Task(?:<(?>[^<>;{}]+|<(?<d>)|>(?<-d>))*(?(d)(?!))>)?|(?!return|if|for|foreach|while|switch|catch|using|lock|throw|sizeof|typeof|nameof|await|from|where|select)[A-Za-z_][\w.]*(?:<(?>[^<>;{}]+|<(?<d>)|>(?<-d>))*(?(d)(?!))>)?|\([^()]*,[^()]*\))\??(?:\[\])?\??\s+[A-Za-z_][A-Za-z0-9_]*(?:<[^>]+>)?\s*\(";

    private static readonly Regex ClassDeclarationRegex = new(ClassDeclarationPattern, RegexOptions.Compiled);
    private static readonly Regex TypeDeclarationRegex = new(TypeDeclarationPattern, RegexOptions.Compiled);
    private static readonly Regex MethodDeclarationRegex = new(MethodDeclarationPattern, RegexOptions.Compiled);
    /// <summary>
    /// Matches the run at the very start of the text made of using and global using directives,
    /// extern aliases, line and block comments and preprocessor lines, each with optional leading
    /// whitespace; since every part is optional it matches at index 0, possibly with length zero.
    /// </summary>
    private static readonly Regex LeadingDirectivesRegex = new(@"^(?:\s*(?:(?:global\s+)?using\s+[^;]+;|extern\s+alias\s+\w+;|//[^\r\n]*|/\*[\s\S]*?\*/|#[^\r\n]*))*", RegexOptions.Compiled | RegexOptions.Multiline);

    /// <summary>
    /// Returns the names of all classes declared in the source, in declaration order, without duplicates.
    /// </summary>
    public static List<string> GetClassNamesFromSourceCode(string sourceCode)
    {
        // Null, empty or whitespace-only input gives an empty list without running the regex.
        if (string.IsNullOrWhiteSpace(sourceCode))
        {
            return [];
        }

        // Distinct drops repeated names, such as a partial class declared twice, so each name
        // appears once.
        return ClassDeclarationRegex.Matches(sourceCode)
            .Select(match => match.Groups["name"].Value)
            .Distinct()
            .ToList();
    }

    /// <summary>
    /// Converts an arbitrary script snippet source into a form that can be compiled and
    /// invoked: a snippet whose classes contain all of its methods is returned unchanged, while
    /// a snippet without any class, or one that mixes loose methods with classes, has its loose
    /// members wrapped in a helper class so that every scripting tool finds a type to invoke.
    /// </summary>
    public static string ConvertSnippetSourceToScriptHelper(string sourceCode, string snippetName)
    {
        // A null snippet is treated as empty; it then has no classes and comes back as an empty
        // helper class.
        sourceCode ??= string.Empty;
        var classNames = GetClassNamesFromSourceCode(sourceCode);

        // Returned unchanged only when at least one class exists and no method sits outside a
        // type; a snippet whose only types are structs, interfaces or enums has no class names and
        // goes through wrapping.
        if (classNames.Count > 0 && !HasMethodsOutsideTypes(sourceCode))
        {
            return sourceCode;
        }

        // Passing the found class names keeps the helper name distinct from them, e.g.
        // "ReportHelper2" when "ReportHelper" is already declared.
        var helperClassName = CreateScriptHelperClassName(snippetName, classNames);
        return WrapLooseMembersInClass(sourceCode, helperClassName);
    }

    /// <summary>
    /// True when the source declares at least one method that is not inside any type declaration.
    /// </summary>
    public static bool HasMethodsOutsideTypes(string sourceCode)
    {
        if (string.IsNullOrWhiteSpace(sourceCode))
        {
            return false;
        }

        // Masking first keeps method-like text inside a comment or string from counting as a loose
        // method.
        var masked = MaskCommentsAndStrings(sourceCode);
        var typeSpans = GetTypeDeclarationSpans(masked);

        foreach (Match methodMatch in MethodDeclarationRegex.Matches(masked))
        {
            // Only the start index of each match is tested, so a method whose declaration begins
            // inside a type span is treated as enclosed; the first match outside every span ends
            // the search with true.
            if (!IsIndexInsideAnySpan(methodMatch.Index, typeSpans))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Derives a well-formed C# class name from the snippet name (PascalCase, guaranteed "Helper"
    /// suffix) and makes sure it does not collide with one of the already declared class names.
    /// </summary>
    public static string CreateScriptHelperClassName(string snippetName, IEnumerable<string> existingClassNames)
    {
        // Example: "my report-v2" sanitizes to "my_report_v2", becomes "My_report_v2" and then
        // "My_report_v2Helper"; only the first character is upper-cased.
        var baseName = ToPascalIdentifier(snippetName);

        if (string.IsNullOrEmpty(baseName))
        {
            // Used when the name is null, blank or consists only of symbols and underscores.
            baseName = "ConvertedSnippet";
        }

        if (!baseName.EndsWith("Helper", StringComparison.Ordinal))
        {
            baseName += "Helper";
        }

        // A null list counts as empty; comparison is ordinal, so names differing only in case do
        // not collide here.
        var existing = new HashSet<string>(existingClassNames ?? Enumerable.Empty<string>(), StringComparer.Ordinal);
        var candidate = baseName;
        var suffix = 2;

        // Numbering starts at 2: if "XHelper" and "XHelper2" exist, the result is "XHelper3".
        while (existing.Contains(candidate))
        {
            candidate = baseName + (suffix++).ToString();
        }

        return candidate;
    }

    /// <summary>
    /// Places all loose (top-level) members into a class with the given name. Existing type
    /// declarations are placed in front of that class, and leading using directives stay in front of everything.
    /// </summary>
    public static string WrapLooseMembersInClass(string sourceCode, string className)
    {
        sourceCode ??= string.Empty;

        // Leading directives are split off so they stay at file level instead of being indented
        // into the class.
        SplitUsingsAndBody(sourceCode, out var usingsBlock, out var sourceBody);

        // The mask has the body's length, so spans found on it slice sourceBody directly.
        var masked = MaskCommentsAndStrings(sourceBody);
        var typeSpans = GetTypeDeclarationSpans(masked);

        // With no type declaration at all, the whole body becomes the class content.
        if (typeSpans.Count == 0)
        {
            return CombinePrefixAndBody(usingsBlock, WrapInClass(className, sourceBody));
        }

        // Loose members are the gaps between type spans, joined in order; type declarations are
        // the spans themselves, joined by start position.
        var looseMembers = ExtractSegments(sourceBody, typeSpans, takeTypeSpans: false);
        var typeDeclarations = ExtractSegments(sourceBody, typeSpans, takeTypeSpans: true);

        var builder = new StringBuilder();
        builder.Append(usingsBlock);

        // Output order is directives, existing types, a blank line, then the helper class; if the
        // gaps hold only whitespace no helper class is emitted.
        if (!string.IsNullOrWhiteSpace(typeDeclarations))
        {
            builder.AppendLine(typeDeclarations.TrimEnd());
            builder.AppendLine();
        }

        if (!string.IsNullOrWhiteSpace(looseMembers))
        {
            builder.Append(WrapInClass(className, looseMembers));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Example: members "void A() {}" give the lines "public class H", "{", "    void A() {}", "}",
    /// separated by Environment.NewLine.
    /// </summary>
    private static string WrapInClass(string className, string members)
    {
        var indented = IndentLines(members ?? string.Empty, ClassMemberIndentSize);

        // Makes sure the closing brace starts on its own line after the last member.
        if (indented.Length > 0 && !indented.EndsWith("\n", StringComparison.Ordinal))
        {
            indented += Environment.NewLine;
        }

        // Doubled braces in the interpolated string produce the literal '{' and '}' of the class
        // body.
        return $"public class {className}{Environment.NewLine}{{{Environment.NewLine}{indented}}}{Environment.NewLine}";
    }

    /// <summary>
    /// Splits on line breaks and rejoins with Environment.NewLine, prefixing non-empty lines with
    /// indentSize spaces; empty lines stay empty, and the empty piece after a final line break is
    /// dropped so no extra blank line appears.
    /// </summary>
    private static string IndentLines(string text, int indentSize)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        var indent = new string(' ', indentSize);
        var lines = RegexHelper.OsIndependentNewLineRegex().Split(text);
        var builder = new StringBuilder();

        for (var i = 0; i < lines.Length; i++)
        {
            var line = lines[i];

            if (i == lines.Length - 1 && line.Length == 0)
            {
                break;
            }

            builder.AppendLine(line.Length == 0 ? string.Empty : indent + line);
        }

        return builder.ToString();
    }

    /// <summary>
    /// Example: "using System; void F(){}" gives prefix "using System;" plus a line break, because
    /// the match ends without one, and body " void F(){}".
    /// </summary>
    private static void SplitUsingsAndBody(string sourceCode, out string prefix, out string body)
    {
        var leadingDirectives = LeadingDirectivesRegex.Match(sourceCode);

        if (!leadingDirectives.Success || leadingDirectives.Length == 0)
        {
            prefix = string.Empty;
            body = sourceCode;
            return;
        }

        prefix = sourceCode.Substring(0, leadingDirectives.Length);

        if (prefix.Length > 0 && !prefix.EndsWith("\n", StringComparison.Ordinal))
        {
            prefix += Environment.NewLine;
        }

        body = sourceCode.Substring(leadingDirectives.Length);
    }

    private static string CombinePrefixAndBody(string prefix, string body)
    {
        if (string.IsNullOrEmpty(prefix))
        {
            return body;
        }

        return prefix + body;
    }

    /// <summary>
    /// Returns [Start, End) ranges for each top-level type in the masked text. Matches come in text
    /// order, so an outer type is recorded before its nested types, which are then skipped. A
    /// declaration that reaches ';' before any '{', such as a positional record, ends after the
    /// ';'; one with neither ends after its name; an unclosed body runs to the end of the text.
    /// </summary>
    private static List<(int Start, int End)> GetTypeDeclarationSpans(string maskedSource)
    {
        var spans = new List<(int Start, int End)>();

        foreach (Match typeMatch in TypeDeclarationRegex.Matches(maskedSource))
        {
            if (IsIndexInsideAnySpan(typeMatch.Index, spans))
            {
                continue;
            }

            var searchFrom = typeMatch.Index + typeMatch.Length;
            // The span start moves back over attributes so they travel with the type.
            var start = IncludeLeadingAttributes(maskedSource, typeMatch.Index);
            var bodyStart = IndexOfNextSignificantChar(maskedSource, searchFrom, '{', ';');

            if (bodyStart < 0)
            {
                spans.Add((start, typeMatch.Index + typeMatch.Length));
                continue;
            }

            if (maskedSource[bodyStart] == ';')
            {
                spans.Add((start, bodyStart + 1));
                continue;
            }

            var closeIndex = FindMatchingCloseBrace(maskedSource, bodyStart);
            var end = closeIndex < 0 ? maskedSource.Length : closeIndex + 1;
            spans.Add((start, end));
        }

        return spans;
    }

    /// <summary>
    /// Start is inclusive and End exclusive, matching spans built from closeIndex + 1 and bodyStart
    /// + 1.
    /// </summary>
    private static bool IsIndexInsideAnySpan(int index, List<(int Start, int End)> spans)
    {
        return spans.Any(span => index >= span.Start && index < span.End);
    }

    /// <summary>
    /// Walks backwards from a declaration over whitespace and bracketed attribute lists, returning
    /// the index of the earliest '[' reached; e.g. "[A]\n[B(1)]\nclass C" returns the index of
    /// "[A]". If the preceding text is not ']' or its brackets do not balance, the last good start
    /// is kept.
    /// </summary>
    private static int IncludeLeadingAttributes(string maskedSource, int start)
    {
        var index = start - 1;

        while (true)
        {
            while (index >= 0 && char.IsWhiteSpace(maskedSource[index]))
            {
                index--;
            }

            if (index < 0 || maskedSource[index] != ']')
            {
                return start;
            }

            // Depth counts ']' against '[' while walking left, so "[A(new[] { 1 })]" is passed
            // over as one attribute.
            var depth = 0;

            for (; index >= 0; index--)
            {
                if (maskedSource[index] == ']')
                {
                    depth++;
                }
                else if (maskedSource[index] == '[' && --depth == 0)
                {
                    break;
                }
            }

            if (index < 0)
            {
                return start;
            }

            start = index;
            index--;
        }
    }

    /// <summary>
    /// With takeTypeSpans the spans are joined in start order; otherwise all text outside them is
    /// joined, including text before the first and after the last span.
    /// </summary>
    private static string ExtractSegments(string source, List<(int Start, int End)> typeSpans, bool takeTypeSpans)
    {
        var builder = new StringBuilder();
        var ordered = typeSpans.OrderBy(span => span.Start).ToList();

        if (takeTypeSpans)
        {
            foreach (var span in ordered)
            {
                builder.Append(source.Substring(span.Start, span.End - span.Start));
            }

            return builder.ToString();
        }

        var cursor = 0;

        foreach (var span in ordered)
        {
            if (span.Start > cursor)
            {
                builder.Append(source.Substring(cursor, span.Start - cursor));
            }

            cursor = span.End;
        }

        if (cursor < source.Length)
        {
            builder.Append(source.Substring(cursor));
        }

        return builder.ToString();
    }

    /// <summary>
    /// Returns the index of the first occurrence of either character at or after start, or -1.
    /// </summary>
    private static int IndexOfNextSignificantChar(string source, int start, char first, char second)
    {
        for (var i = start; i < source.Length; i++)
        {
            var c = source[i];

            if (c == first || c == second)
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Counts braces from the opening one and returns the index where depth first drops back to
    /// zero, or -1 if the text ends first; on masked text, braces in strings and comments do not
    /// count.
    /// </summary>
    private static int FindMatchingCloseBrace(string source, int openBraceIndex)
    {
        var depth = 0;

        for (var i = openBraceIndex; i < source.Length; i++)
        {
            if (source[i] == '{')
            {
                depth++;
                continue;
            }

            if (source[i] == '}')
            {
                depth--;

                if (depth == 0)
                {
                    return i;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Characters other than letters, digits and '_' become '_', underscore runs collapse to one,
    /// outer underscores are trimmed and the first character is upper-cased.
    /// </summary>
    private static string ToPascalIdentifier(string name)
    {
        if (string.IsNullOrWhiteSpace(name))
        {
            return string.Empty;
        }

        var sanitized = new StringBuilder(name.Length);

        foreach (var c in name)
        {
            sanitized.Append(char.IsLetterOrDigit(c) || c == '_' ? c : '_');
        }

        var pascal = Regex.Replace(sanitized.ToString(), "_+", "_").Trim('_');

        if (string.IsNullOrEmpty(pascal))
        {
            return string.Empty;
        }

        // Identifiers cannot begin with a digit, so "3d view" becomes "_3d_view".
        if (char.IsDigit(pascal[0]))
        {
            pascal = "_" + pascal;
        }

        return char.ToUpperInvariant(pascal[0]) + pascal.Substring(1);
    }

    /// <summary>
    /// Replaces comments, strings and character literals with spaces (same length and newlines),
    /// so brace/declaration analysis cannot be confused by code inside comments or strings.
    /// </summary>
    private static string MaskCommentsAndStrings(string source)
    {
        // Scans left to right, blanking line comments, block comments, verbatim strings, regular
        // strings and char literals, delimiters included. Line breaks inside them are kept and the
        // length never changes, so indices stay aligned with the source. An unterminated comment
        // or literal is blanked up to the end of the text.
        var characters = source.ToCharArray();
        var index = 0;

        while (index < characters.Length)
        {
            if (index < characters.Length - 1 && characters[index] == '/' && characters[index + 1] == '/')
            {
                // The line break itself is left in place for the next pass of the loop.
                MaskUntil(characters, ref index, c => c == '\r' || c == '\n');
                continue;
            }

            if (index < characters.Length - 1 && characters[index] == '/' && characters[index + 1] == '*')
            {
                characters[index] = ' ';
                characters[index + 1] = ' ';
                index += 2;

                for (; index < characters.Length; index++)
                {
                    if (index < characters.Length - 1 && characters[index] == '*' && characters[index + 1] == '/')
                    {
                        characters[index] = ' ';
                        characters[index + 1] = ' ';
                        index += 2;
                        break;
                    }

                    if (characters[index] != '\r' && characters[index] != '\n')
                    {
                        characters[index] = ' ';
                    }
                }

                continue;
            }

            // Tested before the plain-string case so the '@' is blanked too; inside, a doubled
            // quote is an escaped quote and does not end the string.
            if (characters[index] == '@' && index < characters.Length - 1 && characters[index + 1] == '"')
            {
                characters[index] = ' ';
                characters[index + 1] = ' ';
                index += 2;

                while (index < characters.Length)
                {
                    if (characters[index] == '"' && index < characters.Length - 1 && characters[index + 1] == '"')
                    {
                        characters[index] = ' ';
                        characters[index + 1] = ' ';
                        index += 2;
                        continue;
                    }

                    if (characters[index] == '"')
                    {
                        characters[index] = ' ';
                        index++;
                        break;
                    }

                    if (characters[index] != '\r' && characters[index] != '\n')
                    {
                        characters[index] = ' ';
                    }

                    index++;
                }

                continue;
            }

            if (characters[index] == '"')
            {
                characters[index] = ' ';
                index++;

                while (index < characters.Length)
                {
                    // A backslash blanks itself and the next character, so an escaped quote such
                    // as \" does not end the string; char literals below use the same rule.
                    if (characters[index] == '\\' && index < characters.Length - 1)
                    {
                        characters[index] = ' ';
                        characters[index + 1] = ' ';
                        index += 2;
                        continue;
                    }

                    if (characters[index] == '"')
                    {
                        characters[index] = ' ';
                        index++;
                        break;
                    }

                    if (characters[index] != '\r' && characters[index] != '\n')
                    {
                        characters[index] = ' ';
                    }

                    index++;
                }

                continue;
            }

            if (characters[index] == '\'')
            {
                characters[index] = ' ';
                index++;

                while (index < characters.Length)
                {
                    if (characters[index] == '\\' && index < characters.Length - 1)
                    {
                        characters[index] = ' ';
                        characters[index + 1] = ' ';
                        index += 2;
                        continue;
                    }

                    if (characters[index] == '\'')
                    {
                        characters[index] = ' ';
                        index++;
                        break;
                    }

                    if (characters[index] != '\r' && characters[index] != '\n')
                    {
                        characters[index] = ' ';
                    }

                    index++;
                }

                continue;
            }

            index++;
        }

        return new string(characters);
    }

    /// <summary>
    /// Stops before the first character for which stop returns true, leaving that character
    /// unmasked with index pointing at it.
    /// </summary>
    private static void MaskUntil(char[] characters, ref int index, Func<char, bool> stop)
    {
        while (index < characters.Length && !stop(characters[index]))
        {
            characters[index] = ' ';
            index++;
        }
    }
}
