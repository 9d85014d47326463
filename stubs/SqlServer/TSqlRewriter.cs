// Stand-in for SQL Server's T-SQL dialect: the one place where the T-SQL spellings the code sends are
// turned into SQLite SQL (brackets, dbo., N'', TOP, ISNULL, CONVERT, string +, #temp tables, GO,
// sys.* / INFORMATION_SCHEMA views, OBJECT_ID, OBJECT_NAME, INDEX_COL, INDEXKEY_PROPERTY, COLUMNPROPERTY, sys.dm_db_index_physical_stats,
// IF [NOT] EXISTS guards around CREATE/DROP, COLLATE, UPDATE … FROM … JOIN, the xml methods nodes() and value() (see SqlXmlMethods), FOR XML AUTO,
// OPTION (…) hints, CLUSTERED / NONCLUSTERED, ON [PRIMARY] and index WITH (…) options, GUID literals written '{…}' or compared in lower case;
// ALTER TABLE … ADD CONSTRAINT … DEFAULT … FOR runs as a no-op where ChangeTracking's rewrite, which keeps the default, does not take it).
using System.Collections.Concurrent;
using System.Text;

namespace Microsoft.Data.SqlClient
{
    internal static class TSqlRewriter
    {
        private enum Kind { Word, Quoted, String, Number, Param, Symbol, Space }

        private sealed class Token
        {
            public Kind Kind;
            public string Text;
            public Token(Kind kind, string text) { Kind = kind; Text = text; }
            public bool Is(string word) => (Kind == Kind.Word || Kind == Kind.Symbol) && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
            public override string ToString() => Text;
        }

        private static readonly ConcurrentDictionary<string, string> Cache = new();
        private static readonly HashSet<string> TypeNames = new(StringComparer.OrdinalIgnoreCase)
        {
            "uniqueidentifier", "int", "bigint", "smallint", "tinyint", "bit", "datetime", "datetime2", "date", "smalldatetime", "time",
            "datetimeoffset", "decimal", "numeric", "money", "float", "real", "varbinary", "binary", "image", "xml"
        };
        // The column of ALTER TABLE t ADD CONSTRAINT c DEFAULT (…) FOR column starting at i, else -1.
        private static int DefaultFor(List<Token> t, int i)
        {
            int k = Next(t, Next(t, Next(t, i)));
            if (!IsAt(t, k, "ADD") || !IsAt(t, Next(t, k), "CONSTRAINT") || !IsAt(t, k = Next(t, Next(t, Next(t, k))), "DEFAULT")) return -1;
            k = Next(t, k);
            if (IsAt(t, k, "(")) k = Close(t, k);
            return IsAt(t, Next(t, k), "FOR") ? Next(t, Next(t, k)) : -1;
        }

        private static readonly HashSet<string> IndexOptions = new(StringComparer.OrdinalIgnoreCase)
        {
            "PAD_INDEX", "STATISTICS_NORECOMPUTE", "SORT_IN_TEMPDB", "IGNORE_DUP_KEY", "DROP_EXISTING", "ONLINE", "ALLOW_ROW_LOCKS", "ALLOW_PAGE_LOCKS", "FILLFACTOR", "DATA_COMPRESSION"
        };
        private static readonly HashSet<string> TextTypes = new(StringComparer.OrdinalIgnoreCase) { "nvarchar", "varchar", "nchar", "char", "ntext", "text", "uniqueidentifier" };

        public static string Rewrite(string sql) => string.IsNullOrEmpty(sql) ? sql : Cache.GetOrAdd(sql, Translate);

