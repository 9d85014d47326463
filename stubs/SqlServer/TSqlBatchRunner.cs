// Stand-in for SQL Server's procedural T-SQL: a batch with variables (scalar and table), SET / SELECT @v =, IF/ELSE,
// BEGIN…END, WHILE, BREAK/CONTINUE, RETURN, TRY/CATCH, cursors, #temp tables (IDENTITY columns, SELECT … INTO #t) or dynamic
// SQL (EXEC(@sql), sp_executesql) is parsed by ScriptDom and run here statement by statement. Each plain statement goes,
// with the variables as parameters, through TSqlRewriter to SQLite; the result sets of its SELECTs come back in order
// (a variable selected as a column in its declared type).
// Statements SQLite spells otherwise are rebuilt from the parse here: DELETE/UPDATE … FROM joins, INSERT … OUTPUT [INTO],
// FOR XML PATH('') text aggregation, ALTER TABLE … ADD of several columns, bare columns of a JOIN's ON clause (T-SQL scope).
// PIVOT becomes a grouped subquery; SELECT @v = … that reads a variable it assigns runs row by row in order (a running total).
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
        private static readonly Regex Procedural = new(@"\b(DECLARE|WHILE|IF|EXEC|EXECUTE|RETURN|BEGIN)\b|@@|#|\bDELETE\s+(?!FROM\b)|\bUPDATE\s+[\w.\[\]]+\s+SET\b(?:(?!\bSELECT\b).)*\bFROM\b", RegexOptions.IgnoreCase | RegexOptions.Singleline);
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
            DeleteStatement d => d.DeleteSpecification.FromClause == null && Previous(d, d.DeleteSpecification.Target.FirstTokenIndex) == TSqlTokenType.From,
            UpdateStatement u => u.UpdateSpecification.FromClause == null,
            InsertStatement or DropTableStatement => true,
            CreateTableStatement c => !c.Definition.ColumnDefinitions.Any(d => d.IdentityOptions != null || d.DefaultConstraint?.Expression is FunctionCall),
            ExecuteStatement e => e.ExecuteSpecification.ExecutableEntity is ExecutableProcedureReference p && !IsExecuteSql(p),
            _ => false
        };

        private static TSqlTokenType Previous(TSqlFragment fragment, int index)
        {
            while (fragment.ScriptTokenStream[--index].TokenType is TSqlTokenType.WhiteSpace or TSqlTokenType.SingleLineComment or TSqlTokenType.MultilineComment) { }
            return fragment.ScriptTokenStream[index].TokenType;
        }

        private static bool IsExecuteSql(ExecutableProcedureReference p)
            => string.Equals(p.ProcedureReference?.ProcedureReference?.Name?.BaseIdentifier?.Value, "sp_executesql", StringComparison.OrdinalIgnoreCase);

        private TSqlBatchRunner Run(TSqlScript script)
        {
            foreach (SqlParameter parameter in _command.Parameters)
                _variables[Name(parameter.ParameterName)] = new Variable { Value = parameter.Value is DBNull ? null : parameter.Value };
            try
            {
                // A SqlException from a statement outside TRY leaves this loop and ends the whole
                // command, unlike SQL Server, which after a statement-level error such as a
                // constraint violation goes on with the next statement of the batch.
                foreach (var batch in script.Batches)
                    Execute(batch.Statements);
            }
            finally
            {
                // Table variables end with their batch.
                foreach (var table in _tables.Values)
                    NonQuery("DROP TABLE IF EXISTS " + table, new Dictionary<string, object>());
            }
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
                    // A table variable is an ordinary SQLite table here, so rolling back the
                    // command's transaction also undoes rows written to it, unlike SQL Server,
                    // where a rollback leaves table variables as they are.
                    var table = "\"#table_variable_" + Interlocked.Increment(ref _tableNumber) + "\"";
                    int open = s.Body.VariableName.LastTokenIndex;
                    while (s.ScriptTokenStream[open].TokenType != TSqlTokenType.LeftParenthesis) open++;
                    NonQuery("CREATE TABLE " + table + " " + Text(s.Body.Definition, open, s.Body.LastTokenIndex, out var p0), p0);
                    _tables[s.Body.VariableName.Value] = table;
                    return Flow.Next;
                case SetVariableStatement s:
                    // SET leaves @@ROWCOUNT at the previous statement's count here, unlike SQL
                    // Server, which sets it to 1 after a simple assignment.
                    Assign(s.Variable.Name, s.AssignmentKind == AssignmentKind.Equals ? Evaluate(s.Expression) : Compound(s.Variable.Name, s.AssignmentKind, s.Expression));
                    return Flow.Next;
                case PredicateSetStatement s:
                    if ((s.Options & SetOptions.NoCount) != 0) _noCount = s.IsOn;
                    return Flow.Next;
                // PRINT is dropped here; SQL Server sends its text to the client as an
                // informational message, raised on SqlConnection.InfoMessage.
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
                    // FETCH ABSOLUTE and RELATIVE reach the last branch of Fetch and move one row
                    // on, as NEXT does, unlike SQL Server, which moves to the given row or by the
                    // given offset.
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
                case DeleteStatement s:
                    Count(Delete(s));
                    return Flow.Next;
                case InsertStatement s when s.InsertSpecification.OutputIntoClause != null || s.InsertSpecification.OutputClause != null:
                    Count(InsertOutput(s));
                    return Flow.Next;
                case AlterTableAddTableElementStatement s when s.Definition.ColumnDefinitions.Count > 1:
                    // Each column is added by its own statement, so when a later one fails the
                    // earlier ones stay added, unlike SQL Server, where the one ALTER TABLE adds
                    // all its columns or none.
                    foreach (var column in s.Definition.ColumnDefinitions)
                        NonQuery("ALTER TABLE " + Text(s.SchemaObjectName, s.SchemaObjectName.FirstTokenIndex, s.SchemaObjectName.LastTokenIndex, out _) + " ADD "
                                 + Text(column, column.FirstTokenIndex, column.LastTokenIndex, out _), new Dictionary<string, object>());
                    return Flow.Next;
                case UpdateStatement s when s.UpdateSpecification.FromClause != null:
                    Count(UpdateFrom(s));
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

        // SELECT @v = …: the last row's values go to the variables (row by row in order, each seeing the values before, where an
        // assignment reads a variable assigned here); SELECT … INTO t: a table of the result's columns and
        // rows; else the rows are a result set of the batch.
        private void Select(SelectStatement s)
        {
            var skip = new HashSet<int>();
            var assignments = (s.QueryExpression as QuerySpecification)?.SelectElements.OfType<SelectSetVariable>().ToList() ?? new List<SelectSetVariable>();
            foreach (var a in assignments)
                for (int i = a.FirstTokenIndex; i < a.Expression.FirstTokenIndex; i++) skip.Add(i);
            if (s.Into != null)
            {
                int into = s.Into.FirstTokenIndex;
                while (s.ScriptTokenStream[--into].TokenType != TSqlTokenType.Into) { }
                for (int i = into; i <= s.Into.LastTokenIndex; i++) skip.Add(i);
            }
            var rows = Query(Text(s, s.FirstTokenIndex, s.LastTokenIndex, out var parameters, skip), parameters);
            _rowCount = rows.Rows.Count;
            if (assignments.Count == 0) VariableColumns(s.QueryExpression as QuerySpecification, rows);
            if (assignments.Count > 0)
            {
                var read = new Variables();
                foreach (var a in assignments) a.Expression.Accept(read);
                bool running = assignments.Any(a => read.All.Contains(a.Variable.Name));
                int last = s.ScriptTokenStream[s.LastTokenIndex].TokenType == TSqlTokenType.Semicolon ? s.LastTokenIndex - 1 : s.LastTokenIndex;
                for (int r = 0; r < rows.Rows.Count; r++)
                {
                    var row = rows.Rows[r];
                    if (running)
                    {
                        var text = Text(s, s.FirstTokenIndex, last, out var current, skip);
                        current["@standin_row"] = r;
                        row = Query("SELECT * FROM (" + text + ") LIMIT 1 OFFSET @standin_row", current).Rows[0];
                    }
                    for (int i = 0; i < assignments.Count; i++)
                        Assign(assignments[i].Variable.Name, assignments[i].AssignmentKind == AssignmentKind.Equals ? row[i]
                            : Add(_variables[assignments[i].Variable.Name].Value, row[i]));
                }
            }
            else if (s.Into != null)
            {
                var name = Text(s.Into, s.Into.FirstTokenIndex, s.Into.LastTokenIndex, out _);
                NonQuery("CREATE TABLE " + name + " (" + string.Join(", ", rows.Columns.Cast<DataColumn>()
                    .Select(c => "\"" + c.ColumnName + "\" " + c.ExtendedProperties["type"])) + ")", new Dictionary<string, object>());
                Count(NonQuery("INSERT INTO " + name + " " + Text(s, s.FirstTokenIndex, s.LastTokenIndex, out _, skip), parameters));
            }
            else _results.Add(rows);
        }

        // DELETE [FROM] t [FROM a JOIN t ON …] [WHERE …] → DELETE FROM t WHERE rowid IN (SELECT t.rowid FROM a JOIN t ON … [WHERE …]),
        // t being a table or the alias of one in the FROM clause.
        private int Delete(DeleteStatement s)
        {
            var d = s.DeleteSpecification;
            var parts = new Parts(this);
            var where = d.WhereClause == null ? "" : "WHERE " + parts.Of(d.WhereClause.SearchCondition);
            if (d.FromClause == null)
                return NonQuery(parts.Of(s.WithCtesAndXmlNamespaces) + "DELETE FROM " + parts.Of(d.Target) + where, parts.Parameters);
            var (table, alias) = Target(d.Target, d.FromClause, parts);
            return NonQuery(parts.Of(s.WithCtesAndXmlNamespaces) + "DELETE FROM " + table + " WHERE rowid IN (SELECT " + alias + ".rowid "
                            + parts.Of(d.FromClause) + where + ")", parts.Parameters);
        }

        // UPDATE t SET c = v, … FROM a JOIN t ON … [WHERE w] → UPDATE t AS standin_target SET c = (SELECT v FROM a JOIN t ON … WHERE (w) AND
        // t.rowid = standin_target.rowid), … WHERE rowid IN (SELECT t.rowid FROM a JOIN t ON … [WHERE w]).
        private int UpdateFrom(UpdateStatement s)
        {
            var u = s.UpdateSpecification;
            var parts = new Parts(this);
            var (table, alias) = Target(u.Target, u.FromClause, parts);
            var from = parts.Of(u.FromClause);
            var where = u.WhereClause == null ? "" : parts.Of(u.WhereClause.SearchCondition);
            var sets = u.SetClauses.Cast<AssignmentSetClause>().Select(c => c.Column.MultiPartIdentifier.Identifiers.Last().Value + " = (SELECT "
                + parts.Of(c.NewValue) + from + " WHERE " + (where.Length > 0 ? "(" + where + ") AND " : "") + alias + ".rowid = standin_target.rowid)");
            return NonQuery(parts.Of(s.WithCtesAndXmlNamespaces) + "UPDATE " + table + " AS standin_target SET " + string.Join(", ", sets)
                            + " WHERE rowid IN (SELECT " + alias + ".rowid " + from + (where.Length > 0 ? "WHERE " + where : "") + ")", parts.Parameters);
        }

        // INSERT … OUTPUT inserted.c [INTO t] …: SQLite's RETURNING c gives the rows, which go into t or to the caller.
        private int InsertOutput(InsertStatement s)
        {
            var spec = s.InsertSpecification;
            var output = (TSqlFragment)spec.OutputIntoClause ?? spec.OutputClause;
            var skip = new HashSet<int>(Enumerable.Range(output.FirstTokenIndex, output.LastTokenIndex - output.FirstTokenIndex + 1));
            var parts = new Parts(this);
            var returning = (spec.OutputIntoClause?.SelectColumns ?? spec.OutputClause.SelectColumns)
                .Select(c => Regex.Replace(parts.Of(c), @"\b(inserted|deleted)\.", "", RegexOptions.IgnoreCase));
            var text = Text(s, s.FirstTokenIndex, s.LastTokenIndex, out var parameters, skip) + " RETURNING " + string.Join(", ", returning);
            foreach (var pair in parts.Parameters) parameters[pair.Key] = pair.Value;
            var rows = Query(text, parameters);
            if (spec.OutputIntoClause == null)
                _results.Add(rows);
            else
            {
                var into = spec.OutputIntoClause;
                var target = parts.Of(into.IntoTable) + (into.IntoTableColumns.Count == 0 ? "" : "(" + string.Join(", ", into.IntoTableColumns.Select(c => parts.Of(c))) + ")");
                foreach (DataRow row in rows.Rows)
                    NonQuery("INSERT INTO " + target + " VALUES (" + string.Join(", ", rows.Columns.Cast<DataColumn>().Select(c => "@p" + c.Ordinal)) + ")",
                        rows.Columns.Cast<DataColumn>().ToDictionary(c => "@p" + c.Ordinal, c => row[c] is DBNull ? null : row[c]));
            }
            return rows.Rows.Count;
        }

        // The table a DELETE / UPDATE … FROM changes and the name its rows go by in the FROM clause.
        private static (string Table, string Alias) Target(TableReference target, FromClause from, Parts parts)
        {
            var name = ((NamedTableReference)target).SchemaObject;
            var tables = new NamedTables();
            from.Accept(tables);
            var aliased = tables.All.FirstOrDefault(t => string.Equals(t.Alias?.Value, name.BaseIdentifier.Value, StringComparison.OrdinalIgnoreCase));
            return (parts.Of(aliased?.SchemaObject ?? name).TrimEnd(), parts.Of(name).TrimEnd());
        }

        // Texts of fragments of one statement, their parameters gathered.
        private sealed class Parts
        {
            private readonly TSqlBatchRunner _runner;
            public readonly Dictionary<string, object> Parameters = new();
            public Parts(TSqlBatchRunner runner) => _runner = runner;

            public string Of(TSqlFragment f)
            {
                if (f == null) return string.Empty;
                var text = _runner.Text(f, f.FirstTokenIndex, f.LastTokenIndex, out var p);
                foreach (var pair in p) Parameters[pair.Key] = pair.Value;
                return text + " ";
            }
        }

        // T-SQL resolves a bare column of a JOIN's ON clause among the tables joined so far, SQLite among all tables of the FROM:
        // such a column gets the name of the one table in the join's scope that has it.
        private void QualifyJoinColumns(TSqlFragment fragment, int from, int to, Dictionary<int, (int End, string Text)> replaced)
        {
            var joins = new Joins();
            fragment.Accept(joins);
            foreach (var join in joins.All.Where(j => j.FirstTokenIndex >= from && j.LastTokenIndex <= to))
            {
                var scope = new List<TableReference>();
                Scope(join, scope);
                if (scope.Any(t => t is not NamedTableReference)) continue;
                var columns = new BareColumns();
                join.SearchCondition.Accept(columns);
                foreach (var column in columns.All)
                {
                    var owners = scope.Cast<NamedTableReference>().Where(t => HasColumn(t.SchemaObject.BaseIdentifier.Value, column.MultiPartIdentifier.Identifiers[0].Value)).ToList();
                    if (owners.Count == 1)
                        replaced[column.FirstTokenIndex] = (column.LastTokenIndex, "\"" + (owners[0].Alias?.Value ?? owners[0].SchemaObject.BaseIdentifier.Value) + "\".\"" + column.MultiPartIdentifier.Identifiers[0].Value + "\"");
                }
            }
        }

        private static void Scope(TableReference table, List<TableReference> scope)
        {
            if (table is JoinTableReference join) { Scope(join.FirstTableReference, scope); Scope(join.SecondTableReference, scope); }
            else if (table is JoinParenthesisTableReference parenthesis) Scope(parenthesis.Join, scope);
            else scope.Add(table);
        }

        private readonly Dictionary<string, HashSet<string>> _columns = new(StringComparer.OrdinalIgnoreCase);

        private bool HasColumn(string table, string column)
        {
            if (!_columns.TryGetValue(table, out var names))
            {
                names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (DataRow row in Query("SELECT name FROM pragma_table_info(@table)", new Dictionary<string, object> { ["@table"] = table }).Rows)
                    names.Add((string)row[0]);
                _columns[table] = names;
            }
            return names.Contains(column);
        }

        private sealed class Joins : TSqlFragmentVisitor
        {
            public readonly List<QualifiedJoin> All = new();
            public override void Visit(QualifiedJoin node) => All.Add(node);
        }

        // Columns named without table, outside subqueries.
        private sealed class BareColumns : TSqlFragmentVisitor
        {
            public readonly List<ColumnReferenceExpression> All = new();
            public override void Visit(ColumnReferenceExpression node)
            {
                if (node.ColumnType == ColumnType.Regular && node.MultiPartIdentifier?.Count == 1) All.Add(node);
            }
            public override void ExplicitVisit(ScalarSubquery node) { }
        }

        private sealed class XmlPathSubqueries : TSqlFragmentVisitor
        {
            public readonly List<ScalarSubquery> All = new();

            public override void Visit(ScalarSubquery node)
            {
                if (node.QueryExpression is QuerySpecification { ForClause: XmlForClause xml } && xml.Options.Any(o => o.OptionKind == XmlForClauseOptions.Path))
                    All.Add(node);
            }
        }

        private sealed class NamedTables : TSqlFragmentVisitor
        {
            public readonly List<NamedTableReference> All = new();
            public override void Visit(NamedTableReference node) => All.Add(node);
        }

        private sealed class Variables : TSqlFragmentVisitor
        {
            public readonly HashSet<string> All = new(StringComparer.OrdinalIgnoreCase);
            public override void Visit(VariableReference node) => All.Add(node.Name);
        }

        // The outermost PIVOTs; those in a PIVOT's source are rebuilt with it.
        private sealed class Pivots : TSqlFragmentVisitor
        {
            public readonly List<PivotedTableReference> All = new();
            public override void ExplicitVisit(PivotedTableReference node) => All.Add(node);
        }

        // t PIVOT (AGG(v) FOR c IN ([x], …)) AS a → (SELECT <t's other columns>, AGG(CASE WHEN c = 'x' THEN v END) AS [x], … FROM t
        // GROUP BY <t's other columns>) AS a, t's columns learnt by preparing it; AVG as SUM / COUNT, so integers average to an integer.
        private string Pivot(PivotedTableReference p, Dictionary<string, object> parameters)
        {
            var source = Text(p.TableReference, p.TableReference.FirstTokenIndex, p.TableReference.LastTokenIndex, out var found);
            foreach (var pair in found) parameters[pair.Key] = pair.Value;
            var (value, pivot) = (p.ValueColumns[0].MultiPartIdentifier.Identifiers[^1].Value, p.PivotColumn.MultiPartIdentifier.Identifiers[^1].Value);
            var others = Query("SELECT * FROM " + source + " LIMIT 0", found).Columns.Cast<DataColumn>().Select(c => c.ColumnName)
                .Where(c => !c.Equals(value, StringComparison.OrdinalIgnoreCase) && !c.Equals(pivot, StringComparison.OrdinalIgnoreCase)).Select(ChangeTracking.Quote).ToList();
            var aggregate = p.AggregateFunctionIdentifier.Identifiers[^1].Value;
            var columns = p.InColumns.Select(x =>
            {
                var when = "CASE WHEN " + ChangeTracking.Quote(pivot) + " = '" + x.Value.Replace("'", "''") + "' THEN " + ChangeTracking.Quote(value) + " END";
                return (aggregate.Equals("AVG", StringComparison.OrdinalIgnoreCase) ? "(SUM(" + when + ") / COUNT(" + when + "))" : aggregate + "(" + when + ")") + " AS " + ChangeTracking.Quote(x.Value);
            });
            return "(SELECT " + string.Join(", ", others.Concat(columns)) + " FROM " + source + (others.Count > 0 ? " GROUP BY " + string.Join(", ", others) : "")
                   + ") AS " + ChangeTracking.Quote(p.Alias.Value);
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
            // Only the scalar variables are swapped: the caller's table variables stay visible to
            // the dynamic text here, and #tables it creates outlive it, unlike SQL Server, where
            // dynamic SQL sees no table variable of its caller and drops its own #tables when it
            // ends.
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
            // ScriptDom may start an EXISTS predicate at its '(' (IF EXISTS(SELECT * …)): the keyword is taken in.
            int from = predicate.FirstTokenIndex;
            if (Previous(predicate, from) == TSqlTokenType.Exists)
                while (predicate.ScriptTokenStream[--from].TokenType != TSqlTokenType.Exists) { }
            var text = Text(predicate, from, predicate.LastTokenIndex, out var parameters);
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
            // A number and a text are joined as text here (1 + '2' gives '12'), unlike SQL Server,
            // which by type precedence turns the text into a number (giving 3) or fails when it
            // cannot.
            if (left is string || right is string)
                return Convert.ToString(left, CultureInfo.InvariantCulture) + Convert.ToString(right, CultureInfo.InvariantCulture);
            return Scalar("SELECT @a + @b", new Dictionary<string, object> { ["@a"] = left, ["@b"] = right });
        }

        private void Assign(string name, object value)
        {
            if (!_variables.TryGetValue(name, out var variable))
                throw new InvalidOperationException("Must declare the scalar variable \"" + name + "\".");
            // An undeclared variable fails only when this assignment is reached, after the
            // statements before it have run, unlike SQL Server, which rejects the whole batch when
            // compiling it and runs none of it.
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
                // Decimal, numeric and money variables hold a double here, and decimal values go
                // to SQLite as doubles (see Text), unlike SQL Server, which keeps them exact at
                // their declared precision and scale, so rounding can differ.
                case "decimal" or "numeric" or "money" or "smallmoney" or "float" or "real": return Convert.ToDouble(value, invariant);
                case "datetime" or "datetime2" or "date" or "smalldatetime": return value is DateTime ? value : DateTime.Parse(Convert.ToString(value, invariant), invariant);
                case "nvarchar" or "varchar" or "nchar" or "char" or "ntext" or "text" or "sysname" or "xml":
                    return value is Guid g ? g.ToString().ToUpperInvariant() : Convert.ToString(value, invariant);
                default: return value;
            }
        }

        // A bare variable selected as a column comes back in the variable's declared type (a parameter's in its value's type),
        // as SQL Server gives it; SELECT … INTO gives its column that type.
        private void VariableColumns(QuerySpecification spec, DataTable rows)
        {
            if (spec == null || spec.SelectElements.Any(e => e is SelectStarExpression)) return;
            for (int i = 0; i < spec.SelectElements.Count; i++)
            {
                if (spec.SelectElements[i] is not SelectScalarExpression { Expression: VariableReference v } || !_variables.TryGetValue(v.Name, out var variable)) continue;
                var type = SqlDataReader.ClrType(variable.Type) ?? variable.Value?.GetType();
                if (type == null) continue;
                var value = variable.Value == null ? DBNull.Value : Convert.ChangeType(variable.Value, type, CultureInfo.InvariantCulture);
                var old = rows.Columns[i];
                var typed = rows.Columns.Add(null, type);
                foreach (DataRow row in rows.Rows) row[typed] = value;
                rows.Columns.Remove(old);
                typed.ColumnName = old.ColumnName;
                typed.SetOrdinal(i);
                typed.ExtendedProperties["type"] = variable.Type ?? old.ExtendedProperties["type"];
            }
        }

        // The text of tokens from..to for SQLite's side: variables stay parameters (collected with their values), table
        // variables become their #table, @@FETCH_STATUS / @@ROWCOUNT / @@ERROR / @@TRANCOUNT parameters of their value;
        // IDENTITY columns of a table definition become SQLite's INTEGER PRIMARY KEY, a DEFAULT f() is bracketed; skipped tokens are left out.
        private string Text(TSqlFragment fragment, int from, int to, out Dictionary<string, object> parameters, HashSet<int> skip = null)
        {
            parameters = new Dictionary<string, object>();
            var replaced = new Dictionary<int, (int End, string Text)>();
            var definition = fragment as TableDefinition ?? (fragment as CreateTableStatement)?.Definition;
            foreach (var column in definition?.ColumnDefinitions ?? new List<ColumnDefinition>())
            {
                // An IDENTITY column gets SQLite's rowid numbering here (one past the largest key,
                // so 1 in an empty table) whatever seed and increment it declares, and becomes the
                // primary key, unlike SQL Server, which honours IDENTITY(100, 10) and makes no key
                // of IDENTITY alone.
                if (column.IdentityOptions != null)
                    replaced[column.FirstTokenIndex] = (column.LastTokenIndex, "\"" + column.ColumnIdentifier.Value + "\" INTEGER PRIMARY KEY");
                else if (column.DefaultConstraint?.Expression is FunctionCall call)
                    replaced[call.FirstTokenIndex] = (call.LastTokenIndex, "(" + string.Concat(Enumerable.Range(call.FirstTokenIndex, call.LastTokenIndex - call.FirstTokenIndex + 1)
                        .Select(i => fragment.ScriptTokenStream[i].Text)) + ")");
            }
            var tokens = fragment.ScriptTokenStream;
            var subqueries = new XmlPathSubqueries();
            fragment.Accept(subqueries);
            foreach (var q in subqueries.All.Where(q => q.FirstTokenIndex >= from && q.LastTokenIndex <= to))
            {
                // (SELECT x … FOR XML PATH('')) joins the texts of its rows: (SELECT group_concat(x, '') FROM (SELECT x …)).
                var spec = (QuerySpecification)q.QueryExpression;
                int forToken = spec.ForClause.FirstTokenIndex;
                while (tokens[forToken].TokenType != TSqlTokenType.For) forToken--;
                var found = new Dictionary<string, object>();
                var values = spec.SelectElements.Select(e => e is SelectScalarExpression x ? x.Expression : (TSqlFragment)e)
                    .Select(e => { var t = Text(e, e.FirstTokenIndex, e.LastTokenIndex, out var p); foreach (var pair in p) found[pair.Key] = pair.Value; return t; });
                var rest = Text(q, spec.SelectElements[^1].LastTokenIndex + 1, forToken - 1, out var restParameters);
                foreach (var pair in restParameters.Concat(found)) parameters[pair.Key] = pair.Value;
                // The values are joined as plain text here, unlike SQL Server, which escapes
                // characters such as & and < and wraps a named column's value in an element of
                // that name (SELECT name … FOR XML PATH('') gives <name>…</name>).
                replaced[q.FirstTokenIndex] = (q.LastTokenIndex, "(SELECT group_concat(standin_xml, '') FROM (SELECT " + string.Join(" || ", values) + " AS standin_xml " + rest + "))");
            }
            var pivots = new Pivots();
            fragment.Accept(pivots);
            foreach (var pivot in pivots.All.Where(x => x.FirstTokenIndex >= from && x.LastTokenIndex <= to))
                replaced[pivot.FirstTokenIndex] = (pivot.LastTokenIndex, Pivot(pivot, parameters));
            QualifyJoinColumns(fragment, from, to, replaced);
            var text = new StringBuilder();
            for (int i = from; i <= to; i++)
            {
                var token = tokens[i];
                if (skip?.Contains(i) == true) continue;
                if (replaced.TryGetValue(i, out var replacement))
                {
                    text.Append(replacement.Text);
                    i = replacement.End;
                }
                else if (token.TokenType != TSqlTokenType.Variable) text.Append(token.Text);
                else if (_tables.TryGetValue(token.Text, out var table)) text.Append(table);
                else if (token.Text.StartsWith("@@"))
                {
                    var name = "@standin_" + token.Text.Substring(2).ToLowerInvariant();
                    // @@ERROR and any other @@ name not listed give 0 here, and @@TRANCOUNT is
                    // only 0 or 1, unlike SQL Server, where @@ERROR holds the last statement's
                    // error number and each nested BEGIN TRANSACTION adds one to @@TRANCOUNT.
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
                // A repeated column name gets a number here (a second id becomes id2), unlike SQL
                // Server and SqlDataReader, which give both columns the name id.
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
