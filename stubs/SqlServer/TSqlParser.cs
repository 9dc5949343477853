// Stand-in for SQL Server: splits T-SQL into tokens and statements for the Engine. Not SQL
// Server; it reads only the dialect that sql/ and the given SQL use (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
    enum TokKind { Ident, Var, Str, Num, Op, LParen, RParen, Comma, Dot, Semi }

    sealed class Tok
    {
        public TokKind Kind;
        public string Text;
        public bool Quoted;
        public int Line;
        public bool Is(string kw) => Kind == TokKind.Ident && !Quoted && string.Equals(Text, kw, StringComparison.OrdinalIgnoreCase);
        public bool IsOp(string op) => Kind == TokKind.Op && Text == op;
        public override string ToString() => Kind == TokKind.Str ? "'" + Text + "'" : Text;
    }

    /// <summary>A T-SQL type as declared: int, nvarchar(50), decimal(10,2), or a table type.</summary>
    sealed class TypeRef
    {
        public string Name;        // lower case, e.g. "nvarchar"; for a table type "schema.name"
        public SqlType Type;
        public byte Scale;
        public int Length;         // for text types, 0 = max
        public bool IsTable;
        public bool IsDate => Name == "date";
        public bool IsText => !IsTable && Type == SqlType.NVarChar;
        public bool IsNumeric => !IsTable && Type != SqlType.NVarChar && Type != SqlType.DateTime;

        public static TypeRef Text => new TypeRef { Name = "nvarchar", Type = SqlType.NVarChar };

        public static TypeRef Of(SqlType t, byte scale = 0) => new TypeRef { Name = t.ToString().ToLowerInvariant(), Type = t, Scale = scale };

        public static TypeRef Parse(string name, int? a, int? b)
        {
            var t = new TypeRef { Name = name.ToLowerInvariant() };
            switch (t.Name)
            {
                case "int": t.Type = SqlType.Int; break;
                case "bigint": t.Type = SqlType.BigInt; break;
                case "bit": t.Type = SqlType.Bit; break;
                case "decimal": t.Type = SqlType.Decimal; t.Scale = (byte)(b ?? 0); break;
                case "float": t.Type = SqlType.Float; break;
                // varchar folds into nvarchar, and no length gives 0 (max); SQL Server keeps
                // varchar apart and gives a DECLARE without a length a length of 1.
                case "nvarchar": case "varchar": t.Type = SqlType.NVarChar; t.Length = a ?? 0; break;
                case "datetime": case "date": t.Type = SqlType.DateTime; break;
                // Other names, such as smallint, money or datetime2, become table types here; SQL
                // Server knows them as built-in scalar types.
                default: t.IsTable = true; break;
            }
            return t;
        }

        /// <summary>The declared type to give SQLite, so that its affinity and decltype fit.</summary>
        public string SqliteDecl => Type == SqlType.Decimal ? "decimal(18," + Scale + ")" : Name;
    }

    abstract class Stmt { public int Line; }
    sealed class SqlStmt : Stmt { public string Kind; public List<Tok> Toks; }
    sealed class DeclareStmt : Stmt { public string Name; public TypeRef Type; public List<Tok> Init; }
    sealed class SetVarStmt : Stmt { public string Name; public List<Tok> Expr; }
    sealed class SetOptionStmt : Stmt { public string Option; public bool On; }
    sealed class IfStmt : Stmt { public List<Tok> Cond; public Stmt Then, Else; }
    sealed class BlockStmt : Stmt { public List<Stmt> Body = new List<Stmt>(); }
    sealed class ReturnStmt : Stmt { }
    sealed class CreateTableStmt : Stmt { public string Schema, Name; public List<Tok> Body; }
    sealed class CreateTypeStmt : Stmt { public string Schema, Name; public List<Tok> Body; }
    sealed class CreateSchemaStmt : Stmt { public string Name; }
    sealed class CreateProcStmt : Stmt { public Procedure Proc; }

    sealed class ProcParam
    {
        public string Name;            // with '@'
        public TypeRef Type;
        public List<Tok> Default;      // null: no default
    }

    sealed class Procedure
    {
        public string Schema, Name;
        public List<ProcParam> Params = new List<ProcParam>();
        public List<Stmt> Body;
    }

    static class TSqlLexer
    {
        public static List<Tok> Lex(string s)
        {
            var list = new List<Tok>();
            int i = 0, n = s.Length, line = 1;
            while (i < n)
            {
                char c = s[i];
                if (c == '\n') { line++; i++; continue; }
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int depth = 0;
                    // An unclosed block comment runs silently to the end of the text here; SQL
                    // Server reports a missing end comment mark.
                    while (i < n)
                    {
                        if (s[i] == '/' && i + 1 < n && s[i + 1] == '*') { depth++; i += 2; }
                        else if (s[i] == '*' && i + 1 < n && s[i + 1] == '/') { depth--; i += 2; if (depth == 0) break; }
                        else { if (s[i] == '\n') line++; i++; }
                    }
                    continue;
                }
                var t = new Tok { Line = line };
                // N'...' and '...' give the same token, so Unicode and non-Unicode literals are
                // not told apart as they are in SQL Server.
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= n) throw new SqlError("Unclosed quotation mark after the character string '" + sb + "'.", 105);
                        if (s[i] == '\'') { if (i + 1 < n && s[i + 1] == '\'') { sb.Append('\''); i += 2; continue; } i++; break; }
                        if (s[i] == '\n') line++;
                        sb.Append(s[i++]);
                    }
                    t.Kind = TokKind.Str; t.Text = sb.ToString();
                }
                else if (c == '[')
                {
                    var sb = new StringBuilder();
                    i++;
                    while (true)
                    {
                        if (i >= n) throw new SqlError("Unclosed quotation mark before the character string '" + sb + "'.", 105);
                        // The first ] ends the name here; SQL Server reads ]] inside brackets as
                        // one ], and it also takes double-quoted names, which fail here.
                        if (s[i] == ']') { i++; break; }
                        sb.Append(s[i++]);
                    }
                    t.Kind = TokKind.Ident; t.Text = sb.ToString(); t.Quoted = true;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    int st = i;
                    while (i < n && char.IsDigit(s[i])) i++;
                    // No exponent is read: 1e5 lexes as the number 1 and then the name e5, where
                    // SQL Server reads one float literal.
                    if (i < n && s[i] == '.') { i++; while (i < n && char.IsDigit(s[i])) i++; }
                    t.Kind = TokKind.Num; t.Text = s.Substring(st, i - st);
                }
                else if (c == '@' || char.IsLetter(c) || c == '_')
                {
                    int st = i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_')) i++;
                    // Only letters, digits and _ continue a name; SQL Server also allows @, # and
                    // $ in names, so here @@ROWCOUNT splits into two tokens and #t fails.
                    t.Text = s.Substring(st, i - st);
                    t.Kind = c == '@' ? TokKind.Var : TokKind.Ident;
                }
                else
                {
                    i++;
                    switch (c)
                    {
                        case '(': t.Kind = TokKind.LParen; break;
                        case ')': t.Kind = TokKind.RParen; break;
                        case ',': t.Kind = TokKind.Comma; break;
                        case '.': t.Kind = TokKind.Dot; break;
                        case ';': t.Kind = TokKind.Semi; break;
                        default:
                            // SQL Server also has %, !=, &, | and ^, which fail here with error
                            // 102.
                            if ("+-*/=<>".IndexOf(c) < 0) throw new SqlError("Incorrect syntax near '" + c + "'.", 102);
                            t.Kind = TokKind.Op; break;
                    }
                    t.Text = c.ToString();
                    // "> =", "< =", "< >" (spaces allowed between, as SQL Server does)
                    if (t.Kind == TokKind.Op && list.Count > 0 && list[list.Count - 1].Kind == TokKind.Op)
                    {
                        var p = list[list.Count - 1];
                        string two = p.Text + c;
                        if (two == ">=" || two == "<=" || two == "<>") { p.Text = two; continue; }
                    }
                }
                list.Add(t);
            }
            return list;
        }
    }

    /// <summary>Turns tokens into statements: the control flow of a batch or a procedure body.</summary>
    sealed class TSqlParser
    {
        static readonly HashSet<string> Starters = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "INSERT", "UPDATE", "DECLARE", "SET", "IF", "ELSE", "BEGIN", "END", "RETURN", "CREATE"
        };

        readonly List<Tok> t;
        int i;

        TSqlParser(List<Tok> toks) { t = toks; }

        public static List<Stmt> ParseBatch(string sql)
        {
            var p = new TSqlParser(TSqlLexer.Lex(sql));
            var list = new List<Stmt>();
            while (p.i < p.t.Count)
            {
                var s = p.Statement(true);
                if (s != null) list.Add(s);
            }
            return list;
        }

        Tok Peek(int k = 0) => i + k < t.Count ? t[i + k] : null;
        bool PeekIs(string kw, int k = 0) => Peek(k)?.Is(kw) == true;

        SqlError Syntax()
        {
            var tok = Peek();
            return new SqlError(tok == null ? "Incorrect syntax near the end of the batch." : "Incorrect syntax near '" + tok + "' (line " + tok.Line + ").", 102);
        }

        Tok Next() { if (i >= t.Count) throw Syntax(); return t[i++]; }

        void Expect(string kw) { if (!PeekIs(kw)) throw Syntax(); i++; }

        static bool IsStarter(Tok tok) => tok.Kind == TokKind.Ident && !tok.Quoted && Starters.Contains(tok.Text);

        Stmt Statement(bool topLevel)
        {
            var tok = Peek();
            if (tok == null) throw Syntax();
            int line = tok.Line;
            Stmt s = StatementCore(topLevel, tok);
            if (s != null) s.Line = line;
            return s;
        }

        Stmt StatementCore(bool topLevel, Tok tok)
        {
            if (tok.Kind == TokKind.Semi) { i++; return null; }
            if (tok.Kind != TokKind.Ident || tok.Quoted) throw Syntax();
            switch (tok.Text.ToUpperInvariant())
            {
                case "SELECT": return new SqlStmt { Kind = "SELECT", Toks = Read(false, false) };
                case "INSERT": return new SqlStmt { Kind = "INSERT", Toks = Read(true, false) };
                case "UPDATE": return new SqlStmt { Kind = "UPDATE", Toks = Read(false, true) };
                case "BEGIN":
                    i++;
                    var b = new BlockStmt();
                    while (!PeekIs("END")) { var s = Statement(false); if (s != null) b.Body.Add(s); }
                    i++;
                    return b;
                case "IF":
                    i++;
                    var ifs = new IfStmt { Cond = Read(false, false, false) };
                    if (ifs.Cond.Count == 0) throw Syntax();
                    do ifs.Then = Statement(false); while (ifs.Then == null);
                    while (Peek()?.Kind == TokKind.Semi) i++;
                    if (PeekIs("ELSE")) { i++; do ifs.Else = Statement(false); while (ifs.Else == null); }
                    return ifs;
                case "DECLARE":
                    i++;
                    var v = Next();
                    if (v.Kind != TokKind.Var) throw Syntax();
                    var d = new DeclareStmt { Name = v.Text, Type = ParseType() };
                    if (Peek()?.IsOp("=") == true) { i++; d.Init = Read(false, false, false); }
                    else if (Peek()?.Kind == TokKind.Semi) i++;
                    // One variable per DECLARE: SQL Server accepts DECLARE @a int, @b int, but
                    // here the comma fails as the start of the next statement.
                    return d;
                case "SET":
                    i++;
                    if (Peek()?.Kind == TokKind.Var)
                    {
                        var sv = new SetVarStmt { Name = Next().Text };
                        if (!Next().IsOp("=")) throw Syntax();
                        sv.Expr = Read(false, false, false);
                        return sv;
                    }
                    var opt = Read(false, false, false);
                    // Any words after SET pass as an option unchecked; SQL Server rejects unknown
                    // options.
                    return new SetOptionStmt { Option = opt.Count > 0 ? opt[0].Text.ToUpperInvariant() : "", On = opt.Count > 1 && opt[opt.Count - 1].Is("ON") };
                case "RETURN":
                    i++;
                    // RETURN takes no value here: in RETURN 1 the 1 fails as a new statement,
                    // while SQL Server returns it from a procedure.
                    if (Peek()?.Kind == TokKind.Semi) i++;
                    return new ReturnStmt();
                case "CREATE":
                    // CREATE may follow other statements of the batch here; SQL Server requires
                    // CREATE PROCEDURE to come first in its batch.
                    if (!topLevel) throw Syntax();
                    return Create();
                default:
                    throw new SqlError("'" + tok.Text + "' is not supported by the SQL Server stand-in (line " + tok.Line + ").", 102);
            }
        }

        /// <summary>Splits t[s..e) at commas outside parentheses: (start, end) pairs.</summary>
        public static List<(int, int)> SplitTop(List<Tok> t, int s, int e)
        {
            var r = new List<(int, int)>();
            int depth = 0, st = s;
            for (int k = s; k < e; k++)
            {
                if (t[k].Kind == TokKind.LParen) depth++;
                else if (t[k].Kind == TokKind.RParen) depth--;
                else if (t[k].Kind == TokKind.Comma && depth == 0) { r.Add((st, k)); st = k + 1; }
            }
            if (e > s) r.Add((st, e));
            return r;
        }

        /// <summary>
        /// Reads one statement's tokens, up to ';' or the keyword that starts the next statement.
        /// The first token (the statement's keyword) is taken when withKeyword.
        /// </summary>
        List<Tok> Read(bool insert, bool update, bool withKeyword = true)
        {
            var r = new List<Tok>();
            if (withKeyword) r.Add(Next());
            int depth = 0, caseDepth = 0;
            bool allowSelect = insert, allowSet = update;
            while (i < t.Count)
            {
                var k = t[i];
                if (k.Kind == TokKind.LParen) depth++;
                else if (k.Kind == TokKind.RParen) { if (depth == 0) break; depth--; }
                else if (k.Is("CASE")) caseDepth++;
                else if (k.Is("END") && caseDepth > 0) caseDepth--;
                else if (depth == 0)
                {
                    if (k.Kind == TokKind.Semi) { i++; break; }
                    if (k.Is("VALUES")) allowSelect = false;
                    if (caseDepth == 0 && IsStarter(k))
                    {
                        var prev = r.Count > 0 ? r[r.Count - 1] : null;
                        if (k.Is("SELECT") && prev != null && (prev.Is("UNION") || prev.Is("ALL") || prev.Is("EXCEPT") || prev.Is("INTERSECT"))) { }
                        else if (k.Is("SELECT") && allowSelect) allowSelect = false;
                        else if (k.Is("SET") && allowSet) allowSet = false;
                        else break;
                    }
                }
                r.Add(k);
                i++;
            }
            return r;
        }

        TypeRef ParseType()
        {
            var name = Next();
            if (name.Kind != TokKind.Ident) throw Syntax();
            string full = name.Text;
            while (Peek()?.Kind == TokKind.Dot) { i++; full += "." + Next().Text; }
            int? a = null, b = null;
            if (Peek()?.Kind == TokKind.LParen)
            {
                i++;
                var x = Next();
                if (x.Kind == TokKind.Num) a = int.Parse(x.Text, CultureInfo.InvariantCulture);
                else if (!x.Is("MAX")) throw Syntax();
                if (Peek()?.Kind == TokKind.Comma) { i++; b = int.Parse(Next().Text, CultureInfo.InvariantCulture); }
                if (Next().Kind != TokKind.RParen) throw Syntax();
            }
            var type = TypeRef.Parse(full, a, b);
            if (type.IsTable)
            {
                int dot = full.LastIndexOf('.');
                type.Name = (dot < 0 ? "dbo." + full : full).ToLowerInvariant();
            }
            return type;
        }

        (string, string) ObjectName()
        {
            var parts = new List<string> { Next().Text };
            while (Peek()?.Kind == TokKind.Dot) { i++; parts.Add(Next().Text); }
            return parts.Count == 1 ? ("dbo", parts[0]) : (parts[parts.Count - 2], parts[parts.Count - 1]);
        }

        List<Tok> ParenGroup()
        {
            if (Peek()?.Kind != TokKind.LParen) throw Syntax();
            int st = ++i, depth = 1;
            while (depth > 0) { var k = Next(); if (k.Kind == TokKind.LParen) depth++; else if (k.Kind == TokKind.RParen) depth--; }
            return t.GetRange(st, i - 1 - st);
        }

        Stmt Create()
        {
            i++;
            var what = Next();
            if (what.Is("SCHEMA"))
            {
                var (_, name) = ObjectName();
                return new CreateSchemaStmt { Name = name };
            }
            if (what.Is("TABLE"))
            {
                var (schema, name) = ObjectName();
                return new CreateTableStmt { Schema = schema, Name = name, Body = ParenGroup() };
            }
            if (what.Is("TYPE"))
            {
                var (schema, name) = ObjectName();
                Expect("AS"); Expect("TABLE");
                return new CreateTypeStmt { Schema = schema, Name = name, Body = ParenGroup() };
            }
            // PROC and CREATE OR ALTER, which SQL Server accepts, are not read.
            if (what.Is("PROCEDURE"))
            {
                var proc = new Procedure();
                (proc.Schema, proc.Name) = ObjectName();
                // Parentheses around the parameters and the OUTPUT mark, both accepted by SQL
                // Server, end in a syntax error here.
                while (Peek()?.Kind == TokKind.Var)
                {
                    var p = new ProcParam { Name = Next().Text, Type = ParseType() };
                    if (PeekIs("READONLY")) i++;
                    else if (Peek()?.IsOp("=") == true)
                    {
                        i++;
                        p.Default = new List<Tok>();
                        while (Peek() != null && Peek().Kind != TokKind.Comma && !PeekIs("AS")) p.Default.Add(Next());
                    }
                    proc.Params.Add(p);
                    if (Peek()?.Kind == TokKind.Comma) i++;
                }
                Expect("AS");
                proc.Body = new List<Stmt>();
                while (i < t.Count) { var s = Statement(false); if (s != null) proc.Body.Add(s); }
                return new CreateProcStmt { Proc = proc };
            }
            throw new SqlError("CREATE " + what.Text + " is not supported by the SQL Server stand-in.", 102);
        }
    }
}