        // UPDATE a SET a.X = ... FROM T AS a [INNER] JOIN T2 AS b ON cond [further joins] [WHERE w]
        //   →  UPDATE T AS a SET X = ... FROM T2 AS b [further joins] WHERE (cond) AND (w)
        private static readonly System.Text.RegularExpressions.Regex UpdateFromJoin = new(
            @"^\s*UPDATE\s+(?<alias>\w+)\s+SET\s+(?<set>.*?)\s+FROM\s+(?<table>[\w.\[\]#]+)\s+(?:AS\s+)?\k<alias>\s+(?:INNER\s+)?JOIN\s+(?<joined>[\w.\[\]]+)\s+(?:AS\s+)?(?<joinedAlias>\w+)\s+ON\s+(?<on>.*?)"
            + @"(?<joins>\s+(?:(?:LEFT|RIGHT|INNER|FULL|CROSS)\s+)?(?:OUTER\s+)?JOIN\s+.*?)?(?:\s+WHERE\s+(?<where>.*?))?\s*(?<end>;?)\s*$",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

        private static string UpdateWithJoin(string sql)
        {
            var m = UpdateFromJoin.Match(sql);
            if (!m.Success) return sql;
            var alias = m.Groups["alias"].Value;
            var set = System.Text.RegularExpressions.Regex.Replace(m.Groups["set"].Value, @"(^|,)\s*" + alias + @"\.(\w+)\s*=", "$1 $2 =",
                System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            var where = "(" + m.Groups["on"].Value + ")" + (m.Groups["where"].Success ? " AND (" + m.Groups["where"].Value + ")" : "");
            return "UPDATE " + m.Groups["table"].Value + " AS " + alias + " SET " + set.Trim() + " FROM " + m.Groups["joined"].Value + " AS "
                   + m.Groups["joinedAlias"].Value + m.Groups["joins"].Value + " WHERE " + where + m.Groups["end"].Value;
        }

        // CREATE … INDEX name … WITH (… DROP_EXISTING = ON …): the index is dropped first.
        private static readonly System.Text.RegularExpressions.Regex DropExisting = new(
            @"^\s*CREATE\s+(?:UNIQUE\s+)?(?:(?:NON)?CLUSTERED\s+)?INDEX\s+(?<name>\[[^\]]+\]|\S+)(?=.*\bDROP_EXISTING\s*=\s*ON\b)",
            System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);

        private static string Translate(string sql)
        {
            sql = DropExisting.Replace(sql, m => "DROP INDEX IF EXISTS " + m.Groups["name"].Value + ";\n" + m.Value);
            sql = ChangeTracking.Rewrite(sql);
            sql = UpdateWithJoin(sql);
            var t = Tokenize(sql).Where(x => x.Kind != Kind.Space || x.Text.Length > 0).ToList();
            Names(t);
            Xml(t);
            ForXmlAuto(t);
            Batch(t);
            Guards(t);
            Functions(t);
            Top(t);
            Concatenation(t);
            Ddl(t);
            return string.Concat(t.Select(x => x.Text));
        }

        private static List<Token> Tokenize(string s)
        {
            var list = new List<Token>();
            int i = 0;
            while (i < s.Length)
            {
                char c = s[i];
                int start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
                    list.Add(new Token(Kind.Space, s.Substring(start, i - start)));
                }
                else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-')
                {
                    while (i < s.Length && s[i] != '\n') i++;
                    list.Add(new Token(Kind.Space, " "));
                }
                else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*')
                {
                    int end = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? s.Length : end + 2;
                    list.Add(new Token(Kind.Space, " "));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\''))
                {
                    i = s.IndexOf('\'', i) + 1;
                    while (i < s.Length && !(s[i] == '\'' && (i + 1 >= s.Length || s[i + 1] != '\''))) i += s[i] == '\'' ? 2 : 1;
                    i = Math.Min(i + 1, s.Length);
                    var text = s.Substring(start, i - start);
                    list.Add(new Token(Kind.String, text[0] == '\'' ? text : text.Substring(1)));
                }
                else if (c == '[')
                {
                    int end = s.IndexOf(']', i);
                    while (end >= 0 && end + 1 < s.Length && s[end + 1] == ']') end = s.IndexOf(']', end + 2);
                    i = end < 0 ? s.Length : end + 1;
                    var name = s.Substring(start + 1, i - start - 2).Replace("]]", "]");
                    list.Add(new Token(Kind.Quoted, "\"" + name.Replace("\"", "\"\"") + "\""));
                }
                else if (c == '"' || c == '`')
                {
                    int end = s.IndexOf(c, i + 1);
                    i = end < 0 ? s.Length : end + 1;
                    list.Add(new Token(Kind.Quoted, s.Substring(start, i - start)));
                }
                else if (c == '#' || char.IsLetter(c) || c == '_')
                {
                    i++;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                    var word = s.Substring(start, i - start);
                    list.Add(word[0] == '#' ? new Token(Kind.Quoted, "\"" + word + "\"") : new Token(Kind.Word, word));
                }
                else if (c == '@')
                {
                    i++;
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@')) i++;
                    list.Add(new Token(Kind.Param, s.Substring(start, i - start)));
                }
                else if (char.IsDigit(c))
                {
                    while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
                    list.Add(new Token(Kind.Number, s.Substring(start, i - start)));
                }
                else
                {
                    i++;
                    list.Add(new Token(Kind.Symbol, c.ToString()));
                }
            }
            return list;
        }

