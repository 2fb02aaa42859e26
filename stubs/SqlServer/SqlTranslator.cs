// Stand-in for Microsoft SQL Server written for this project: turns the T-SQL the project sends
// into SQLite SQL (identifiers, functions, string +, TOP, CREATE TABLE, date literals).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    #region Tokens

    enum TokKind { Word, Ident, Str, Num, Param, Op }

    /// <summary>One lexical token; Word keeps its text, Ident/Str their unquoted value.</summary>
    sealed class Tok
    {
        public TokKind K;
        public string V;
        public Tok(TokKind k, string v) { K = k; V = v; }
        /// <summary>True for a Word or quoted Ident of this name (case-insensitive).</summary>
        public bool Is(string w) => (K == TokKind.Word || K == TokKind.Op) && string.Equals(V, w, StringComparison.OrdinalIgnoreCase);
        public bool IsName => K == TokKind.Word || K == TokKind.Ident;
        public string Lower => V.ToLowerInvariant();
    }

    #endregion

    /// <summary>One translated statement, with what the engine needs to run and describe it.</summary>
    sealed class Stmt
    {
        /// <summary>select, insert, update, delete, ddl, createdb, set or other.</summary>
        public string Kind;
        public string Sql;
        /// <summary>Target table (insert/delete/update/truncate) or database name.</summary>
        public string Target;
        /// <summary>Tables named after FROM/JOIN/INTO/UPDATE, used to resolve column types.</summary>
        public List<string> Tables = new List<string>();
        public bool SetOn;
        public string SetName;
    }

    /// <summary>
    /// T-SQL to SQLite translation. Column types are asked of the engine through ColumnType
    /// (declared type of a column name, or null) and ParamIsString.
    /// </summary>
    sealed class SqlTranslator
    {
        public Func<string, string> ColumnType = _ => null;
        public Func<string, bool> ParamIsString = _ => false;

        /// <summary>Separator between a result column's name and its type hint in the alias.</summary>
        public const char HintMark = '\u0001';

        static readonly HashSet<string> StringFuncs = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "left", "right", "substring", "substr", "ltrim", "rtrim", "trim", "upper", "lower", "replace", "str", "char",
            "nchar", "concat", "stuff", "reverse", "replicate", "space", "format", "quotename" };

        #region Lexer

        /// <summary>Splits T-SQL text into tokens, dropping comments.</summary>
        public static List<Tok> Lex(string s)
        {
            var r = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? n : e + 2; continue; }
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'' || c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : c;
                    var sb = new StringBuilder();
                    i++;
                    while (i < n)
                    {
                        if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                        sb.Append(s[i++]);
                    }
                    r.Add(new Tok(c == '\'' ? TokKind.Str : TokKind.Ident, sb.ToString()));
                    continue;
                }
                int st = i;
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '.' ||
                           ((s[i] == '+' || s[i] == '-') && (s[i - 1] == 'e' || s[i - 1] == 'E') && !s.Substring(st, i - st).StartsWith("0x")))) i++;
                    r.Add(new Tok(TokKind.Num, s.Substring(st, i - st)));
                    continue;
                }
                if (c == '@' || char.IsLetter(c) || c == '_' || c == '#')
                {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    string w = s.Substring(st, i - st);
                    r.Add(new Tok(c == '@' ? TokKind.Param : TokKind.Word, w));
                    continue;
                }
                string two = i + 1 < n ? s.Substring(i, 2) : "";
                if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" || two == "!<" || two == "!>")
                { r.Add(new Tok(TokKind.Op, two)); i += 2; continue; }
                r.Add(new Tok(TokKind.Op, c.ToString()));
                i++;
            }
            return r;
        }

        /// <summary>Splits a batch at top-level semicolons into non-empty token lists.</summary>
        public static List<List<Tok>> Split(string batch)
        {
            // Statements are split only at semicolons. SQL Server also accepts consecutive
            // statements with no semicolon between them, and such statements stay one token list
            // here.
            var all = Lex(batch);
            var res = new List<List<Tok>>();
            var cur = new List<Tok>();
            foreach (var t in all)
            {
                if (t.Is(";")) { if (cur.Count > 0) res.Add(cur); cur = new List<Tok>(); }
                else cur.Add(t);
            }
            if (cur.Count > 0) res.Add(cur);
            return res;
        }

        /// <summary>Writes tokens back as SQLite text.</summary>
        static string Emit(IEnumerable<Tok> toks)
        {
            var sb = new StringBuilder();
            foreach (var t in toks)
            {
                if (sb.Length > 0) sb.Append(' ');
                switch (t.K)
                {
                    case TokKind.Ident: sb.Append('"').Append(t.V.Replace("\"", "\"\"")).Append('"'); break;
                    case TokKind.Str: sb.Append('\'').Append(t.V.Replace("'", "''")).Append('\''); break;
                    case TokKind.Param: sb.Append(ParamName(t.V)); break;
                    default: sb.Append(t.V); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>SQLite name of a T-SQL parameter or @@ variable: lower case, @@x becomes @__x.</summary>
        public static string ParamName(string p) => (p.StartsWith("@@") ? "@__" + p.Substring(2) : p).ToLowerInvariant();

        #endregion

        #region Statement translation

        /// <summary>Translates one statement (tokens without the trailing semicolon).</summary>
        public Stmt Translate(List<Tok> t)
        {
            var st = new Stmt();
            string w0 = t[0].Lower, w1 = t.Count > 1 ? t[1].Lower : "";
            CollectTables(t, st.Tables);
            switch (w0)
            {
                case "select": case "with": st.Kind = "select"; break;
                case "insert": st.Kind = "insert"; st.Target = NameAfter(t, "into") ?? NameAfter(t, "insert"); break;
                case "update": st.Kind = "update"; st.Target = NameAfter(t, "update"); break;
                case "delete":
                    st.Kind = "delete";
                    if (t.Count > 1 && !t[1].Is("from")) t.Insert(1, new Tok(TokKind.Word, "FROM"));
                    st.Target = NameAfter(t, "from");
                    break;
                case "create":
                    if (w1 == "database") { st.Kind = "createdb"; st.Target = t[2].V; return st; }
                    st.Kind = "ddl";
                    if (w1 == "table") { st.Sql = CreateTable(t); return st; }
                    break;
                case "drop":
                    st.Kind = "ddl"; break;
                case "alter": st.Kind = "ddl"; break;
                case "set":
                    st.Kind = "set"; st.SetName = w1;
                    st.SetOn = t.Count > 2 && t[t.Count - 1].Is("on");
                    return st;
                default: st.Kind = "other"; break;
            }
            if (st.Kind == "select") AliasSelectList(t);
            st.Sql = Emit(Rewrite(t));
            return st;
        }

        /// <summary>First table name after the keyword, without a dbo. prefix.</summary>
        static string NameAfter(List<Tok> t, string kw)
        {
            for (int i = 0; i < t.Count - 1; i++)
                if (t[i].Is(kw))
                {
                    int j = i + 1;
                    while (j + 2 < t.Count && t[j + 1].Is(".")) j += 2;
                    if (t[j].IsName && !t[j].Is("into") && !t[j].Is("from") && !t[j].Is("table")) return t[j].V;
                }
            return null;
        }

        static void CollectTables(List<Tok> t, List<string> into)
        {
            for (int i = 0; i < t.Count - 1; i++)
                if (t[i].Is("from") || t[i].Is("join") || t[i].Is("into") || t[i].Is("update"))
                {
                    int j = i + 1;
                    while (j + 2 < t.Count && t[j + 1].Is(".")) j += 2;
                    if (t[j].IsName) into.Add(t[j].V);
                }
        }

        /// <summary>The general rewrite applied to every statement's tokens.</summary>
        List<Tok> Rewrite(List<Tok> t)
        {
            t = new List<Tok>(t);
            StringPlus(t);
            var o = new List<Tok>();
            var limits = new List<(int depth, string n)>();
            int depth = 0;
            for (int i = 0; i < t.Count; i++)
            {
                var k = t[i];
                string lw = k.K == TokKind.Word ? k.Lower : null;
                Tok next = i + 1 < t.Count ? t[i + 1] : null;
                bool call = next != null && next.Is("(");
                // [dbo].[X] -> "X"
                if (k.IsName && k.V.Equals("dbo", StringComparison.OrdinalIgnoreCase) && next != null && next.Is(".")) { i++; continue; }
                if (k.Is("(")) depth++;
                if (k.Is(")"))
                {
                    for (int x = limits.Count - 1; x >= 0 && limits[x].depth == depth; x--)
                    { o.Add(new Tok(TokKind.Word, "LIMIT")); o.Add(new Tok(TokKind.Num, limits[x].n)); limits.RemoveAt(x); }
                    depth--;
                }
                if (lw == "with" && call) { i = Close(t, i + 1); continue; }               // table hints, index options
                if (lw == "clustered" || lw == "nonclustered") continue;
                if ((lw == "on" || lw == "textimage_on") && next != null && next.IsName && next.V.Equals("primary", StringComparison.OrdinalIgnoreCase)
                    && !(i + 2 < t.Count && t[i + 2].Is("key"))) { i++; continue; }
                // TOP n becomes a LIMIT placed at the close of its enclosing parentheses or at the
                // end of the statement. A PERCENT or WITH TIES after the count gets no handling
                // here, whereas SQL Server returns that share of rows or the tied rows.
                if (lw == "top" && i > 0)
                {
                    string n;
                    if (call) { n = t[i + 2].V; i = Close(t, i + 1); } else { n = next.V; i++; }
                    limits.Add((depth, n));
                    continue;
                }
                // Any string literal that parses as a date is rewritten into TdsTypes.DateFormat
                // text, even where it is only compared with or stored as text. An m/d/yyyy literal
                // is always read month first here, while SQL Server keeps the literal as written
                // until it is converted and then reads it by the session's SET DATEFORMAT or
                // language.
                if (k.K == TokKind.Str && LooksLikeDate(k.V, out string iso)) { o.Add(new Tok(TokKind.Str, iso)); continue; }
                if (lw != null && call)
                {
                    int close = Close(t, i + 1);
                    var args = Args(t, i + 2, close);
                    switch (lw)
                    {
                        case "getdate": case "sysdatetime": case "current_timestamp":
                            o.Add(new Tok(TokKind.Word, "strftime('%Y-%m-%d %H:%M:%f','now','localtime')")); i = close; continue;
                        case "getutcdate": case "sysutcdatetime":
                            o.Add(new Tok(TokKind.Word, "strftime('%Y-%m-%d %H:%M:%f','now')")); i = close; continue;
                        case "scope_identity":
                            o.Add(new Tok(TokKind.Param, "@__scope_identity")); i = close; continue;
                        // SQL Server's ISNULL gives its result the type and length of the first
                        // argument, so a longer replacement is cut to that length. SQLite's ifnull
                        // returns the replacement unchanged.
                        case "isnull": o.Add(new Tok(TokKind.Word, "ifnull")); continue;
                        case "left": o.Add(new Tok(TokKind.Word, "tsql_left")); continue;
                        case "right": o.Add(new Tok(TokKind.Word, "tsql_right")); continue;
                        case "substring": o.Add(new Tok(TokKind.Word, "substr")); continue;
                        case "datalength": o.Add(new Tok(TokKind.Word, "length")); continue;
                        case "convert":
                            if (args.Count >= 2)
                            {
                                o.AddRange(Conversion(args[0], Rewrite(args[1]), args.Count > 2 ? Emit(args[2]) : null));
                                i = close; continue;
                            }
                            break;
                        case "cast":
                            int asAt = t.FindIndex(i + 2, x => x.Is("as"));
                            if (asAt > 0 && asAt < close)
                            {
                                o.AddRange(Conversion(t.GetRange(asAt + 1, close - asAt - 1), Rewrite(t.GetRange(i + 2, asAt - i - 2)), null));
                                i = close; continue;
                            }
                            break;
                    }
                }
                if (lw == "current_timestamp") { o.Add(new Tok(TokKind.Word, "strftime('%Y-%m-%d %H:%M:%f','now','localtime')")); continue; }
                o.Add(k);
            }
            foreach (var l in limits) { o.Add(new Tok(TokKind.Word, "LIMIT")); o.Add(new Tok(TokKind.Num, l.n)); }
            return o;
        }

        /// <summary>CONVERT/CAST to a T-SQL type: text by style, dates normalized, numbers by CAST.</summary>
        static List<Tok> Conversion(List<Tok> type, List<Tok> expr, string style)
        {
            string tn = type.Count > 0 ? type[0].Lower : "";
            var r = new List<Tok>();
            string f;
            if (tn.Contains("char") || tn == "text") f = "tsql_text(" + Emit(expr) + "," + (style ?? "0") + ")";
            else if (tn.StartsWith("date") || tn == "smalldatetime") f = "tsql_date(" + Emit(expr) + ")";
            else if (tn.Contains("int") || tn == "bit") f = "CAST(" + Emit(expr) + " AS INTEGER)";
            else f = "CAST(" + Emit(expr) + " AS REAL)";
            r.Add(new Tok(TokKind.Word, f));
            return r;
        }

        /// <summary>Index of the parenthesis closing the one at open.</summary>
        static int Close(List<Tok> t, int open)
        {
            int d = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].Is("(")) d++;
                else if (t[i].Is(")") && --d == 0) return i;
            }
            return t.Count - 1;
        }

        /// <summary>Arguments between from and end, split at top-level commas.</summary>
        static List<List<Tok>> Args(List<Tok> t, int from, int end)
        {
            var r = new List<List<Tok>> { new List<Tok>() };
            int d = 0;
            for (int i = from; i < end && i < t.Count; i++)
            {
                if (t[i].Is("(")) d++; else if (t[i].Is(")")) d--;
                if (d == 0 && t[i].Is(",")) { r.Add(new List<Tok>()); continue; }
                r[r.Count - 1].Add(t[i]);
            }
            return r;
        }

        static readonly Regex UsDate = new Regex(@"^(\d{1,2})/(\d{1,2})/(\d{4})( \d{1,2}:\d{2}(:\d{2}(\.\d{1,3})?)?)?$");
        static readonly Regex IsoDate = new Regex(@"^\d{4}-\d{2}-\d{2}([ T]\d{2}:\d{2}(:\d{2}(\.\d{1,7})?)?)?$");

        /// <summary>mm/dd/yyyy and yyyy-mm-dd literals become the stored datetime text.</summary>
        static bool LooksLikeDate(string s, out string iso)
        {
            iso = null;
            if (!(UsDate.IsMatch(s) || IsoDate.IsMatch(s))) return false;
            if (!TdsTypes.TryParseDate(s.Replace('T', ' '), out DateTime d)) return false;
            iso = d.ToString(TdsTypes.DateFormat, CultureInfo.InvariantCulture);
            return true;
        }

        #endregion

        #region String concatenation

        /// <summary>Turns + into || where either operand is character data.</summary>
        void StringPlus(List<Tok> t)
        {
            // A + becomes || as soon as either side is judged to be character data. SQL Server
            // follows data type precedence instead: '1' + 1 converts the string to int and gives
            // 2, while here it becomes '1' || 1.
            for (int i = 1; i < t.Count - 1; i++)
                if (t[i].Is("+") && (LeftIsString(t, i - 1) || RightIsString(t, i + 1)))
                    t[i] = new Tok(TokKind.Op, "||");
        }

        bool LeftIsString(List<Tok> t, int j)
        {
            var k = t[j];
            if (k.Is(")"))
            {
                int d = 0, open = j;
                for (; open >= 0; open--) { if (t[open].Is(")")) d++; else if (t[open].Is("(") && --d == 0) break; }
                if (open > 0 && t[open - 1].K == TokKind.Word && !IsKeyword(t[open - 1])) return FuncIsString(t, open - 1);
                return GroupIsString(t, open + 1, j);
            }
            return OperandIsString(k);
        }

        bool RightIsString(List<Tok> t, int j)
        {
            var k = t[j];
            if (k.Is("(")) return GroupIsString(t, j + 1, Close(t, j));
            if (k.K == TokKind.Word && j + 1 < t.Count && t[j + 1].Is("(")) return FuncIsString(t, j);
            while (j + 2 < t.Count && t[j + 1].Is(".")) j += 2;
            return OperandIsString(t[j]);
        }

        bool OperandIsString(Tok k)
        {
            switch (k.K)
            {
                case TokKind.Str: return true;
                case TokKind.Param: return ParamIsString(ParamName(k.V));
                case TokKind.Word: case TokKind.Ident: return IsCharType(ColumnType(k.V));
            }
            return false;
        }

        bool GroupIsString(List<Tok> t, int from, int end)
        {
            int d = 0;
            for (int i = from; i < end; i++)
            {
                if (t[i].Is("(")) d++; else if (t[i].Is(")")) d--;
                else if (d == 0 && (t[i].K == TokKind.Str || t[i].Is("||"))) return true;
            }
            return from < end && end - from <= 3 && RightIsString(t, from);
        }

        bool FuncIsString(List<Tok> t, int f)
        {
            string n = t[f].Lower;
            if (StringFuncs.Contains(n)) return true;
            var args = Args(t, f + 2, Close(t, f + 1));
            if (n == "convert") return args[0].Count > 0 && IsCharType(args[0][0].V);
            if (n == "cast") { var a = args[0]; int x = a.FindIndex(y => y.Is("as")); return x >= 0 && x + 1 < a.Count && IsCharType(a[x + 1].V); }
            if ((n == "isnull" || n == "coalesce" || n == "ifnull" || n == "nullif") && args[0].Count > 0)
                return args.Any(a => a.Count > 0 && RightIsString(a, 0));
            return false;
        }

        static bool IsKeyword(Tok k) => k.Is("in") || k.Is("and") || k.Is("or") || k.Is("not") || k.Is("exists") || k.Is("as") || k.Is("select");

        public static bool IsCharType(string decl)
        {
            if (decl == null) return false;
            string d = decl.ToLowerInvariant();
            return d.Contains("char") || d.StartsWith("text") || d.StartsWith("ntext");
        }

        #endregion

        #region Select list

        /// <summary>
        /// Gives each expression of the outer select list an alias "name\u0001hint": the name SQL
        /// Server would report (empty for an unnamed expression) and a hint of its type.
        /// </summary>
        void AliasSelectList(List<Tok> t)
        {
            int s = t.FindIndex(x => x.Is("select"));
            if (s < 0) return;
            int i = s + 1;
            if (i < t.Count && (t[i].Is("distinct") || t[i].Is("all"))) i++;
            if (i < t.Count && t[i].Is("top")) i = t[i + 1].Is("(") ? Close(t, i + 1) + 1 : i + 2;
            int end = i, d = 0;
            for (; end < t.Count; end++)
            {
                if (t[end].Is("(")) d++; else if (t[end].Is(")")) d--;
                else if (d == 0 && (t[end].Is("from") || t[end].Is("into") || t[end].Is("union") || t[end].Is("where") || t[end].Is("order"))) break;
            }
            var items = Args(t, i, end);
            var o = new List<Tok>();
            foreach (var item in items)
            {
                if (o.Count > 0) o.Add(new Tok(TokKind.Op, ","));
                o.AddRange(AliasItem(item));
            }
            t.RemoveRange(i, end - i);
            t.InsertRange(i, o);
        }

        List<Tok> AliasItem(List<Tok> item)
        {
            int n = item.Count;
            string alias = null;
            var expr = item;
            if (n >= 3 && item[n - 2].Is("as")) { alias = item[n - 1].V; expr = item.GetRange(0, n - 2); }
            else if (n >= 2 && (item[n - 1].IsName || item[n - 1].K == TokKind.Str) && !item[n - 1].Is("end")
                     && !item[n - 2].Is(".") && item[n - 2].K != TokKind.Op || (n >= 2 && item[n - 2].Is(")") && item[n - 1].IsName))
            { alias = item[n - 1].V; expr = item.GetRange(0, n - 1); }
            // A plain column (a, t.a, *, t.*) keeps SQLite's naming and its base column type.
            bool plain = expr.Count > 0 && expr.Select((x, k) => k % 2 == 0 ? (x.IsName || x.Is("*")) : x.Is(".")).All(b => b) && expr.Count % 2 == 1;
            if (plain)
            {
                var r = new List<Tok>(expr);
                // SQL Server names a column as the select list writes it.
                if (alias == null && !expr[expr.Count - 1].Is("*")) alias = expr[expr.Count - 1].V;
                if (alias != null) { r.Add(new Tok(TokKind.Word, "AS")); r.Add(new Tok(TokKind.Ident, alias)); }
                return r;
            }
            var res = new List<Tok>(expr) { new Tok(TokKind.Word, "AS"), new Tok(TokKind.Ident, (alias ?? "") + HintMark + Hint(expr)) };
            return res;
        }

        /// <summary>Type hint of an expression: a T-SQL type, "agg:fn:column", "col:column" or "" (from values).</summary>
        static string Hint(List<Tok> e)
        {
            if (e.Count == 0) return "";
            string f = e[0].Lower;
            bool call = e.Count > 1 && e[1].Is("(");
            if (e[0].K == TokKind.Param)
                return f == "@@identity" ? "numeric(38,0)" : f == "@@rowcount" ? "int" : "";
            if (!call) return "";
            var args = Args(e, 2, Close(e, 1));
            string a0 = args[0].Count > 0 ? args[0][args[0].Count - 1].V : "";
            bool colArg = args[0].Count > 0 && args[0][args[0].Count - 1].IsName && args[0].Count <= 3;
            switch (f)
            {
                case "count": case "len": case "charindex": case "datediff": case "year": case "month": case "day": case "datalength": return "int";
                case "count_big": return "bigint";
                case "scope_identity": return "numeric(38,0)";
                case "getdate": case "sysdatetime": case "getutcdate": case "dateadd": return "datetime";
                case "sum": case "avg": case "min": case "max": return colArg ? "agg:" + f + ":" + a0 : "";
                case "isnull": case "coalesce": return colArg ? "col:" + a0 : "";
                case "convert": return Emit(args[0]).Replace(" ", "");
                case "cast":
                    int x = args[0].FindIndex(y => y.Is("as"));
                    return x >= 0 ? Emit(args[0].GetRange(x + 1, args[0].Count - x - 1)).Replace(" ", "") : "";
            }
            return "";
        }

        #endregion

        #region CREATE TABLE

        /// <summary>
        /// Rebuilds a T-SQL CREATE TABLE for SQLite: IDENTITY primary key to INTEGER PRIMARY KEY
        /// AUTOINCREMENT, storage options dropped, FOREIGN KEY column constraints to REFERENCES,
        /// case-insensitive collation and a length check on character columns.
        /// </summary>
        string CreateTable(List<Tok> t)
        {
            int open = t.FindIndex(x => x.Is("("));
            var nameToks = t.GetRange(2, open - 2).Where(x => x.IsName).ToList();
            string table = nameToks[nameToks.Count - 1].V;
            var items = Args(t, open + 1, Close(t, open));
            // Which column the table-level primary key names, if any.
            string pkCol = null;
            foreach (var it in items)
            {
                int p = it.FindIndex(x => x.Is("primary"));
                if (p >= 0 && !IsColumnDef(it))
                {
                    int o = it.FindIndex(p, x => x.Is("("));
                    var cols = Args(it, o + 1, Close(it, o));
                    if (cols.Count == 1) pkCol = cols[0][0].V;
                }
            }
            bool hasIdentity = items.Any(it => IsColumnDef(it) && it.Any(x => x.Is("identity")));
            var defs = new List<string>();
            foreach (var it in items)
            {
                if (IsColumnDef(it)) { defs.Add(ColumnDef(it, pkCol)); continue; }
                int p = it.FindIndex(x => x.Is("primary"));
                if (p >= 0 && hasIdentity) continue; // the identity column carries the key
                defs.Add(Emit(Rewrite(it)));
            }
            return "CREATE TABLE \"" + table.Replace("\"", "\"\"") + "\" (\n  " + string.Join(",\n  ", defs) + "\n)";
        }

        static bool IsColumnDef(List<Tok> it) =>
            it.Count > 0 && !(it[0].K == TokKind.Word && (it[0].Is("constraint") || it[0].Is("primary") || it[0].Is("foreign") || it[0].Is("unique") || it[0].Is("check")));

        string ColumnDef(List<Tok> it, string pkCol)
        {
            string name = it[0].V;
            int i = 1;
            string type = it[i++].V.ToLowerInvariant();
            if (i < it.Count && it[i].Is("("))
            {
                int c = Close(it, i);
                var a = it.GetRange(i + 1, c - i - 1).Select(x => x.Is("max") ? "-1" : x.V);
                type += "(" + string.Concat(a) + ")";
                i = c + 1;
            }
            bool identity = it.Any(x => x.Is("identity"));
            var o = new List<string>();
            string pending = null;   // CONSTRAINT name waiting for its constraint
            bool pk = false;
            for (; i < it.Count; i++)
            {
                var k = it[i];
                string lw = k.K == TokKind.Word ? k.Lower : "";
                Tok next = i + 1 < it.Count ? it[i + 1] : null;
                switch (lw)
                {
                    // The seed and increment in IDENTITY(seed, increment) are skipped. Numbering
                    // therefore follows SQLite AUTOINCREMENT, starting at 1 and stepping by 1,
                    // unlike SQL Server, which starts at the seed and steps by the increment.
                    case "identity": if (next != null && next.Is("(")) i = Close(it, i + 1); continue;
                    case "constraint": pending = "CONSTRAINT \"" + next.V + "\""; i++; continue;
                    case "clustered": case "nonclustered": case "asc": case "desc": case "rowguidcol": case "sparse": continue;
                    // A declared collation is dropped, and every character column gets COLLATE
                    // SQLCI further down instead. A collation such as Latin1_General_CS_AS, which
                    // SQL Server would apply, is not kept.
                    case "collate": i++; continue;
                    case "with": if (next != null && next.Is("(")) i = Close(it, i + 1); continue;
                    case "primary":
                        i++; pk = true;
                        if (i + 1 < it.Count && (it[i + 1].Is("clustered") || it[i + 1].Is("nonclustered"))) i++;
                        if (i + 1 < it.Count && it[i + 1].Is("(")) i = Close(it, i + 1);
                        Flush(o, ref pending); o.Add(identity ? "PRIMARY KEY AUTOINCREMENT" : "PRIMARY KEY");
                        continue;
                    case "foreign":
                        i++;
                        if (i + 1 < it.Count && it[i + 1].Is("(")) i = Close(it, i + 1);
                        continue;
                    case "default":
                        {
                            int e = i + 1;
                            List<Tok> expr;
                            if (it[e].Is("(")) { int c = Close(it, e); expr = it.GetRange(e, c - e + 1); i = c; }
                            else if (e + 1 < it.Count && it[e + 1].Is("(")) { int c = Close(it, e + 1); expr = it.GetRange(e, c - e + 1); i = c; }
                            else { expr = it.GetRange(e, 1); i = e; }
                            Flush(o, ref pending);
                            o.Add("DEFAULT (" + Emit(Rewrite(expr)) + ")");
                            continue;
                        }
                    case "check":
                        {
                            int c = Close(it, i + 1);
                            Flush(o, ref pending);
                            o.Add("CHECK " + Emit(Rewrite(it.GetRange(i + 1, c - i))));
                            i = c; continue;
                        }
                    case "references":
                        {
                            Flush(o, ref pending);
                            int e = i + 1;
                            while (e + 2 < it.Count && it[e + 1].Is(".")) e += 2;
                            var r = new List<Tok> { new Tok(TokKind.Word, "REFERENCES"), new Tok(TokKind.Ident, it[e].V) };
                            i = e;
                            if (i + 1 < it.Count && it[i + 1].Is("(")) { int c = Close(it, i + 1); r.AddRange(it.GetRange(i + 1, c - i)); i = c; }
                            o.Add(Emit(r));
                            continue;
                        }
                }
                if (k.Is("not") || k.Is("null") || k.Is("unique") || k.Is("on") || k.Is("delete") || k.Is("update") || k.Is("cascade") || k.Is("no") || k.Is("action") || k.Is("set"))
                {
                    if (!k.Is("not") && !k.Is("null")) Flush(o, ref pending);
                    o.Add(k.V.ToUpperInvariant());
                }
            }
            // An IDENTITY column becomes the primary key when the table declares no table-level
            // key or names this column in it. In SQL Server, IDENTITY by itself adds no key or
            // uniqueness.
            if (identity && !pk && (pkCol == null || pkCol.Equals(name, StringComparison.OrdinalIgnoreCase)))
                o.Insert(0, "PRIMARY KEY AUTOINCREMENT");
            if (IsCharType(type))
            {
                o.Add("COLLATE SQLCI");
                var m = Regex.Match(type, @"\((\d+)\)");
                if (m.Success)
                    o.Add("CONSTRAINT \"truncate:" + name + "\" CHECK (length(rtrim(\"" + name + "\")) <= " + m.Groups[1].Value + ")");
            }
            return "\"" + name + "\" " + (identity ? "INTEGER" : type) + (o.Count > 0 ? " " + string.Join(" ", o) : "");
        }

        static void Flush(List<string> o, ref string pending) { if (pending != null) { o.Add(pending); pending = null; } }

        #endregion
    }
}
