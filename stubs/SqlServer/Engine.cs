// Stand-in for Microsoft SQL Server written for this project: runs translated statements on
// SQLite (one file per database), describes results with SQL Server types, maps errors to
// SQL Server error numbers, and keeps transactions.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>A SQL Server error to report as an ERROR token.</summary>
    sealed class SqlError : Exception
    {
        public readonly int Number, Class;
        public SqlError(int number, string message, int cls = 16) : base(message) { Number = number; Class = cls; }
    }

    /// <summary>
    /// One client session's view of the databases: the open SQLite connection of the current
    /// database, its column catalog, the transaction state and SET NOCOUNT.
    /// </summary>
    sealed class Engine : IDisposable
    {
        readonly string _dataDir;
        SqliteConnection _con;
        Dictionary<string, Dictionary<string, string>> _cat;
        HashSet<string> _identityTables;
        readonly SqlTranslator _tr = new SqlTranslator();
        long _identity, _rowCount, _txId;
        static readonly object _fileLock = new object();

        public string Database { get; private set; }
        public bool InTransaction { get; private set; }
        public bool NoCount;

        public Engine(string dataDir)
        {
            _dataDir = dataDir;
            _tr.ColumnType = name => FindColumn(name, null);
        }

        public void Dispose() { _con?.Dispose(); _con = null; }

        #region Databases

        string PathOf(string db) => Path.Combine(_dataDir, db.ToLowerInvariant() + ".db");

        static bool IsMaster(string db) => string.Equals(db, "master", StringComparison.OrdinalIgnoreCase);

        static void CheckName(string db)
        {
            if (string.IsNullOrWhiteSpace(db) || !Regex.IsMatch(db, @"^[\w\- $#@.]+$") || db.Contains(".."))
                throw new SqlError(102, "Incorrect syntax near '" + db + "'.");
        }

        /// <summary>Opens a database for this session; false when it does not exist.</summary>
        public bool Open(string db)
        {
            if (string.IsNullOrEmpty(db)) db = "master";
            if (!IsMaster(db) && (!Regex.IsMatch(db, @"^[\w\- $#@.]+$") || db.Contains("..") || !File.Exists(PathOf(db)))) return false;
            if (InTransaction) Rollback(null);
            _con?.Dispose();
            // master is an in-memory SQLite database here, so tables created in it vanish when the
            // session opens another database or disconnects, unlike SQL Server's master, which
            // persists.
            _con = Connect(IsMaster(db) ? ":memory:" : PathOf(db));
            Database = IsMaster(db) ? "master" : db;
            _cat = null;
            return true;
        }

        /// <summary>A SQLite connection with foreign keys on, WAL, and the T-SQL helpers registered.</summary>
        static SqliteConnection Connect(string path)
        {
            var c = new SqliteConnection(new SqliteConnectionStringBuilder
            { DataSource = path, Pooling = false, ForeignKeys = true, DefaultTimeout = 30 }.ToString());
            c.Open();
            c.CreateCollation("SQLCI", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
            c.CreateFunction("len", (object s) => s is DBNull || s == null ? null : (object)(long)Str(s).TrimEnd(' ').Length, true);
            c.CreateFunction("tsql_left", (object s, object n) => Null(s, n) ? null : Str(s).Substring(0, (int)Math.Clamp(Convert.ToInt64(n), 0, Str(s).Length)), true);
            c.CreateFunction("tsql_right", (object s, object n) => Null(s, n) ? null : Str(s).Substring(Str(s).Length - (int)Math.Clamp(Convert.ToInt64(n), 0, Str(s).Length)), true);
            c.CreateFunction("tsql_text", (object v, long style) => DateText(v, style), true);
            c.CreateFunction("tsql_date", (object v) => v is string s && TdsTypes.TryParseDate(s, out DateTime d) ? d.ToString(TdsTypes.DateFormat, CultureInfo.InvariantCulture) : null, true);
            c.CreateFunction("like", (object p, object v) => Like(p, v, null), true);
            c.CreateFunction("like", (object p, object v, object e) => Like(p, v, e), true);
            if (path != ":memory:") Exec(c, "PRAGMA journal_mode=WAL");
            return c;
        }

        static readonly System.Collections.Concurrent.ConcurrentDictionary<string, Regex> _likes = new System.Collections.Concurrent.ConcurrentDictionary<string, Regex>();

        /// <summary>T-SQL LIKE with % and _, case-insensitive beyond ASCII too.</summary>
        static object Like(object pattern, object value, object escape)
        {
            if (Null(pattern, value)) return null;
            string p = Str(pattern), esc = escape == null || escape is DBNull ? "" : Str(escape);
            var re = _likes.GetOrAdd(p + "\0" + esc, _ =>
            {
                var sb = new System.Text.StringBuilder("^");
                for (int i = 0; i < p.Length; i++)
                {
                    char ch = p[i];
                    if (esc.Length > 0 && ch == esc[0] && i + 1 < p.Length) sb.Append(Regex.Escape(p[++i].ToString()));
                    else sb.Append(ch == '%' ? ".*" : ch == '_' ? "." : Regex.Escape(ch.ToString()));
                }
                return new Regex(sb.Append('$').ToString(), RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Singleline);
            });
            return re.IsMatch(Str(value)) ? 1L : 0L;
        }

        static bool Null(params object[] v) => v.Any(x => x == null || x is DBNull);
        static string Str(object v) => v is double d ? d.ToString(CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);

        /// <summary>CONVERT(varchar, x, style) of a datetime text; other values as plain text.</summary>
        static object DateText(object v, long style)
        {
            if (v == null || v is DBNull) return null;
            if (!(v is string s) || !Regex.IsMatch(s, @"^\d{4}-\d\d-\d\d \d\d:\d\d") || !TdsTypes.TryParseDate(s, out DateTime d)) return Str(v);
            // Every style other than these six gives the default format, including styles SQL
            // Server supports with their own layout, such as 104.
            string f = style switch
            {
                101 => "MM/dd/yyyy", 103 => "dd/MM/yyyy", 112 => "yyyyMMdd", 23 => "yyyy-MM-dd",
                120 => "yyyy-MM-dd HH:mm:ss", 121 => "yyyy-MM-dd HH:mm:ss.fff", _ => "MMM dd yyyy h:mmtt"
            };
            return d.ToString(f, CultureInfo.InvariantCulture);
        }

        static void Exec(SqliteConnection c, string sql)
        {
            using var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        void CreateDatabase(string db)
        {
            CheckName(db);
            lock (_fileLock)
            {
                if (IsMaster(db) || File.Exists(PathOf(db)))
                    throw new SqlError(1801, "Database '" + db + "' already exists. Choose a different database name.");
                Directory.CreateDirectory(_dataDir);
                using var c = Connect(PathOf(db));
            }
        }

        #endregion

        #region Catalog

        /// <summary>Declared types of every column, read from SQLite's schema on first use.</summary>
        Dictionary<string, Dictionary<string, string>> Catalog()
        {
            if (_cat != null) return _cat;
            var cat = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            var ident = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var tables = new List<string>();
            using (var cmd = _con.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%'";
                using var rd = cmd.ExecuteReader();
                while (rd.Read()) tables.Add(rd.GetString(0));
            }
            foreach (var t in tables)
            {
                var cols = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                using var cmd = _con.CreateCommand();
                cmd.CommandText = "SELECT name, type, pk FROM pragma_table_info($t)";
                cmd.Parameters.AddWithValue("$t", t);
                using var rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    cols[rd.GetString(0)] = rd.GetString(1);
                    // A table whose first primary key column is declared INTEGER counts as having
                    // an identity, so inserts into it set SCOPE_IDENTITY and @@IDENTITY; in SQL
                    // Server only an IDENTITY column does that.
                    if (rd.GetInt64(2) == 1 && rd.GetString(1).Equals("INTEGER", StringComparison.OrdinalIgnoreCase)) ident.Add(t);
                }
                cat[t] = cols;
            }
            _identityTables = ident;
            return _cat = cat;
        }

        /// <summary>Declared type of a column, looked up in the given tables first, then in all.</summary>
        string FindColumn(string col, List<string> tables)
        {
            var cat = Catalog();
            if (tables != null)
                foreach (var t in tables)
                    if (cat.TryGetValue(t, out var cols) && cols.TryGetValue(col, out var d)) return d;
            foreach (var cols in cat.Values)
                if (cols.TryGetValue(col, out var d)) return d;
            return null;
        }

        #endregion

        #region Running batches

        /// <summary>
        /// Runs a batch (or the statement of sp_executesql) and writes its results. Statements
        /// run in order; the first error is reported and ends the batch.
        /// </summary>
        public void Run(string sql, Dictionary<string, object> pars, TokenWriter w, bool rpc)
        {
            pars ??= new Dictionary<string, object>();
            _tr.ParamIsString = p => pars.TryGetValue(p, out var v) && v is string;
            long? scope = null;
            byte done = (byte)(rpc ? 0xFF : 0xFD);
            bool failed = false;
            try
            {
                var stmts = SqlTranslator.Split(sql);
                for (int i = 0; i < stmts.Count; i++)
                {
                    bool more = rpc || i < stmts.Count - 1;
                    Statement(_tr.Translate(stmts[i]), pars, w, done, more ? 1 : 0, ref scope);
                }
                if (stmts.Count == 0 && !rpc) w.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e)
            {
                // Any error ends the batch, including constraint violations that SQL Server treats
                // as ending only the failing statement before it runs the next one.
                var err = Map(e);
                w.Message(true, err.Number, err.Class, err.Message);
                if (!rpc) w.Done(0xFD, 0x02, 0, 0);
                failed = true;
            }
            if (rpc)
            {
                w.U8(0x79); w.I32(failed ? -6 : 0);   // RETURNSTATUS
                w.Done(0xFE, failed ? 0x02 : 0, 0, 0);
            }
        }

        void Statement(Stmt st, Dictionary<string, object> pars, TokenWriter w, byte done, int more, ref long? scope)
        {
            switch (st.Kind)
            {
                case "createdb": CreateDatabase(st.Target); w.Done(done, more, 0, 0); return;
                case "set":
                    // Only NOCOUNT takes effect; every other SET option is acknowledged and
                    // ignored, whereas SQL Server applies it.
                    if (st.SetName == "nocount") NoCount = st.SetOn;
                    w.Done(done, more, 0, 0);
                    return;
            }
            using var cmd = _con.CreateCommand();
            cmd.CommandText = st.Sql;
            foreach (var p in pars) cmd.Parameters.AddWithValue(p.Key, p.Value ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@__scope_identity", (object)scope ?? DBNull.Value);
            cmd.Parameters.AddWithValue("@__identity", _identity == 0 ? DBNull.Value : (object)_identity);
            cmd.Parameters.AddWithValue("@__rowcount", _rowCount);
            if (st.Kind == "insert" || st.Kind == "update" || st.Kind == "delete")
            {
                int n = cmd.ExecuteNonQuery();
                _rowCount = n;
                if (st.Kind == "insert" && n > 0 && st.Target != null && Catalog() != null && _identityTables.Contains(st.Target))
                {
                    using var id = _con.CreateCommand();
                    id.CommandText = "SELECT last_insert_rowid()";
                    scope = _identity = (long)id.ExecuteScalar();
                }
                int cur = st.Kind == "insert" ? 0xC3 : st.Kind == "update" ? 0xC5 : 0xC4;
                w.Done(done, more | (NoCount ? 0 : 0x10), cur, n);
                return;
            }
            if (st.Kind == "ddl")
            {
                cmd.ExecuteNonQuery();
                _cat = null;
                w.Done(done, more, 0, 0);
                return;
            }
            using var rd = cmd.ExecuteReader();
            if (rd.FieldCount == 0) { w.Done(done, more, 0, 0); return; }
            var rows = new List<object[]>();
            while (rd.Read())
            {
                var v = new object[rd.FieldCount];
                rd.GetValues(v);
                rows.Add(v);
            }
            var names = new List<string>();
            var types = new List<ColType>();
            DataTable schema = null;
            for (int i = 0; i < rd.FieldCount; i++)
            {
                string name = rd.GetName(i);
                int m = name.IndexOf(SqlTranslator.HintMark);
                ColType t = null;
                if (m >= 0) { t = HintType(name.Substring(m + 1), st.Tables); name = name.Substring(0, m); }
                else
                {
                    schema ??= rd.GetSchemaTable();
                    var row = schema.Rows[i];
                    if (row["BaseTableName"] is string bt && row["BaseColumnName"] is string bc && Catalog().TryGetValue(bt, out var cols) && cols.TryGetValue(bc, out var decl))
                        t = ColType.FromDecl(decl);
                }
                names.Add(name);
                types.Add(t ?? ColType.FromValues(rows, i));
            }
            _rowCount = rows.Count;
            w.ColMetadata(names, types);
            foreach (var r in rows) w.Row(types, r);
            w.Done(done, more | (NoCount ? 0 : 0x10), 0xC1, rows.Count);
        }

        /// <summary>Result type of an expression from the translator's hint.</summary>
        ColType HintType(string hint, List<string> tables)
        {
            if (hint.Length == 0) return null;
            var parts = hint.Split(':');
            if (parts[0] == "col") return ColType.FromDecl(FindColumn(parts[1], tables));
            if (parts[0] == "agg")
            {
                var t = ColType.FromDecl(FindColumn(parts[2], tables));
                if (t == null || parts[1] == "min" || parts[1] == "max") return t;
                if (t.Tds == 0x6A) return ColType.Decimal(38, parts[1] == "avg" ? Math.Max(6, (int)t.Scale) : t.Scale);
                if (t.Tds == 0x26 && t.Len < 4) return ColType.Int(4);
                return t.IsString ? null : t;
            }
            var r = ColType.FromDecl(hint);
            if (r != null && r.IsString) { r.PadTo = 0; if (!hint.Contains('(')) r.Len = r.Unicode ? 60 : 30; }
            return r;
        }

        #endregion

        #region Transactions

        byte[] TxDescriptor => BitConverter.GetBytes(_txId);

        public void Begin(TokenWriter w)
        {
            // A second begin is ignored rather than nested: SQL Server raises @@TRANCOUNT and
            // commits only at the outermost COMMIT, while here the first COMMIT ends everything.
            if (InTransaction) return;
            Exec(_con, "BEGIN");
            InTransaction = true;
            _txId++;
            w?.EnvChange(8, TxDescriptor, new byte[0]);
        }

        public void Commit(TokenWriter w)
        {
            if (!InTransaction)
                throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (SQLitePCL.raw.sqlite3_get_autocommit(_con.Handle) == 0) Exec(_con, "COMMIT");
            InTransaction = false;
            w?.EnvChange(9, new byte[0], TxDescriptor);
        }

        public void Rollback(TokenWriter w)
        {
            if (!InTransaction)
            {
                if (w != null) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                return;
            }
            if (SQLitePCL.raw.sqlite3_get_autocommit(_con.Handle) == 0) Exec(_con, "ROLLBACK");
            InTransaction = false;
            w?.EnvChange(10, new byte[0], TxDescriptor);
        }

        #endregion

        #region Errors

        /// <summary>Turns a SQLite or other failure into the SQL Server error the client expects.</summary>
        SqlError Map(Exception e)
        {
            if (e is SqlError se) return se;
            if (e is InvalidOperationException && e.Message.Contains("Must add values for the following parameters"))
            {
                var p = Regex.Match(e.Message, @"@\w+").Value;
                return new SqlError(137, "Must declare the scalar variable \"" + p + "\".", 15);
            }
            if (!(e is SqliteException sq)) return new SqlError(50000, e.Message);
            string m = Regex.Match(sq.Message, @"'(.*)'\.?$", RegexOptions.Singleline).Groups[1].Value;
            if (m.Length == 0) m = sq.Message;
            Match x;
            if ((x = Regex.Match(m, @"no such table: (?:main\.)?(.+)")).Success)
                return new SqlError(208, "Invalid object name '" + x.Groups[1].Value + "'.");
            if ((x = Regex.Match(m, @"no such column: (?:.*\.)?(.+)")).Success)
                return new SqlError(207, "Invalid column name '" + x.Groups[1].Value + "'.");
            if ((x = Regex.Match(m, @"ambiguous column name: (?:.*\.)?(.+)")).Success)
                return new SqlError(209, "Ambiguous column name '" + x.Groups[1].Value + "'.");
            // The message leaves out the constraint, table and column names that SQL Server
            // includes.
            if (m.Contains("FOREIGN KEY constraint failed"))
                return new SqlError(547, "The statement conflicted with the FOREIGN KEY constraint. The conflict occurred in database \"" + Database + "\". The statement has been terminated.");
            if ((x = Regex.Match(m, @"CHECK constraint failed: truncate:(.+)")).Success)
                return new SqlError(8152, "String or binary data would be truncated. The statement has been terminated.");
            if ((x = Regex.Match(m, @"CHECK constraint failed: (.+)")).Success)
                return new SqlError(547, "The statement conflicted with the CHECK constraint \"" + x.Groups[1].Value + "\". The statement has been terminated.");
            // Every UNIQUE failure is reported as a PRIMARY KEY violation without the constraint
            // name or the duplicate value, whereas SQL Server names the constraint, says UNIQUE
            // KEY for a unique constraint, and uses error 2601 for a unique index.
            if ((x = Regex.Match(m, @"UNIQUE constraint failed: (\w+)\.(\w+)")).Success)
                return new SqlError(2627, "Violation of PRIMARY KEY constraint. Cannot insert duplicate key in object 'dbo." + x.Groups[1].Value + "'. The statement has been terminated.", 14);
            if ((x = Regex.Match(m, @"NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
                return new SqlError(515, "Cannot insert the value NULL into column '" + x.Groups[2].Value + "', table '" + Database + ".dbo." + x.Groups[1].Value + "'; column does not allow nulls. INSERT fails. The statement has been terminated.");
            if ((x = Regex.Match(m, @"table ""?(\w+)""? already exists")).Success)
                return new SqlError(2714, "There is already an object named '" + x.Groups[1].Value + "' in the database.");
            if ((x = Regex.Match(m, @"no such function: (\w+)")).Success)
                return new SqlError(195, "'" + x.Groups[1].Value + "' is not a recognized built-in function name.", 15);
            if ((x = Regex.Match(m, "near \"(.*)\": syntax error", RegexOptions.Singleline)).Success)
                return new SqlError(102, "Incorrect syntax near '" + x.Groups[1].Value + "'.", 15);
            if (m.Contains("syntax error") || m.Contains("incomplete input"))
                return new SqlError(102, "Incorrect syntax near the end of the statement.", 15);
            // Busy or locked errors arrive after the 30-second DefaultTimeout set in Connect; SQL
            // Server by default waits for a lock without limit and reports 1222 only under a
            // LOCK_TIMEOUT.
            if (sq.SqliteErrorCode == 5 || sq.SqliteErrorCode == 6)
                return new SqlError(1222, "Lock request time out period exceeded.");
            return new SqlError(50000, m);
        }

        #endregion
    }
}