        private static int Next(List<Token> t, int i)
        {
            for (i++; i < t.Count; i++)
                if (t[i].Kind != Kind.Space) return i;
            return t.Count;
        }

        private static int Prev(List<Token> t, int i)
        {
            for (i--; i >= 0; i--)
                if (t[i].Kind != Kind.Space) return i;
            return -1;
        }

        private static bool IsAt(List<Token> t, int i, string word) => i >= 0 && i < t.Count && t[i].Is(word);

        // Index of the ')' matching the '(' at i.
        private static int Close(List<Token> t, int i)
        {
            int depth = 0;
            for (; i < t.Count; i++)
            {
                if (t[i].Is("(")) depth++;
                else if (t[i].Is(")") && --depth == 0) return i;
            }
            return t.Count - 1;
        }

        private static void Remove(List<Token> t, int from, int to)
        {
            for (int k = from; k <= to && k < t.Count; k++) t[k] = new Token(Kind.Space, k == from ? " " : "");
        }

        // dbo. and catalog prefixes, sys.x / INFORMATION_SCHEMA.X, GO lines, SET NOCOUNT / ARITHABORT / NUMERIC_ROUNDABORT, @@ROWCOUNT, COLLATE names.
        private static void Names(List<Token> t)
        {
            // GO alone on its line becomes ';', whereas SQL Server itself rejects GO, which only
            // client tools treat as a batch separator; SET NOCOUNT, ARITHABORT and
            // NUMERIC_ROUNDABORT are dropped with no effect on later statements.
            for (int i = 0; i < t.Count; i++)
            {
                var tok = t[i];
                // @@ROWCOUNT becomes changes(), which counts only rows changed by the last INSERT,
                // UPDATE or DELETE, unlike SQL Server's @@ROWCOUNT, which also gives the rows a
                // SELECT returned; a COLLATE name keeps only case sensitivity (_CS or BIN gives
                // BINARY, any other NOCASE), so accent sensitivity and locale are lost, and
                // SQLite's NOCASE folds only ASCII letters.
                int n = Next(t, i);
                if ((tok.Is("dbo") || tok.Text == "\"dbo\"") && IsAt(t, n, "."))
                {
                    Remove(t, i, n);
                    // A catalog before dbo. is dropped, so Catalog.dbo.Table names a table in the
                    // open database whatever the catalog says, where SQL Server would look in the
                    // named database.
                    int p = Prev(t, i);
                    if (IsAt(t, p, ".") && Prev(t, p) >= 0 && t[Prev(t, p)].Kind is Kind.Word or Kind.Quoted)
                        Remove(t, Prev(t, p), p); // Catalog.dbo.Table
                }
                else if (tok.Kind == Kind.Word && IsAt(t, n, ".") && IsAt(t, Prev(t, i), ".") && IsAt(t, Prev(t, Prev(t, i)), "tempdb"))
                {
                    // tempdb.sys.objects -> sys.objects
                    Remove(t, Prev(t, Prev(t, i)), Prev(t, i));
                    i--;
                }
                else if ((tok.Is("sys") || tok.Is("INFORMATION_SCHEMA")) && IsAt(t, n, ".") && Next(t, n) < t.Count && t[Next(t, n)].Kind == Kind.Word)
                {
                    int m = Next(t, n);
                    t[i] = new Token(Kind.Word, tok.Text.ToLowerInvariant() + "_" + t[m].Text.ToLowerInvariant());
                    Remove(t, n, m);
                }
                else if (tok.Is("GO") && (Prev(t, i) < 0 || t[i - 1].Text.Contains('\n')) && (i + 1 >= t.Count || t[i + 1].Text.Contains('\n')))
                    t[i] = new Token(Kind.Symbol, ";");
                else if (tok.Is("SET") && (IsAt(t, n, "NOCOUNT") || IsAt(t, n, "ARITHABORT") || IsAt(t, n, "NUMERIC_ROUNDABORT")))
                    Remove(t, i, Next(t, n));
                else if (tok.Kind == Kind.Param && tok.Text.Equals("@@ROWCOUNT", StringComparison.OrdinalIgnoreCase))
                    t[i] = new Token(Kind.Word, "changes()");
                else if (tok.Is("COLLATE") && n < t.Count && t[n].Kind == Kind.Word)
                    t[n] = new Token(Kind.Word, t[n].Text.Contains("_CS", StringComparison.OrdinalIgnoreCase) || t[n].Text.Contains("BIN", StringComparison.OrdinalIgnoreCase) ? "BINARY" : "NOCASE");
            }
        }

