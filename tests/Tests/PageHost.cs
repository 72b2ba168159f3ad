using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using ObraTra.Account;

namespace Tests
{
    // Runs 004's pages in this process through ASP.NET's own hosting (the markup compiled, the page
    // cycle, postbacks with view state and event validation), on a copy of 004_ObraTra/src whose
    // web.config adds SignedInModule. The session begins behind the login and its licence check:
    // it holds the rights that Login.aspx puts there for the operator admin.
    public class PageHost : MarshalByRefObject
    {
        public static PageHost Start(string appFolder, string database)
        {
            return Serve(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../004_ObraTra/src"), appFolder,
                "../../run/AccessManager.db", database,
                "<system.web>", "<system.web><httpModules><add name=\"SignedIn\" type=\"Tests.SignedInModule, Tests\" /></httpModules>");
        }

        static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            foreach (string dir in Directory.GetDirectories(from)) Copy(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        public override object InitializeLifetimeService() { return null; }

        // Serves a copy of another web root (a stand-in service), its web.config's texts replaced (pairs).
        // The test assembly and what it loads go into its bin (the assembly's module initializer opens the
        // data layer, so the config needs the AccessManagerDatabase setting too).
        public static PageHost Serve(string source, string appFolder, params string[] replacements)
        {
            Copy(source, appFolder);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
                if (!File.Exists(Path.Combine(appFolder, "bin", Path.GetFileName(file)))) File.Copy(file, Path.Combine(appFolder, "bin", Path.GetFileName(file)));
            string config = Path.Combine(appFolder, "web.config"), text = File.ReadAllText(config);
            for (int i = 0; i < replacements.Length; i += 2) text = text.Replace(replacements[i], replacements[i + 1]);
            File.WriteAllText(config, text);
            return (PageHost)ApplicationHost.CreateApplicationHost(typeof(PageHost), "/", appFolder);
        }

        // Makes a host reachable over real HTTP on 127.0.0.1 (a free port): each request goes to its Send.
        // Answers the base URL.
        public static string Listen(PageHost host)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            new System.Threading.Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    string[] answer = host.Send(context.Request.HttpMethod, context.Request.RawUrl, body, context.Request.ContentType, context.Request.Headers["SOAPAction"]);
                    context.Response.StatusCode = int.Parse(answer[0]);
                    context.Response.ContentType = answer[3];
                    byte[] bytes = Encoding.UTF8.GetBytes(answer[2]);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return url;
        }

        // Points the RFID pages' shared service proxy at a URL. The proxy's first use sets the URL from
        // rfidWsUrl.txt in the common folder, which throws when there is no such file (the tests write
        // none); the proxy is cached before that, so it takes the URL given here.
        public void UseRFIDService(string url)
        {
            try { ObraTra.RFID.WebService.RFIDWebService.Url = url; }
            catch (UriFormatException) { ObraTra.RFID.WebService.RFIDWebService.Url = url; }
        }

        // The SqlClient code's database setup rows, in a copy of the configuration file, name the SQL
        // Server stand-in on this port.
        public void UseSqlServerStandIn(string configFile, int port)
        {
            File.Copy(ControlClass.sourceControlDatabaseFile.Replace('\\', '/'), configFile, true);
            ControlClass.controlDatabaseFile = configFile;
            var error = new AccessError();
            ControlClass.UpdateDatabaseSetupByApplicationID(APPLICATON_DATABASE.ACCESSMANAGER, "0", "127.0.0.1," + port, "AccessManager", "sa", "standin", error);
            ControlClass.UpdateDatabaseSetupByApplicationID(APPLICATON_DATABASE.REPORT, "0", "127.0.0.1," + port, "AccessReport", "sa", "standin", error);
            if (!error.NoErrorStatus) throw new InvalidOperationException(error.ErrorMessage);
        }

        // Runs a call in the host's domain (the delegate crosses domains: a static or non-capturing one).
        public string[] Run(Func<string, string[]> call, string arg) { return call(arg); }

        readonly Dictionary<string, string> cookies = new Dictionary<string, string> { { "Language", "en-US" } };

