// Stand-in for the Live REST API (v5.0) and its sign-in page, which can't be had here: serves two folders of
// this machine, one as the user's drive and one as what is shared with the user, on http://localhost:<port>/.
// Started as: LiveService <drive folder> <shared folder> [port]. It prints the client's ApiUrl and LoginUrl
// settings and the access token, which is made new at each start and which every API request must carry.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web.Script.Serialization;

namespace LiveService
{
    public static class Program
    {
        private static readonly string Token = Guid.NewGuid().ToString("N");
        private static readonly Dictionary<string, string> Roots = new Dictionary<string, string>();

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: LiveService <drive folder> <shared folder> [port]");
                Environment.Exit(2);
            }

            Roots["drive"] = new DirectoryInfo(args[0]).FullName.TrimEnd(Path.DirectorySeparatorChar);
            Roots["shared"] = new DirectoryInfo(args[1]).FullName.TrimEnd(Path.DirectorySeparatorChar);
            var url = "http://localhost:" + (args.Length > 2 ? args[2] : "8765") + "/";
            var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            Console.WriteLine("ApiUrl: " + url);
            Console.WriteLine("LoginUrl: " + url + "oauth20_authorize.srf");
            Console.WriteLine("access_token: " + Token);
            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private static void Answer(HttpListenerContext context)
        {
            var path = context.Request.Url.AbsolutePath.Trim('/');
            var response = context.Response;
            response.ContentType = "text/html";
            byte[] body = null;
            if (path == "oauth20_authorize.srf")
            {
                body = Encoding.UTF8.GetBytes("<html><body><a href=\"oauth20_desktop.srf#access_token=" + Token
                    + "&amp;token_type=bearer\">Sign in</a></body></html>");
            }
            else if (path == "oauth20_desktop.srf")
            {
                body = new byte[0];
            }
            else if (context.Request.QueryString["access_token"] != Token)
            {
                response.StatusCode = 401;
            }
            else
            {
                body = Api(path, response);
                response.StatusCode = body == null ? 404 : 200;
            }

            if (body != null)
            {
                response.OutputStream.Write(body, 0, body.Length);
            }

            response.Close();
        }

        private static byte[] Api(string path, HttpListenerResponse response)
        {
            response.ContentType = "application/json";
            if (path == "me")
            {
                var names = Environment.UserName.Split(new[] { ' ' }, 2);
                return Json(new { id = Environment.UserName, name = Environment.UserName, first_name = names[0], last_name = names.Length > 1 ? names[1] : "" });
            }

            if (path == "me/picture")
            {
                response.ContentType = "image/bmp";
                return BlankPicture();
            }

            // The two roots answer under their own names as well as by their ids
            var match = Regex.Match(path, "^(me/skydrive/shared|me/skydrive|[^/]+)(/files|/content)?$");
            if (!match.Success)
            {
                return null;
            }

            var name = match.Groups[1].Value;
            string root;
            var place = Resolve(name == "me/skydrive" ? "drive" : name == "me/skydrive/shared" ? "shared" : name, out root);
            if (place == null)
            {
                return null;
            }

            switch (match.Groups[2].Value)
            {
                case "/files":
                    return Directory.Exists(place)
                        ? Json(new { data = Directory.GetFileSystemEntries(place).OrderBy(e => e, StringComparer.Ordinal).Select(e => Item(root, e)) })
                        : null;
                case "/content":
                    response.ContentType = "application/octet-stream";
                    return File.Exists(place) ? File.ReadAllBytes(place) : null;
                default:
                    return Json(Item(root, place));
            }
        }

        /// <summary>
        /// Gives the path that an id names; null where it names nothing or a place outside the root
        /// </summary>
        private static string Resolve(string id, out string root)
        {
            var parts = id.Split(new[] { '.' }, 2);
            root = parts[0];
            if (!Roots.ContainsKey(root))
            {
                return null;
            }

            try
            {
                var hex = parts.Length > 1 ? parts[1] : "";
                var bytes = Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(i * 2, 2), 16)).ToArray();
                var path = Path.GetFullPath(Path.Combine(Roots[root], Encoding.UTF8.GetString(bytes)));
                var inside = path == Roots[root] || path.StartsWith(Roots[root] + Path.DirectorySeparatorChar);
                return inside && (File.Exists(path) || Directory.Exists(path)) && Id(root, path) == id ? path : null;
            }
            catch (Exception)
            {
                // an id whose hex or path doesn't parse names nothing
                return null;
            }
        }

        /// <summary>
        /// Makes an item's id from its place: the root's name and, below the root, the hex of the path's UTF-8 bytes
        /// </summary>
        private static string Id(string root, string path)
        {
            var relative = path.Substring(Roots[root].Length).Replace('\\', '/').TrimStart('/');
            return relative.Length == 0 ? root : root + "." + BitConverter.ToString(Encoding.UTF8.GetBytes(relative)).Replace("-", "");
        }

        private static object Item(string root, string path)
        {
            var file = new FileInfo(path);
            var isFile = file.Exists;
            FileSystemInfo info = isFile ? (FileSystemInfo)file : new DirectoryInfo(path);
            return new
                {
                    id = Id(root, path),
                    name = info.Name,
                    type = isFile ? "file" : "folder",
                    size = isFile ? file.Length : ((DirectoryInfo)info).EnumerateFiles("*", SearchOption.AllDirectories).Sum(f => f.Length),
                    created_time = Time(info.CreationTimeUtc),
                    updated_time = Time(info.LastWriteTimeUtc),
                    shared_with = new { access = root == "drive" ? "Just me" : "Shared" }
                };
        }

        private static string Time(DateTime utc)
        {
            return utc.ToString("yyyy-MM-dd'T'HH:mm:ss'+0000'", CultureInfo.InvariantCulture);
        }

        private static byte[] Json(object value)
        {
            return Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(value));
        }

        /// <summary>
        /// A one-pixel white bitmap: the file header, the info header, then the pixel padded to four bytes
        /// </summary>
        private static byte[] BlankPicture()
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("BM"));
            foreach (var value in new[] { 58, 0, 54, 40, 1, 1 })
            {
                writer.Write(value);
            }

            writer.Write((short)1);
            writer.Write((short)24);
            foreach (var value in new[] { 0, 4, 0, 0, 0, 0 })
            {
                writer.Write(value);
            }

            writer.Write(new byte[] { 255, 255, 255, 0 });
            return stream.ToArray();
        }
    }
}
