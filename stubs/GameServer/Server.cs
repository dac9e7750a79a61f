// Stand-in for the game's server: an HttpListener on 127.0.0.1 (a free port) that the start and the
// tests run in-process. The client POSTs a form to BASE + uri with e_data (AES-CBC-PKCS7, base64, of
// "k=v&k=v" with URL-escaped values), app_client_version and sub_app_id; the server decrypts it and
// answers the JSON that the request's Response class parses, from one in-memory account (Account.cs)
// and the game data in catalogue.json (Catalogue.cs). Access tokens are handed out AES-encrypted, as
// the client stores them; it sends them back decrypted. It is not the game's rules: where a reply
// needs a result (drops, an enhancement, a lottery draw) it computes a plain one (Routes.cs).
// Purchases answer unpaid unless PurchasesPaid. An unknown uri answers ret_code 3 (OpenSoon).
//
// Uris served (BASE = http://127.0.0.1:PORT/restserver/index.php/selrirex):
//   /checker/check /checker/checkdevice
//   /user/bindtest /user/register /user/login /user/invitecodevalidate /user/bind /user/rename
//   /user/recoverstamina /user/expandteam /user/expandfriend /user/search /user/friends
//   /monster/bookmarks /skill/classes
//   /monster/enhance /monster/enhancereborn /monster/reborn /monster/sell /monster/favorite /monster/newer
//   /team/update /bag/expand /lottery/gold /lottery/aidpoint
//   /battle/prepare /battle/finish /battle/revive /aid/aids
//   /friend/friends /friend/requests /friend/request /friend/accept /friend/decline /friend/remove /friend/fav
//   /gift/send /gift/recv /mail/messages /mail/mails /mail/read /mail/remove /mail/send
//   /iap/products /iap/buy /iap/receipt /iap/message /push/addtoken
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

namespace GameServer
{
    public sealed partial class Server : IDisposable
    {
        public const string BasePath = "/restserver/index.php/selrirex";

        // The client's RetCode values that the stand-in answers with.
        public const int UnknowError = 0, Success = 1, OpenSoon = 3, UserNotExists = 1105;
        public const int BagSizeOverflow = 2010, StaminaError = 2033;
        /// <summary>A refusal by the rules (not enough gems, a bad name...): not a RetCode the client
        /// names, so it shows the message with an OK button.</summary>
        public const int Refused = 2000;

        private static readonly JsonSerializerOptions JsonOut = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        private readonly byte[] key;
        private readonly byte[] iv;
        private readonly string stateFile;
        private readonly Dictionary<string, Func<Form, Dictionary<string, object>>> routes;
        private readonly Dictionary<string, int> failNext = new Dictionary<string, int>();
        private readonly object gate = new object();
        private HttpListener listener;

        /// <summary>aesKey and aesIv: the 16-character key and IV the client has as Config.UserProfileK/V.</summary>
        public Server(string aesKey, string aesIv) : this(aesKey, aesIv, null)
        {
        }

        /// <summary>With a state file, the account is read from it at the start (if it exists) and
        /// written to it after each request, so a second start of the game finds the same player.</summary>
        public Server(string aesKey, string aesIv, string stateFile)
        {
            key = Encoding.UTF8.GetBytes(aesKey);
            iv = Encoding.UTF8.GetBytes(aesIv);
            if (key.Length != 16 || iv.Length != 16)
            {
                throw new ArgumentException("the AES key and IV must be 16 bytes each");
            }
            this.stateFile = stateFile;
            Catalogue = Catalogue.Load();
            Account = new Account();
            if (stateFile != null && File.Exists(stateFile))
            {
                Account = JsonSerializer.Deserialize<Account>(File.ReadAllText(stateFile));
            }
            routes = MapRoutes();
        }

        /// <summary>The in-memory account, so a test can look at it.</summary>
        public Account Account { get; }

        public Catalogue Catalogue { get; }

