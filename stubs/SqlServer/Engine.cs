// Stand-in for SQL Server: the T-SQL engine. It keeps the database in one in-memory SQLite
// connection, runs the scripts of sql/ at start, then runs batches and stored procedures.
// Not SQL Server; it runs only the T-SQL that sql/ and the given SQL of src/Helper use.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    public sealed class Engine : IDisposable
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        sealed class Scope
        {
            public readonly Dictionary<string, Variable> Vars = new Dictionary<string, Variable>(StringComparer.OrdinalIgnoreCase);
            public bool NoCount, Validate;
            public object ScopeId = DBNull.Value;
            public readonly List<string> Temps = new List<string>();
        }

        sealed class NullSink : IResultSink { public void Rows(ResultSet r) { } public void RowCount(int n) { } }

        readonly SqliteConnection db;
        readonly Catalog cat = new Catalog();
        readonly Dictionary<string, Procedure> procs = new Dictionary<string, Procedure>();
        int tempSeq;

        public Engine(string sqlDirectory)
        {
            // The whole database lives in this one in-memory SQLite connection, so every table and
            // row is lost on Dispose, unlike SQL Server, which keeps data in files.
            db = new SqliteConnection("Data Source=:memory:");
            db.Open();
            RegisterFunctions();
            if (sqlDirectory == null) return;
            var files = Directory.GetFiles(sqlDirectory, "*.sql", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(sqlDirectory, f).Replace('\\', '/'))
                .OrderBy(f => f, StringComparer.Ordinal);
            var sink = new NullSink();
            foreach (var rel in files)
            {
                string text = File.ReadAllText(Path.Combine(sqlDirectory, rel));
                foreach (var batch in Regex.Split(text, @"^[ \t]*GO[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (string.IsNullOrWhiteSpace(batch)) continue;
                    try { ExecuteBatch(batch, new List<Parameter>(), sink); }
                    catch (Exception e) { throw new SqlError(rel + ": " + e.Message, (e as SqlError)?.Number ?? 50000); }
                }
            }
        }

        public void Dispose() => db.Dispose();

        void Exec(string sql) { using var c = db.CreateCommand(); c.CommandText = sql; c.ExecuteNonQuery(); }

        // ---------------------------------------------------------------- entry points

        public void ExecuteBatch(string sql, IList<Parameter> parameters, IResultSink sink)
        {
            var stmts = TSqlParser.ParseBatch(sql);
            var sc = new Scope();
            try
            {
                foreach (var p in parameters ?? new List<Parameter>())
                {
                    string name = p.Name.StartsWith("@") ? p.Name : "@" + p.Name;
                    if (p.Value == null) throw new SqlError("The parameterized query expects the parameter '" + name + "', which was not supplied.", 8178);
                    sc.Vars[name] = new Variable { Type = ClrType(p.Value), Value = ToStorage(p.Value, null) };
                }
                foreach (var s in stmts)
                {
                    switch (s)
                    {
                        // dbo is SQLite's main database; every other schema is one attached to it.
                        case CreateSchemaStmt cs: Exec("ATTACH DATABASE ':memory:' AS [" + cs.Name + "]"); break;
                        case CreateTableStmt ct: CreateTable(ct); break;
                        case CreateTypeStmt ty: CreateType(ty); break;
                        case CreateProcStmt cp: CreateProc(cp.Proc); break;
                        default: if (Run(s, sc, sink)) return; break;
                    }
                }
            }
            finally { DropTemps(sc); }
        }

        public void ExecuteProcedure(string name, IList<Parameter> parameters, IResultSink sink)
        {
            parameters = parameters ?? new List<Parameter>();
            var parts = name.Split('.').Select(x => x.Trim().Trim('[', ']', '"')).ToList();
            string shown = string.Join(".", parts);
            if (parts.Count == 1) parts.Insert(0, "dbo");
            string key = (parts[parts.Count - 2] + "." + parts[parts.Count - 1]).ToLowerInvariant();
            if (!procs.TryGetValue(key, out var proc))
                throw new SqlError("Could not find stored procedure '" + shown + "'.", 2812);
            var given = new Dictionary<ProcParam, object>();
            for (int k = 0; k < parameters.Count; k++)
            {
                var p = parameters[k];
                string pn = p.Name.StartsWith("@") ? p.Name : "@" + p.Name;
                var pp = proc.Params.FirstOrDefault(x => x.Name.Equals(pn, StringComparison.OrdinalIgnoreCase));
                if (pp == null && parameters.Count <= proc.Params.Count)
                    throw new SqlError(pn + " is not a parameter for procedure " + proc.Name + ".", 8145);
                if (pp == null) throw new SqlError("Procedure or function " + proc.Name + " has too many arguments specified.", 8144);
                given[pp] = p.Value;
            }
            var sc = new Scope();
            try
            {
                foreach (var pp in proc.Params)
                {
                    given.TryGetValue(pp, out var value);
                    if (pp.Type.IsTable)
                    {
                        sc.Vars[pp.Name] = LoadTable(sc, pp.Name, TableType(pp.Type), value as DataTable);
                        continue;
                    }
                    if (value == null)
                    {
                        if (pp.Default == null)
                            throw new SqlError("Procedure or function '" + proc.Name + "' expects parameter '" + pp.Name + "', which was not supplied.", 201);
                        value = Scalar(pp.Default, sc, pp.Type);
                    }
                    sc.Vars[pp.Name] = new Variable { Type = pp.Type, Value = ToStorage(value, pp.Type) };
                }
                RunList(proc.Body, sc, sink);
            }
            finally { DropTemps(sc); }
        }

        // ---------------------------------------------------------------- DDL

        void CreateTable(CreateTableStmt ct)
        {
            var info = new TableInfo { Schema = ct.Schema, Name = ct.Name };
            var defs = new List<string>();
            var b = ct.Body;
            string pk = null;
            foreach (var (s, e) in TSqlParser.SplitTop(b, 0, b.Count))
            {
                var col = new ColInfo { Name = b[s].Text };
                int j = s + 1;
                col.Type = ParseTypeAt(b, ref j);
                var sb = new StringBuilder(Q(col.Name) + " ");
                string rest = "";
                bool isPk = false;
                while (j < e)
                {
                    var x = b[j];
                    // IDENTITY's seed and increment are skipped, so ids here start at 1 and step
                    // by 1 whatever the column declares, unlike SQL Server, which honours both.
                    if (x.Is("IDENTITY")) { col.Identity = true; j++; if (j < e && b[j].Kind == TokKind.LParen) j = Skip(b, j); }
                    else if (x.Is("PRIMARY")) { isPk = true; j += 2; }
                    else if (x.Is("NOT") && j + 1 < e && b[j + 1].Is("NULL")) { rest += " NOT NULL"; j += 2; }
                    else if (x.Is("NULL")) j++;
                    else if (x.Is("DEFAULT"))
                    {
                        int d = ++j;
                        while (j < e && !(b[j].Is("NOT") || b[j].Is("NULL")))
                            j = b[j].Kind == TokKind.LParen ? Skip(b, j) : j + 1;
                        var tr = new TSqlTranslator(cat, _ => null, b.GetRange(d, j - d));
                        rest += " DEFAULT (" + tr.Translate() + ")";
                    }
                    else throw new SqlError("Incorrect syntax near '" + x + "' in table " + ct.Name + ".", 102);
                }
                // An IDENTITY column becomes SQLite's INTEGER PRIMARY KEY, so it is always the
                // table's unique key here, whereas in SQL Server IDENTITY alone implies neither a
                // key nor uniqueness.
                if (col.Identity) sb.Append("INTEGER PRIMARY KEY AUTOINCREMENT");
                else
                {
                    sb.Append(col.Type.SqliteDecl);
                    if (col.Type.IsText) sb.Append(" COLLATE TSQL");
                    if (isPk) pk = Q(col.Name);
                }
                defs.Add(sb + rest);
                info.Cols.Add(col);
            }
            if (pk != null && info.Identity == null) defs.Add("PRIMARY KEY (" + pk + ")");
            string table = Q(SqliteSchema(ct.Schema)) + "." + Q(ct.Name);
            Exec("CREATE TABLE " + table + " (" + string.Join(", ", defs) + ")");
            // a date column keeps no time of day, as in SQL Server
            foreach (var c in info.Cols.Where(c => c.Type.IsDate))
                foreach (var ev in new[] { "INSERT", "UPDATE OF " + Q(c.Name) })
                    Exec("CREATE TRIGGER " + Q(SqliteSchema(ct.Schema)) + "." + Q("date_" + ct.Name + "_" + c.Name + "_" + ev.Length) + " AFTER " + ev + " ON " + Q(ct.Name)
                         + " BEGIN UPDATE " + Q(ct.Name) + " SET " + Q(c.Name) + " = strftime('%Y-%m-%d 00:00:00.000', NEW." + Q(c.Name) + ") WHERE rowid = NEW.rowid; END");
            cat.Tables[(ct.Schema + "." + ct.Name).ToLowerInvariant()] = info;
        }

        static int Skip(List<Tok> b, int k)
        {
            int depth = 0;
            for (; k < b.Count; k++)
            {
                if (b[k].Kind == TokKind.LParen) depth++;
                else if (b[k].Kind == TokKind.RParen && --depth == 0) return k + 1;
            }
            return k;
        }

        static TypeRef ParseTypeAt(List<Tok> b, ref int j)
        {
            string name = b[j++].Text;
            int? a = null, c = null;
            if (j < b.Count && b[j].Kind == TokKind.LParen)
            {
                if (b[j + 1].Kind == TokKind.Num) a = int.Parse(b[j + 1].Text, Inv);
                if (b[j + 2].Kind == TokKind.Comma) c = int.Parse(b[j + 3].Text, Inv);
                j = Skip(b, j);
            }
            var t = TypeRef.Parse(name, a, c);
            if (t.IsTable) throw new SqlError("Column, parameter, or variable: cannot find data type " + name + ".", 2715);
            return t;
        }

        void CreateType(CreateTypeStmt ct)
        {
            var info = new TableInfo { Schema = ct.Schema, Name = ct.Name };
            var b = ct.Body;
            foreach (var (s, e) in TSqlParser.SplitTop(b, 0, b.Count))
            {
                int j = s + 1;
                info.Cols.Add(new ColInfo { Name = b[s].Text, Type = ParseTypeAt(b, ref j) });
            }
            cat.Types[(ct.Schema + "." + ct.Name).ToLowerInvariant()] = info;
        }

        TableInfo TableType(TypeRef t)
        {
            if (!cat.Types.TryGetValue(t.Name, out var info))
                throw new SqlError("Column, parameter, or variable: cannot find data type " + t.Name + ".", 2715);
            return info;
        }

        /// <summary>
        /// Unlike SQL Server, which defers checking a table that does not yet exist until the
        /// procedure runs, a body that names such a table fails creation here. Scripts run in
        /// ordinal path order, so they must create tables before the procedures that use them.
        /// </summary>
        void CreateProc(Procedure proc)
        {
            string key = (proc.Schema + "." + proc.Name).ToLowerInvariant();
            // check every statement now, so that a bad script fails at start
            var sc = new Scope { Validate = true };
            try
            {
                foreach (var pp in proc.Params)
                {
                    if (pp.Type.IsTable) sc.Vars[pp.Name] = LoadTable(sc, pp.Name, TableType(pp.Type), null);
                    else sc.Vars[pp.Name] = new Variable { Type = pp.Type };
                    if (pp.Default != null) Scalar(pp.Default, sc, pp.Type);
                }
                RunList(proc.Body, sc, new NullSink());
            }
            catch (SqlError e) { throw new SqlError("Procedure " + proc.Name + ": " + e.Message, e.Number); }
            finally { DropTemps(sc); }
            // A second CREATE PROCEDURE with the same schema and name replaces the first without
            // error, whereas SQL Server rejects it because the object already exists.
            procs[key] = proc;
        }

        static string SqliteSchema(string schema) => schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? "main" : schema;
        static string Q(string id) => "`" + id.Replace("`", "``") + "`";

        // ---------------------------------------------------------------- table-valued parameters

        Variable LoadTable(Scope sc, string param, TableInfo type, DataTable data)
        {
            string name = "tvp_" + param.TrimStart('@') + "_" + (++tempSeq);
            var info = new TableInfo { Schema = "temp", Name = name, Cols = type.Cols };
            Exec("CREATE TEMP TABLE " + Q(name) + " (" + string.Join(", ", type.Cols.Select(c => Q(c.Name) + " " + c.Type.SqliteDecl + (c.Type.IsText ? " COLLATE TSQL" : ""))) + ")");
            sc.Temps.Add(name);
            cat.Tables["temp." + name.ToLowerInvariant()] = info;
            if (data != null && data.Rows.Count > 0)
            {
                int n = Math.Min(data.Columns.Count, type.Cols.Count);
                using var cmd = db.CreateCommand();
                cmd.CommandText = "INSERT INTO temp." + Q(name) + " (" + string.Join(", ", type.Cols.Take(n).Select(c => Q(c.Name))) + ") VALUES ("
                                  + string.Join(", ", Enumerable.Range(0, n).Select(k => "@c" + k)) + ")";
                foreach (DataRow row in data.Rows)
                {
                    cmd.Parameters.Clear();
                    for (int k = 0; k < n; k++) cmd.Parameters.AddWithValue("@c" + k, ToStorage(row[k], type.Cols[k].Type));
                    cmd.ExecuteNonQuery();
                }
            }
            return new Variable { TempTable = name, Table = info };
        }

        void DropTemps(Scope sc)
        {
            foreach (var name in sc.Temps)
            {
                Exec("DROP TABLE IF EXISTS temp." + Q(name));
                cat.Tables.Remove("temp." + name.ToLowerInvariant());
            }
            sc.Temps.Clear();
        }

        // ---------------------------------------------------------------- statements

        /// <summary>Runs statements; true when RETURN was reached.</summary>
        bool RunList(List<Stmt> list, Scope sc, IResultSink sink)
        {
            foreach (var s in list) if (Run(s, sc, sink)) return true;
            return false;
        }

        bool Run(Stmt s, Scope sc, IResultSink sink)
        {
            try { return RunCore(s, sc, sink); }
            catch (Exception e) when (e is SqliteException || (e is SqlError && sc.Validate && !e.Message.Contains("(line ")))
            {
                var err = e as SqlError ?? Map((SqliteException)e, s.Line);
                if (sc.Validate && !err.Message.Contains("(line ")) err = new SqlError(err.Message + " (line " + s.Line + ")", err.Number);
                throw err;
            }
        }

        bool RunCore(Stmt s, Scope sc, IResultSink sink)
        {
            switch (s)
            {
                case SqlStmt q: RunSql(q, sc, sink); return false;
                case BlockStmt b:
                    if (sc.Validate) { RunList(b.Body, sc, sink); return false; }
                    return RunList(b.Body, sc, sink);
                case IfStmt f:
                    var cond = new List<Tok> { Kw("SELECT"), Kw("CASE"), Kw("WHEN") };
                    cond.AddRange(f.Cond);
                    cond.AddRange(new[] { Kw("THEN"), new Tok { Kind = TokKind.Num, Text = "1" }, Kw("ELSE"), new Tok { Kind = TokKind.Num, Text = "0" }, Kw("END") });
                    var v = Query(cond, sc, TypeRef.Of(SqlType.Int));
                    if (sc.Validate)
                    {
                        Run(f.Then, sc, sink);
                        if (f.Else != null) Run(f.Else, sc, sink);
                        return false;
                    }
                    if (v is long l && l != 0) return Run(f.Then, sc, sink);
                    return f.Else != null && Run(f.Else, sc, sink);
                case DeclareStmt d:
                    var nv = new Variable { Type = d.Type };
                    if (d.Init != null) nv.Value = Scalar(d.Init, sc, d.Type);
                    sc.Vars[d.Name] = nv;
                    return false;
                case SetVarStmt sv:
                    if (!sc.Vars.TryGetValue(sv.Name, out var target)) throw new SqlError("Must declare the scalar variable \"" + sv.Name + "\".", 137);
                    var val = Scalar(sv.Expr, sc, target.Type);
                    if (!sc.Validate) target.Value = val;
                    return false;
                case SetOptionStmt so:
                    // Any SET option other than NOCOUNT is ignored here, whereas SQL Server
                    // applies options such as XACT_ABORT or ANSI_NULLS.
                    if (so.Option == "NOCOUNT") sc.NoCount = so.On;
                    return false;
                // Any value given with RETURN is dropped here, unlike SQL Server, which passes it
                // to the caller as the procedure's return status.
                case ReturnStmt _: return !sc.Validate;
                case CreateSchemaStmt _: case CreateTableStmt _: case CreateTypeStmt _: case CreateProcStmt _:
                    throw new SqlError("CREATE must be the first statement in a batch.", 111);
            }
            return false;
        }

        static Tok Kw(string k) => new Tok { Kind = TokKind.Ident, Text = k };

        TSqlTranslator Translator(List<Tok> toks, Scope sc) =>
            new TSqlTranslator(cat, n => sc.Vars.TryGetValue(n, out var v) ? v : null, toks);

        SqliteCommand Command(TSqlTranslator tr, string sql, Scope sc)
        {
            var cmd = db.CreateCommand();
            cmd.CommandText = sql;
            var seen = new HashSet<string>();
            foreach (var u in tr.Used)
            {
                object value = u == "@__scopeid" ? sc.ScopeId : sc.Vars[u].Value;
                string pn = u.StartsWith("@__") ? u : TSqlTranslator.ParamName(u);
                if (seen.Add(pn)) cmd.Parameters.AddWithValue(pn, value ?? DBNull.Value);
            }
            return cmd;
        }

        /// <summary>The value of SELECT expr, converted to the given type (storage form).</summary>
        object Scalar(List<Tok> expr, Scope sc, TypeRef type)
        {
            var toks = new List<Tok> { Kw("SELECT") };
            toks.AddRange(expr);
            return Query(toks, sc, type);
        }

        object Query(List<Tok> toks, Scope sc, TypeRef type)
        {
            var tr = Translator(toks, sc);
            using var cmd = Command(tr, tr.Translate(), sc);
            if (sc.Validate) { cmd.Prepare(); return DBNull.Value; }
            return ToStorage(cmd.ExecuteScalar(), type);
        }

        void RunSql(SqlStmt q, Scope sc, IResultSink sink)
        {
            var toks = q.Toks;
            TableInfo target = null;
            if (q.Kind == "INSERT")
            {
                int k = 1;
                if (k < toks.Count && toks[k].Is("INTO")) k++;
                int end = k;
                var parts = new List<string>();
                while (end < toks.Count && (toks[end].Kind == TokKind.Ident || toks[end].Kind == TokKind.Var))
                {
                    parts.Add(toks[end].Text);
                    end++;
                    if (end < toks.Count && toks[end].Kind == TokKind.Dot) end++; else break;
                }
                target = cat.Find(parts);
                if (target?.Identity != null && end < toks.Count && (toks[end].Is("VALUES") || toks[end].Is("SELECT")))
                {
                    toks = new List<Tok>(toks);
                    var cols = new List<Tok> { new Tok { Kind = TokKind.LParen, Text = "(" } };
                    foreach (var c in target.Cols.Where(c => !c.Identity))
                    {
                        if (cols.Count > 1) cols.Add(new Tok { Kind = TokKind.Comma, Text = "," });
                        cols.Add(new Tok { Kind = TokKind.Ident, Text = c.Name, Quoted = true });
                    }
                    cols.Add(new Tok { Kind = TokKind.RParen, Text = ")" });
                    toks.InsertRange(end, cols);
                }
            }
            else if (q.Kind == "UPDATE")
            {
                int depth = 0;
                bool inSet = false;
                for (int k = 1; k < toks.Count; k++)
                {
                    var x = toks[k];
                    if (x.Kind == TokKind.LParen) depth++;
                    else if (x.Kind == TokKind.RParen) depth--;
                    else if (depth == 0 && x.Is("SET")) inSet = true;
                    else if (depth == 0 && (x.Is("WHERE") || x.Is("FROM"))) break;
                    else if (inSet && depth == 0 && x.Kind == TokKind.Dot && (toks[k - 2].Is("SET") || toks[k - 2].Kind == TokKind.Comma))
                    {
                        if (ReferenceEquals(toks, q.Toks)) toks = new List<Tok>(toks);
                        toks.RemoveRange(k - 1, 2);
                        k -= 2;
                    }
                }
            }
            var tr = Translator(toks, sc);
            string sql = tr.Translate();
            using var cmd = Command(tr, sql, sc);
            if (sc.Validate) { cmd.Prepare(); return; }
            if (q.Kind != "SELECT")
            {
                int n = cmd.ExecuteNonQuery();
                if (q.Kind == "INSERT" && n > 0 && (target == null || target.Identity != null))
                {
                    using var id = db.CreateCommand();
                    id.CommandText = "SELECT last_insert_rowid()";
                    sc.ScopeId = id.ExecuteScalar();
                }
                if (!sc.NoCount) sink.RowCount(n);
                return;
            }
            var items = tr.Items ?? new List<SelectItem>();
            using var r = cmd.ExecuteReader();
            if (items.Count > 0 && items.Any(x => x.AssignTo != null))
            {
                while (r.Read())
                {
                    for (int k = 0; k < items.Count && k < r.FieldCount; k++)
                    {
                        // A mix of assigning and plain columns is caught only when a row is read,
                        // so a query that returns no rows runs without error here, though SQL
                        // Server rejects it before running.
                        var v = sc.Vars[items[k].AssignTo ?? throw new SqlError("A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.", 141)];
                        v.Value = ToStorage(r.GetValue(k), v.Type);
                    }
                }
                return;
            }
            sink.Rows(Result(r, items));
        }

        // ---------------------------------------------------------------- results

        ResultSet Result(SqliteDataReader r, List<SelectItem> items)
        {
            int n = r.FieldCount;
            var perCol = new SelectItem[n];
            int stars = items.Count(x => x.Star);
            if (stars <= 1)
            {
                int c = 0;
                foreach (var it in items)
                {
                    if (it.Star) c += n - (items.Count - 1);
                    else if (c < n) perCol[c++] = it;
                }
            }
            var schema = r.GetSchemaTable();
            var types = new TypeRef[n];
            var rs = new ResultSet();
            for (int k = 0; k < n; k++)
            {
                var row = schema.Rows[k];
                string bt = row["BaseTableName"] as string, bc = row["BaseColumnName"] as string, bs = row["BaseCatalogName"] as string;
                if (!string.IsNullOrEmpty(bt))
                {
                    cat.Tables.TryGetValue(((bs == "main" ? "dbo" : bs) + "." + bt).ToLowerInvariant(), out var t);
                    types[k] = t?.Col(bc).Type;
                    if (types[k] == null) { var dt = TypeRef.Parse(r.GetDataTypeName(k), null, null); if (!dt.IsTable) types[k] = dt; }
                }
                if (types[k] == null || (perCol[k]?.Type != null && string.IsNullOrEmpty(bt))) types[k] = perCol[k]?.Type ?? types[k];
                rs.Columns.Add(new Column { Name = perCol[k] != null ? perCol[k].Name : r.GetName(k) });
            }
            var raw = new List<object[]>();
            while (r.Read())
            {
                var vals = new object[n];
                r.GetValues(vals);
                raw.Add(vals);
            }
            for (int k = 0; k < n; k++)
            {
                var t = types[k];
                if (t == null)
                {
                    var vs = raw.Select(x => x[k]).Where(x => !(x is DBNull)).ToList();
                    // A column that is still untyped, such as an expression with no declared type,
                    // is typed from its values. With no rows or only NULLs it goes out as text,
                    // whereas SQL Server types it from the expression.
                    if (vs.Count == 0 || vs.Any(x => x is string || x is byte[])) t = TypeRef.Text;
                    else if (vs.Any(x => x is double)) t = TypeRef.Of(SqlType.Float);
                    else t = TypeRef.Of(vs.All(x => (long)x >= int.MinValue && (long)x <= int.MaxValue) ? SqlType.Int : SqlType.BigInt);
                    types[k] = t;
                }
                rs.Columns[k].Type = t.Type;
                rs.Columns[k].Scale = t.Type == SqlType.Decimal ? t.Scale : (byte)0;
            }
            foreach (var vals in raw)
            {
                var row = new object[n];
                for (int k = 0; k < n; k++) row[k] = ToClr(vals[k], types[k]);
                rs.Rows.Add(row);
            }
            return rs;
        }

        // ---------------------------------------------------------------- values

        static TypeRef ClrType(object v)
        {
            if (v is Type ty)
            {
                if (ty == typeof(int)) return TypeRef.Of(SqlType.Int);
                if (ty == typeof(long)) return TypeRef.Parse("bigint", null, null);
                if (ty == typeof(bool)) return TypeRef.Parse("bit", null, null);
                if (ty == typeof(DateTime)) return TypeRef.Parse("datetime", null, null);
                if (ty == typeof(string)) return TypeRef.Text;
                return null;
            }
            if (v is decimal m) return TypeRef.Parse("decimal", 38, (m.Scale));
            return v == null || v is DBNull ? null : ClrType(v.GetType());
        }

        static string Fmt(DateTime d) => d.ToString(DateFormat, Inv);

        static string FormatNumber(object v) =>
            v is double d ? d.ToString("R", Inv) : Convert.ToString(v, Inv);

        internal static DateTime ParseDate(string s)
        {
            s = s.Trim();
            if (DateTime.TryParseExact(s, new[] { DateFormat, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss.FFFFFFF" },
                    Inv, DateTimeStyles.None, out var d)
                || DateTime.TryParse(s, Inv, DateTimeStyles.None, out d))
                return d;
            throw new SqlError("Conversion failed when converting date and/or time from character string.", 241);
        }

        static SqlError ConvertError(object v, TypeRef t) =>
            new SqlError("Conversion failed when converting the " + (v is string ? "nvarchar" : "") + " value '" + FormatNumber(v) + "' to data type " + t.Name + ".", 245);

        static double ToDouble(object v, TypeRef t)
        {
            switch (v)
            {
                case string s:
                    if (double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var d)) return d;
                    throw t.Type == SqlType.Decimal ? new SqlError("Error converting data type nvarchar to numeric.", 8114) : ConvertError(v, t);
                case bool b: return b ? 1 : 0;
                case DateTime _: throw ConvertError(v, t);
                case byte[] _: throw ConvertError(v, t);
                default: return Convert.ToDouble(v, Inv);
            }
        }

        /// <summary>A value as SQLite stores it: long, double, string, byte[] or DBNull.</summary>
        internal static object ToStorage(object v, TypeRef t)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (t == null || t.IsTable)
            {
                switch (v)
                {
                    case bool b: return b ? 1L : 0L;
                    case int _: case long _: return Convert.ToInt64(v);
                    case decimal m: return (double)m;
                    case DateTime d: return Fmt(d);
                    default: return Convert.ToString(v, Inv);
                }
            }
            switch (t.Type)
            {
                case SqlType.Int: case SqlType.BigInt:
                    if (v is string si)
                    {
                        if (si.Trim() == "") return 0L;
                        if (long.TryParse(si.Trim(), NumberStyles.AllowLeadingSign, Inv, out var li)) v = li;
                        else throw ConvertError(v, t);
                    }
                    long l = v is long x ? x : (long)Math.Truncate(ToDouble(v, t));
                    if (t.Type == SqlType.Int && (l > int.MaxValue || l < int.MinValue))
                        throw new SqlError("Arithmetic overflow error converting expression to data type int.", 8115);
                    return l;
                case SqlType.Bit:
                    if (v is string sb)
                    {
                        if (sb.Trim().Equals("true", StringComparison.OrdinalIgnoreCase)) return 1L;
                        if (sb.Trim().Equals("false", StringComparison.OrdinalIgnoreCase)) return 0L;
                    }
                    return ToDouble(v, t) != 0 ? 1L : 0L;
                // Decimals are held as doubles, so digits past about 15 significant places are
                // lost, unlike SQL Server's exact decimal of up to 38 digits.
                case SqlType.Decimal: return Math.Round(ToDouble(v, t), t.Scale, MidpointRounding.AwayFromZero);
                case SqlType.Float: return v is string sf && sf.Trim() == "" ? 0.0 : ToDouble(v, t);
                case SqlType.DateTime:
                    DateTime dt = v is DateTime dd ? dd : v is DateTimeOffset off ? off.DateTime : v is string ds ? (ds.Trim() == "" ? new DateTime(1900, 1, 1) : ParseDate(ds)) : throw ConvertError(v, t);
                    // Times keep whole milliseconds, whereas SQL Server's datetime rounds them to
                    // steps of .000, .003 or .007 seconds.
                    return Fmt(t.IsDate ? dt.Date : dt);
                default:
                    string str = v is string s2 ? s2 : v is bool bb ? (bb ? "1" : "0") : v is DateTime d2 ? Fmt(d2) : v is byte[] by ? Encoding.UTF8.GetString(by) : FormatNumber(v);
                    return t.Length > 0 && str.Length > t.Length ? str.Substring(0, t.Length) : str;
            }
        }

        /// <summary>A stored value as the .NET type that a column of type t is read as.</summary>
        static object ToClr(object v, TypeRef t)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            switch (t.Type)
            {
                case SqlType.Int: return (int)(long)ToStorage(v, TypeRef.Of(SqlType.Int));
                case SqlType.BigInt: return (long)ToStorage(v, t);
                case SqlType.Bit: return (long)ToStorage(v, t) != 0;
                case SqlType.Decimal:
                    decimal m = v is long l ? l : v is double d ? (decimal)d : decimal.Parse(Convert.ToString(v, Inv).Trim(), NumberStyles.Float, Inv);
                    // with exactly the column's digits after the point, as SQL Server sends them
                    return decimal.Parse(Math.Round(m, t.Scale, MidpointRounding.AwayFromZero).ToString("F" + t.Scale, Inv), Inv);
                case SqlType.Float: return ToDouble(v, t);
                case SqlType.DateTime: return v is string s ? ParseDate(s) : throw ConvertError(v, t);
                default: return v is byte[] b ? Encoding.UTF8.GetString(b) : v is string s2 ? s2 : FormatNumber(v);
            }
        }

        static SqlError Map(SqliteException e, int line)
        {
            string m = e.Message;
            int at = m.IndexOf("SQLite Error", StringComparison.Ordinal);
            int colon = m.IndexOf(": '", StringComparison.Ordinal);
            if (at >= 0 && colon > 0) m = m.Substring(colon + 3).TrimEnd('.', '\'');
            Match x;
            if ((x = Regex.Match(m, @"no such table: (?:\w+\.)?(\S+)")).Success) return new SqlError("Invalid object name '" + x.Groups[1].Value + "'.", 208);
            if ((x = Regex.Match(m, @"no such column: (\S+)")).Success) return new SqlError("Invalid column name '" + x.Groups[1].Value.Split('.').Last() + "'.", 207);
            if ((x = Regex.Match(m, @"ambiguous column name: (\S+)")).Success) return new SqlError("Ambiguous column name '" + x.Groups[1].Value.Split('.').Last() + "'.", 209);
            if ((x = Regex.Match(m, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
                return new SqlError("Cannot insert the value NULL into column '" + x.Groups[2].Value + "', table '" + x.Groups[1].Value + "'; column does not allow nulls. INSERT fails.", 515);
            if (m.Contains("UNIQUE constraint failed")) return new SqlError("Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key (" + m + ").", 2627);
            return new SqlError(m + " (line " + line + ")", 102);
        }

        // ---------------------------------------------------------------- functions SQLite lacks

        static bool IsNull(object o) => o == null || o is DBNull;

        void RegisterFunctions()
        {
            // SQL Server's default collation: case-insensitive, trailing spaces ignored
            db.CreateCollation("TSQL", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.InvariantCultureIgnoreCase));
            db.CreateFunction("tsql_split_json", (object s, object sep, long numbers) =>
            {
                if (IsNull(s)) return "[]";
                string sp = IsNull(sep) ? "," : Convert.ToString(sep, Inv);
                // A separator of several characters is used whole here, whereas SQL Server's
                // STRING_SPLIT takes only a single character.
                var parts = Convert.ToString(s, Inv).Split(sp);
                // compared with a number (x IN (SELECT value ...)): whole numbers go in as numbers
                return "[" + string.Join(",", parts.Select(p => numbers != 0 && Regex.IsMatch(p, @"^-?\d{1,18}$") ? long.Parse(p, Inv).ToString(Inv) : System.Text.Json.JsonSerializer.Serialize(p))) + "]";
            }, true);
            db.CreateFunction("tsql_number", (object v, string type, long scale) => ToStorage(v, TypeRef.Parse(type, null, (int)scale)), true);
            db.CreateFunction("tsql_add", (object a, object b) =>
            {
                if (IsNull(a) || IsNull(b)) return null;
                if (a is string sa && b is string sb) return sa + sb;
                // A string plus a number is added as floats: '1.5' + 2 gives 3.5 and '1' + 2 gives
                // 3. SQL Server instead converts the string to the number's type, so '1.5' + 2
                // fails there.
                if (a is string || b is string)
                {
                    var x = ToStorage(a, TypeRef.Of(SqlType.Float));
                    var y = ToStorage(b, TypeRef.Of(SqlType.Float));
                    double r = (double)x + (double)y;
                    return a is double || b is double || r != Math.Floor(r) ? r : (object)(long)r;
                }
                if (a is long la && b is long lb) return la + lb;
                return Convert.ToDouble(a, Inv) + Convert.ToDouble(b, Inv);
            }, true);
        }
    }
}
