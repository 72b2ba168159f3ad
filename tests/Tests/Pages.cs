using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using ObraTra.Account;
using SqlServerStandIn;
using Xunit;

namespace Tests
{
    // One 004 application for all page tests: a SQLite file made from the shared schema, the SQL
    // Server stand-in over it (the setup rows of a copy of data/AccessManager_Config point at it),
    // and PageHost serving a copy of 004_ObraTra/src on that file.
    public class PagesFixture : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "pages-" + Guid.NewGuid().ToString("N"));
        public readonly string Database;
        public readonly PageHost Host;
        readonly StandInServer server;

        public PagesFixture()
        {
            Directory.CreateDirectory(Folder);
            Database = Path.Combine(Folder, "AccessManager.db");
            var sqlite = Process.Start(new ProcessStartInfo("sqlite3", "\"" + Database + "\"") { RedirectStandardInput = true, UseShellExecute = false });
            using (var schema = typeof(AccessManagerCore.nHibernateSession).Assembly.GetManifestResourceStream("AccessManagerCore.Schema.AccessManager.sql"))
                schema.CopyTo(sqlite.StandardInput.BaseStream);
            sqlite.StandardInput.Close();
            sqlite.WaitForExit();
            // A first user, as one added through the Web API or a terminal: the pages take a system
            // with no users for one not set up yet (frmAddUser's licence check refuses new ones).
            Query("INSERT INTO access_user (User_UID, User_ID, User_FirstName, User_LastName, User_FP_Lvl, User_FpGroupID, User_active, " +
                "User_autoMatch, User_useFP, User_usePass, User_useCard) VALUES (1, @p0, @p1, @p2, 1, 0, 1, 0, 0, 0, 0)", "1000", "First", "User");
            server = new StandInServer(0, Database);
            server.Start();

            Host = PageHost.Start(Path.Combine(Folder, "app"), Database);
            // The start page copies the control panel's files to the common folder, as on a first start.
            new Browser(Host).Get("/Default.aspx");
            Host.UseSqlServerStandIn(Path.Combine(Folder, "AccessManager_Config"), server.Port);
        }

        public Browser Browser() { return new Browser(Host); }

        // Rows of the SQLite file, read as the pages left them.
        public DataTable Query(string sql, params object[] values) { return Sqlite(Database, sql, values); }

        public static DataTable Sqlite(string database, string sql, params object[] values)
        {
            using (var connection = new SqliteConnection("Data Source=" + database))
            using (var command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                var table = new DataTable();
                using (var reader = command.ExecuteReader()) table.Load(reader);
                return table;
            }
        }

        public void Dispose()
        {
            server.Stop();
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Pages")]
    public class PagesCollection : ICollectionFixture<PagesFixture> { }

    // A browser over PageHost: GETs and postbacks (every form field as the page rendered it, some
    // changed, a button or __doPostBack target), redirects followed.
    public class Browser
    {
        readonly PageHost host;
        public string Path, Html;

        public Browser(PageHost host) { this.host = host; }

        // The page's text without markup.
        public string Text
        {
            get
            {
                string body = Regex.Replace(Html, "<(script|style)[^>]*>.*?</\\1>", " ", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                return Regex.Replace(WebUtility.HtmlDecode(Regex.Replace(body, "<[^>]+>", " ")), "\\s+", " ");
            }
        }

        public Browser Get(string path) { return Answer(path, host.Send("GET", path, null)); }

        // Clicks a button (by its ID, the end of its name) after setting fields: ID, value pairs;
        // a null value unchecks a check box.
        public Browser Click(string button, params string[] fields)
        {
            var form = Fields(fields);
            Match input = Regex.Match(Html, "<input[^>]*name=\"([^\"]*\\$" + Regex.Escape(button) + ")\"[^>]*>");
            if (!input.Success) throw new ArgumentException("no button " + button + " on " + Path);
            if (input.Value.Contains("disabled")) throw new InvalidOperationException("button " + button + " is disabled on " + Path);
            if (Attribute(input.Value, "type") == "image") { form[input.Groups[1].Value + ".x"] = "1"; form[input.Groups[1].Value + ".y"] = "1"; }
            else form[input.Groups[1].Value] = Attribute(input.Value, "value");
            return Post(form);
        }

        // A __doPostBack as a link, a grid command or an auto-postback control raises it: the target
        // is the end of a control's name, the argument as the page wrote it (Edit$0, Page$2, ...).
        public Browser PostBack(string target, string argument, params string[] fields)
        {
            var form = Fields(fields);
            string name = Names().Concat(Regex.Matches(Html, "__doPostBack\\(&#39;([^&]*)&#39;|__doPostBack\\('([^']*)'").Cast<Match>()
                .Select(m => m.Groups[1].Success && m.Groups[1].Value != "" ? m.Groups[1].Value : m.Groups[2].Value))
                .FirstOrDefault(n => n == target || n.EndsWith("$" + target));
            if (name == null) throw new ArgumentException("no control " + target + " on " + Path);
            form["__EVENTTARGET"] = name;
            form["__EVENTARGUMENT"] = argument;
            return Post(form);
        }

        // Clicks a button with a file in a file field (by ID), posted as multipart/form-data; the file's
        // content goes as text, so keep it to ASCII bytes.
        public Browser Upload(string button, string fileField, string fileName, string content, params string[] fields)
        {
            var form = Fields(fields);
            Match input = Regex.Match(Html, "<input[^>]*name=\"([^\"]*\\$" + Regex.Escape(button) + ")\"[^>]*>");
            form[input.Groups[1].Value] = Attribute(input.Value, "value");
            string boundary = "upload" + Guid.NewGuid().ToString("N"), part = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"";
            string body = string.Concat(form.Select(f => part + f.Key + "\"\r\n\r\n" + f.Value + "\r\n"))
                + part + Names().First(n => n.EndsWith("$" + fileField)) + "\"; filename=\"" + fileName + "\"\r\nContent-Type: application/octet-stream\r\n\r\n"
                + content + "\r\n--" + boundary + "--\r\n";
            return Answer(Path, host.Send("POST", Path, body, "multipart/form-data; boundary=" + boundary));
        }

        Browser Post(Dictionary<string, string> form)
        {
            string body = string.Join("&", form.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")));
            return Answer(Path, host.Send("POST", Path, body));
        }

        Browser Answer(string path, string[] answer)
        {
            for (int i = 0; i < 5 && (answer[0] == "302" || answer[0] == "301"); i++)
            {
                path = new Uri(new Uri("http://localhost" + path), answer[1]).PathAndQuery;
                answer = host.Send("GET", path, null);
            }
            Path = path;
            Html = answer[2];
            if (answer[0] != "200") throw new InvalidOperationException(path + " answered " + answer[0] + ": " + Text);
            return this;
        }

        IEnumerable<string> Names()
        {
            return Regex.Matches(Html, "name=\"([^\"]+)\"").Cast<Match>().Select(m => WebUtility.HtmlDecode(m.Groups[1].Value));
        }

        static string Attribute(string tag, string name)
        {
            Match m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"");
            return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
        }

        // The form as it stands: text, hidden and checked inputs, each select's chosen option, text areas (disabled ones left out).
        Dictionary<string, string> Fields(string[] changes)
        {
            var form = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(Html, "<input[^>]*>"))
            {
                string type = (Attribute(m.Value, "type") ?? "text").ToLower(), name = Attribute(m.Value, "name");
                if (name == null || type == "submit" || type == "image" || type == "button" || type == "file" || Attribute(m.Value, "disabled") != null) continue;
                if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
                form[name] = Attribute(m.Value, "value") ?? (type == "checkbox" ? "on" : "");
            }
            foreach (Match m in Regex.Matches(Html, "<select[^>]*>(.*?)</select>", RegexOptions.Singleline))
            {
                if (Attribute(Regex.Match(m.Value, "<select[^>]*>").Value, "disabled") != null) continue;
                var options = Regex.Matches(m.Groups[1].Value, "<option(?:[^>\"]|\"[^\"]*\")*>").Cast<Match>().Select(o => o.Value).ToList();
                string chosen = options.FirstOrDefault(o => o.Contains("selected")) ?? options.FirstOrDefault();
                if (chosen != null) form[Attribute(m.Value, "name")] = Attribute(chosen, "value");
            }
            foreach (Match m in Regex.Matches(Html, "<textarea[^>]*>(.*?)</textarea>", RegexOptions.Singleline))
                form[Attribute(m.Value, "name")] = WebUtility.HtmlDecode(m.Groups[1].Value.TrimStart('\r', '\n'));
            for (int i = 0; i < changes.Length; i += 2)
            {
                string name = Names().FirstOrDefault(n => n == changes[i] || n.EndsWith("$" + changes[i]));
                if (name == null) throw new ArgumentException("no field " + changes[i] + " on " + Path);
                if (changes[i + 1] == null) form.Remove(name); else form[name] = changes[i + 1];
            }
            return form;
        }
    }
}
