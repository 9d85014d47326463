// Stand-in for SQL Server's procedural T-SQL: a batch with variables (scalar and table), SET / SELECT @v =, IF/ELSE,
// BEGIN…END, WHILE, BREAK/CONTINUE, RETURN, TRY/CATCH, cursors, #temp tables (IDENTITY columns, SELECT … INTO #t) or dynamic
// SQL (EXEC(@sql), sp_executesql) is parsed by ScriptDom and run here statement by statement. Each plain statement goes,
// with the variables as parameters, through TSqlRewriter to SQLite; the result sets of its SELECTs come back in order.
using System.Collections.Concurrent;
using System.Data;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace Microsoft.Data.SqlClient
{
    internal sealed class TSqlBatchRunner
    {
        private enum Flow { Next, Break, Continue, Return }

        private sealed class Variable
        {
            public string Type;
            public object Value;
        }

        private sealed class Cursor
        {
            public SelectStatement Select;
            public DataTable Rows;
            public int Position;
        }

        private static readonly ConcurrentDictionary<string, TSqlScript> Scripts = new();
        private static readonly Regex Procedural = new(@"\b(DECLARE|WHILE|IF|EXEC|EXECUTE|RETURN|TRY)\b|@@|#", RegexOptions.IgnoreCase);
        private static int _tableNumber;

        private readonly SqlCommand _command;
        private Dictionary<string, Variable> _variables = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _tables = new(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Cursor> _cursors = new(StringComparer.OrdinalIgnoreCase);
        private readonly List<DataTable> _results = new();
        private int _rowCount, _fetchStatus = -1, _affected = -1;
        private bool _noCount;

        private TSqlBatchRunner(SqlCommand command) => _command = command;

        // The runner for the command's text, or null when the text is one plain statement that goes to SQLite directly.
        internal static TSqlBatchRunner For(SqlCommand command)
        {
            var sql = command.CommandText;
            if (string.IsNullOrEmpty(sql) || !Procedural.IsMatch(sql)) return null;
            var script = Scripts.GetOrAdd(sql, text =>
            {
                var parsed = Parse(text);
                var statements = parsed?.Batches.SelectMany(b => b.Statements).ToList();
                return statements == null || (statements.Count == 1 && IsPlain(statements[0])) ? null : parsed;
            });
            return script == null ? null : new TSqlBatchRunner(command).Run(script);
        }

        private static TSqlScript Parse(string text)
        {
            var script = new TSql160Parser(true).Parse(new StringReader(text), out var errors) as TSqlScript;
            return errors.Count == 0 ? script : null;
        }

        private static bool IsPlain(TSqlStatement statement) => statement switch
        {
            SelectStatement s => s.Into == null && !(s.QueryExpression is QuerySpecification q && q.SelectElements.Any(e => e is SelectSetVariable)),
            InsertStatement or UpdateStatement or DeleteStatement or DropTableStatement => true,
            CreateTableStatement c => !c.Definition.ColumnDefinitions.Any(d => d.IdentityOptions != null),
            ExecuteStatement e => e.ExecuteSpecification.ExecutableEntity is ExecutableProcedureReference p && !IsExecuteSql(p),
            _ => false
        };

        private static bool IsExecuteSql(ExecutableProcedureReference p)
            => string.Equals(p.ProcedureReference?.ProcedureReference?.Name?.BaseIdentifier?.Value, "sp_executesql", StringComparison.OrdinalIgnoreCase);

        private TSqlBatchRunner Run(TSqlScript script)
        {
            foreach (SqlParameter parameter in _command.Parameters)
                _variables[Name(parameter.ParameterName)] = new Variable { Value = parameter.Value is DBNull ? null : parameter.Value };
            foreach (var batch in script.Batches)
                Execute(batch.Statements);
            foreach (SqlParameter parameter in _command.Parameters)
                if (parameter.Direction != ParameterDirection.Input && _variables.TryGetValue(Name(parameter.ParameterName), out var v))
                    parameter.Value = v.Value ?? DBNull.Value;
            return this;
        }

        private static string Name(string name) => name.StartsWith('@') ? name : "@" + name;

        internal int NonQuery() => _affected;

        internal object Scalar() => _results.Count > 0 && _results[0].Rows.Count > 0 && _results[0].Columns.Count > 0 ? _results[0].Rows[0][0] : null;

        internal SqlDataReader Reader(CommandBehavior behavior)
            => new(new DataTableReader(_results.Count > 0 ? _results.ToArray() : new[] { new DataTable() }), _command.Connection, behavior);

        private Flow Execute(IEnumerable<TSqlStatement> statements)
        {
            foreach (var statement in statements)
            {
                var flow = Execute(statement);
                if (flow != Flow.Next) return flow;
            }
            return Flow.Next;
        }

        private Flow Execute(TSqlStatement statement)
        {
            switch (statement)
            {
                case BeginEndBlockStatement block:
                    return Execute(block.StatementList.Statements);
                case IfStatement s:
                    return Test(s.Predicate) ? Execute(s.ThenStatement) : s.ElseStatement == null ? Flow.Next : Execute(s.ElseStatement);
                case WhileStatement s:
                    while (Test(s.Predicate))
                    {
                        var flow = Execute(s.Statement);
                        if (flow == Flow.Break) break;
                        if (flow == Flow.Return) return flow;
                    }
                    return Flow.Next;
                case BreakStatement: return Flow.Break;
                case ContinueStatement: return Flow.Continue;
                case ReturnStatement: return Flow.Return;
                case TryCatchStatement s:
                    try { return Execute(s.TryStatements.Statements); }
                    catch (SqlException) { return Execute(s.CatchStatements.Statements); }
                case DeclareVariableStatement s:
                    foreach (var d in s.Declarations)
                    {
                        _variables[d.VariableName.Value] = new Variable { Type = TypeName(d.DataType) };
                        if (d.Value != null) Assign(d.VariableName.Value, Evaluate(d.Value));
                    }
                    return Flow.Next;
                case DeclareTableVariableStatement s:
                    var table = "\"#table_variable_" + Interlocked.Increment(ref _tableNumber) + "\"";
                    int open = s.Body.VariableName.LastTokenIndex;
                    while (s.ScriptTokenStream[open].TokenType != TSqlTokenType.LeftParenthesis) open++;
                    NonQuery("CREATE TABLE " + table + " " + Text(s.Body.Definition, open, s.Body.LastTokenIndex, out var p0), p0);
                    _tables[s.Body.VariableName.Value] = table;
                    return Flow.Next;
                case SetVariableStatement s:
                    Assign(s.Variable.Name, s.AssignmentKind == AssignmentKind.Equals ? Evaluate(s.Expression) : Compound(s.Variable.Name, s.AssignmentKind, s.Expression));
                    return Flow.Next;
                case PredicateSetStatement s:
                    if ((s.Options & SetOptions.NoCount) != 0) _noCount = s.IsOn;
                    return Flow.Next;
                case PrintStatement:
                    return Flow.Next;
                case DeclareCursorStatement s:
                    _cursors[s.Name.Value] = new Cursor { Select = s.CursorDefinition.Select };
                    return Flow.Next;
                case OpenCursorStatement s:
                    var cursor = _cursors[s.Cursor.Name.Value];
                    cursor.Rows = Query(Text(cursor.Select, cursor.Select.FirstTokenIndex, cursor.Select.LastTokenIndex, out var p1), p1);
                    cursor.Position = -1;
                    return Flow.Next;
                case FetchCursorStatement s:
                    Fetch(_cursors[s.Cursor.Name.Value], s.FetchType?.Orientation ?? FetchOrientation.Next, s.IntoVariables);
                    return Flow.Next;
                case CloseCursorStatement s:
                    _cursors[s.Cursor.Name.Value].Rows = null;
                    return Flow.Next;
                case DeallocateCursorStatement s:
                    _cursors.Remove(s.Cursor.Name.Value);
                    return Flow.Next;
                case ExecuteStatement s when s.ExecuteSpecification.ExecutableEntity is ExecutableStringList list:
                    Dynamic(string.Concat(list.Strings.Select(x => Convert.ToString(Evaluate(x), CultureInfo.InvariantCulture))), null, new List<ExecuteParameter>());
                    return Flow.Next;
                case ExecuteStatement s when s.ExecuteSpecification.ExecutableEntity is ExecutableProcedureReference p && IsExecuteSql(p):
                    Dynamic(Convert.ToString(Evaluate(p.Parameters[0].ParameterValue)),
                        p.Parameters.Count > 1 ? Convert.ToString(Evaluate(p.Parameters[1].ParameterValue)) : null, p.Parameters.Skip(2).ToList());
                    return Flow.Next;
                case SelectStatement s:
                    Select(s);
                    return Flow.Next;
                default:
                    var text = Text(statement, statement.FirstTokenIndex, statement.LastTokenIndex, out var p2);
                    Count(NonQuery(text, p2));
                    return Flow.Next;
            }
        }

        private void Count(int rows)
        {
            _rowCount = Math.Max(rows, 0);
            if (!_noCount && rows >= 0) _affected = Math.Max(_affected, 0) + rows;
        }

        private void Fetch(Cursor cursor, FetchOrientation orientation, IList<VariableReference> into)
        {
            cursor.Position = orientation == FetchOrientation.First ? 0 : orientation == FetchOrientation.Last ? cursor.Rows.Rows.Count - 1
                : orientation == FetchOrientation.Prior ? cursor.Position - 1 : cursor.Position + 1;
            _fetchStatus = cursor.Position >= 0 && cursor.Position < cursor.Rows.Rows.Count ? 0 : -1;
            if (_fetchStatus != 0) return;
            for (int i = 0; i < into.Count; i++)
                Assign(into[i].Name, cursor.Rows.Rows[cursor.Position][i]);
        }

        // SELECT @v = …: the last row's values go to the variables; SELECT … INTO t: a table of the result's columns and
        // rows; else the rows are a result set of the batch.
        private void Select(SelectStatement s)
        {
            var skip = new HashSet<int>();
            var assignments = (s.QueryExpression as QuerySpecification)?.SelectElements.OfType<SelectSetVariable>().ToList() ?? new List<SelectSetVariable>();
            foreach (var a in assignments)
                for (int i = a.FirstTokenIndex; i < a.Expression.FirstTokenIndex; i++) skip.Add(i);
            if (s.Into != null)
            {
                int into = s.Into.FirstTokenIndex - 1;
                while (s.ScriptTokenStream[into].TokenType != TSqlTokenType.Into) into--;
                for (int i = into; i <= s.Into.LastTokenIndex; i++) skip.Add(i);
            }
            var rows = Query(Text(s, s.FirstTokenIndex, s.LastTokenIndex, out var parameters, skip), parameters);
            _rowCount = rows.Rows.Count;
            if (assignments.Count > 0)
            {
                foreach (DataRow row in rows.Rows)
                    for (int i = 0; i < assignments.Count; i++)
                        Assign(assignments[i].Variable.Name, assignments[i].AssignmentKind == AssignmentKind.Equals ? row[i]
                            : Add(_variables[assignments[i].Variable.Name].Value, row[i]));
            }
            else if (s.Into != null)
            {
                var name = Text(s.Into, s.Into.FirstTokenIndex, s.Into.LastTokenIndex, out _);
                NonQuery("CREATE TABLE " + name + " (" + string.Join(", ", rows.Columns.Cast<DataColumn>()
                    .Select(c => "\"" + c.ColumnName + "\" " + c.ExtendedProperties["type"])) + ")", new Dictionary<string, object>());
                var insert = "INSERT INTO " + name + " VALUES (" + string.Join(", ", rows.Columns.Cast<DataColumn>().Select(c => "@p" + c.Ordinal)) + ")";
                foreach (DataRow row in rows.Rows)
                    NonQuery(insert, rows.Columns.Cast<DataColumn>().ToDictionary(c => "@p" + c.Ordinal, c => row[c]));
                Count(rows.Rows.Count);
            }
            else _results.Add(rows);
        }

        // EXEC(@sql) / sp_executesql @sql, N'@a int, @b nvarchar(10) OUTPUT', @a = 1, @b = @x OUTPUT: the text runs as a
        // batch of its own with only its parameters as variables; OUTPUT values go back.
        private void Dynamic(string sql, string declarations, List<ExecuteParameter> arguments)
        {
            var outer = _variables;
            var inner = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
            var names = new List<string>();
            foreach (Match m in Regex.Matches(declarations ?? string.Empty, @"(@\w+)\s+(\w+)(?:\s*\([^)]*\))?"))
            {
                names.Add(m.Groups[1].Value);
                inner[m.Groups[1].Value] = new Variable { Type = m.Groups[2].Value.ToLowerInvariant() };
            }
            for (int i = 0; i < arguments.Count; i++)
            {
                var name = arguments[i].Variable?.Name ?? names[i];
                inner[name].Value = Coerce(inner[name].Type, Evaluate(arguments[i].ParameterValue));
            }
            var script = Parse(sql);
            _variables = inner;
            try
            {
                if (script == null) Count(NonQuery(sql, new Dictionary<string, object>()));
                else foreach (var batch in script.Batches) Execute(batch.Statements);
            }
            finally { _variables = outer; }
            foreach (var argument in arguments.Where(a => a.IsOutput && a.ParameterValue is VariableReference))
                Assign(((VariableReference)argument.ParameterValue).Name, inner[argument.Variable?.Name ?? names[arguments.IndexOf(argument)]].Value);
        }

        private bool Test(BooleanExpression predicate)
        {
            var text = Text(predicate, predicate.FirstTokenIndex, predicate.LastTokenIndex, out var parameters);
            return Convert.ToInt64(Scalar("SELECT CASE WHEN " + text + " THEN 1 ELSE 0 END", parameters)) == 1;
        }

        // A value: literals and variables directly, '+' with a text side as concatenation, anything else by SQLite.
        private object Evaluate(ScalarExpression expression)
        {
            switch (expression)
            {
                case StringLiteral s: return s.Value;
                case NullLiteral: return null;
                case VariableReference v when _variables.TryGetValue(v.Name, out var variable): return variable.Value;
                case ParenthesisExpression p: return Evaluate(p.Expression);
                case BinaryExpression b when b.BinaryExpressionType == BinaryExpressionType.Add:
                    var left = Evaluate(b.FirstExpression);
                    var right = Evaluate(b.SecondExpression);
                    if (left is string || right is string) return Add(left, right);
                    return Scalar("SELECT @a + @b", new Dictionary<string, object> { ["@a"] = left, ["@b"] = right });
                default:
                    var text = Text(expression, expression.FirstTokenIndex, expression.LastTokenIndex, out var parameters);
                    return Scalar("SELECT " + text, parameters);
            }
        }

        private object Compound(string name, AssignmentKind kind, ScalarExpression expression)
        {
            var value = Evaluate(expression);
            if (kind == AssignmentKind.AddEquals) return Add(_variables[name].Value, value);
            var op = kind switch { AssignmentKind.SubtractEquals => "-", AssignmentKind.MultiplyEquals => "*", AssignmentKind.DivideEquals => "/", _ => "%" };
            return Scalar("SELECT @a " + op + " @b", new Dictionary<string, object> { ["@a"] = _variables[name].Value, ["@b"] = value });
        }

        // T-SQL '+': text joins text (NULL if either is NULL), numbers add.
        private object Add(object left, object right)
        {
            if (left is DBNull || right is DBNull || left == null || right == null) return null;
            if (left is string || right is string)
                return Convert.ToString(left, CultureInfo.InvariantCulture) + Convert.ToString(right, CultureInfo.InvariantCulture);
            return Scalar("SELECT @a + @b", new Dictionary<string, object> { ["@a"] = left, ["@b"] = right });
        }

        private void Assign(string name, object value)
        {
            if (!_variables.TryGetValue(name, out var variable))
                throw new InvalidOperationException("Must declare the scalar variable \"" + name + "\".");
            variable.Value = Coerce(variable.Type, value is DBNull ? null : value);
        }

        private static string TypeName(DataTypeReference type)
            => (type is SqlDataTypeReference sql ? sql.SqlDataTypeOption.ToString() : type?.Name?.BaseIdentifier?.Value)?.ToLowerInvariant();

        // The value in the .NET type of the variable's declared SQL Server type.
        private static object Coerce(string type, object value)
        {
            if (value == null || value is DBNull) return null;
            var invariant = CultureInfo.InvariantCulture;
            switch (type)
            {
                case "uniqueidentifier": return value is Guid ? value : value is byte[] bytes ? new Guid(bytes) : Guid.Parse(Convert.ToString(value, invariant));
                case "int" or "smallint" or "tinyint": return Convert.ToInt32(value, invariant);
                case "bigint": return Convert.ToInt64(value, invariant);
                case "bit": return value is bool ? value : value is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToInt64(value, invariant) != 0;
                case "decimal" or "numeric" or "money" or "smallmoney" or "float" or "real": return Convert.ToDouble(value, invariant);
                case "datetime" or "datetime2" or "date" or "smalldatetime": return value is DateTime ? value : DateTime.Parse(Convert.ToString(value, invariant), invariant);
                case "nvarchar" or "varchar" or "nchar" or "char" or "ntext" or "text" or "sysname" or "xml":
                    return value is Guid g ? g.ToString().ToUpperInvariant() : Convert.ToString(value, invariant);
                default: return value;
            }
        }

        // The text of tokens from..to for SQLite's side: variables stay parameters (collected with their values), table
        // variables become their #table, @@FETCH_STATUS / @@ROWCOUNT / @@ERROR / @@TRANCOUNT parameters of their value;
        // IDENTITY columns of a table definition become SQLite's INTEGER PRIMARY KEY; skipped tokens are left out.
        private string Text(TSqlFragment fragment, int from, int to, out Dictionary<string, object> parameters, HashSet<int> skip = null)
        {
            parameters = new Dictionary<string, object>();
            var identity = new Dictionary<int, ColumnDefinition>();
            var definition = fragment as TableDefinition ?? (fragment as CreateTableStatement)?.Definition;
            foreach (var column in definition?.ColumnDefinitions.Where(c => c.IdentityOptions != null) ?? Enumerable.Empty<ColumnDefinition>())
                identity[column.FirstTokenIndex] = column;
            var text = new StringBuilder();
            var tokens = fragment.ScriptTokenStream;
            for (int i = from; i <= to; i++)
            {
                var token = tokens[i];
                if (skip?.Contains(i) == true) continue;
                if (identity.TryGetValue(i, out var column))
                {
                    text.Append(tokens[column.ColumnIdentifier.FirstTokenIndex].Text).Append(" INTEGER PRIMARY KEY");
                    i = column.LastTokenIndex;
                }
                else if (token.TokenType != TSqlTokenType.Variable) text.Append(token.Text);
                else if (_tables.TryGetValue(token.Text, out var table)) text.Append(table);
                else if (token.Text.StartsWith("@@"))
                {
                    var name = "@standin_" + token.Text.Substring(2).ToLowerInvariant();
                    parameters[name] = token.Text.ToUpperInvariant() switch
                    {
                        "@@FETCH_STATUS" => _fetchStatus,
                        "@@ROWCOUNT" => _rowCount,
                        "@@TRANCOUNT" => (_command.Transaction ?? _command.Connection.CurrentTransaction) == null ? 0 : 1,
                        _ => 0
                    };
                    text.Append(name);
                }
                else
                {
                    if (_variables.TryGetValue(token.Text, out var variable)) parameters[token.Text] = variable.Value is decimal d ? (double)d : variable.Value;
                    text.Append(token.Text);
                }
            }
            return text.ToString();
        }

        private SqlCommand Command(string text, Dictionary<string, object> parameters)
        {
            var command = new SqlCommand(text, _command.Connection, _command.Transaction) { CommandTimeout = _command.CommandTimeout, Plain = true };
            foreach (var parameter in parameters)
                command.Parameters.AddWithValue(parameter.Key, parameter.Value ?? DBNull.Value);
            return command;
        }

        private int NonQuery(string text, Dictionary<string, object> parameters)
        {
            using var command = Command(text, parameters);
            return command.ExecuteNonQuery();
        }

        private object Scalar(string text, Dictionary<string, object> parameters)
        {
            using var command = Command(text, parameters);
            var value = command.ExecuteScalar();
            return value is DBNull ? null : value;
        }

        // The rows of a query, typed as the reader gives them; each column keeps its declared SQL type for SELECT … INTO.
        private DataTable Query(string text, Dictionary<string, object> parameters)
        {
            using var command = Command(text, parameters);
            using var reader = command.ExecuteReader();
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var values = new object[reader.FieldCount];
                reader.GetValues(values);
                rows.Add(values);
            }
            var table = new DataTable();
            for (int i = 0; i < reader.FieldCount; i++)
            {
                var types = rows.Select(r => r[i]).Where(v => v is not DBNull).Select(v => v.GetType()).Distinct().ToList();
                var name = reader.GetName(i);
                for (int n = 2; table.Columns.Contains(name); n++) name = reader.GetName(i) + n;
                var column = table.Columns.Add(name, types.Count == 1 ? types[0] : types.Count == 0 ? FieldType(reader, i) : typeof(object));
                column.ExtendedProperties["type"] = reader.GetDataTypeName(i);
            }
            foreach (var values in rows) table.Rows.Add(values);
            return table;
        }

        private static Type FieldType(SqlDataReader reader, int ordinal)
        {
            try { return reader.GetFieldType(ordinal) ?? typeof(object); }
            catch (InvalidOperationException) { return typeof(object); }
        }
    }
}
