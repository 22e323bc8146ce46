// Stand-in for SQL Server: turns the T-SQL parse tree (ScriptDom) of a query or DML statement into
// SQLite SQL, working out the T-SQL type of each expression on the way (for '+' on strings, bit and
// datetime comparisons and the types of result columns). Only what the program's SQL uses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    class Tlumacz
    {
        readonly Wykonanie wykonanie;
        /// <summary>Variables the SQL refers to (lower case, without '@').</summary>
        public readonly HashSet<string> Uzyte = new HashSet<string>();
        /// <summary>Types of the outermost select list, by result column name.</summary>
        public Dictionary<string, string> TypyWyniku;
        int bez;
        public Tlumacz(Wykonanie wykonanie) { this.wykonanie = wykonanie; }

        public static string Id(string n) => "\"" + n.Replace("\"", "\"\"") + "\"";
        public static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

        // ---------- queries ----------
        public string Zapytanie(QueryExpression q, bool glowne = false)
        {
            string sql;
            if (q is QuerySpecification qs) sql = Select(qs, glowne);
            else if (q is BinaryQueryExpression bq)
            {
                string a = Czlon(bq.FirstQueryExpression, glowne), b = Czlon(bq.SecondQueryExpression, false);
                string op = bq.BinaryQueryExpressionType == BinaryQueryExpressionType.Union ? "UNION" : bq.BinaryQueryExpressionType == BinaryQueryExpressionType.Except ? "EXCEPT" : "INTERSECT";
                sql = a + " " + op + (bq.All ? " ALL " : " ") + b;
            }
            else if (q is QueryParenthesisExpression qp) sql = "SELECT * FROM (" + Zapytanie(qp.QueryExpression, glowne) + ")";
            else throw Nie(q);
            if (!(q is QuerySpecification) && q.OrderByClause != null) sql += Order(q.OrderByClause);
            return sql;
        }

        string Czlon(QueryExpression q, bool glowne)
        {
            string s = Zapytanie(q is QueryParenthesisExpression p ? p.QueryExpression : q, glowne);
            bool owin = q is QueryParenthesisExpression || (q is QuerySpecification qs && (qs.TopRowFilter != null || qs.OrderByClause != null));
            return owin ? "SELECT * FROM (" + s + ")" : s;
        }

        string Select(QuerySpecification q, bool glowne)
        {
            var sb = new StringBuilder("SELECT ");
            if (q.UniqueRowFilter == UniqueRowFilter.Distinct) sb.Append("DISTINCT ");
            var typy = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var elementy = new List<string>();
            foreach (var e in q.SelectElements)
            {
                if (e is SelectStarExpression st) elementy.Add(st.Qualifier == null ? "*" : Id(st.Qualifier.Identifiers.Last().Value) + ".*");
                else if (e is SelectScalarExpression se)
                {
                    string s = Wyr(se.Expression, out string t);
                    string nazwa = se.ColumnName != null ? (se.ColumnName.Value ?? se.ColumnName.Identifier?.Value)
                        : se.Expression is ColumnReferenceExpression cr && cr.MultiPartIdentifier != null ? cr.MultiPartIdentifier.Identifiers.Last().Value : "__bez" + (bez++);
                    if (!typy.ContainsKey(nazwa)) typy[nazwa] = t;
                    elementy.Add(s + " AS " + Id(nazwa));
                }
                else if (e is SelectSetVariable sv) elementy.Add(Wyr(sv.Expression, out _));
                else throw Nie(e);
            }
            if (glowne) TypyWyniku = typy;
            sb.Append(string.Join(", ", elementy));
            if (q.FromClause != null) sb.Append(" FROM ").Append(string.Join(", ", q.FromClause.TableReferences.Select(Zrodlo)));
            if (q.WhereClause != null) sb.Append(" WHERE ").Append(Warunek(q.WhereClause.SearchCondition));
            if (q.GroupByClause != null)
                sb.Append(" GROUP BY ").Append(string.Join(", ", q.GroupByClause.GroupingSpecifications.Select(g => g is ExpressionGroupingSpecification eg ? Wyr(eg.Expression, out _) : throw Nie(g))));
            if (q.HavingClause != null) sb.Append(" HAVING ").Append(Warunek(q.HavingClause.SearchCondition));
            if (q.OrderByClause != null) sb.Append(Order(q.OrderByClause));
            // TOP becomes a plain LIMIT: PERCENT and WITH TIES are ignored, so TOP 10 PERCENT
            // returns 10 rows here, unlike SQL Server.
            if (q.TopRowFilter != null) sb.Append(" LIMIT ").Append(Wyr(q.TopRowFilter.Expression, out _));
            return sb.ToString();
        }

        string Order(OrderByClause o) => " ORDER BY " + string.Join(", ", o.OrderByElements.Select(e =>
            (e.Expression is StringLiteral sl ? Id(sl.Value) : Wyr(e.Expression, out _)) + (e.SortOrder == SortOrder.Descending ? " DESC" : "")));

        /// <summary>Maps a table name: Inserted/Deleted to the trigger's temp tables, any other name unchanged.</summary>
        public string Tabela(string n)
        {
            if (wykonanie.Wstawione != null && n.Equals("inserted", StringComparison.OrdinalIgnoreCase)) return wykonanie.Wstawione;
            if (wykonanie.Usuniete != null && n.Equals("deleted", StringComparison.OrdinalIgnoreCase)) return wykonanie.Usuniete;
            return n;
        }

        public string Zrodlo(TableReference t)
        {
            switch (t)
            {
                case NamedTableReference n:
                    {
                        string tabela = n.SchemaObject.BaseIdentifier.Value, schemat = n.SchemaObject.SchemaIdentifier?.Value;
                        string alias = n.Alias != null ? " AS " + Id(n.Alias.Value) : "";
                        if (string.Equals(schemat, "INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase))
                        {
                            string typ = "lower(CASE WHEN instr(p.type,'(')>0 THEN substr(p.type,1,instr(p.type,'(')-1) ELSE p.type END)";
                            // Any INFORMATION_SCHEMA name other than COLUMNS yields the
                            // TABLES-shaped row set built from sqlite_master, with the schema
                            // always reported as dbo, unlike SQL Server, which has a separate view
                            // for each name.
                            string q = tabela.Equals("COLUMNS", StringComparison.OrdinalIgnoreCase)
                                ? "SELECT 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, p.dflt_value AS COLUMN_DEFAULT, CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE, CASE " + typ + " WHEN 'integer' THEN 'int' ELSE " + typ + " END AS DATA_TYPE FROM sqlite_master m, pragma_table_info(m.name) p WHERE m.type = 'table' AND m.name NOT LIKE '\\_\\_%' ESCAPE '\\' AND m.name NOT LIKE 'sqlite\\_%' ESCAPE '\\'"
                                : "SELECT 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, 'BASE TABLE' AS TABLE_TYPE FROM sqlite_master WHERE type = 'table' AND name NOT LIKE '\\_\\_%' ESCAPE '\\' AND name NOT LIKE 'sqlite\\_%' ESCAPE '\\'";
                            return "(" + q + ")" + (n.Alias != null ? alias : " AS " + Id(tabela));
                        }
                        string nazwa = Tabela(tabela);
                        return Id(nazwa) + (n.Alias != null ? alias : nazwa != tabela ? " AS " + Id(tabela) : "");
                    }
                case QualifiedJoin j:
                    {
                        string typ = j.QualifiedJoinType == QualifiedJoinType.Inner ? "INNER JOIN" : j.QualifiedJoinType == QualifiedJoinType.LeftOuter ? "LEFT OUTER JOIN" : j.QualifiedJoinType == QualifiedJoinType.RightOuter ? "RIGHT OUTER JOIN" : "FULL OUTER JOIN";
                        return Zrodlo(j.FirstTableReference) + " " + typ + " " + Zrodlo(j.SecondTableReference) + " ON " + Warunek(j.SearchCondition);
                    }
                case UnqualifiedJoin u when u.UnqualifiedJoinType == UnqualifiedJoinType.CrossJoin:
                    return Zrodlo(u.FirstTableReference) + " CROSS JOIN " + Zrodlo(u.SecondTableReference);
                case JoinParenthesisTableReference p: return "(" + Zrodlo(p.Join) + ")";
                case QueryDerivedTable d: return "(" + Zapytanie(d.QueryExpression) + ")" + (d.Alias != null ? " AS " + Id(d.Alias.Value) : "");
            }
            throw Nie(t);
        }

        // ---------- conditions ----------
        public string Warunek(BooleanExpression b)
        {
            switch (b)
            {
                case BooleanBinaryExpression bb:
                    return Warunek(bb.FirstExpression) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + Warunek(bb.SecondExpression);
                case BooleanParenthesisExpression p: return "(" + Warunek(p.Expression) + ")";
                case BooleanNotExpression n: return "NOT (" + Warunek(n.Expression) + ")";
                case BooleanIsNullExpression i: return Wyr(i.Expression, out _) + (i.IsNot ? " IS NOT NULL" : " IS NULL");
                case BooleanComparisonExpression c:
                    {
                        string a = Wyr(c.FirstExpression, out string ta), z = Wyr(c.SecondExpression, out string tb);
                        Zgodnie(ref a, ta, ref z, tb);
                        string op;
                        switch (c.ComparisonType)
                        {
                            case BooleanComparisonType.Equals: op = "="; break;
                            case BooleanComparisonType.GreaterThan: op = ">"; break;
                            case BooleanComparisonType.LessThan: op = "<"; break;
                            case BooleanComparisonType.GreaterThanOrEqualTo: case BooleanComparisonType.NotLessThan: op = ">="; break;
                            case BooleanComparisonType.LessThanOrEqualTo: case BooleanComparisonType.NotGreaterThan: op = "<="; break;
                            case BooleanComparisonType.NotEqualToBrackets: case BooleanComparisonType.NotEqualToExclamation: op = "<>"; break;
                            default: throw Nie(c);
                        }
                        return a + " " + op + " " + z;
                    }
                case InPredicate ip:
                    {
                        string a = Wyr(ip.Expression, out string ta);
                        string lista = ip.Subquery != null ? Zapytanie(ip.Subquery.QueryExpression)
                            : string.Join(", ", ip.Values.Select(v => { string s = Wyr(v, out string tv); string dummy = a; Zgodnie(ref dummy, ta, ref s, tv); return s; }));
                        return a + (ip.NotDefined ? " NOT IN (" : " IN (") + lista + ")";
                    }
                case LikePredicate l:
                    return Wyr(l.FirstExpression, out _) + (l.NotDefined ? " NOT LIKE " : " LIKE ") + Wyr(l.SecondExpression, out _) + (l.EscapeExpression != null ? " ESCAPE " + Wyr(l.EscapeExpression, out _) : "");
                case BooleanTernaryExpression t:
                    {
                        string a = Wyr(t.FirstExpression, out string ta), b1 = Wyr(t.SecondExpression, out string t1), b2 = Wyr(t.ThirdExpression, out string t2);
                        string a2 = a; Zgodnie(ref a, ta, ref b1, t1); Zgodnie(ref a2, ta, ref b2, t2);
                        return a + (t.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ") + b1 + " AND " + b2;
                    }
                case ExistsPredicate e: return "EXISTS (" + Zapytanie(e.Subquery.QueryExpression) + ")";
            }
            throw Nie(b);
        }

        /// <summary>A datetime or bit compared with something else: the other side is converted.</summary>
        static void Zgodnie(ref string a, string ta, ref string b, string tb)
        {
            char ka = Typy.Kat(ta), kb = Typy.Kat(tb);
            if (ka == kb) return;
            if (ka == 'd' || ka == 'b') b = (ka == 'd' ? "_dt(" : "_bit(") + b + ")";
            else if (kb == 'd' || kb == 'b') a = (kb == 'd' ? "_dt(" : "_bit(") + a + ")";
        }

        // ---------- scalar expressions ----------
        public string Wyr(ScalarExpression e, out string typ)
        {
            typ = null;
            switch (e)
            {
                case ColumnReferenceExpression c:
                    {
                        if (c.ColumnType == ColumnType.Wildcard) return "*";
                        var ids = c.MultiPartIdentifier.Identifiers;
                        typ = wykonanie.Baza.TypKolumny(ids.Last().Value);
                        return string.Join(".", ids.Skip(Math.Max(0, ids.Count - 2)).Select(i => Id(i.Value)));
                    }
                case IntegerLiteral il: typ = il.Value.Length > 9 ? "bigint" : "int"; return il.Value;
                case NumericLiteral nl: typ = "decimal(38," + (nl.Value.Contains('.') ? nl.Value.Length - nl.Value.IndexOf('.') - 1 : 0) + ")"; return nl.Value;
                case RealLiteral rl: typ = "float"; return rl.Value;
                case MoneyLiteral ml: typ = "money"; return ml.Value.TrimStart('$');
                case StringLiteral sl: typ = "varchar"; return Lit(sl.Value);
                case NullLiteral _: return "NULL";
                case BinaryLiteral bl: typ = "varbinary"; return "X'" + bl.Value.Substring(2) + "'";
                case VariableReference v:
                    {
                        string n = v.Name.TrimStart('@').ToLowerInvariant();
                        if (!wykonanie.Zmienne.TryGetValue(n, out var z)) throw new BladSql("Must declare the scalar variable \"" + v.Name + "\".", 137);
                        Uzyte.Add(n); typ = z.Typ;
                        return "@" + n;
                    }
                case GlobalVariableExpression g:
                    {
                        string n = g.Name.ToUpperInvariant();
                        if (n == "@@ROWCOUNT") { typ = "int"; return wykonanie.IloscOstatnia.ToString(); }
                        if (n == "@@IDENTITY") { typ = "decimal(38,0)"; return "last_insert_rowid()"; }
                        // @@TRANCOUNT and @@ERROR are always 0, unlike SQL Server, where they
                        // follow open transactions and the last statement's error.
                        if (n == "@@TRANCOUNT" || n == "@@ERROR") { typ = "int"; return "0"; }
                        // @@VERSION is a fixed text, not the server's version banner.
                        if (n == "@@VERSION") { typ = "nvarchar"; return "'Microsoft SQL Server stand-in'"; }
                        if (n == "@@SERVERNAME") { typ = "nvarchar"; return "'SQLSTANDIN'"; }
                        throw Nie(e);
                    }
                case ParenthesisExpression p: { string s = Wyr(p.Expression, out typ); return "(" + s + ")"; }
                case UnaryExpression u:
                    {
                        string s = Wyr(u.Expression, out typ);
                        return (u.UnaryExpressionType == UnaryExpressionType.Negative ? "-" : u.UnaryExpressionType == UnaryExpressionType.BitwiseNot ? "~" : "+") + s;
                    }
                case BinaryExpression b:
                    {
                        string a = Wyr(b.FirstExpression, out string ta), z = Wyr(b.SecondExpression, out string tb);
                        char ka = Typy.Kat(ta), kb = Typy.Kat(tb);
                        if (b.BinaryExpressionType == BinaryExpressionType.Add && (ka == 's' || kb == 's') && ka != 'i' && ka != 'n' && kb != 'i' && kb != 'n')
                        {
                            typ = "nvarchar";
                            return "(" + a + " || " + z + ")";
                        }
                        typ = Typy.Wyzszy(ta, tb);
                        string op;
                        switch (b.BinaryExpressionType)
                        {
                            case BinaryExpressionType.Add: op = "+"; break;
                            case BinaryExpressionType.Subtract: op = "-"; break;
                            case BinaryExpressionType.Multiply: op = "*"; break;
                            case BinaryExpressionType.Divide: op = "/"; break;
                            case BinaryExpressionType.Modulo: op = "%"; break;
                            case BinaryExpressionType.BitwiseAnd: op = "&"; break;
                            case BinaryExpressionType.BitwiseOr: op = "|"; break;
                            default: throw Nie(b);
                        }
                        // Decimal and float division runs in SQLite REAL arithmetic, so decimal
                        // results carry floating-point rounding instead of SQL Server's exact
                        // decimal precision.
                        if (op == "/" && (Typy.Kat(typ) == 'n' || Typy.Kat(typ) == 'f')) a = "CAST(" + a + " AS REAL)";
                        return a + " " + op + " " + z;
                    }
                case SearchedCaseExpression sc:
                    {
                        var sb = new StringBuilder("CASE");
                        foreach (var w in sc.WhenClauses) { sb.Append(" WHEN ").Append(Warunek(w.WhenExpression)).Append(" THEN ").Append(Wyr(w.ThenExpression, out string t)); typ = typ ?? t; }
                        if (sc.ElseExpression != null) { sb.Append(" ELSE ").Append(Wyr(sc.ElseExpression, out string t)); typ = typ ?? t; }
                        return sb.Append(" END").ToString();
                    }
                case SimpleCaseExpression sc:
                    {
                        var sb = new StringBuilder("CASE ").Append(Wyr(sc.InputExpression, out _));
                        foreach (var w in sc.WhenClauses) { sb.Append(" WHEN ").Append(Wyr(w.WhenExpression, out _)).Append(" THEN ").Append(Wyr(w.ThenExpression, out string t)); typ = typ ?? t; }
                        if (sc.ElseExpression != null) { sb.Append(" ELSE ").Append(Wyr(sc.ElseExpression, out string t)); typ = typ ?? t; }
                        return sb.Append(" END").ToString();
                    }
                case IIfCall ii:
                    {
                        string s = "CASE WHEN " + Warunek(ii.Predicate) + " THEN " + Wyr(ii.ThenExpression, out string t1) + " ELSE " + Wyr(ii.ElseExpression, out string t2) + " END";
                        typ = t1 ?? t2; return s;
                    }
                case CoalesceExpression co:
                    {
                        var l = new List<string>();
                        foreach (var a in co.Expressions) { l.Add(Wyr(a, out string t)); typ = typ ?? t; }
                        return "coalesce(" + string.Join(", ", l) + ")";
                    }
                case NullIfExpression ni: return "nullif(" + Wyr(ni.FirstExpression, out typ) + ", " + Wyr(ni.SecondExpression, out _) + ")";
                case ScalarSubquery sq:
                    {
                        var t = new Tlumacz(wykonanie) { bez = bez };
                        string s = "(" + t.Zapytanie(sq.QueryExpression, true) + ")";
                        Uzyte.UnionWith(t.Uzyte); bez = t.bez;
                        typ = t.TypyWyniku?.Values.FirstOrDefault();
                        return s;
                    }
                case CastCall cc: return Rzutuj(Wyr(cc.Parameter, out _), cc.DataType, out typ);
                case ConvertCall cv:
                    {
                        string s = Wyr(cv.Parameter, out string tp);
                        if (cv.Style != null && Typy.Kat(tp) == 'd' && Typy.Kat(TypDanych(cv.DataType)) == 's')
                        {
                            typ = "varchar";
                            return Dlugosc("_fmt(" + s + ", " + Wyr(cv.Style, out _) + ")", cv.DataType);
                        }
                        return Rzutuj(s, cv.DataType, out typ);
                    }
                case LeftFunctionCall lf: typ = "varchar"; return "substr(" + Wyr(lf.Parameters[0], out _) + ", 1, " + Wyr(lf.Parameters[1], out _) + ")";
                case RightFunctionCall rf: { typ = "varchar"; string n = Wyr(rf.Parameters[1], out _); return "CASE WHEN " + n + " > 0 THEN substr(" + Wyr(rf.Parameters[0], out _) + ", -(" + n + ")) ELSE '' END"; }
                case ParameterlessCall pc when pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp: typ = "datetime"; return Typy.Teraz;
                case FunctionCall f: return Funkcja(f, out typ);
            }
            throw Nie(e);
        }

        public static string TypDanych(DataTypeReference d) => d.Name.BaseIdentifier.Value.ToLowerInvariant();

        static string Dlugosc(string s, DataTypeReference d) =>
            (d as ParameterizedDataTypeReference)?.Parameters.FirstOrDefault() is IntegerLiteral n ? "substr(" + s + ", 1, " + n.Value + ")" : s;

        string Rzutuj(string s, DataTypeReference d, out string typ)
        {
            typ = TypDanych(d);
            switch (Typy.Kat(typ))
            {
                case 's': return Dlugosc("CAST(" + s + " AS TEXT)", d);
                case 'i': return "CAST(" + s + " AS INTEGER)";
                case 'n': case 'f': return "CAST(" + s + " AS REAL)";
                case 'b': return "_bit(" + s + ")";
                // CAST to date gives datetime-shaped text with the time set to zero, not a value
                // without a time part as in SQL Server.
                case 'd': return typ == "date" ? "substr(_dt(" + s + "), 1, 10) || ' 00:00:00.000'" : "_dt(" + s + ")";
            }
            return s;
        }

        string Funkcja(FunctionCall f, out string typ)
        {
            string n = f.FunctionName.Value.ToUpperInvariant();
            var a = new List<string>(); var t = new List<string>();
            foreach (var p in f.Parameters)
            {
                if (n.StartsWith("DATE") && a.Count == 0 && (p is ColumnReferenceExpression || p is IdentifierLiteral)) { a.Add(p is IdentifierLiteral il ? il.Value.ToLowerInvariant() : ((ColumnReferenceExpression)p).MultiPartIdentifier.Identifiers[0].Value.ToLowerInvariant()); t.Add(null); continue; }
                a.Add(Wyr(p, out string tp)); t.Add(tp);
            }
            typ = null;
            string over = "";
            if (f.OverClause != null)
            {
                var o = f.OverClause;
                over = " OVER (" + (o.Partitions.Count > 0 ? "PARTITION BY " + string.Join(", ", o.Partitions.Select(p => Wyr(p, out _))) : "") + (o.OrderByClause != null ? Order(o.OrderByClause) : "") + ")";
            }
            switch (n)
            {
                case "ISNULL": typ = t[0] ?? t[1]; return "ifnull(" + a[0] + ", " + a[1] + ")";
                case "LEN": typ = "int"; return "length(rtrim(" + a[0] + "))";
                case "DATALENGTH": typ = "int"; return "length(CAST(" + a[0] + " AS BLOB))";
                case "GETDATE": case "SYSDATETIME": case "CURRENT_TIMESTAMP": typ = "datetime"; return Typy.Teraz;
                case "SUBSTRING": typ = "varchar"; return "substr(" + string.Join(", ", a) + ")";
                // CHARINDEX ignores a third start-position argument, which SQL Server honours.
                case "CHARINDEX": typ = "int"; return "instr(" + a[1] + ", " + a[0] + ")";
                case "UPPER": case "LOWER": case "LTRIM": case "RTRIM": case "REPLACE": typ = "varchar"; return n.ToLowerInvariant() + "(" + string.Join(", ", a) + ")";
                // STR ignores its length and decimal arguments and neither rounds nor right-pads;
                // SQL Server by default rounds to 0 decimals and right-justifies in 10 characters.
                case "STR": typ = "varchar"; return "CAST(" + a[0] + " AS TEXT)";
                // ROUND keeps only its first two arguments, so a nonzero third argument, which
                // makes SQL Server truncate instead of round, has no effect.
                case "ABS": case "ROUND": case "FLOOR": case "CEILING": typ = t[0]; return (n == "CEILING" ? "ceil" : n.ToLowerInvariant()) + "(" + string.Join(", ", a.Take(n == "ROUND" ? 2 : 1)) + ")";
                case "COUNT": typ = "int"; return "count(" + (f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + (a.Count == 0 ? "*" : a[0]) + ")" + over;
                case "SUM": case "MAX": case "MIN": case "AVG": typ = t[0]; return n.ToLowerInvariant() + "(" + (f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + a[0] + ")" + over;
                case "RANK": case "ROW_NUMBER": case "DENSE_RANK": typ = "bigint"; return n.ToLowerInvariant() + "()" + over;
                case "OBJECT_ID":
                    typ = "int";
                    // OBJECT_ID ignores its object-type argument and matches table, view and
                    // trigger names case-insensitively after stripping dbo. and brackets; the
                    // number comes from _oid, not from a stored object id.
                    return "(SELECT _oid(name) FROM (SELECT name FROM sqlite_master WHERE type IN ('table','view') UNION ALL SELECT nazwa FROM __wyzwalacze) WHERE lower(name) = lower(replace(replace(replace(" + a[0] + ", 'dbo.', ''), '[', ''), ']', '')))";
                case "SCOPE_IDENTITY": typ = "decimal(38,0)"; wykonanie.Zmienne["__scope"] = wykonanie.Zmienne.TryGetValue("__scope", out var z) ? z : new Zmienna("decimal", null); Uzyte.Add("__scope"); return "@__scope";
                case "YEAR": typ = "int"; return "CAST(strftime('%Y', " + a[0] + ") AS INTEGER)";
                case "MONTH": typ = "int"; return "CAST(strftime('%m', " + a[0] + ") AS INTEGER)";
                case "DAY": typ = "int"; return "CAST(strftime('%d', " + a[0] + ") AS INTEGER)";
                case "DATEADD":
                    {
                        typ = "datetime";
                        // DATEADD picks its unit from the leading letters; a unit matching none of
                        // them, such as quarter, leaves jedn null, breaks out of the switch and
                        // raises error 195, whereas SQL Server accepts it.
                        string jedn = a[0].StartsWith("d") ? " days" : a[0].StartsWith("h") ? " hours" : a[0].StartsWith("mi") || a[0] == "n" ? " minutes" : a[0].StartsWith("m") ? " months" : a[0].StartsWith("y") ? " years" : a[0].StartsWith("s") ? " seconds" : a[0].StartsWith("w") ? " days" : null;
                        if (jedn == null) break;
                        string ile = a[0].StartsWith("w") ? "(" + a[1] + ") * 7" : a[1];
                        return "strftime('%Y-%m-%d %H:%M:%f', _dt(" + a[2] + "), (" + ile + ") || '" + jedn + "')";
                    }
                case "DATEDIFF":
                    {
                        typ = "int";
                        string d1 = "julianday(_dt(" + a[1] + "))", d2 = "julianday(_dt(" + a[2] + "))";
                        // DATEDIFF handles only day, hour, minute and second units; day counts
                        // midnights crossed as SQL Server does, but the others truncate the
                        // elapsed time rather than count boundaries, so 10:59 to 11:01 gives 0
                        // hours here and 1 on SQL Server.
                        if (a[0].StartsWith("d")) return "CAST(julianday(date(_dt(" + a[2] + "))) - julianday(date(_dt(" + a[1] + "))) AS INTEGER)";
                        if (a[0].StartsWith("h")) return "CAST((" + d2 + " - " + d1 + ") * 24 AS INTEGER)";
                        if (a[0].StartsWith("mi") || a[0] == "n") return "CAST((" + d2 + " - " + d1 + ") * 1440 AS INTEGER)";
                        if (a[0].StartsWith("s")) return "CAST((" + d2 + " - " + d1 + ") * 86400 AS INTEGER)";
                        break;
                    }
            }
            throw new BladSql("Function " + f.FunctionName.Value + " is not supported by the SQL Server stand-in.", 195);
        }

        public static BladSql Nie(TSqlFragment f)
        {
            string tekst = f.ScriptTokenStream == null ? "" : string.Concat(f.ScriptTokenStream.Skip(f.FirstTokenIndex).Take(f.LastTokenIndex - f.FirstTokenIndex + 1).Select(tk => tk.Text));
            if (tekst.Length > 200) tekst = tekst.Substring(0, 200);
            return new BladSql(f.GetType().Name + " is not supported by the SQL Server stand-in: " + tekst, 40000);
        }
    }
}
