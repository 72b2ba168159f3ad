// Stand-in for Microsoft SQL Server: turns the T-SQL forms that the application's SQL uses and SQLite
// lacks into SQLite, rule by rule. Datetimes are text 'yyyy-MM-dd HH:mm:ss', so SQLite's date functions
// work on them; a number where a date is expected counts days from 1900-01-01, as in SQL Server.
// SQLite already reads [bracketed] names, @name parameters, != and LIKE, so those stay as they are.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    public static class TSqlRewriter
    {
        const RegexOptions I = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        /// <summary>The batch's statements, each rewritten for SQLite.</summary>
        public static List<string> Rewrite(string batch)
        {
            // String literals are set aside first (N'..' loses its N), so that no rule looks inside them.
            var literals = new List<string>();
            string s = Regex.Replace(batch, @"(?<!\w)[Nn]?'(?:[^']|'')*'", m =>
            {
                literals.Add(m.Value.TrimStart('N', 'n'));
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });
            // T-SQL needs no ';' between statements: "INSERT ... VALUES (...) SET @id = SCOPE_IDENTITY()".
            var statements = new List<string>();
            foreach (string part in Regex.Split(s, @";|(?=\bSET\s+@)|(?=\bSELECT\s+(?:SCOPE_IDENTITY|@@IDENTITY)\b)", I))
            {
                if (part.Trim().Length == 0) continue;
                string st = Statement(part.Trim());
                statements.Add(Regex.Replace(st, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]));
            }
            return statements;
        }

        static string Statement(string s)
        {
            s = Regex.Replace(s, @"(?:(?:\[[^\]]+\]|\w+)\.)?(?:\[dbo\]|\bdbo)\.", "", I);      // db.dbo.table, dbo.table
            s = Regex.Replace(s, @"^DELETE\s+(?!FROM\b)", "DELETE FROM ", I);                  // "Delete table Where ..."
            // Only a '+' next to a string literal becomes '||'. A '+' between two non-literal text
            // values stays '+', and SQLite adds those as numbers, where SQL Server would join
            // them.
            s = Regex.Replace(s, "(\u0002)\\s*\\+", "$1 ||");                                  // 'text' + x
            s = Regex.Replace(s, "\\+\\s*(\u0001)", "|| $1");                                  // x + 'text'
            s = Top(s);
            s = Aliases(s);
            s = Calls(s);
            s = Regex.Replace(s, @"\bISNULL\s*\(", "IFNULL(", I);
            s = Regex.Replace(s, @"\bGETDATE\s*\(\s*\)", "datetime('now','localtime')", I);
            s = Regex.Replace(s, @"\bSCOPE_IDENTITY\s*\(\s*\)|@@IDENTITY\b", "last_insert_rowid()", I);
            if (Regex.IsMatch(s, @"^CREATE\s+TABLE\b", I)) s = CreateTable(s);
            return s;
        }

        /// <summary>SELECT TOP n ... becomes SELECT ... LIMIT n at the end of the same level.</summary>
        static string Top(string s)
        {
            Match m;
            while ((m = Regex.Match(s, @"\bTOP\s*(?:\(\s*([^)]+?)\s*\)|(\d+|@\w+))", I)).Success)
            {
                int end = EndOfLevel(s, m.Index);
                s = s.Substring(0, end) + " LIMIT " + (m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value) + s.Substring(end);
                s = s.Remove(m.Index, m.Length);
            }
            return s;
        }

        /// <summary>In a select list, "Alias = expression" becomes "expression AS Alias".</summary>
        static string Aliases(string s)
        {
            var selects = Regex.Matches(s, @"\bSELECT\s+(?:(?:DISTINCT|ALL)\s+)?", I);
            bool ordered = Regex.IsMatch(s, @"\bORDER\s+BY\b", I);
            for (int k = selects.Count - 1; k >= 0; k--)
            {
                int start = selects[k].Index + selects[k].Length, depth = 0, i;
                var items = new List<int[]>();
                for (i = start; i < s.Length; i++)
                {
                    char c = s[i];
                    if (c == '(') depth++;
                    else if (c == ')' && depth-- == 0) break;
                    else if (depth == 0 && c == ',') { items.Add(new[] { start, i }); start = i + 1; }
                    else if (depth == 0 && ListEnd.IsMatch(s, i)) break;
                }
                items.Add(new[] { start, i });
                for (int j = items.Count - 1; j >= 0; j--)
                {
                    string item = s.Substring(items[j][0], items[j][1] - items[j][0]);
                    var m = Regex.Match(item, @"^(\s*)(\w+|""[^""]+""|\[[^\]]+\])\s*=(?![=<>])\s*(.+?)(\s*)$", RegexOptions.Singleline);
                    // "t.Col" gets "AS Col", so that "ORDER BY Col" names that output column, as in SQL Server.
                    var q = Regex.Match(item, @"^(\s*\w+\.(\w+))(\s*)$");
                    if (ordered && q.Success) { s = s.Substring(0, items[j][0]) + q.Groups[1].Value + " AS " + q.Groups[2].Value + q.Groups[3].Value + s.Substring(items[j][1]); continue; }
                    if (!m.Success) continue;
                    string rewritten = m.Groups[1].Value + m.Groups[3].Value + " AS " + m.Groups[2].Value + m.Groups[4].Value;
                    s = s.Substring(0, items[j][0]) + rewritten + s.Substring(items[j][1]);
                }
            }
            return s;
        }

        static readonly Regex ListEnd = new Regex(@"\G(?<![\w@])(FROM|INTO|WHERE|ORDER|GROUP|UNION|HAVING)\b", I);

        /// <summary>Index of the ')' that closes the level holding position i, or the end.</summary>
        static int EndOfLevel(string s, int i)
        {
            for (int depth = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')' && depth-- == 0) return i;
            }
            return s.Length;
        }

        static List<string> SplitArgs(string s)
        {
            var args = new List<string>();
            int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
                else if (s[i] == ',' && depth == 0) { args.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            args.Add(s.Substring(start));
            return args;
        }

        /// <summary>DATEADD, DATEDIFF, DATENAME, YEAR/MONTH/DAY and CONVERT, innermost first.</summary>
        static string Calls(string s)
        {
            var call = new Regex(@"\b(DATEADD|DATEDIFF|DATENAME|YEAR|MONTH|DAY|CONVERT)\s*\(", I);
            Match m;
            for (int from = 0; (m = call.Match(s, from)).Success;)
            {
                int open = m.Index + m.Length - 1, close = EndOfLevel(s, open + 1);
                if (close >= s.Length) break;
                var args = SplitArgs(s.Substring(open + 1, close - open - 1)).Select(a => Calls(a).Trim()).ToList();
                string replacement = Call(m.Groups[1].Value.ToUpperInvariant(), args) ?? m.Value + string.Join(",", args) + ")";
                s = s.Substring(0, m.Index) + replacement + s.Substring(close + 1);
                from = m.Index + replacement.Length;
            }
            return s;
        }

        static string Call(string name, List<string> a)
        {
            string unit = Unit(a[0]);
            switch (name)
            {
                case "DATEADD":
                    if (a.Count != 3 || unit == null) return null;
                    string n = unit == "weeks" ? "(" + a[1] + ")*7" : a[1];
                    // SQLite's month step carries an overflowing day forward, so Jan 31 plus one
                    // month gives early March. SQL Server instead clamps to the month's last day.
                    // This result also drops fractions of a second.
                    return "datetime(" + DayBase(a[2]) + ", (" + n + ") || ' " + (unit == "weeks" ? "days" : unit) + "')";
                case "DATEDIFF":
                    if (a.Count != 3 || unit == null) return null;
                    string x = Dt(a[1]), y = Dt(a[2]);
                    switch (unit)
                    {
                        case "years": return "(strftime('%Y'," + y + ") - strftime('%Y'," + x + "))";
                        case "months": return "((strftime('%Y'," + y + ") - strftime('%Y'," + x + "))*12 + strftime('%m'," + y + ") - strftime('%m'," + x + "))";
                        case "days": return "CAST(round(julianday(date(" + y + ")) - julianday(date(" + x + "))) AS INTEGER)";
                        // Weeks are counted as whole 7-day spans. SQL Server counts Sunday
                        // boundaries crossed, so from a Saturday to the next day this gives 0
                        // where SQL Server gives 1.
                        case "weeks": return "(CAST(round(julianday(date(" + y + ")) - julianday(date(" + x + "))) AS INTEGER)/7)";
                        case "hours": return "CAST(round((julianday(strftime('%Y-%m-%d %H:00:00'," + y + ")) - julianday(strftime('%Y-%m-%d %H:00:00'," + x + ")))*24) AS INTEGER)";
                        case "minutes": return "CAST(round((julianday(strftime('%Y-%m-%d %H:%M:00'," + y + ")) - julianday(strftime('%Y-%m-%d %H:%M:00'," + x + ")))*1440) AS INTEGER)";
                        default: return "(strftime('%s'," + y + ") - strftime('%s'," + x + "))";
                    }
                case "DATENAME":
                    if (a.Count != 2) return null;
                    string d = Dt(a[1]), part = a[0].ToLowerInvariant();
                    var names = CultureInfo.InvariantCulture.DateTimeFormat;
                    if (part == "weekday" || part == "dw")
                        return "CASE strftime('%w'," + d + ")" + string.Concat(Enumerable.Range(0, 7).Select(i => " WHEN '" + i + "' THEN '" + names.DayNames[i] + "'")) + " END";
                    if (unit == "months")
                        return "CASE strftime('%m'," + d + ")" + string.Concat(Enumerable.Range(1, 12).Select(i => " WHEN '" + i.ToString("00") + "' THEN '" + names.MonthNames[i - 1] + "'")) + " END";
                    if (unit == "years") return "strftime('%Y'," + d + ")";
                    // The "days" unit also covers dayofyear, dy and y, so here DATENAME gives the
                    // day of the month for them. SQL Server gives the day of the year.
                    if (unit == "days") return "CAST(CAST(strftime('%d'," + d + ") AS INTEGER) AS TEXT)";
                    return null;
                case "YEAR": case "MONTH": case "DAY":
                    return a.Count != 1 ? null : "CAST(strftime('%" + (name == "YEAR" ? "Y" : name == "MONTH" ? "m" : "d") + "'," + Dt(a[0]) + ") AS INTEGER)";
                case "CONVERT":
                    var type = Regex.Match(a[0], @"^\[?(\w+)\]?\s*(?:\(\s*(\w+)\s*(?:,\s*\d+\s*)?\))?$");
                    if (a.Count < 2 || !type.Success) return null;
                    string t = type.Groups[1].Value.ToLowerInvariant(), e = a[1];
                    // SQLite's CAST turns text that is not a number into 0, where SQL Server's
                    // CONVERT raises a conversion error.
                    if (t.EndsWith("int") || t == "bit") return "CAST(" + e + " AS INTEGER)";
                    if (t == "float" || t == "real" || t == "decimal" || t == "numeric" || t.EndsWith("money")) return "CAST(" + e + " AS REAL)";
                    // A style argument is ignored when converting to datetime. SQL Server reads
                    // the string by that style.
                    if (t.Contains("datetime")) return Dt(e);
                    if (t == "date") return "date(" + DayBase(e) + ")";
                    if (!t.EndsWith("char")) return null;
                    string format = a.Count > 2 ? StyleFormat(a[2]) : null;
                    string text = format != null ? "strftime('" + format + "'," + Dt(e) + ")" : "CAST(" + e + " AS TEXT)";
                    int length;
                    // Without a length the text is not cut. SQL Server's CONVERT to char or
                    // varchar with no length cuts at 30.
                    return int.TryParse(type.Groups[2].Value, out length) ? "substr(" + text + ",1," + length + ")" : text;
            }
            return null;
        }

        /// <summary>A date expression, or a number of days from 1900-01-01, as a value SQLite's date functions take.</summary>
        static string DayBase(string x)
        {
            if (Regex.IsMatch(x, @"^-?\d+$")) return "(julianday('1900-01-01') + " + x + ")";
            return "CASE WHEN typeof(" + x + ") IN ('integer','real') THEN julianday('1900-01-01') + (" + x + ") ELSE " + x + " END";
        }

        static string Dt(string x) { return "datetime(" + DayBase(x) + ")"; }

        static string Unit(string part)
        {
            switch (part.Trim().ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return "years";
                case "month": case "mm": case "m": return "months";
                case "day": case "dd": case "d": case "dayofyear": case "dy": case "y": case "weekday": case "dw": return "days";
                case "week": case "wk": case "ww": return "weeks";
                case "hour": case "hh": return "hours";
                case "minute": case "mi": case "n": return "minutes";
                case "second": case "ss": case "s": return "seconds";
                default: return null;
            }
        }

        static string StyleFormat(string style)
        {
            switch (style.Trim())
            {
                case "8": case "108": return "%H:%M:%S";
                case "101": return "%m/%d/%Y";
                case "103": return "%d/%m/%Y";
                case "104": return "%d.%m.%Y";
                case "105": return "%d-%m-%Y";
                case "111": return "%Y/%m/%d";
                case "112": return "%Y%m%d";
                case "120": return "%Y-%m-%d %H:%M:%S";
                case "121": return "%Y-%m-%d %H:%M:%f";
                default: return null;
            }
        }

        /// <summary>"ID int IDENTITY(1,1) NOT NULL" becomes SQLite's INTEGER PRIMARY KEY AUTOINCREMENT.</summary>
        static string CreateTable(string s)
        {
            string identity = null;
            s = Regex.Replace(s, @"\s+(?:NON)?CLUSTERED\b|\bON\s+\[PRIMARY\]|\(\s*max\s*\)", "", I);
            s = Regex.Replace(s, @"(\w+|""[^""]+""|\[[^\]]+\])\s+\[?(?:big|small|tiny)?int\]?\s+IDENTITY\s*(?:\(\s*\d+\s*,\s*\d+\s*\))?(?:\s+NOT\s+NULL)?(?:\s+(?:CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY)?", m =>
            {
                identity = m.Groups[1].Value.Trim('[', ']', '"');
                return m.Groups[1].Value + " INTEGER PRIMARY KEY AUTOINCREMENT";
            }, I);
            if (identity != null)
                s = Regex.Replace(s, @",\s*(?:CONSTRAINT\s+\S+\s+)?PRIMARY\s+KEY\s*\(\s*[\[""]?" + Regex.Escape(identity) + @"[\]""]?(?:\s+(?:ASC|DESC))?\s*\)", "", I);
            return s;
        }
    }
}
