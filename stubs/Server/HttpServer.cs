// Stand-in for the game's login server and download host (HTTP on 127.0.0.1 only): /version, the
// patch zip, /ocean/* (register, login, guest login, server list, last server, SDK verify,
// bulletin), /cdkey/recv/ and the ladder rank list. Not the real services.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace StandIn
{
    /// <summary>
    /// Answers HTTP requests on Program.Host: Start binds a listener to the given port and loops on
    /// a background task, handing each request to Serve on its own task. Serve reads POST form
    /// fields with ReadForm, returns the patch and app versions as text for /version, and sends the
    /// zipped assets only when the zip's name matches the current patch version. Every other path
    /// goes to Route, and its replies are written as JSON. A null reply gives an empty 404 and any
    /// exception an empty 500. Account replies share the successFlag shape of Ok and Refuse, and
    /// PatchZip reuses its last built zip, under a lock, while the version is unchanged.
    /// </summary>
    static class HttpServer
    {
        static HttpListener listener;

        public static void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://" + Program.Host + ":" + port + "/");
            listener.Start();
            System.Threading.Tasks.Task.Run(async () =>
            {
                while (true)
                {
                    HttpListenerContext ctx = await listener.GetContextAsync();
                    _ = System.Threading.Tasks.Task.Run(() => Serve(ctx));
                }
            });
        }

        static void Serve(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            int status = 200;
            byte[] body;
            string type = "application/json; charset=utf-8";
            try
            {
                Dictionary<string, string> form = ReadForm(ctx.Request);
                if (path == "/version")
                {
                    type = "text/plain; charset=utf-8";
                    body = Encoding.UTF8.GetBytes(PatchVersion() + "," + Program.AppVersion);
                }
                else if (path.EndsWith(".zip") && path.Contains("/upload/"))
                {
                    string ver = Path.GetFileNameWithoutExtension(path);
                    body = ver == PatchVersion() ? PatchZip(ver) : null;
                    if (body == null) status = 404;
                    type = "application/zip";
                }
                else
                {
                    object reply = Route(path, form);
                    if (reply == null) status = 404;
                    body = reply == null ? new byte[0] : Encoding.UTF8.GetBytes(Json.Write(reply));
                }
                Log.Line("http " + ctx.Request.HttpMethod + " " + path + " -> " + status);
            }
            catch (Exception e)
            {
                Log.Line("http " + path + " failed: " + e);
                status = 500;
                body = new byte[0];
            }
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        static string Field(Dictionary<string, string> form, string key)
        {
            string v;
            return form.TryGetValue(key, out v) ? v : null;
        }

        static object Route(string path, Dictionary<string, string> form)
        {
            switch (path)
            {
                case "/ocean/login.pf": return Login(form);
                case "/ocean/userregister.pf": return Register(form);
                case "/ocean/serverlist.pf":
                    return new Dictionary<string, object> { { "successFlag", true }, { "totalList", new[] { ServerEntry() } } };
                case "/ocean/sid":
                    {
                        // Only remembers the last server of a known account; the client ignores the reply.
                        Account a = Accounts.ByName(Field(form, "uid"));
                        int sid;
                        if (a == null || !int.TryParse(Field(form, "sid"), out sid))
                            return Refuse("帐号或服务器无效");
                        Accounts.SetLastServer(a, sid);
                        return new Dictionary<string, object> { { "successFlag", true } };
                    }
                case "/ocean/verify": return Verify(form);
                case "/ocean/bulletin.pf": return Settings.Bulletins;
                case "/cdkey/recv": return CdKey(form);
                case "/ladder/rank": return Store.LadderRank();
            }
            return null;
        }

        static Dictionary<string, object> Refuse(string message)
        {
            return new Dictionary<string, object> { { "successFlag", false }, { "message", message } };
        }

        static Dictionary<string, object> Ok(Account a)
        {
            return new Dictionary<string, object> { { "successFlag", true }, { "loginId", a.LoginId }, { "message", string.Empty } };
        }

        static object Login(Dictionary<string, string> form)
        {
            string name = Field(form, "usercode"), pwd = Field(form, "password");
            if (name == null && pwd == null)
            {
                // A login with only the channel id is the guest ("tourist") login.
                string guestPwd;
                int number;
                Account g = Accounts.CreateGuest(out guestPwd, out number);
                var r = Ok(g);
                r["usercode_v"] = g.Name;
                r["password_v"] = guestPwd;
                r["number_v"] = number.ToString();
                return r;
            }
            Account a = Accounts.Check(name, pwd);
            return a == null ? Refuse("帐号或密码错误") : Ok(a);
        }

        static object Register(Dictionary<string, string> form)
        {
            Account a;
            string refusal = Accounts.Register(Field(form, "usercode"), Field(form, "password"), Field(form, "usercode_v"), Field(form, "password_v"), out a);
            return refusal != null ? Refuse(refusal) : Ok(a);
        }

        /// <summary>
        /// The platform SDK login: the stand-in has no vendor to ask, so uid/token must be the name
        /// and password of an account kept here.
        /// </summary>
        static object Verify(Dictionary<string, string> form)
        {
            Account a = Accounts.Check(Field(form, "uid"), Field(form, "token"));
            if (a == null) return Refuse("登录验证失败");
            var r = Ok(a);
            r["iUIDRegTime"] = 0;
            r["iDIDRegTime"] = 0;
            r["server"] = ServerEntry();
            return r;
        }

        static Dictionary<string, object> ServerEntry()
        {
            return new Dictionary<string, object>
            {
                { "address", Program.Host + ":" + Program.TcpPort },
                { "name", Settings.ServerName },
                { "status", 1 },
                { "serverId", Settings.ServerId },
                { "ladderSiteUrl", "http://" + Program.Host + ":" + Program.HttpPort + "/ladder/rank" },
                { "version", Program.AppVersion },
            };
        }

        /// <summary>Result 0 is success, 1 an unknown code, 2 a code this player already used.</summary>
        static object CdKey(Dictionary<string, string> form)
        {
            string pid = Field(form, "pid"), key = (Field(form, "cdkey") ?? string.Empty).Trim();
            var r = new Dictionary<string, object> { { "pid", pid }, { "key", key }, { "result", 1 } };
            Settings.Reward gift;
            if (!Settings.CdKeys.TryGetValue(key, out gift) || !Store.Exists(pid)) return r;
            bool used = false;
            GameServer.SyncOnline(pid, () => Store.Update(pid, p =>
            {
                if (p.UsedCdKeys.Contains(key))
                {
                    used = true;
                    return;
                }
                p.UsedCdKeys.Add(key);
                p.Give(gift);
            }));
            r["result"] = used ? 2 : 0;
            if (!used)
            {
                r["items"] = gift.Items.ToDictionary(kv => kv.Key.ToString(), kv => kv.Value);
                r["ress"] = gift.Res.ToDictionary(kv => kv.Key.ToString(), kv => (int)kv.Value);
            }
            return r;
        }

        /// <summary>The version in the assets folder's version.xml (&lt;Data&gt;&lt;version&gt;), "0" without one.</summary>
        static string PatchVersion()
        {
            string file = Path.Combine(Program.AssetsDir, "version.xml");
            if (!File.Exists(file)) return "0";
            var doc = new XmlDocument { XmlResolver = null };
            doc.Load(file);
            XmlNode n = doc.SelectSingleNode("Data/version");
            return n == null ? "0" : n.InnerText.Trim();
        }

        static string zipVersion;
        static byte[] zipBytes;

        /// <summary>
        /// The assets folder zipped whole, entries relative to it. Folder entries come first so the
        /// client's unzip (which creates no parent folders for files) finds them in place.
        /// </summary>
        static byte[] PatchZip(string ver)
        {
            lock (typeof(HttpServer))
            {
                if (zipVersion == ver) return zipBytes;
                if (!Directory.Exists(Program.AssetsDir)) return null;
                var ms = new MemoryStream();
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                {
                    var dirs = Directory.GetDirectories(Program.AssetsDir, "*", SearchOption.AllDirectories).OrderBy(d => d.Length);
                    foreach (string d in dirs)
                        zip.CreateEntry(Path.GetRelativePath(Program.AssetsDir, d).Replace('\\', '/') + "/");
                    foreach (string f in Directory.GetFiles(Program.AssetsDir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                        zip.CreateEntryFromFile(f, Path.GetRelativePath(Program.AssetsDir, f).Replace('\\', '/'));
                }
                zipVersion = ver;
                zipBytes = ms.ToArray();
                return zipBytes;
            }
        }

        /// <summary>Form fields of a POST: url-encoded or multipart/form-data (what WWWForm sends).</summary>
        static Dictionary<string, string> ReadForm(HttpListenerRequest req)
        {
            var form = new Dictionary<string, string>();
            if (!req.HasEntityBody) return form;
            byte[] data;
            using (var ms = new MemoryStream())
            {
                req.InputStream.CopyTo(ms);
                data = ms.ToArray();
            }
            string ct = req.ContentType ?? string.Empty;
            string text = Encoding.UTF8.GetString(data);
            int b = ct.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
            if (ct.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase) && b >= 0)
            {
                string boundary = "--" + ct.Substring(b + 9).Split(';')[0].Trim('"');
                foreach (string part in text.Split(boundary))
                {
                    int head = part.IndexOf("\r\n\r\n");
                    int name = part.IndexOf("name=\"");
                    if (head < 0 || name < 0 || name > head) continue;
                    string key = part.Substring(name + 6, part.IndexOf('"', name + 6) - name - 6);
                    string value = part.Substring(head + 4);
                    if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                    form[key] = value;
                }
            }
            else if (text.Contains('='))
            {
                foreach (string pair in text.Split('&'))
                {
                    int eq = pair.IndexOf('=');
                    if (eq <= 0) continue;
                    form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }
            return form;
        }
    }
}
