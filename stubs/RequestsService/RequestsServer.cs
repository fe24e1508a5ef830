// Working stand-in for the online song-request service that OnlineApiClient talks to, which can't
// be had here. It listens on 127.0.0.1 at the port given, keeps everything in memory, and serves:
//   POST api/login.php, api/logout.php, api/import_songs.php, api/requests.php (list, complete,
//   remove), JSON in and out as OnlineApiModels.cs describes;
//   GET and POST request/<host slug>, the guests' page: a plain HTML form to request a song.
// Start: mono RequestsService.exe PORT USER:PASSWORD:HOST_NAME [USER:PASSWORD:HOST_NAME ...]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace RequestsService
{
    public sealed class RequestsServer : IDisposable
    {
        private sealed class Host
        {
            public int Id;
            public string UserName;
            public string Password;
            public string Name;
            public string Slug;
            public readonly Dictionary<string, Dictionary<string, object>> Songs = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
            public readonly List<Dictionary<string, object>> Requests = new List<Dictionary<string, object>>();
        }

        private readonly object sync = new object();
        private readonly HttpListener listener = new HttpListener();
        private readonly JavaScriptSerializer serializer = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        private readonly List<Host> hosts = new List<Host>();
        private readonly Dictionary<string, Host> tokens = new Dictionary<string, Host>();
        private long nextRequestId = 1;

        public string BaseUrl { get; private set; }

        /// <summary>Each account is "user:password:host name".</summary>
        public RequestsServer(int port, IEnumerable<string> accounts)
        {
            foreach (string account in accounts)
            {
                string[] parts = account.Split(new[] { ':' }, 3);
                if (parts.Length != 3)
                {
                    throw new ArgumentException("An account is USER:PASSWORD:HOST_NAME, not " + account);
                }

                hosts.Add(new Host
                {
                    Id = hosts.Count + 1,
                    UserName = parts[0],
                    Password = parts[1],
                    Name = parts[2],
                    Slug = new string(parts[2].ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) ? c : '-').ToArray())
                });
            }

            BaseUrl = "http://127.0.0.1:" + port.ToString(CultureInfo.InvariantCulture);
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        public static void Main(string[] args)
        {
            int port;
            if (args.Length < 2 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("Usage: RequestsService PORT USER:PASSWORD:HOST_NAME [...]");
                Environment.ExitCode = 2;
                return;
            }

            using (RequestsServer server = new RequestsServer(port, args.Skip(1)))
            {
                Console.WriteLine("Request service on " + server.BaseUrl + "; press Enter to stop.");
                Console.ReadLine();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }

            try
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                string path = context.Request.Url.AbsolutePath.Trim('/');
                string contentType = "application/json; charset=utf-8";
                string response;
                lock (sync)
                {
                    if (path.StartsWith("request/", StringComparison.Ordinal))
                    {
                        contentType = "text/html; charset=utf-8";
                        response = GuestPage(path.Substring("request/".Length), context.Request.HttpMethod == "POST" ? body : null);
                    }
                    else
                    {
                        response = serializer.Serialize(HandleApi(path, body));
                    }
                }

                byte[] bytes = Encoding.UTF8.GetBytes(response);
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                context.Response.StatusCode = 500;
                byte[] bytes = Encoding.UTF8.GetBytes(ex.Message);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                context.Response.Close();
            }
        }

        private Dictionary<string, object> HandleApi(string path, string body)
        {
            Dictionary<string, object> request;
            try
            {
                request = serializer.Deserialize<Dictionary<string, object>>(body) ?? new Dictionary<string, object>();
            }
            catch (ArgumentException)
            {
                return Failure("The request is not valid JSON.");
            }

            if (path == "api/login.php")
            {
                Host account = hosts.FirstOrDefault(h => h.UserName == Text(request, "username") && h.Password == Text(request, "password"));
                if (account == null)
                {
                    return Failure("Invalid username or password.");
                }

                string token = Guid.NewGuid().ToString("N");
                tokens[token] = account;
                Dictionary<string, object> login = Success("Logged in.");
                login["token"] = token;
                login["host_id"] = account.Id;
                login["host_name"] = account.Name;
                login["host_slug"] = account.Slug;
                login["request_url"] = BaseUrl + "/request/" + account.Slug;
                return login;
            }

            Host host;
            string tokenText = Text(request, "token");
            if (!tokens.TryGetValue(tokenText, out host))
            {
                return Failure("Your session has expired. Please log in again.");
            }

            switch (path)
            {
                case "api/logout.php":
                    tokens.Remove(tokenText);
                    return Success("Logged out.");
                case "api/import_songs.php":
                    return ImportSongs(host, request);
                case "api/requests.php":
                    return HandleRequests(host, request);
                default:
                    return Failure("Unknown API: " + path);
            }
        }

        /// <summary>Songs are kept by location: new ones are imported, changed ones updated, the rest skipped.</summary>
        private Dictionary<string, object> ImportSongs(Host host, Dictionary<string, object> request)
        {
            int imported = 0;
            int updated = 0;
            int skipped = 0;
            object songs;
            request.TryGetValue("songs", out songs);
            foreach (Dictionary<string, object> song in (songs as System.Collections.IEnumerable ?? new object[0]).OfType<Dictionary<string, object>>())
            {
                string location = Text(song, "location");
                Dictionary<string, object> stored;
                if (!host.Songs.TryGetValue(location, out stored))
                {
                    imported++;
                }
                else if (new[] { "discid", "artist", "song" }.Any(key => Text(stored, key) != Text(song, key)))
                {
                    updated++;
                }
                else
                {
                    skipped++;
                    continue;
                }

                host.Songs[location] = song;
            }

            Dictionary<string, object> response = Success("Songs imported.");
            response["imported"] = imported;
            response["updated"] = updated;
            response["skipped"] = skipped;
            return response;
        }

        private Dictionary<string, object> HandleRequests(Host host, Dictionary<string, object> request)
        {
            string action = Text(request, "action");
            if (action == "list")
            {
                Dictionary<string, object> list = Success(string.Empty);
                list["requests"] = host.Requests.Where(r => (string)r["status"] == "waiting").ToList();
                return list;
            }

            if (action != "complete" && action != "remove")
            {
                return Failure("Unknown action: " + action);
            }

            Dictionary<string, object> found = host.Requests.FirstOrDefault(r => Text(r, "id") == Text(request, "request_id") && (string)r["status"] == "waiting");
            if (found == null)
            {
                return Failure("That request is no longer waiting.");
            }

            found["status"] = action == "complete" ? "completed" : "removed";
            return Success(action == "complete" ? "Request completed." : "Request removed.");
        }

        /// <summary>GET shows the host's songs and a singer name box; POST adds a waiting request.</summary>
        private string GuestPage(string slug, string form)
        {
            Host host = hosts.FirstOrDefault(h => h.Slug == slug);
            if (host == null)
            {
                return "<html><body><p>No such host.</p></body></html>";
            }

            StringBuilder page = new StringBuilder("<html><head><title>Song requests</title></head><body><h1>Requests for " + WebUtility.HtmlEncode(host.Name) + "</h1>");
            if (form != null)
            {
                Dictionary<string, string> fields = form.Split('&')
                    .Select(pair => pair.Split(new[] { '=' }, 2))
                    .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : string.Empty);
                string singer;
                string location;
                Dictionary<string, object> song;
                if (!fields.TryGetValue("singer_name", out singer) || string.IsNullOrWhiteSpace(singer)
                    || !fields.TryGetValue("location", out location) || !host.Songs.TryGetValue(location, out song))
                {
                    page.Append("<p>Enter your name and choose a song.</p>");
                }
                else
                {
                    host.Requests.Add(new Dictionary<string, object>
                    {
                        { "id", nextRequestId++ },
                        { "singer_name", singer.Trim() },
                        { "artist", Text(song, "artist") },
                        { "song", Text(song, "song") },
                        { "location", location },
                        { "requested_at", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) },
                        { "status", "waiting" }
                    });
                    page.Append("<p>Your request was sent.</p>");
                }
            }

            page.Append("<form method=\"post\"><p>Your name <input name=\"singer_name\"></p><p><select name=\"location\">");
            foreach (Dictionary<string, object> song in host.Songs.Values.OrderBy(s => Text(s, "artist")).ThenBy(s => Text(s, "song")))
            {
                page.Append("<option value=\"" + WebUtility.HtmlEncode(Text(song, "location")) + "\">"
                    + WebUtility.HtmlEncode(Text(song, "artist") + " - " + Text(song, "song")) + "</option>");
            }

            page.Append("</select></p><p><button type=\"submit\">Request</button></p></form></body></html>");
            return page.ToString();
        }

        private static string Text(Dictionary<string, object> values, string key)
        {
            object value;
            return values.TryGetValue(key, out value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : string.Empty;
        }

        private static Dictionary<string, object> Success(string message)
        {
            return new Dictionary<string, object> { { "success", true }, { "message", message } };
        }

        private static Dictionary<string, object> Failure(string message)
        {
            return new Dictionary<string, object> { { "success", false }, { "message", message } };
        }
    }
}