        // One request: answers the status, the Location header (on a redirect) and the body.
        public string[] Send(string method, string pathAndQuery, string form, string contentType = "application/x-www-form-urlencoded", string soapAction = null)
        {
            string[] parts = pathAndQuery.Split(new[] { '?' }, 2);
            var output = new StringWriter();
            var request = new Request(parts[0].TrimStart('/'), parts.Length > 1 ? parts[1] : "", output, method, form, this) { ContentType = contentType, SoapAction = soapAction };
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
            return new[] { request.Status.ToString(), request.Location, output.ToString(), request.ResponseType };
        }

        class Request : SimpleWorkerRequest
        {
            readonly string method;
            readonly byte[] body;
            readonly PageHost host;
            public int Status = 200;
            public string Location, ContentType, SoapAction, ResponseType;
            public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);

            readonly string page;
            string GetPage() { return page; }

            public Request(string page, string query, TextWriter output, string method, string form, PageHost host) : base(page, query, output)
            {
                this.page = page;
                this.method = method;
                this.body = Encoding.UTF8.GetBytes(form ?? "");
                this.host = host;
            }

            public override string GetHttpVerbName() { return method; }
            public override string GetUriPath() { return "/" + GetPage(); }
            public override string GetFilePath() { return "/" + GetPage(); }
            public override string GetPathInfo() { return ""; }
            public override byte[] GetPreloadedEntityBody() { return body; }
            public override bool IsEntireEntityBodyIsPreloaded() { return true; }
            public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

            public override string GetKnownRequestHeader(int index)
            {
                if (index == HeaderContentType && method == "POST") return ContentType;
                if (index == HeaderContentLength) return body.Length.ToString();
                if (index == HeaderCookie)
                {
                    var pairs = new List<string>();
                    foreach (var cookie in host.cookies) pairs.Add(cookie.Key + "=" + cookie.Value);
                    return string.Join("; ", pairs);
                }
                return base.GetKnownRequestHeader(index);
            }

            public override string GetUnknownRequestHeader(string name)
            {
                return name.Equals("SOAPAction", StringComparison.OrdinalIgnoreCase) ? SoapAction : base.GetUnknownRequestHeader(name);
            }

            // WCF's HTTP channel reads the action from the request's header collection.
            public override string[][] GetUnknownRequestHeaders() { return SoapAction == null ? null : new[] { new[] { "SOAPAction", SoapAction } }; }

            public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }

            public override void SendKnownResponseHeader(int index, string value)
            {
                if (index == HeaderLocation) Location = value;
                if (index == HeaderContentType) ResponseType = value;
                if (index == HeaderSetCookie)
                {
                    string pair = value.Split(';')[0];
                    int eq = pair.IndexOf('=');
                    host.cookies[pair.Substring(0, eq)] = pair.Substring(eq + 1);
                }
            }

            public override void SendUnknownResponseHeader(string name, string value)
            {
                if (name.Equals("Set-Cookie", StringComparison.OrdinalIgnoreCase)) SendKnownResponseHeader(HeaderSetCookie, value);
                if (name.Equals("Location", StringComparison.OrdinalIgnoreCase)) Location = value;
                if (name.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) ResponseType = value;
            }

            public override void EndOfRequest() { base.EndOfRequest(); Done.Set(); }
        }
    }

    // Puts the operator admin in the session as Login.aspx does after its licence check (with its
    // login name and the Language cookie, which PageHost's browser starts with).
    public class SignedInModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            application.AuthenticateRequest += (s, e) =>
                application.Context.User = new GenericPrincipal(new GenericIdentity("admin", "Forms"), new string[0]);
            application.PostAcquireRequestState += (s, e) =>
            {
                var session = application.Context.Session;
                // The start page comes before the login: it makes the control panel's files the login reads.
                if (session != null && session["UserPermission"] == null && application.Context.Request.Path != "/Default.aspx")
                {
                    session["UserPermission"] = ControlClass.GetPermissionByUserLogin("admin", "admin", new AccessError());
                    ControlClass.currentLoginName = ControlClass.currentLoginPassword = "admin";
                }
            };
        }

        public void Dispose() { }
    }
}
