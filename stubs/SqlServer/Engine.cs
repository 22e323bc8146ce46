// Stand-in for SQL Server: one database is one SQLite file. Runs T-SQL batches statement by
// statement: queries and DML are translated (Tlumacz.cs), control flow (DECLARE, SET, IF/ELSE,
// BEGIN/END) is interpreted here, and triggers are kept in a table of their own and run here with
// temporary Inserted/Deleted tables after each INSERT, UPDATE or DELETE on their table.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    class BladSql : Exception
    {
        public int Numer;
        public BladSql(string m, int nr = 50000) : base(m) { Numer = nr; }
    }

    class Zmienna
    {
        public string Typ; public object Wartosc;
        public Zmienna(string t, object w) { Typ = t; Wartosc = w; }
    }

    enum Typ { Int, Bit, Data, Dec, Float, Str, Bin }

    class Kolumna { public string Nazwa; public Typ Typ; public int Dlugosc = 4, Skala = 4; }

    class Wynik { public List<Kolumna> Kolumny; public List<object[]> Wiersze; public long Ilosc = -1; }

    static class Typy
    {
        public const string Teraz = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
        public static string Iso(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
        static readonly string[] formaty = { "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss",
            "yyyyMMdd", "yyyyMMdd HH:mm:ss", "yyyyMMdd HH:mm:ss.fff", "yyyy.MM.dd HH:mm:ss", "yyyy.MM.dd HH:mm:ss.fff", "yyyy.MM.dd", "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy", "yyyy-MM-dd HH:mm:ss.FFFFFFF" };

        public static DateTime? Data(object v)
        {
            if (v is string s)
            {
                s = s.Trim();
                if (DateTime.TryParseExact(s, formaty, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d)) return d;
                if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
                return null;
            }
            if (v is long || v is double) return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));
            return null;
        }

        public static char Kat(string t)
        {
            if (t == null) return '\0';
            int i = t.IndexOf('('); if (i >= 0) t = t.Substring(0, i);
            switch (t.Trim().ToLowerInvariant())
            {
                case "int": case "integer": case "bigint": case "smallint": case "tinyint": return 'i';
                case "bit": return 'b';
                case "datetime": case "date": case "smalldatetime": case "datetime2": return 'd';
                case "decimal": case "numeric": case "money": case "smallmoney": return 'n';
                case "float": case "real": return 'f';
                case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname": case "uniqueidentifier": case "xml": return 's';
                case "binary": case "varbinary": case "image": case "timestamp": return 'x';
            }
            return '\0';
        }

        static int Ranga(string t) { switch (Kat(t)) { case 'd': return 6; case 'f': return 5; case 'n': return 4; case 'i': return t.StartsWith("bigint") ? 3 : 2; case 'b': return 1; } return 0; }
        public static string Wyzszy(string a, string b) => Ranga(a) >= Ranga(b) ? a ?? b : b;

        /// <summary>The TDS column for a T-SQL type; unknown types are guessed from the values.</summary>
        public static Kolumna Kolumna(string nazwa, string typ, List<object[]> wiersze, int i)
        {
            var k = new Kolumna { Nazwa = nazwa };
            char c = Kat(typ);
            if (c == '\0')
            {
                object v = wiersze.Select(w => w[i]).FirstOrDefault(o => o != null);
                c = v is double ? 'n' : v is string ? 's' : v is byte[] ? 'x' : 'i';
                typ = "int";
            }
            string t = typ.ToLowerInvariant();
            switch (c)
            {
                case 'i':
                    k.Typ = Typ.Int;
                    k.Dlugosc = t.StartsWith("bigint") ? 8 : t.StartsWith("smallint") ? 2 : t.StartsWith("tinyint") ? 1 : 4;
                    if (k.Dlugosc == 4 && wiersze.Any(w => (w[i] is long l && (l > int.MaxValue || l < int.MinValue)) || (w[i] is double d && Math.Abs(d) > int.MaxValue))) k.Dlugosc = 8;
                    break;
                case 'b': k.Typ = Typ.Bit; break;
                case 'd': k.Typ = Typ.Data; break;
                case 'n':
                    k.Typ = Typ.Dec;
                    int p = t.IndexOf(',');
                    k.Skala = p > 0 && int.TryParse(t.Substring(p + 1).TrimEnd(')', ' '), out int s) ? s : t.StartsWith("decimal") && t.Contains("(") ? 0 : 4;
                    break;
                case 'f': k.Typ = Typ.Float; break;
                case 'x': k.Typ = Typ.Bin; break;
                default: k.Typ = Typ.Str; break;
            }
            return k;
        }

        public static object Konwertuj(object v, Kolumna k)
        {
            if (v == null) return null;
            try
            {
                var ci = CultureInfo.InvariantCulture;
                switch (k.Typ)
                {
                    case Typ.Int: return Convert.ToInt64(v is string s ? decimal.Parse(s, ci) : v, ci);
                    case Typ.Bit: return v is string b ? (b.Equals("true", StringComparison.OrdinalIgnoreCase) || (decimal.TryParse(b, NumberStyles.Any, ci, out var db) && db != 0)) : Convert.ToDouble(v, ci) != 0;
                    case Typ.Data: return Data(v) is DateTime dt && dt.Year >= 1753 ? (object)dt : null;
                    case Typ.Dec: return Math.Round(Convert.ToDecimal(v, ci), k.Skala);
                    case Typ.Float: return Convert.ToDouble(v, ci);
                    case Typ.Bin: return v as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(v, ci));
                    default: return v as string ?? (v is byte[] by ? Encoding.UTF8.GetString(by) : v is double d ? d.ToString("0.############", ci) : Convert.ToString(v, ci));
                }
            }
            catch (Exception) { return null; }
        }
    }

    class Wyzwalacz { public string Nazwa, Tabela, Zdarzenia, Tresc; public IList<TSqlStatement> Instrukcje; }

    class Baza
    {
        static readonly Dictionary<string, Baza> bazy = new Dictionary<string, Baza>(StringComparer.OrdinalIgnoreCase);
        public string Nazwa;
        public SqliteConnection Pol;
        Dictionary<string, string> typy;
        List<Wyzwalacz> wyzwalacze;

        public static Baza Otworz(string nazwa)
        {
            lock (bazy)
            {
                // Any unknown name creates a new database file, run through the schema file when
                // one is set. SQL Server would instead refuse a database that does not exist.
                if (bazy.TryGetValue(nazwa, out var b)) return b;
                if (nazwa.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0) throw new BladSql("Invalid database name.");
                string plik = Path.Combine(Program.Dane, nazwa + ".sqlite");
                bool nowa = !File.Exists(plik);
                b = new Baza { Nazwa = nazwa, Pol = new SqliteConnection("Data Source=" + plik) };
                b.Pol.Open();
                // "x" is only ever a name, as in SQL Server: a missing column is an error, not a string
                SQLitePCL.raw.sqlite3_db_config(b.Pol.Handle, 1013, 0, out _);
                SQLitePCL.raw.sqlite3_db_config(b.Pol.Handle, 1014, 0, out _);
                b.Pol.CreateFunction("_dt", (object v) => v is string s ? (Typy.Data(s) is DateTime d ? Typy.Iso(d) : s) : v is long || v is double ? Typy.Iso(Typy.Data(v).Value) : v, true);
                b.Pol.CreateFunction("_bit", (object v) => v == null ? null : v is string s ? (object)(s.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) ? 1L : s.Trim().Equals("false", StringComparison.OrdinalIgnoreCase) ? 0L : double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? (d != 0 ? 1L : 0L) : (object)s) : Convert.ToDouble(v) != 0 ? 1L : 0L, true);
                // a stable object id for a name (FNV-1a of the lower-case name)
                b.Pol.CreateFunction("_oid", (string n) => { uint h = 2166136261; foreach (char ch in n.ToLowerInvariant()) h = (h ^ ch) * 16777619; return (long)(h & 0x7FFFFFFF); }, true);
                b.Pol.CreateFunction("_fmt", (object v, long styl) => Typy.Data(v) is DateTime d ? d.ToString(styl == 104 ? "dd.MM.yyyy" : styl == 103 ? "dd/MM/yyyy" : styl == 112 ? "yyyyMMdd" : styl == 102 ? "yyyy.MM.dd" : styl == 23 ? "yyyy-MM-dd" : styl == 108 ? "HH:mm:ss" : styl == 121 ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) : v?.ToString(), true);
                b.Sql("PRAGMA journal_mode=WAL; PRAGMA synchronous=NORMAL; CREATE TABLE IF NOT EXISTS __wyzwalacze(nazwa TEXT PRIMARY KEY COLLATE NOCASE, tabela TEXT COLLATE NOCASE, zdarzenia TEXT, tresc TEXT)");
                if (nowa && Program.Schemat != null)
                {
                    Console.WriteLine("new database " + nazwa + ": running " + Program.Schemat);
                    try { b.Wykonaj(File.ReadAllText(Program.Schemat), new Dictionary<string, Zmienna>()); }
                    catch (Exception ex) { Console.Error.WriteLine("schema " + Program.Schemat + ": " + ex.Message); }
                }
                bazy[nazwa] = b;
                return b;
            }
        }

        public void Sql(string sql) { using (var c = Pol.CreateCommand()) { c.CommandText = sql; c.ExecuteNonQuery(); } }

        // One statement at a time; a session with an open transaction holds the database until it ends it.
        readonly System.Threading.SemaphoreSlim zajeta = new System.Threading.SemaphoreSlim(1, 1);
        object wlasciciel;

        void Zajmij()
        {
            // One semaphore guards the whole database, so every statement locks all of it rather
            // than rows or pages. A waiter gives up after 30 seconds with error 1222, whereas SQL
            // Server by default waits without limit unless SET LOCK_TIMEOUT is given.
            if (!zajeta.Wait(30000)) throw new BladSql("Lock request time out period exceeded.", 1222);
        }

        public List<Wynik> Wykonaj(string sql, Dictionary<string, Zmienna> par, object sesja = null)
        {
            bool mam = sesja != null && wlasciciel == sesja;
            if (!mam) Zajmij();
            var w = new Wykonanie(this, par);
            // Every SQLite failure is raised with number 50000. A missing column or a duplicate
            // key therefore does not carry SQL Server's own error number, such as 207 or 2627,
            // only a reworded message.
            try { w.Wsad(sql); }
            catch (SqliteException ex) { throw new BladSql(Komunikat(ex), 50000); }
            finally
            {
                foreach (var t in w.Tymczasowe) try { Sql("DROP TABLE IF EXISTS temp." + t); } catch { }
                if (!mam) zajeta.Release();
            }
            return w.Wyniki;
        }

        /// <summary>Begins (true), commits or rolls back (false) the session's transaction.</summary>
        public void Transakcja(object sesja, bool poczatek, bool zatwierdz)
        {
            if (poczatek)
            {
                // A nested BEGIN TRANSACTION from the owning session is ignored, so the first
                // COMMIT or ROLLBACK ends everything. SQL Server instead raises @@TRANCOUNT, and
                // only the outermost COMMIT commits.
                if (wlasciciel == sesja) return;
                Zajmij();
                wlasciciel = sesja;
                Sql("BEGIN");
            }
            else if (wlasciciel == sesja)
            {
                try { Sql(zatwierdz ? "COMMIT" : "ROLLBACK"); }
                finally { wlasciciel = null; zajeta.Release(); }
            }
        }

        static string Komunikat(SqliteException ex)
        {
            string m = ex.Message;
            int i = m.IndexOf(": '"); if (i >= 0 && m.EndsWith("'.")) m = m.Substring(i + 3, m.Length - i - 5);
            if (m.StartsWith("no such table: ")) return "Invalid object name '" + m.Substring(15) + "'.";
            if (m.StartsWith("no such column: ")) m = m.Substring(16);
            else if (m.StartsWith("table ") && m.Contains(" has no column named ")) m = m.Substring(m.IndexOf(" named ") + 7);
            else return m;
            i = m.IndexOf(" - should"); if (i > 0) m = m.Substring(0, i);
            return "Invalid column name '" + m.Trim('"') + "'.";
        }

        public void Zmieniono() { typy = null; }

        public List<(string Nazwa, string Typ, bool Ident)> Kolumny(string tabela)
        {
            var l = new List<(string, string, bool)>();
            using (var c = Pol.CreateCommand())
            {
                c.CommandText = "SELECT name, type, pk FROM pragma_table_info(@t)";
                c.Parameters.AddWithValue("@t", tabela);
                using (var r = c.ExecuteReader()) while (r.Read()) l.Add((r.GetString(0), r.GetString(1), r.GetString(1) == "INTEGER" && r.GetInt64(2) == 1));
            }
            if (l.Count == 0) throw new BladSql("Invalid object name '" + tabela + "'.", 208);
            return l;
        }

        public string TypKolumny(string kolumna)
        {
            if (typy == null)
            {
                var t = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                using (var c = Pol.CreateCommand())
                {
                    c.CommandText = "SELECT p.name, p.type FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND m.name NOT LIKE '\\_\\_%' ESCAPE '\\' AND m.name NOT LIKE 'sqlite\\_%' ESCAPE '\\'";
                    using (var r = c.ExecuteReader()) while (r.Read()) if (!t.ContainsKey(r.GetString(0))) t[r.GetString(0)] = r.GetString(1) == "INTEGER" ? "int" : r.GetString(1);
                }
                typy = t;
            }
            return typy.TryGetValue(kolumna, out var s) ? s : null;
        }

        public List<Wyzwalacz> Wyzwalacze()
        {
            if (wyzwalacze == null)
            {
                var l = new List<Wyzwalacz>();
                using (var c = Pol.CreateCommand())
                {
                    c.CommandText = "SELECT nazwa, tabela, zdarzenia, tresc FROM __wyzwalacze ORDER BY rowid";
                    using (var r = c.ExecuteReader()) while (r.Read()) l.Add(new Wyzwalacz { Nazwa = r.GetString(0), Tabela = r.GetString(1), Zdarzenia = r.GetString(2), Tresc = r.GetString(3) });
                }
                wyzwalacze = l;
            }
            return wyzwalacze;
        }

        public void ZmienionoWyzwalacze() { wyzwalacze = null; }
    }

    class Powrot : Exception { }

    /// <summary>One batch (or one trigger body) being run: its variables and results.</summary>
    class Wykonanie
    {
        public readonly Baza Baza;
        public readonly Dictionary<string, Zmienna> Zmienne;
        public List<Wynik> Wyniki = new List<Wynik>();
        public List<string> Tymczasowe = new List<string>();
        public string Wstawione, Usuniete;
        public long IloscOstatnia;
        int poziom;
        static int licznik;

        public Wykonanie(Baza b, Dictionary<string, Zmienna> z) { Baza = b; Zmienne = z; }

        public static IList<TSqlStatement> Parsuj(string sql)
        {
            var frag = new TSql160Parser(true).Parse(new StringReader(sql), out IList<ParseError> bledy);
            if (bledy.Count > 0) throw new BladSql("Incorrect syntax (line " + bledy[0].Line + "): " + bledy[0].Message, 102);
            return ((TSqlScript)frag).Batches.SelectMany(b => b.Statements).ToList();
        }

        public void Wsad(string sql)
        {
            try { foreach (var s in Parsuj(sql)) Instr(s); }
            catch (Powrot) { }
        }

        SqliteCommand Kom(string sql, Tlumacz t)
        {
            var c = Baza.Pol.CreateCommand();
            c.CommandText = sql;
            if (t != null) foreach (var n in t.Uzyte) c.Parameters.AddWithValue("@" + n, Zmienne[n].Wartosc ?? DBNull.Value);
            return c;
        }

        long Exec(string sql, Tlumacz t) { using (var c = Kom(sql, t)) return c.ExecuteNonQuery(); }
        object Skalar(string sql, Tlumacz t) { using (var c = Kom(sql, t)) { var v = c.ExecuteScalar(); return v is DBNull ? null : v; } }

        static string Tekst(TSqlFragment f) => string.Concat(f.ScriptTokenStream.Skip(f.FirstTokenIndex).Take(f.LastTokenIndex - f.FirstTokenIndex + 1).Select(t => t.Text));

        void Instr(TSqlStatement s)
        {
            switch (s)
            {
                case SelectStatement ss: Select(ss); return;
                case InsertStatement _: case UpdateStatement _: case DeleteStatement _:
                    // a statement and what its triggers do stand or fall together
                    if (poziom == 0) Baza.Sql("SAVEPOINT dml");
                    try
                    {
                        if (s is InsertStatement i) Wstaw(i.InsertSpecification);
                        else if (s is UpdateStatement u) Zmien(u.UpdateSpecification);
                        else Usun(((DeleteStatement)s).DeleteSpecification);
                    }
                    catch { if (poziom == 0) try { Baza.Sql("ROLLBACK TO dml"); } catch { } throw; }
                    finally { if (poziom == 0) try { Baza.Sql("RELEASE dml"); } catch { } }
                    return;
                case IfStatement i:
                    {
                        var t = new Tlumacz(this);
                        if (Convert.ToInt64(Skalar("SELECT CASE WHEN " + t.Warunek(i.Predicate) + " THEN 1 ELSE 0 END", t)) == 1) Instr(i.ThenStatement);
                        else if (i.ElseStatement != null) Instr(i.ElseStatement);
                        return;
                    }
                case WhileStatement w:
                    for (int n = 0; ; n++)
                    {
                        var t = new Tlumacz(this);
                        if (Convert.ToInt64(Skalar("SELECT CASE WHEN " + t.Warunek(w.Predicate) + " THEN 1 ELSE 0 END", t)) != 1) return;
                        // A WHILE loop is cut off with an error after about 100000 passes, a limit
                        // SQL Server does not have.
                        if (n > 100000) throw new BladSql("WHILE loop runs too long in the SQL Server stand-in.");
                        Instr(w.Statement);
                    }
                case BeginEndBlockStatement b: foreach (var x in b.StatementList.Statements) Instr(x); return;
                case DeclareVariableStatement d:
                    foreach (var e in d.Declarations)
                    {
                        string n = e.VariableName.Value.TrimStart('@').ToLowerInvariant();
                        object v = null;
                        if (e.Value != null) { var t = new Tlumacz(this); v = Skalar("SELECT " + t.Wyr(e.Value, out _), t); }
                        Zmienne[n] = new Zmienna(Tekst(e.DataType).ToLowerInvariant(), v);
                    }
                    return;
                case SetVariableStatement sv:
                    {
                        string n = sv.Variable.Name.TrimStart('@').ToLowerInvariant();
                        if (!Zmienne.ContainsKey(n)) throw new BladSql("Must declare the scalar variable \"" + sv.Variable.Name + "\".", 137);
                        var t = new Tlumacz(this);
                        Zmienne[n].Wartosc = Skalar("SELECT " + t.Wyr(sv.Expression, out _), t);
                        return;
                    }
                case ReturnStatement _: throw new Powrot();
                case CreateTableStatement c: UtworzTabele(c); return;
                case AlterTableAddTableElementStatement a:
                    foreach (var k in a.Definition.ColumnDefinitions)
                        Baza.Sql("ALTER TABLE " + Tlumacz.Id(a.SchemaObjectName.BaseIdentifier.Value) + " ADD COLUMN " + DefKolumny(k, out _));
                    Baza.Zmieniono();
                    return;
                case DropTableStatement dt:
                    foreach (var o in dt.Objects)
                    {
                        Baza.Sql("DROP TABLE " + (dt.IsIfExists ? "IF EXISTS " : "") + Tlumacz.Id(o.BaseIdentifier.Value));
                        using (var c = Kom("DELETE FROM __wyzwalacze WHERE tabela = @t", null)) { c.Parameters.AddWithValue("@t", o.BaseIdentifier.Value); c.ExecuteNonQuery(); }
                    }
                    Baza.Zmieniono(); Baza.ZmienionoWyzwalacze();
                    return;
                case TriggerStatementBody tr: Wyzwalacz(tr); return;
                case DropTriggerStatement dtr:
                    foreach (var o in dtr.Objects)
                        using (var c = Kom("DELETE FROM __wyzwalacze WHERE nazwa = @n", null))
                        {
                            c.Parameters.AddWithValue("@n", o.BaseIdentifier.Value);
                            if (c.ExecuteNonQuery() == 0 && !dtr.IsIfExists) throw new BladSql("Cannot drop the trigger '" + o.BaseIdentifier.Value + "', because it does not exist or you do not have permission.", 3701);
                        }
                    Baza.ZmienionoWyzwalacze();
                    return;
                // PRINT produces no message here, USE does not switch database, and
                // BEGIN/COMMIT/ROLLBACK inside a batch do nothing. In SQL Server each of these
                // takes effect, so transactions here only come through Transakcja.
                case PrintStatement _: case UseStatement _: case TransactionStatement _: return;
            }
            // Every SET option statement is accepted and ignored, so options such as NOCOUNT or
            // LOCK_TIMEOUT change nothing here, unlike in SQL Server.
            if (s.GetType().Name.StartsWith("Set") || s is PredicateSetStatement || s is SetCommandStatement) return;
            throw Tlumacz.Nie(s);
        }

        void Dodaj(Wynik w) { if (poziom == 0) Wyniki.Add(w); }

        void Select(SelectStatement ss)
        {
            // SELECT ... INTO, which SQL Server uses to create and fill a new table, is rejected
            // here.
            if (ss.Into != null) throw Tlumacz.Nie(ss);
            var qs = ss.QueryExpression as QuerySpecification;
            var t = new Tlumacz(this);
            string sql = t.Zapytanie(ss.QueryExpression, true);
            using (var c = Kom(sql, t))
            using (var r = c.ExecuteReader())
            {
                int n = r.FieldCount;
                var wiersze = new List<object[]>();
                var decl = new string[n];
                while (r.Read())
                {
                    var v = new object[n];
                    for (int i = 0; i < n; i++) v[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                    if (wiersze.Count == 0) for (int i = 0; i < n; i++) decl[i] = r.GetDataTypeName(i);
                    wiersze.Add(v);
                }
                IloscOstatnia = wiersze.Count;
                if (qs != null && qs.SelectElements.Any(e => e is SelectSetVariable))
                {
                    if (wiersze.Count == 0) return;
                    var ost = wiersze[wiersze.Count - 1];
                    for (int i = 0; i < n; i++)
                    {
                        var sv = (SelectSetVariable)qs.SelectElements[i];
                        string nz = sv.Variable.Name.TrimStart('@').ToLowerInvariant();
                        if (!Zmienne.ContainsKey(nz)) throw new BladSql("Must declare the scalar variable \"" + sv.Variable.Name + "\".", 137);
                        Zmienne[nz].Wartosc = ost[i];
                    }
                    return;
                }
                var w = new Wynik { Kolumny = new List<Kolumna>(), Wiersze = wiersze, Ilosc = wiersze.Count };
                for (int i = 0; i < n; i++)
                {
                    string nazwa = r.GetName(i);
                    string typ = null;
                    t.TypyWyniku?.TryGetValue(nazwa, out typ);
                    string pelny = Baza.TypKolumny(nazwa);
                    if (typ == null && decl[i] != null && decl[i] != "REAL" && decl[i] != "TEXT" && decl[i] != "BLOB")
                        typ = decl[i] == "INTEGER" ? "int" : Typy.Kat(pelny) == Typy.Kat(decl[i]) ? pelny : decl[i];
                    typ = typ ?? pelny;
                    w.Kolumny.Add(Typy.Kolumna(nazwa.StartsWith("__bez") ? "" : nazwa, typ, wiersze, i));
                }
                foreach (var v in wiersze) for (int i = 0; i < n; i++) v[i] = Typy.Konwertuj(v[i], w.Kolumny[i]);
                Dodaj(w);
            }
        }

        // ---------- DML and triggers ----------
        string Tymczasowa(string prefiks, string zapytanie, Tlumacz t)
        {
            string n = prefiks + System.Threading.Interlocked.Increment(ref licznik);
            Exec("CREATE TEMP TABLE " + n + " AS " + zapytanie, t);
            Tymczasowe.Add(n);
            return n;
        }

        List<Wyzwalacz> Wyzw(string tabela, char zd) => Baza.Wyzwalacze().Where(w => w.Tabela.Equals(tabela, StringComparison.OrdinalIgnoreCase) && w.Zdarzenia.IndexOf(zd) >= 0).ToList();

        void Odpal(List<Wyzwalacz> lista, string ins, string del)
        {
            if (poziom >= 32) throw new BladSql("Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).", 217);
            foreach (var w in lista)
            {
                // The trigger body is parsed on first firing and cached on the trigger object.
                // Syntax errors in a trigger therefore surface when it first fires, not when it is
                // created as in SQL Server.
                if (w.Instrukcje == null) w.Instrukcje = Parsuj(w.Tresc);
                var x = new Wykonanie(Baza, new Dictionary<string, Zmienna>()) { Wstawione = ins, Usuniete = del, poziom = poziom + 1, Tymczasowe = Tymczasowe };
                try { foreach (var s in w.Instrukcje) x.Instr(s); }
                catch (Powrot) { }
            }
        }

        static string Nazwa(TableReference t) => (t as NamedTableReference)?.SchemaObject.BaseIdentifier.Value ?? throw Tlumacz.Nie(t);

        static string Konw(string v, string typ) => Typy.Kat(typ) == 'd' ? "_dt(" + v + ")" : Typy.Kat(typ) == 'b' ? "_bit(" + v + ")" : v;

        void Koniec(long n)
        {
            IloscOstatnia = n;
            Dodaj(new Wynik { Ilosc = n });
        }

        void Wstaw(InsertSpecification s)
        {
            string tabela = Nazwa(s.Target);
            var kol = Baza.Kolumny(tabela);
            var t = new Tlumacz(this);
            var nazwy = s.Columns.Count > 0 ? s.Columns.Select(c => c.MultiPartIdentifier.Identifiers.Last().Value).ToList() : kol.Where(k => !k.Ident).Select(k => k.Nazwa).ToList();
            var typy = nazwy.Select(n => kol.FirstOrDefault(k => k.Nazwa.Equals(n, StringComparison.OrdinalIgnoreCase)).Typ).ToList();
            string sql = "INSERT INTO " + Tlumacz.Id(tabela);
            if (s.InsertSource is ValuesInsertSource v)
            {
                if (v.IsDefaultValues) sql += " DEFAULT VALUES";
                else sql += " (" + string.Join(", ", nazwy.Select(Tlumacz.Id)) + ") VALUES " + string.Join(", ", v.RowValues.Select(rv =>
                    "(" + string.Join(", ", rv.ColumnValues.Select((e, i) => Konw(t.Wyr(e, out _), i < typy.Count ? typy[i] : null))) + ")"));
            }
            else if (s.InsertSource is SelectInsertSource si) sql += " (" + string.Join(", ", nazwy.Select(Tlumacz.Id)) + ") " + t.Zapytanie(si.Select);
            else throw Tlumacz.Nie(s.InsertSource);
            var wz = Wyzw(tabela, 'I');
            long max = wz.Count > 0 ? Convert.ToInt64(Skalar("SELECT ifnull(max(rowid), 0) FROM " + Tlumacz.Id(tabela), null)) : 0;
            long n = Exec(sql, t);
            object ostatni = Skalar("SELECT last_insert_rowid()", null);
            Zmienne["__scope"] = new Zmienna("decimal", ostatni);
            bool jeden = n == 1 && s.InsertSource is ValuesInsertSource vs && vs.RowValues.Count == 1;
            if (wz.Count > 0)
                Odpal(wz, Tymczasowa("__i", "SELECT * FROM " + Tlumacz.Id(tabela) + " WHERE rowid " + (jeden ? "= " + ostatni : "> " + max), null), Tymczasowa("__d", "SELECT * FROM " + Tlumacz.Id(tabela) + " WHERE 0", null));
            Koniec(n);
        }

        /// <summary>The WHERE of an UPDATE/DELETE on one table, joins in FROM turned into a rowid list.</summary>
        string Gdzie(Tlumacz t, TableReference cel, FromClause from, WhereClause where, TopRowFilter top, out string tabela)
        {
            string nazwa = Nazwa(cel);
            tabela = nazwa;
            string w = where == null ? "1" : t.Warunek(where.SearchCondition);
            if (from == null && top == null) return w;
            string kwal = nazwa;
            if (from != null)
                foreach (var r in from.TableReferences.SelectMany(Tabele))
                    if (r.Alias != null && r.Alias.Value.Equals(nazwa, StringComparison.OrdinalIgnoreCase)) tabela = r.SchemaObject.BaseIdentifier.Value;
            string zrodlo = from == null ? Tlumacz.Id(nazwa) : string.Join(", ", from.TableReferences.Select(t.Zrodlo));
            return "rowid IN (SELECT " + Tlumacz.Id(kwal) + ".rowid FROM " + zrodlo + " WHERE " + w + (top != null ? " LIMIT " + t.Wyr(top.Expression, out _) : "") + ")";
        }

        static IEnumerable<NamedTableReference> Tabele(TableReference t)
        {
            if (t is NamedTableReference n) yield return n;
            else if (t is JoinTableReference j) { foreach (var a in Tabele(j.FirstTableReference)) yield return a; foreach (var a in Tabele(j.SecondTableReference)) yield return a; }
            else if (t is JoinParenthesisTableReference p) foreach (var a in Tabele(p.Join)) yield return a;
        }

        void Zmien(UpdateSpecification s)
        {
            var t = new Tlumacz(this);
            string gdzie = Gdzie(t, s.Target, s.FromClause, s.WhereClause, s.TopRowFilter, out string tabela);
            var kol = Baza.Kolumny(tabela);
            var set = new List<string>();
            foreach (var sc in s.SetClauses)
            {
                // Only plain column = value assignments are taken. Compound forms such as += and
                // the variable or .WRITE forms, which SQL Server accepts, are rejected.
                if (!(sc is AssignmentSetClause a) || a.Column == null || a.AssignmentKind != AssignmentKind.Equals) throw Tlumacz.Nie(sc);
                string n = a.Column.MultiPartIdentifier.Identifiers.Last().Value;
                set.Add(Tlumacz.Id(n) + " = " + Konw(t.Wyr(a.NewValue, out _), kol.FirstOrDefault(k => k.Nazwa.Equals(n, StringComparison.OrdinalIgnoreCase)).Typ));
            }
            var wz = Wyzw(tabela, 'U');
            string id = Tlumacz.Id(tabela), del = null;
            if (wz.Count > 0)
            {
                string r = Tymczasowa("__r", "SELECT rowid AS r FROM " + id + " WHERE " + gdzie, t);
                gdzie = "rowid IN (SELECT r FROM " + r + ")";
                del = Tymczasowa("__d", "SELECT * FROM " + id + " WHERE " + gdzie, t);
            }
            long n2 = Exec("UPDATE " + id + " SET " + string.Join(", ", set) + " WHERE " + gdzie, t);
            if (wz.Count > 0) Odpal(wz, Tymczasowa("__i", "SELECT * FROM " + id + " WHERE " + gdzie, null), del);
            Koniec(n2);
        }

        void Usun(DeleteSpecification s)
        {
            var t = new Tlumacz(this);
            string gdzie = Gdzie(t, s.Target, s.FromClause, s.WhereClause, s.TopRowFilter, out string tabela);
            var wz = Wyzw(tabela, 'D');
            string id = Tlumacz.Id(tabela), del = null;
            if (wz.Count > 0) del = Tymczasowa("__d", "SELECT * FROM " + id + " WHERE " + gdzie, t);
            long n = Exec("DELETE FROM " + id + " WHERE " + gdzie, t);
            if (wz.Count > 0) Odpal(wz, Tymczasowa("__i", "SELECT * FROM " + id + " WHERE 0", null), del);
            Koniec(n);
        }

        // ---------- DDL ----------
        bool Istnieje(string nazwa) => Convert.ToInt64(Skalar("SELECT count(*) FROM sqlite_master WHERE type IN ('table','view') AND lower(name) = lower('" + nazwa.Replace("'", "''") + "')", null)) > 0;

        static string TypDdl(DataTypeReference d)
        {
            string n = Tlumacz.TypDanych(d);
            var p = (d as ParameterizedDataTypeReference)?.Parameters;
            if (p != null && p.Count > 0 && p.All(l => l is IntegerLiteral)) n += "(" + string.Join(",", p.Select(l => l.Value)) + ")";
            return n;
        }

        string DefKolumny(ColumnDefinition k, out bool ident)
        {
            string typ = TypDdl(k.DataType);
            ident = k.IdentityOptions != null;
            // An IDENTITY column becomes the table's SQLite integer primary key, so it is also the
            // primary key here, which SQL Server does not imply. Its seed and increment are not
            // read, so numbering follows SQLite's AUTOINCREMENT.
            var sb = new StringBuilder(Tlumacz.Id(k.ColumnIdentifier.Value)).Append(' ').Append(ident ? "INTEGER PRIMARY KEY AUTOINCREMENT" : typ);
            foreach (var c in k.Constraints)
            {
                // Only NOT NULL, UNIQUE and PRIMARY KEY are kept from column constraints. CHECK
                // and FOREIGN KEY constraints are dropped without error, so values SQL Server
                // would refuse are stored.
                if (c is NullableConstraintDefinition nc && !nc.Nullable) sb.Append(" NOT NULL");
                else if (c is UniqueConstraintDefinition u && !ident) sb.Append(u.IsPrimaryKey ? " PRIMARY KEY" : " UNIQUE");
            }
            if (k.DefaultConstraint != null) sb.Append(" DEFAULT ").Append(Domyslna(k.DefaultConstraint.Expression, typ));
            if (Typy.Kat(typ) == 's') sb.Append(" COLLATE NOCASE");
            return sb.ToString();
        }

        string Domyslna(ScalarExpression e, string typ)
        {
            while (e is ParenthesisExpression p) e = p.Expression;
            char k = Typy.Kat(typ);
            if (e is StringLiteral sl)
            {
                if (k == 'b') return sl.Value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : sl.Value.Trim().Equals("false", StringComparison.OrdinalIgnoreCase) ? "0" : Tlumacz.Lit(sl.Value);
                if (k == 'd' && Typy.Data(sl.Value) is DateTime d) return Tlumacz.Lit(Typy.Iso(d));
                return Tlumacz.Lit(sl.Value);
            }
            if (e is IntegerLiteral || e is NumericLiteral || e is NullLiteral) return new Tlumacz(this).Wyr(e, out _);
            return "(" + new Tlumacz(this).Wyr(e, out _) + ")";
        }

        void UtworzTabele(CreateTableStatement c)
        {
            string nazwa = c.SchemaObjectName.BaseIdentifier.Value;
            if (Istnieje(nazwa)) throw new BladSql("There is already an object named '" + nazwa + "' in the database.", 2714);
            var czesci = new List<string>();
            var ident = new List<string>();
            foreach (var k in c.Definition.ColumnDefinitions)
            {
                czesci.Add(DefKolumny(k, out bool id));
                if (id) ident.Add(k.ColumnIdentifier.Value);
            }
            foreach (var tc in c.Definition.TableConstraints)
            {
                // Table-level CHECK and FOREIGN KEY constraints are skipped in the same way and
                // are never enforced.
                if (!(tc is UniqueConstraintDefinition u)) continue;
                var kol = u.Columns.Select(x => x.Column.MultiPartIdentifier.Identifiers.Last().Value).ToList();
                if (u.IsPrimaryKey && kol.Count == 1 && ident.Contains(kol[0], StringComparer.OrdinalIgnoreCase)) continue;
                czesci.Add((u.IsPrimaryKey && ident.Count == 0 ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", kol.Select(Tlumacz.Id)) + ")");
            }
            Baza.Sql("CREATE TABLE " + Tlumacz.Id(nazwa) + " (" + string.Join(", ", czesci) + ")");
            Baza.Zmieniono();
        }

        void Wyzwalacz(TriggerStatementBody tr)
        {
            string nazwa = tr.Name.BaseIdentifier.Value, tabela = tr.TriggerObject.Name.BaseIdentifier.Value;
            // INSTEAD OF triggers are rejected. Only triggers that run after the statement are
            // kept.
            if (tr.TriggerType == TriggerType.InsteadOf) throw Tlumacz.Nie(tr);
            string zd = string.Concat(tr.TriggerActions.Select(a => a.TriggerActionType == TriggerActionType.Insert ? "I" : a.TriggerActionType == TriggerActionType.Update ? "U" : a.TriggerActionType == TriggerActionType.Delete ? "D" : ""));
            bool jest = Baza.Wyzwalacze().Any(w => w.Nazwa.Equals(nazwa, StringComparison.OrdinalIgnoreCase));
            if (tr is CreateTriggerStatement && jest) throw new BladSql("There is already an object named '" + nazwa + "' in the database.", 2714);
            if (tr is AlterTriggerStatement && !jest) throw new BladSql("Invalid object name '" + nazwa + "'.", 208);
            if (!Istnieje(tabela)) throw new BladSql("Cannot find the object \"" + tabela + "\" because it does not exist or you do not have permissions.", 1088);
            using (var c = Kom("INSERT OR REPLACE INTO __wyzwalacze(nazwa, tabela, zdarzenia, tresc) VALUES (@n, @t, @z, @b)", null))
            {
                c.Parameters.AddWithValue("@n", nazwa); c.Parameters.AddWithValue("@t", tabela);
                c.Parameters.AddWithValue("@z", zd); c.Parameters.AddWithValue("@b", Tekst(tr.StatementList));
                c.ExecuteNonQuery();
            }
            Baza.ZmienionoWyzwalacze();
        }
    }
}