        /// <summary>The check reply's runtime_flag: 1 the client saves a battle on the phone, 2 it sends
        /// the battle's turns with the finish; both by default.</summary>
        public int RuntimeFlag { get; set; } = 3;

        /// <summary>false: every purchase answers unpaid; only a test's own call sets it.</summary>
        public bool PurchasesPaid { get; set; }

        /// <summary>The base URL once started, e.g. http://127.0.0.1:PORT/restserver/index.php/selrirex.</summary>
        public string BaseUrl { get; private set; }

        private readonly Dictionary<string, Form> lastForms = new Dictionary<string, Form>();

        /// <summary>The fields of the last request to this uri, or null (for tests).</summary>
        public Form LastForm(string uri)
        {
            lock (gate)
            {
                Form form;
                return lastForms.TryGetValue(uri, out form) ? form : null;
            }
        }

        /// <summary>Makes the next request to this uri answer the given ret_code (for failure tests).</summary>
        public void FailNext(string uri, int retCode)
        {
            lock (gate)
            {
                failNext[uri] = retCode;
            }
        }

        /// <summary>Listens on a free port of 127.0.0.1 and returns the base URL.</summary>
        public string Start()
        {
            if (listener != null)
            {
                return BaseUrl;
            }
            for (int tries = 0; listener == null; tries++)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                HttpListener l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try
                {
                    l.Start();
                    listener = l;
                    BaseUrl = "http://127.0.0.1:" + port + BasePath;
                }
                catch (HttpListenerException) when (tries < 10)
                {
                    l.Close();
                }
            }
            HttpListener current = listener;
            Task.Run(() => Serve(current));
            return BaseUrl;
        }

        public void Stop()
        {
            if (listener != null)
            {
                listener.Close();
                listener = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }

        private async Task Serve(HttpListener l)
        {
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = await l.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(ctx);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("game server: " + e);
                }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string uri = path.StartsWith(BasePath) ? path.Substring(BasePath.Length) : path;
            string body;
            using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Dictionary<string, object> reply;
            lock (gate)
            {
                reply = Handle(uri, ParseOuterForm(ctx.Request.ContentType, body));
                if (stateFile != null)
                {
                    File.WriteAllText(stateFile, JsonSerializer.Serialize(Account));
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, JsonOut));
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        /// <summary>Answers one request: decrypts e_data, runs the uri's route; a refusal or a fault
        /// becomes an error reply.</summary>
        private Dictionary<string, object> Handle(string uri, Dictionary<string, string> outer)
        {
            Dictionary<string, object> reply = Route(uri, outer);
            // The client always takes the game server's address from a check reply, failed or not.
            if (uri == "/checker/check" && !reply.ContainsKey("game_serv_url"))
            {
                reply["game_serv_url"] = BaseUrl;
            }
            return reply;
        }

        private Dictionary<string, object> Route(string uri, Dictionary<string, string> outer)
        {
            int forced;
            if (failNext.TryGetValue(uri, out forced))
            {
                failNext.Remove(uri);
                return Error(forced, "forced failure of " + uri, "服务器暂时无法处理，请稍后再试。");
            }
            Func<Form, Dictionary<string, object>> route;
            if (!routes.TryGetValue(uri, out route))
            {
                return Error(OpenSoon, "unknown uri " + uri, "该功能即将开放，敬请期待。");
            }
            string eData;
            Form form;
            try
            {
                outer.TryGetValue("e_data", out eData);
                // A '+' of the base64 that came through unescaped reads as a space.
                form = Form.Parse(Decrypt(eData.Replace(' ', '+')));
            }
            catch (Exception)
            {
                return Error(UnknowError, "bad or missing e_data", "数据异常，请稍后再试。");
            }
            lastForms[uri] = form;
            try
            {
                return route(form);
            }
            catch (Refusal r)
            {
                Dictionary<string, object> reply = Error(r.Code, r.Message, r.UiMessage);
                if (r.Extra != null)
                {
                    foreach (var kv in r.Extra)
                    {
                        reply[kv.Key] = kv.Value;
                    }
                }
                return reply;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("game server: " + uri + ": " + e);
                return Error(UnknowError, e.Message, "未知错误，请您稍后再试！");
            }
        }

        private static Dictionary<string, object> Error(int code, string msg, string uiMsg)
        {
            return new Dictionary<string, object>
            {
                ["ret_code"] = code,
                ["ret_msg"] = msg,
                ["ret_ui_msg"] = uiMsg,
            };
        }

        /// <summary>A success reply, to which a route adds its keys.</summary>
        private static Dictionary<string, object> Ok()
        {
            return new Dictionary<string, object> { ["ret_code"] = Success, ["ret_msg"] = "ok" };
        }

        /// <summary>The POST body: urlencoded (as WWWForm sends it) or multipart.</summary>
        private static Dictionary<string, string> ParseOuterForm(string contentType, string body)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            if (contentType != null && contentType.StartsWith("multipart/form-data"))
            {
                string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
                foreach (string part in body.Split(boundary))
                {
                    int nameAt = part.IndexOf("name=");
                    int split = part.IndexOf("\r\n\r\n");
                    if (nameAt < 0 || split < nameAt)
                    {
                        continue;
                    }
                    // name="e_data" or name=e_data, up to ';' or the line's end
                    string name = part.Substring(nameAt + 5).Split(';', '\r')[0].Trim('"');
                    fields[name] = part.Substring(split + 4).TrimEnd('\r', '\n');
                }
                return fields;
            }
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                fields[name] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return fields;
        }

