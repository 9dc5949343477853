// Stand-in for SQL Server: turns the T-SQL of one statement into SQLite SQL and works out the
// SQL Server type of its result columns. Not SQL Server; only the dialect in README is read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    sealed class ColInfo { public string Name; public TypeRef Type; public bool Identity; }

    sealed class TableInfo
    {
        public string Schema, Name;
        public List<ColInfo> Cols = new List<ColInfo>();
        public ColInfo Identity => Cols.FirstOrDefault(c => c.Identity);
        public ColInfo Col(string name) => Cols.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>Tables and table types that the scripts created, by "schema.name" in lower case.</summary>
    sealed class Catalog
    {
        public readonly Dictionary<string, TableInfo> Tables = new Dictionary<string, TableInfo>();
        public readonly Dictionary<string, TableInfo> Types = new Dictionary<string, TableInfo>();

        public TableInfo Find(IList<string> parts)
        {
            if (parts.Count >= 2 && Tables.TryGetValue((parts[parts.Count - 2] + "." + parts[parts.Count - 1]).ToLowerInvariant(), out var t)) return t;
            if (parts.Count == 1) return FindByName(parts[0]);
            return null;
        }

        public TableInfo FindByName(string name)
        {
            if (Tables.TryGetValue("dbo." + name.ToLowerInvariant(), out var t)) return t;
            // An unqualified name not found in dbo falls back to a table of that name in any
            // schema; SQL Server looks only in the user's default schema and then dbo.
            return Tables.Values.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>A variable or parameter of a batch or procedure call.</summary>
    sealed class Variable
    {
        public TypeRef Type;     // null: a batch parameter typed by its value
        public object Value = DBNull.Value;
        public string TempTable; // a table-valued parameter: its temp table
        public TableInfo Table;
    }

    sealed class SelectItem
    {
        public string Name = "";
        public bool Star;
        public string AssignTo;
        public TypeRef Type;
    }

    /// <summary>Translates one statement. Variables it reads are collected for binding.</summary>
    sealed class TSqlTranslator
    {
        const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

        static readonly HashSet<string> NotAlias = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "WHERE", "ON", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "OUTER", "CROSS", "GROUP", "ORDER", "SET", "VALUES",
            "WITH", "UNION", "EXCEPT", "INTERSECT", "HAVING", "OFFSET", "SELECT", "FROM", "AS", "AND", "OR", "NOT", "INTO",
            "OPTION", "FOR", "WHEN", "THEN", "ELSE", "END", "IN", "IS", "LIKE", "BETWEEN", "EXISTS", "APPLY", "DEFAULT", "OUTPUT",
            "FETCH", "ROWS", "ROW", "NEXT", "ONLY", "ASC", "DESC", "BY", "NULL", "CASE", "TOP", "DISTINCT", "ALL", "OVER",
            "ESCAPE", "COLLATE", "RETURN", "IF", "BEGIN", "UPDATE", "DELETE", "INSERT", "DECLARE"
        };

        static readonly HashSet<string> ClauseEnd = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "FROM", "WHERE", "GROUP", "ORDER", "HAVING", "UNION", "EXCEPT", "INTERSECT", "OFFSET", "INTO", "FOR", "OPTION" };

        readonly Catalog cat;
        readonly Func<string, Variable> lookup;
        readonly List<Tok> t;
        readonly Dictionary<string, TableInfo> aliases = new Dictionary<string, TableInfo>(StringComparer.OrdinalIgnoreCase);
        readonly List<TableInfo> stmtTables = new List<TableInfo>();
        public readonly HashSet<string> Used = new HashSet<string>();
        public List<SelectItem> Items;
        bool splitNumbers;   // STRING_SPLIT values compared with a number: give numbers

        public TSqlTranslator(Catalog cat, Func<string, Variable> lookup, List<Tok> toks)
        {
            this.cat = cat; this.lookup = lookup; t = toks;
            FindAliases();
        }

        public static string ParamName(string var) =>
            "@v_" + new string(var.TrimStart('@').ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) ? c : '_').ToArray());

        static string Quote(string id) => "`" + id.Replace("`", "``") + "`";
        static string Literal(string s) => "'" + s.Replace("'", "''") + "'";

        Variable Var(string name)
        {
            var v = lookup(name);
            if (v == null) throw new SqlError("Must declare the scalar variable \"" + name + "\".", 137);
            return v;
        }

        void FindAliases()
        {
            for (int k = 0; k < t.Count; k++)
            {
                TableInfo table = null;
                int end = k;
                if (t[k].Kind == TokKind.Var)
                {
                    table = lookup(t[k].Text)?.Table;
                    end = k + 1;
                }
                else if (t[k].Kind == TokKind.Ident && (k == 0 || t[k - 1].Kind != TokKind.Dot) && !(t[k].Is("SELECT")))
                {
                    var parts = Chain(k, out end);
                    if (end < t.Count && t[end].Kind == TokKind.LParen) continue;
                    table = cat.Find(parts);
                    if (table != null && !stmtTables.Contains(table)) { stmtTables.Add(table); aliases[table.Name] = table; }
                }
                if (table == null) continue;
                if (!stmtTables.Contains(table)) stmtTables.Add(table);
                int a = end;
                if (a < t.Count && t[a].Is("AS")) a++;
                if (a < t.Count && t[a].Kind == TokKind.Ident && (t[a].Quoted || !NotAlias.Contains(t[a].Text))) aliases[t[a].Text] = table;
                k = end - 1;
            }
        }

        /// <summary>Reads a dotted name a.b.c (with a trailing * allowed) starting at k.</summary>
        List<string> Chain(int k, out int end)
        {
            var parts = new List<string> { t[k].Text };
            end = k + 1;
            while (end + 1 < t.Count && t[end].Kind == TokKind.Dot && (t[end + 1].Kind == TokKind.Ident || t[end + 1].IsOp("*")))
            {
                parts.Add(t[end + 1].Text);
                end += 2;
            }
            return parts;
        }

        int Match(int k)
        {
            int depth = 0;
            for (int j = k; j < t.Count; j++)
            {
                if (t[j].Kind == TokKind.LParen) depth++;
                else if (t[j].Kind == TokKind.RParen && --depth == 0) return j;
            }
            throw new SqlError("Incorrect syntax near '('.", 102);
        }

        int MatchEnd(int k, int e)
        {
            int depth = 0;
            for (int j = k; j < e; j++)
            {
                if (t[j].Is("CASE")) depth++;
                else if (t[j].Is("END") && --depth == 0) return j;
            }
            throw new SqlError("Incorrect syntax near 'CASE'.", 102);
        }

        /// <summary>The end (exclusive) of the operand that starts at k.</summary>
        int PrimaryEnd(int k, int e)
        {
            if (k >= e) return k;
            var x = t[k];
            int j;
            if (x.Kind == TokKind.LParen) j = Match(k) + 1;
            else if (x.Is("CASE")) j = MatchEnd(k, e) + 1;
            else if (x.Kind == TokKind.Op && (x.Text == "-" || x.Text == "+")) return PrimaryEnd(k + 1, e);
            else if (x.Kind == TokKind.Ident)
            {
                Chain(k, out j);
                if (j < e && t[j].Kind == TokKind.LParen) j = Match(j) + 1;
            }
            else j = k + 1;
            if (j < e && t[j].Is("OVER") && j + 1 < e && t[j + 1].Kind == TokKind.LParen) j = Match(j + 1) + 1;
            return j;
        }

        TypeRef ColumnType(List<string> parts)
        {
            string col = parts[parts.Count - 1];
            if (parts.Count >= 2)
            {
                if (aliases.TryGetValue(parts[parts.Count - 2], out var tb)) return tb.Col(col)?.Type;
                return cat.Find(parts.Take(parts.Count - 1).ToList())?.Col(col)?.Type;
            }
            foreach (var tb in stmtTables) { var c = tb.Col(col); if (c != null) return c.Type; }
            return null;
        }

        TypeRef VarType(string name)
        {
            var v = lookup(name);
            if (v == null) return null;
            if (v.Type != null) return v.Type;
            return ValueType(v.Value);
        }

        public static TypeRef ValueType(object v)
        {
            switch (v)
            {
                case long l: return TypeRef.Of(l >= int.MinValue && l <= int.MaxValue ? SqlType.Int : SqlType.BigInt);
                case double _: return TypeRef.Of(SqlType.Float);
                case string _: return TypeRef.Text;
                default: return null;
            }
        }

        /// <summary>The SQL Server type of the expression t[s..e), or null when unknown.</summary>
        public TypeRef InferType(int s, int e)
        {
            if (s >= e) return null;
            int pe = PrimaryEnd(s, e);
            if (pe >= e) return PrimaryType(s, pe);
            // operators: + - * / % between operands
            TypeRef result = null;
            bool text = true;
            int k = s;
            while (k < e)
            {
                int end = PrimaryEnd(k, e);
                var ty = PrimaryType(k, end);
                if (ty == null) return null;
                if (!ty.IsText) { text = false; result = result == null || result.IsText ? ty : Wider(result, ty); }
                if (end >= e) break;
                if (t[end].Kind != TokKind.Op || "+-*/%".IndexOf(t[end].Text[0]) < 0 || t[end].Text.Length > 1) return null;
                k = end + 1;
            }
            return text ? TypeRef.Text : result;
        }

        static TypeRef Wider(TypeRef a, TypeRef b)
        {
            if (a.Type == SqlType.DateTime || b.Type == SqlType.DateTime) return a.Type == SqlType.DateTime ? a : b;
            int Rank(TypeRef x) => x.Type == SqlType.Float ? 4 : x.Type == SqlType.Decimal ? 3 : x.Type == SqlType.BigInt ? 2 : 1;
            // Two decimals keep the larger scale whatever the operator; SQL Server derives the
            // scale per operator, so decimal(10,2) * decimal(10,3) has scale 5 there and 3 here.
            if (Rank(a) == 3 && Rank(b) == 3) return a.Scale >= b.Scale ? a : b;
            return Rank(a) >= Rank(b) ? a : b;
        }

        TypeRef PrimaryType(int s, int e)
        {
            var x = t[s];
            if (x.Kind == TokKind.Op && (x.Text == "-" || x.Text == "+")) return PrimaryType(s + 1, e);
            switch (x.Kind)
            {
                case TokKind.Var: return e == s + 1 ? VarType(x.Text) : null;
                case TokKind.Str: return TypeRef.Text;
                case TokKind.Num:
                    if (x.Text.Contains('e') || x.Text.Contains('E')) return TypeRef.Of(SqlType.Float);
                    int dot = x.Text.IndexOf('.');
                    if (dot >= 0) return TypeRef.Of(SqlType.Decimal, (byte)(x.Text.Length - dot - 1));
                    // An integer literal past the int range is typed bigint here; SQL Server types
                    // it as decimal, so 3000000000 is numeric(10,0) there.
                    return TypeRef.Of(long.TryParse(x.Text, out var n) && n <= int.MaxValue ? SqlType.Int : SqlType.BigInt);
                case TokKind.LParen:
                    return InferType(s + 1, Match(s));
            }
            if (x.Kind != TokKind.Ident) return null;
            if (x.Is("NULL")) return null;
            if (x.Is("CASE"))
            {
                int depth = 0;
                for (int k = s; k < e; k++)
                {
                    if (t[k].Is("CASE")) depth++;
                    else if (t[k].Is("END")) depth--;
                    else if (depth == 1 && (t[k].Is("THEN") || t[k].Is("ELSE")))
                    {
                        int j = k + 1, d2 = 0;
                        while (j < e && !(d2 == 0 && (t[j].Is("WHEN") || t[j].Is("ELSE") || t[j].Is("END"))))
                        { if (t[j].Is("CASE")) d2++; else if (t[j].Is("END")) d2--; j++; }
                        var ty = InferType(k + 1, j);
                        if (ty != null) return ty;
                    }
                }
                return null;
            }
            var parts = Chain(s, out int ce);
            if (ce < e && t[ce].Kind == TokKind.LParen) return FunctionType(parts[parts.Count - 1].ToLowerInvariant(), ce);
            return ColumnType(parts);
        }

        TypeRef FunctionType(string name, int lp)
        {
            int rp = Match(lp);
            var args = TSqlParser.SplitTop(t, lp + 1, rp);
            TypeRef Arg(int n) => n < args.Count ? InferType(args[n].Item1, args[n].Item2) : null;
            switch (name)
            {
                case "count": return TypeRef.Of(SqlType.Int);
                case "min": case "max": return Arg(0);
                case "isnull":
                    for (int k = 0; k < args.Count; k++) { var ty = Arg(k); if (ty != null) return ty; }
                    return null;
                case "cast":
                    for (int k = rp - 1; k > lp; k--) if (t[k].Is("AS")) return TypeAt(k + 1);
                    return null;
                case "convert": return TypeAt(lp + 1);
                case "getdate": return TypeRef.Of(SqlType.DateTime);
                case "scope_identity": return TypeRef.Of(SqlType.Decimal);
                case "lower": case "ltrim": case "rtrim": return TypeRef.Text;
            }
            return null;
        }

        TypeRef TypeAt(int k)
        {
            if (k >= t.Count || t[k].Kind != TokKind.Ident) return null;
            int? a = null, b = null;
            if (k + 2 < t.Count && t[k + 1].Kind == TokKind.LParen)
            {
                if (t[k + 2].Kind == TokKind.Num) a = int.Parse(t[k + 2].Text, CultureInfo.InvariantCulture);
                if (k + 4 < t.Count && t[k + 3].Kind == TokKind.Comma && t[k + 4].Kind == TokKind.Num) b = int.Parse(t[k + 4].Text, CultureInfo.InvariantCulture);
            }
            var ty = TypeRef.Parse(t[k].Text, a, b);
            if (ty.IsText && a == null && !(k + 2 < t.Count && t[k + 1].Kind == TokKind.LParen && t[k + 2].Is("MAX"))) ty.Length = 30;
            return ty.IsTable ? null : ty;
        }

        int TypeEnd(int k) => k + 1 < t.Count && t[k + 1].Kind == TokKind.LParen ? Match(k + 1) + 1 : k + 1;

        /// <summary>SQLite for CONVERT/CAST of the SQLite expression x to a T-SQL type.</summary>
        static string Convert(TypeRef ty, string x)
        {
            if (ty == null || ty.IsTable) throw new SqlError("Type is not supported by the SQL Server stand-in.", 243);
            switch (ty.Type)
            {
                // numbers convert as SQL Server converts them: text that is no such number fails
                case SqlType.Int: case SqlType.BigInt: return "CAST(tsql_number(" + x + ", '" + ty.Name + "', 0) AS INTEGER)";
                // Only numbers convert to bit here: text such as 'true' casts to integer 0 and
                // gives 0, where SQL Server converts 'TRUE' and 'FALSE' to 1 and 0.
                case SqlType.Bit: return "(CAST(" + x + " AS INTEGER) <> 0)";
                // Decimal values end up as SQLite REAL, an 8-byte float, not as the exact decimals
                // SQL Server keeps.
                case SqlType.Decimal: case SqlType.Float: return "CAST(tsql_number(" + x + ", '" + ty.Name + "', " + ty.Scale + ") AS REAL)";
                case SqlType.DateTime:
                    // A date comes out as text with a midnight time; SQL Server's date type holds
                    // no time part.
                    return ty.IsDate ? "strftime('%Y-%m-%d 00:00:00.000', " + x + ")" : "strftime('%Y-%m-%d %H:%M:%f', " + x + ")";
                default:
                    return ty.Length > 0 ? "CAST(substr(CAST(" + x + " AS TEXT), 1, " + ty.Length + ") AS TEXT)" : "CAST(" + x + " AS TEXT)";
            }
        }

        public string Translate() => Translate(0, t.Count, true);

        /// <summary>
        /// Translates t[s..e). collect: the first SELECT of this range gets its select list read
        /// into Items (names, types, assignments).
        /// </summary>
        string Translate(int s, int e, bool collect = false)
        {
            var sb = new StringBuilder();
            string limit = null;
            TypeRef lastType = null;
            bool concat = false;
            int lastStart = -1;      // where in sb the last operand begins
            int lastTok = -1;        // and its first token
            bool lastTextVar = false;
            string pendingCompare = null;
            bool inNumeric = false, dateLiteral = false;
            var cases = new Stack<(int Sb, int Tok)>();   // open CASEs: an operand ends at their END

            void Emit(string x) { if (sb.Length > 0 && sb[sb.Length - 1] != '(' && sb[sb.Length - 1] != '.') sb.Append(' '); sb.Append(x); }

            for (int k = s; k < e; k++)
            {
                var x = t[k];
                int k0 = k;
                if (x.Is("IN")) inNumeric = lastType != null && lastType.IsNumeric;
                int opStart = sb.Length;
                if (x.Is("CASE")) cases.Push((sb.Length, k));
                else if (x.Is("END") && cases.Count > 0) (opStart, k0) = cases.Pop();
                bool operand = true;
                bool textVar = false;
                int pend = k;
                switch (x.Kind)
                {
                    case TokKind.Semi: operand = false; break;
                    case TokKind.LParen:
                        int m = Match(k);
                        bool outer = splitNumbers;
                        if (k > s && t[k - 1].Is("IN")) splitNumbers = inNumeric;
                        Emit("(" + Translate(k + 1, m) + ")");
                        splitNumbers = outer;
                        pend = m + 1;
                        k = m;
                        break;
                    case TokKind.Str:
                        Emit(dateLiteral && DateText(x.Text) is string lit ? lit : Literal(x.Text) + " COLLATE TSQL");
                        dateLiteral = false;
                        pend = k + 1;
                        break;
                    case TokKind.Num: Emit(x.Text); pend = k + 1; break;
                    case TokKind.Var:
                        pend = k + 1;
                        var v = Var(x.Text);
                        if (v.TempTable != null) { Emit("temp." + Quote(v.TempTable)); break; }
                        Used.Add(x.Text);
                        var vt = VarType(x.Text);
                        if (vt != null && vt.IsText) { Emit(ParamName(x.Text) + " COLLATE TSQL"); textVar = true; }
                        else Emit(ParamName(x.Text));
                        break;
                    case TokKind.Comma: Emit(","); operand = false; break;
                    case TokKind.Dot: sb.Append('.'); operand = false; break;
                    case TokKind.Op:
                        operand = false;
                        if (x.Text == "+")
                        {
                            int re = PrimaryEnd(k + 1, e);
                            var rt = re > k + 1 ? InferType(k + 1, re) : null;
                            // text + text joins; a number + text adds, as SQL Server converts the text
                            bool leftText = concat || (lastType != null && lastType.IsText), rightText = rt != null && rt.IsText;
                            if (leftText && rightText && lastStart >= 0) { Emit("||"); concat = true; break; }
                            if (leftText && rt == null && re == k + 2 && t[k + 1].Kind == TokKind.Ident && t[k + 1].Is("NULL")) { Emit("||"); concat = true; break; }
                            // types unknown: decide on the values (text + text joins, else adds)
                            bool Mul(int at) => at >= s && at < e && t[at].Kind == TokKind.Op && "*/%".Contains(t[at].Text);
                            if (lastStart >= 0 && (lastType == null || rt == null) && re > k + 1 && lastTok > s - 1
                                && (lastTok == s || t[lastTok - 1].Kind != TokKind.Op) && !Mul(re) && !Mul(k - 1))
                            {
                                string left = sb.ToString(lastStart, sb.Length - lastStart).TrimStart();
                                sb.Length = lastStart;
                                Emit("tsql_add(" + left + ", " + Translate(k + 1, re) + ")");
                                k = re - 1;
                                lastType = null;
                                lastTextVar = false;
                                continue;
                            }
                            concat = false;
                            Emit("+");
                            break;
                        }
                        concat = false;
                        if (x.Text == "=" || x.Text == "<" || x.Text == ">" || x.Text == "<=" || x.Text == ">=" || x.Text == "<>" || x.Text == "!=")
                        {
                            // SQL Server turns text into a number when compared with a number
                            int re = PrimaryEnd(k + 1, e);
                            var rt = re > k + 1 ? InferType(k + 1, re) : null;
                            if (lastTextVar && rt != null && rt.IsNumeric && lastStart >= 0)
                            { sb.Insert(lastStart, " CAST("); sb.Append(" AS NUMERIC)"); }
                            else if (lastType != null && lastType.IsNumeric && re == k + 2 && t[k + 1].Kind == TokKind.Var && rt != null && rt.IsText)
                                pendingCompare = "AS NUMERIC";
                            // and text into a datetime when compared with one
                            else if (lastType != null && lastType.Type == SqlType.DateTime && re == k + 2 && t[k + 1].Kind == TokKind.Str)
                                dateLiteral = true;
                            else if (rt != null && rt.Type == SqlType.DateTime && lastStart >= 0 && lastTok >= 0 && t[lastTok].Kind == TokKind.Str && DateText(t[lastTok].Text) is string dl)
                            { sb.Length = lastStart; Emit(dl); }
                        }
                        Emit(x.Text);
                        break;
                    case TokKind.RParen: Emit(")"); operand = false; break;
                    case TokKind.Ident:
                        k = Ident(k, e, sb, Emit, ref limit, collect && !x.Quoted && x.Is("SELECT"), out operand, out pend);
                        if (x.Is("SELECT")) collect = false;
                        break;
                }
                if (operand)
                {
                    if (pendingCompare != null)
                    {
                        sb.Insert(opStart, " CAST("); sb.Append(" " + pendingCompare + ")");
                        pendingCompare = null;
                    }
                    lastStart = opStart;
                    lastTok = k0;
                    lastType = pend > k0 ? InferType(k0, pend) : null;
                    lastTextVar = textVar;
                }
                else if (x.Kind != TokKind.Op || x.Text != "+")
                {
                    if (x.Kind != TokKind.Dot) { lastStart = -1; lastType = null; lastTextVar = false; }
                }
                else { lastTextVar = false; }
            }
            if (limit != null) Emit("LIMIT " + limit);
            return sb.ToString();
        }

        static string DateText(string s)
        {
            try { return Literal(Engine.ParseDate(s).ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture)); }
            catch (SqlError) { return null; }
        }

        /// <summary>Translates the word at k (a keyword, name or function call); returns the last token used.</summary>
        int Ident(int k, int e, StringBuilder sb, Action<string> Emit, ref string limit, bool collect, out bool operand, out int pend)
        {
            var x = t[k];
            operand = true;
            pend = k + 1;
            if (!x.Quoted)
            {
                switch (x.Text.ToUpperInvariant())
                {
                    case "SELECT":
                        operand = false;
                        Emit("SELECT");
                        int j = k + 1;
                        if (j < e && t[j].Is("DISTINCT")) Emit(t[j++].Text.ToUpperInvariant());
                        if (j < e && t[j].Is("TOP")) { limit = Translate(j + 1, j + 2); j += 2; }
                        if (collect) return SelectList(j, e, Emit) - 1;
                        return j - 1;
                    // OFFSET is accepted here without ORDER BY; SQL Server requires ORDER BY for
                    // OFFSET and FETCH.
                    case "OFFSET":
                    {
                        operand = false;
                        int j2 = k + 1;
                        while (j2 < e && !t[j2].Is("ROWS") && !t[j2].Is("ROW")) j2++;
                        string off = Translate(k + 1, j2);
                        j2++;
                        string fetch = "-1";
                        if (j2 < e && t[j2].Is("FETCH"))
                        {
                            int f = j2 + 2;
                            int fe = f;
                            while (fe < e && !t[fe].Is("ROWS") && !t[fe].Is("ROW")) fe++;
                            fetch = "(" + Translate(f, fe) + ")";
                            j2 = fe + 2;
                        }
                        Emit("LIMIT " + fetch + " OFFSET (" + off + ")");
                        return j2 - 1;
                    }
                }
                if (NotAlias.Contains(x.Text) || x.Is("LIKE") || x.Is("NOT"))
                {
                    operand = x.Is("NULL") || x.Is("END");
                    Emit(x.Text);
                    return k;
                }
            }
            var parts = Chain(k, out int end);
            if (end < e && t[end].Kind == TokKind.LParen && parts.Count == 1 && !x.Quoted)
            {
                int rp = Match(end);
                pend = rp + 1;
                string fn = Function(x.Text.ToLowerInvariant(), end, rp, e, ref pend);
                if (fn != null) { Emit(fn); return pend - 1; }
                Emit(x.Text);
                return end - 1;
            }
            pend = end;
            if (parts.Count >= 2 && parts[0].Equals("dbo", StringComparison.OrdinalIgnoreCase)) parts[0] = "main";
            if (parts.Count == 4) parts.RemoveAt(0);
            Emit(string.Join(".", parts.Select(p => p == "*" ? p : Quote(p))));
            return end - 1;
        }

        /// <summary>Reads and translates a select list starting at k; returns where it ends.</summary>
        int SelectList(int k, int e, Action<string> Emit)
        {
            int end = k, depth = 0, caseDepth = 0;
            while (end < e)
            {
                var x = t[end];
                if (x.Kind == TokKind.LParen) depth++;
                else if (x.Kind == TokKind.RParen) depth--;
                else if (x.Is("CASE")) caseDepth++;
                else if (x.Is("END")) caseDepth--;
                else if (depth == 0 && caseDepth == 0 && x.Kind == TokKind.Ident && !x.Quoted && ClauseEnd.Contains(x.Text)) break;
                end++;
            }
            Items = new List<SelectItem>();
            var outParts = new List<string>();
            foreach (var (a, b) in TSqlParser.SplitTop(t, k, end))
            {
                var item = new SelectItem();
                int xs = a, xe = b;
                if (xe - xs >= 3 && t[xs].Kind == TokKind.Var && t[xs + 1].IsOp("="))
                { item.AssignTo = t[xs].Text; xs += 2; }
                else if (xe - xs >= 3 && t[xs].Kind == TokKind.Ident && t[xs + 1].IsOp("=") && (t[xs].Quoted || !NotAlias.Contains(t[xs].Text)))
                { item.Name = t[xs].Text; xs += 2; }
                else if (xe - xs >= 2 && (t[xe - 1].Kind == TokKind.Ident || t[xe - 1].Kind == TokKind.Str) && !t[xe - 2].IsOp(".")
                         && t[xe - 2].Kind != TokKind.Dot && (t[xe - 1].Quoted || t[xe - 1].Kind == TokKind.Str || t[xe - 2].Is("AS") || !NotAlias.Contains(t[xe - 1].Text))
                         && (t[xe - 2].Is("AS") || t[xe - 2].Kind == TokKind.Ident || t[xe - 2].Kind == TokKind.RParen || t[xe - 2].Kind == TokKind.Str
                             || t[xe - 2].Kind == TokKind.Num || t[xe - 2].Kind == TokKind.Var))
                {
                    item.Name = t[xe - 1].Text;
                    xe -= t[xe - 2].Is("AS") ? 2 : 1;
                }
                else if (xe - xs == 1 && t[xs].IsOp("*") || (xe - xs >= 3 && t[xe - 1].IsOp("*") && t[xe - 2].Kind == TokKind.Dot))
                    item.Star = true;
                else
                {
                    int ns = xs, ne = xe;
                    while (ne - ns > 2 && t[ns].Kind == TokKind.LParen && Match(ns) == ne - 1) { ns++; ne--; }
                    if (t[ns].Kind == TokKind.Ident)
                    {
                        var parts = Chain(ns, out int ce);
                        if (ce == ne && (t[ns].Quoted || !NotAlias.Contains(t[ns].Text))) item.Name = parts[parts.Count - 1];
                    }
                }
                if (!item.Star) item.Type = InferType(xs, xe);
                string sql = Translate(xs, xe);
                if (item.Star && xe - xs == 1) sql = "*";
                Items.Add(item);
                outParts.Add(item.Name != "" && item.AssignTo == null ? sql + " AS " + Quote(item.Name) : sql);
            }
            Emit(string.Join(", ", outParts));
            return end;
        }

        /// <summary>A T-SQL function call t[lp..rp] as SQLite, or null to copy it as it is.</summary>
        string Function(string name, int lp, int rp, int e, ref int pend)
        {
            var args = TSqlParser.SplitTop(t, lp + 1, rp);
            string A(int n) => Translate(args[n].Item1, args[n].Item2);
            string All() => string.Join(", ", args.Select(a => Translate(a.Item1, a.Item2)));
            switch (name)
            {
                // ifnull keeps the replacement's own type and length; SQL Server's ISNULL converts
                // the result to the first argument's type, so ISNULL(@c, 'abcd') with @c
                // nvarchar(2) gives 'ab' there.
                case "isnull": return "ifnull(" + All() + ")";
                case "scope_identity": Used.Add("@__scopeid"); return "@__scopeid";
                case "getdate":
                    // GETDATE() - n: days
                    if (rp + 2 < e && t[rp + 1].IsOp("-"))
                    {
                        int ne = PrimaryEnd(rp + 2, e);
                        var nt = InferType(rp + 2, ne);
                        if (nt == null || nt.IsNumeric)
                        {
                            pend = ne;
                            return "strftime('%Y-%m-%d %H:%M:%f','now','localtime', (-(" + Translate(rp + 2, ne) + ")) || ' days')";
                        }
                    }
                    return Now;
                // The third argument of CONVERT, the style, is ignored, so the date and number
                // formats that SQL Server picks by style are not applied.
                case "convert": return Convert(TypeAt(args[0].Item1), A(1));
                case "cast":
                {
                    int asAt = -1, depth = 0;
                    for (int k = lp + 1; k < rp; k++)
                    {
                        if (t[k].Kind == TokKind.LParen) depth++;
                        else if (t[k].Kind == TokKind.RParen) depth--;
                        else if (depth == 0 && t[k].Is("AS")) asAt = k;
                    }
                    if (asAt < 0) throw new SqlError("Incorrect syntax near 'CAST'.", 102);
                    return Convert(TypeAt(asAt + 1), Translate(lp + 1, asAt));
                }
                case "string_split": return "json_each(tsql_split_json(" + All() + ", " + (splitNumbers ? 1 : 0) + "))";
            }
            return null;
        }
    }
}