        // x.nodes('path') [AS] R(c) -> (SELECT value AS c FROM json_each(xml_nodes(x, 'path'))) AS R; c.value('path', 'type') ->
        // xml_value(c, 'path', 'type'); OPTION (…) query hints go; a braced GUID literal, or one compared with = or <>, is written as stored.
        private static void Xml(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Is("OPTION") && IsAt(t, Next(t, i), "("))
                {
                    // Query hints are removed unapplied, so OPTION (RECOMPILE), MAXDOP and the
                    // like change nothing here.
                    Remove(t, i, Close(t, Next(t, i)));
                    continue;
                }
                if (t[i].Kind == Kind.String && (Guid.TryParseExact(t[i].Text.Trim('\''), "B", out var guid)
                                                 || (IsAt(t, Prev(t, i), "=") || IsAt(t, Prev(t, i), ">")) && Guid.TryParseExact(t[i].Text.Trim('\''), "D", out guid)))
                    t[i] = new Token(Kind.String, "'" + guid.ToString().ToUpperInvariant() + "'");
                if (t[i].Kind != Kind.Word || !(t[i].Is("nodes") || t[i].Is("value")) || !IsAt(t, Prev(t, i), ".") || !IsAt(t, Next(t, i), "("))
                    continue;
                int dot = Prev(t, i), start = Prev(t, dot);
                while (IsAt(t, Prev(t, start), ".") && Prev(t, Prev(t, start)) >= 0) start = Prev(t, Prev(t, start));
                var subject = string.Concat(t.Skip(start).Take(dot - start).Select(x => x.Text));
                int open = Next(t, i), close = Close(t, open);
                var args = string.Concat(t.Skip(open + 1).Take(close - open - 1).Select(x => x.Text));
                if (t[i].Is("value"))
                {
                    Remove(t, start, close);
                    t[start] = new Token(Kind.Word, "xml_value(" + subject + ", " + args + ")");
                    continue;
                }
                int alias = Next(t, close);
                if (IsAt(t, alias, "AS")) alias = Next(t, alias);
                int columns = Next(t, alias), end = Close(t, columns);
                var (column, name) = (t[Next(t, columns)].Text, t[alias].Text);
                Remove(t, start, end);
                t[start] = new Token(Kind.Word, "(SELECT value AS " + column + " FROM json_each(xml_nodes(" + subject + ", " + args + "))) AS " + name);
            }
        }

        // SELECT a AS x, b FROM T t … FOR XML AUTO[, ROOT('r')] -> one text: [<r>]<t x="…" b="…"/>…[</r>], NULL without rows.
        private static void ForXmlAuto(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("FOR") || !IsAt(t, Next(t, i), "XML") || !IsAt(t, Next(t, Next(t, i)), "AUTO")) continue;
                int select = i, from = -1, depth = 0;
                for (; select >= 0 && !(depth == 0 && t[select].Is("SELECT")); select--)
                {
                    if (t[select].Is(")")) depth++;
                    else if (t[select].Is("(")) depth--;
                    else if (depth == 0 && t[select].Is("FROM")) from = select;
                }
                int end = Next(t, Next(t, i)), rootAt = Next(t, end);
                string root = null;
                if (IsAt(t, rootAt, ",") && IsAt(t, Next(t, rootAt), "ROOT"))
                {
                    end = Close(t, Next(t, Next(t, rootAt)));
                    root = t[Next(t, Next(t, Next(t, rootAt)))].Text.Trim('\'');
                }
                // One element per row is named after the first table after FROM, and every
                // selected column becomes its attribute; SQL Server's AUTO mode instead nests the
                // columns of each joined table as child elements.
                int table = Next(t, from), alias = Next(t, table);
                if (IsAt(t, alias, "AS")) alias = Next(t, alias);
                var element = (alias < t.Count && t[alias].Kind is Kind.Word or Kind.Quoted && !IsAt(t, alias, "JOIN") && !IsAt(t, alias, "WHERE") && !IsAt(t, alias, "INNER")
                               && !IsAt(t, alias, "LEFT") ? t[alias] : t[table]).Text.Trim('"');
                Remove(t, i, end);
                var list = new List<Token> { new(Kind.Word, " CASE WHEN COUNT(*) = 0 THEN NULL ELSE '" + (root == null ? "" : "<" + root + ">") + "' || group_concat('<" + element + "'") };
                for (int item = select, comma; item < from; item = comma)
                {
                    comma = TopLevelComma(t, item, from);
                    if (comma < 0) comma = from;
                    int last = Prev(t, comma), before = Prev(t, last);
                    bool named = IsAt(t, before, "AS") || before > item && t[before].Kind is Kind.Word or Kind.Quoted && !IsAt(t, before, "SELECT");
                    int exprEnd = named ? (IsAt(t, before, "AS") ? Prev(t, before) : before) : last;
                    list.Add(new Token(Kind.Word, " || IFNULL(' " + t[last].Text.Trim('"') + "=\"' || xml_escape("));
                    list.AddRange(t.Skip(item + 1).Take(exprEnd - item));
                    list.Add(new Token(Kind.Word, ") || '\"', '')"));
                }
                list.Add(new Token(Kind.Word, " || '/>', '') || '" + (root == null ? "" : "</" + root + ">") + "' END "));
                t.RemoveRange(select + 1, from - select - 1);
                t.InsertRange(select + 1, list);
            }
        }

        // A batch wrapped in BEGIN … END: the wrapper goes, and each statement that starts a line at depth 0 gets its ';'
        // (an INSERT's own SELECT excepted). So does an unwrapped batch of several SELECTs.
        private static void Batch(List<Token> t)
        {
            int first = Next(t, -1), last = Prev(t, t.Count);
            bool wrapped = IsAt(t, first, "BEGIN") && !IsAt(t, Next(t, first), "TRAN") && !IsAt(t, Next(t, first), "TRANSACTION") && IsAt(t, last, "END");
            if (!wrapped && (!IsAt(t, first, "SELECT") || t.Count(x => x.Is("SELECT")) < 2)) return;
            if (wrapped) { t[first] = new Token(Kind.Space, " "); t[last] = new Token(Kind.Space, " "); }
            int depth = 0;
            bool insertWithoutSelect = false;
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Is("(")) depth++;
                else if (t[i].Is(")")) depth--;
                else if (depth == 0 && (t[i].Is("SELECT") || t[i].Is("INSERT") || t[i].Is("UPDATE") || t[i].Is("DELETE")))
                {
                    int p = Prev(t, i);
                    bool startsLine = i > 0 && t[i - 1].Kind == Kind.Space && t[i - 1].Text.Contains('\n');
                    if (t[i].Is("SELECT") && insertWithoutSelect) { insertWithoutSelect = false; continue; }
                    if (p < 0 || !startsLine || t[p].Is(";") || t[p].Is("UNION") || t[p].Is("ALL") || t[p].Is("EXCEPT") || t[p].Is("INTERSECT")) { insertWithoutSelect = t[i].Is("INSERT"); continue; }
                    t.Insert(i++, new Token(Kind.Symbol, ";"));
                    insertWithoutSelect = t[i].Is("INSERT");
                }
                else if (t[i].Is("VALUES")) insertWithoutSelect = false;
            }
        }

        // IF [NOT] EXISTS (...) / IF OBJECT_ID(...) IS [NOT] NULL guarding CREATE or DROP: the guard goes into the statement.
        private static void Guards(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("IF") || IsAt(t, Prev(t, i), "TABLE") || IsAt(t, Prev(t, i), "INDEX") || IsAt(t, Prev(t, i), "VIEW")) continue;
                int j = Next(t, i);
                bool wrapped = IsAt(t, j, "(") && !IsAt(t, Next(t, j), "SELECT");
                int condEnd;
                if (wrapped) condEnd = Close(t, j);
                else
                {
                    if (IsAt(t, j, "NOT")) j = Next(t, j);
                    if (IsAt(t, j, "EXISTS")) condEnd = Close(t, Next(t, j));
                    else if (IsAt(t, j, "OBJECT_ID"))
                    {
                        condEnd = Close(t, Next(t, j));
                        while (Next(t, condEnd) < t.Count && (IsAt(t, Next(t, condEnd), "IS") || IsAt(t, Next(t, condEnd), "NOT") || IsAt(t, Next(t, condEnd), "NULL")))
                            condEnd = Next(t, condEnd);
                    }
                    else continue;
                }
                int s = Next(t, condEnd);
                if (IsAt(t, s, "BEGIN")) continue;
                if (IsAt(t, s, "DROP") && Next(t, s) < t.Count && (IsAt(t, Next(t, s), "TABLE") || IsAt(t, Next(t, s), "VIEW") || IsAt(t, Next(t, s), "INDEX") || IsAt(t, Next(t, s), "TRIGGER")))
                {
                    Remove(t, i, condEnd);
                    Insert(t, Next(t, s) + 1, "IF", "EXISTS");
                }
                else if (IsAt(t, s, "CREATE") && Next(t, s) < t.Count && (IsAt(t, Next(t, s), "TABLE") || IsAt(t, Next(t, s), "INDEX") || IsAt(t, Next(t, s), "UNIQUE")))
                {
                    Remove(t, i, condEnd);
                    int kind = Next(t, s);
                    while (!IsAt(t, kind, "TABLE") && !IsAt(t, kind, "INDEX") && kind < t.Count) kind = Next(t, kind);
                    if (kind < t.Count) Insert(t, kind + 1, "IF", "NOT", "EXISTS");
                }
            }
        }

        private static void Insert(List<Token> t, int at, params string[] words)
        {
            foreach (var word in words.Reverse())
            {
                t.Insert(at, new Token(Kind.Word, word));
                t.Insert(at, new Token(Kind.Space, " "));
            }
        }

        // ISNULL -> IFNULL … COLLATE NOCASE, CONVERT(type, x) -> CAST(x AS type), OBJECT_ID / OBJECT_NAME / INDEX_COL / INDEXKEY_PROPERTY -> sub-selects, DATEADD/DATEDIFF date parts, (MAX) -> (-1).
        private static void Functions(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                var tok = t[i];
                int open = Next(t, i);
                if (tok.Kind != Kind.Word) continue;
                if (tok.Is("MAX") && IsAt(t, Prev(t, i), "(") && IsAt(t, open, ")") && Prev(t, Prev(t, i)) >= 0 && t[Prev(t, Prev(t, i))].Kind is Kind.Word or Kind.Quoted
                    && !IsAt(t, Prev(t, Prev(t, i)), "MAX"))
                {
                    t[i] = new Token(Kind.Number, "-1");
                    continue;
                }
                if (!IsAt(t, open, "(")) continue;
                if (tok.Is("ISNULL"))
                {
                    // The result keeps SQL Server's case-insensitive comparison of text, which IFNULL would lose.
                    t[i] = new Token(Kind.Word, "IFNULL");
                    int close = Close(t, open);
                    if (!IsAt(t, Next(t, close), "COLLATE")) t.Insert(close + 1, new Token(Kind.Word, " COLLATE NOCASE"));
                }
                else if (tok.Is("DATEADD") || tok.Is("DATEDIFF"))
                {
                    int part = Next(t, open);
                    if (part < t.Count && t[part].Kind == Kind.Word) t[part] = new Token(Kind.String, "'" + t[part].Text + "'");
                }
                else if (tok.Is("OBJECT_ID"))
                {
                    int close = Close(t, open);
                    int comma = TopLevelComma(t, open, close);
                    // Only the first argument is kept: the object type that SQL Server's second
                    // argument checks is ignored, so a name that matches an object of another type
                    // still gives its id instead of NULL.
                    var arg = string.Concat(t.Skip(open + 1).Take((comma < 0 ? close : comma) - open - 1).Select(x => x.Text));
                    Remove(t, i, close);
                    t[i] = new Token(Kind.Word, "(SELECT object_id FROM sys_objects WHERE name = object_name_part(" + arg + ") COLLATE NOCASE)");
                }
                else if (tok.Is("OBJECT_NAME") || tok.Is("INDEX_COL") || tok.Is("INDEXKEY_PROPERTY") || tok.Is("COLUMNPROPERTY"))
                {
                    int close = Close(t, open);
                    var args = new List<string>();
                    for (int from = open, comma; from < close; from = comma)
                    {
                        comma = TopLevelComma(t, from, close);
                        if (comma < 0) comma = close;
                        args.Add("(" + Rewrite(string.Concat(t.Skip(from + 1).Take(comma - from - 1).Select(x => x.Text))) + ")");
                    }
                    Remove(t, i, close);
                    t[i] = new Token(Kind.Word, tok.Is("OBJECT_NAME") ? "(SELECT o_n.name FROM sys_objects o_n WHERE o_n.object_id = " + args[0] + ")"
                        : tok.Is("INDEX_COL") ? "(SELECT key_column FROM standin_index_keys WHERE key_table = object_name_part" + args[0]
                                                + " COLLATE NOCASE AND key_index_id = " + args[1] + " AND key_ordinal = " + args[2] + ")"
                        : tok.Is("COLUMNPROPERTY") ? "(SELECT CASE WHEN " + args[2] + " = 'IsIdentity' COLLATE NOCASE THEN c_p.is_identity END FROM sys_columns c_p WHERE c_p.object_id = "
                                                     + args[0] + " AND c_p.name = " + args[1] + ")"
                        : "(SELECT CASE WHEN " + args[3] + " = 'IsDescending' COLLATE NOCASE THEN key_descending END FROM standin_index_keys WHERE key_object_id = "
                          + args[0] + " AND key_index_id = " + args[1] + " AND key_ordinal = " + args[2] + ")");
                }
                else if (tok.Is("sys_dm_db_index_physical_stats"))
                {
                    // SQLite keeps no fragmentation figure: every index reports 0.
                    Remove(t, i, Close(t, open));
                    // The arguments are discarded, so all indexes are listed, not only those of
                    // the database, object and index that SQL Server's arguments select.
                    t[i] = new Token(Kind.Word, "(SELECT object_id, index_id, type_desc || ' INDEX' AS index_type_desc, 0.0 AS avg_fragmentation_in_percent FROM sys_indexes)");
                }
                else if (tok.Is("CONVERT"))
                {
                    int close = Close(t, open);
                    int comma = TopLevelComma(t, open, close);
                    if (comma < 0) continue;
                    int comma2 = TopLevelComma(t, comma, close);
                    var type = string.Concat(t.Skip(open + 1).Take(comma - open - 1).Select(x => x.Text)).Trim();
                    // A third CONVERT argument, the style, is ignored, so dates and numbers do not
                    // get the text format SQL Server would give for that style.
                    var value = string.Concat(t.Skip(comma + 1).Take((comma2 < 0 ? close : comma2) - comma - 1).Select(x => x.Text));
                    Remove(t, i, close);
                    // A date is stored as its text, so a date type casts to TEXT (SQLite would read '9999-12-31' as the number 9999).
                    var target = System.Text.RegularExpressions.Regex.IsMatch(type, @"^(DATE|DATETIME|DATETIME2|SMALLDATETIME|DATETIMEOFFSET|TIME)\b", System.Text.RegularExpressions.RegexOptions.IgnoreCase) ? "TEXT" : Rewrite(type);
                    t[i] = new Token(Kind.Word, "CAST(" + Rewrite(value) + " AS " + target + ")");
                }
            }
        }

        private static int TopLevelComma(List<Token> t, int open, int close)
        {
            int depth = 0;
            for (int k = open + 1; k < close; k++)
            {
                if (t[k].Is("(")) depth++;
                else if (t[k].Is(")")) depth--;
                else if (depth == 0 && t[k].Is(",")) return k;
            }
            return -1;
        }

        // SELECT [DISTINCT] TOP n / TOP (n) [PERCENT] ... -> SELECT ... LIMIT n at the end of that select.
        private static void Top(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("TOP")) continue;
                int p = Prev(t, i);
                if (!IsAt(t, p, "SELECT") && !IsAt(t, p, "DISTINCT")) continue;
                int n = Next(t, i);
                int end = n;
                string limit;
                if (IsAt(t, n, "("))
                {
                    end = Close(t, n);
                    limit = string.Concat(t.Skip(n).Take(end - n + 1).Select(x => x.Text));
                }
                else limit = t[n].Text;
                bool percent = IsAt(t, Next(t, end), "PERCENT");
                if (percent) end = Next(t, end);
                Remove(t, i, end);
                // TOP n PERCENT is removed with no LIMIT added, so every row comes back, where SQL
                // Server returns only that share of them.
                if (percent) continue;
                int depth = 0, k = end + 1;
                for (; k < t.Count; k++)
                {
                    if (t[k].Is("(")) depth++;
                    else if (t[k].Is(")") && --depth < 0) break;
                    else if (depth == 0 && (t[k].Is(";") || t[k].Is("UNION") || t[k].Is("EXCEPT") || t[k].Is("INTERSECT"))) break;
                }
                t.Insert(k, new Token(Kind.Word, " LIMIT " + limit + " "));
            }
        }

        // '+' next to a string literal concatenates text in T-SQL.
        private static void Concatenation(List<Token> t)
        {
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].Is("+")) continue;
                int p = Prev(t, i), n = Next(t, i);
                if ((p >= 0 && t[p].Kind == Kind.String) || (n < t.Count && t[n].Kind == Kind.String))
                    t[i] = new Token(Kind.Symbol, "||");
            }
        }

        // CREATE TABLE #x -> CREATE TEMP TABLE, a comma before its ')' goes; text and uniqueidentifier columns of CREATE/ALTER TABLE compare case-insensitively;
        // CLUSTERED / NONCLUSTERED, [TEXTIMAGE_]ON [PRIMARY] and an index's WITH (…) options go (DROP_EXISTING = ON drops the index first);
        // a default added to an existing column by ALTER TABLE … ADD CONSTRAINT … DEFAULT … FOR is not kept.
        private static void Ddl(List<Token> t)
        {
            bool inTableDdl = false;
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Is("CLUSTERED") || t[i].Is("NONCLUSTERED"))
                    t[i] = new Token(Kind.Space, " ");
                else if ((t[i].Is("ON") && IsAt(t, Prev(t, i), ")") || t[i].Is("TEXTIMAGE_ON"))
                         && Next(t, i) < t.Count && t[Next(t, i)].Text.Trim('"').Equals("PRIMARY", StringComparison.OrdinalIgnoreCase))
                    Remove(t, i, Next(t, i));
                else if (t[i].Is("WITH") && IsAt(t, Next(t, i), "(") && IndexOptions.Contains(t[Next(t, Next(t, i))].Text))
                {
                    // The options are dropped, not applied: with IGNORE_DUP_KEY = ON SQL Server
                    // skips a duplicate key row with a warning, while here a unique index rejects
                    // it as an error, and FILLFACTOR or DATA_COMPRESSION have no counterpart.
                    int close = Close(t, Next(t, i));
                    Remove(t, i, close);
                }
                else if (t[i].Is("ALTER") && IsAt(t, Next(t, i), "TABLE") && DefaultFor(t, i) is var column and > 0)
                {
                    // ADD CONSTRAINT … DEFAULT (…) FOR column: SQLite cannot give an existing column a default, so it stays without.
                    Remove(t, i, column);
                    t[i] = new Token(Kind.Word, "SELECT 1 WHERE 0;");
                }
                else if ((t[i].Is("CREATE") || t[i].Is("ALTER")) && IsAt(t, Next(t, i), "TABLE"))
                {
                    inTableDdl = true;
                    int name = Next(t, Next(t, i));
                    if (IsAt(t, name, "IF")) name = Next(t, Next(t, Next(t, name)));
                    if (t[i].Is("CREATE") && name < t.Count && t[name].Text.StartsWith("\"#"))
                        t[i] = new Token(Kind.Word, "CREATE TEMP");
                }
                else if (t[i].Is(";")) inTableDdl = false;
                else if (inTableDdl && t[i].Is(",") && IsAt(t, Next(t, i), ")"))
                    t[i] = new Token(Kind.Space, " "); // CREATE TABLE t (a int, b int,): SQL Server takes the last comma
                else if (inTableDdl && t[i].Kind is Kind.Word or Kind.Quoted && TextTypes.Contains(t[i].Text.Trim('"')) && !IsAt(t, Prev(t, i), "AS")
                         && Prev(t, i) >= 0 && t[Prev(t, i)].Kind is Kind.Word or Kind.Quoted)
                {
                    if (t[i].Kind == Kind.Quoted && Prev(t, i) >= 0 && t[Prev(t, i)].Kind is Kind.Word or Kind.Quoted)
                        t[i] = new Token(Kind.Word, t[i].Text.Trim('"'));
                    int after = i;
                    if (IsAt(t, Next(t, i), "(")) after = Close(t, Next(t, i));
                    if (!IsAt(t, Next(t, after), "COLLATE"))
                        t[after] = new Token(t[after].Kind, t[after].Text + " COLLATE NOCASE");
                }
                else if (inTableDdl && t[i].Kind == Kind.Quoted && TypeNames.Contains(t[i].Text.Trim('"')) && Prev(t, i) >= 0 && t[Prev(t, i)].Kind is Kind.Word or Kind.Quoted)
                    t[i] = new Token(Kind.Word, t[i].Text.Trim('"'));
                else if (inTableDdl && t[i].Is("IDENTITY") && IsAt(t, Next(t, i), "("))
                    Remove(t, i, Close(t, Next(t, i)));
            }
        }
    }
}