        /// <summary>AES-CBC-PKCS7 of UTF-8 text, base64: the client's Aes.Encrypt.</summary>
        public string Encrypt(string text)
        {
            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = key;
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.EncryptCbc(plain, iv, PaddingMode.PKCS7));
            }
        }

        public string Decrypt(string base64)
        {
            using (System.Security.Cryptography.Aes aes = System.Security.Cryptography.Aes.Create())
            {
                aes.Key = key;
                byte[] plain = aes.DecryptCbc(Convert.FromBase64String(base64), iv, PaddingMode.PKCS7);
                return Encoding.UTF8.GetString(plain);
            }
        }
    }

    /// <summary>The decrypted request fields.</summary>
    public sealed class Form
    {
        private readonly Dictionary<string, string> fields = new Dictionary<string, string>();

        /// <summary>"k=v&k=v", each value URL-escaped (WWW.EscapeURL: spaces as '+').</summary>
        public static Form Parse(string text)
        {
            Form form = new Form();
            foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    form.fields[pair.Substring(0, eq)] = WebUtility.UrlDecode(pair.Substring(eq + 1));
                }
            }
            return form;
        }

        public bool Has(string name)
        {
            return fields.ContainsKey(name) && fields[name].Length > 0;
        }

        public string Str(string name, string otherwise = "")
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : otherwise;
        }

        public int Int(string name, int otherwise = 0)
        {
            int value;
            return int.TryParse(Str(name), out value) ? value : otherwise;
        }

        /// <summary>A comma list of ids, e.g. materials_str "5,12".</summary>
        public List<int> Ids(string name)
        {
            List<int> ids = new List<int>();
            foreach (string s in Str(name).Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                int id;
                if (int.TryParse(s, out id) && id > 0)
                {
                    ids.Add(id);
                }
            }
            return ids;
        }
    }

    /// <summary>Thrown by a route to answer an error ret_code.</summary>
    public sealed class Refusal : Exception
    {
        public readonly int Code;
        public readonly string UiMessage;
        public Dictionary<string, object> Extra;

        public Refusal(int code, string message, string uiMessage) : base(message)
        {
            Code = code;
            UiMessage = uiMessage;
        }
    }
}
