// Stand-in for the OK REST API (GET /fb.do, and POST to an upload address): a small server that keeps
// apps, users, their albums and photos in memory, loaded from a JSON data file, and checks each call's signature the way ODApi makes it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OkApi
{
    public class OkApiServer
    {
        private readonly JObject data;
        private readonly Dictionary<string, string> uploadSlots = new Dictionary<string, string>();
        private readonly Dictionary<string, (string owner, string token, byte[] bytes)> pendingPhotos = new Dictionary<string, (string, string, byte[])>();
        private long lastPhotoId = 800000000;

        public OkApiServer(JObject data)
        {
            this.data = data;
        }

        /// <summary>
        /// Usage: dotnet run --project stubs/OkApi [-- URL [DATAFILE]]
        /// </summary>
        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            string file = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
            var app = new OkApiServer(JObject.Parse(File.ReadAllText(file))).Start(url);
            Console.WriteLine($"OK API stand-in serves {url}fb.do from {file}");
            app.WaitForShutdown();
        }

        /// <summary>
        /// Starts serving on url; with port 0 a free port is taken, and the app's Urls give it.
        /// </summary>
        public WebApplication Start(string url)
        {
            var builder = WebApplication.CreateBuilder();
            builder.Logging.ClearProviders();
            var app = builder.Build();
            app.Urls.Add(url);
            app.MapGet("/fb.do", (HttpRequest request) => Json(Call(request)));
            app.MapPost("/upload/{slot}", async (string slot, HttpRequest request) =>
            {
                var form = await request.ReadFormAsync();
                var file = form.Files["file"];
                lock (data)
                {
                    if (!uploadSlots.Remove(slot, out var owner) || file == null)
                        return Results.NotFound();
                    var bytes = new MemoryStream();
                    file.CopyTo(bytes);
                    string id = (++lastPhotoId).ToString(), token = Guid.NewGuid().ToString("N");
                    pendingPhotos[id] = (owner, token, bytes.ToArray());
                    return Json(new JObject { ["photos"] = new JObject { [id] = new JObject { ["token"] = token } } });
                }
            });
            app.Start();
            return app;
        }

        private static IResult Json(JToken result)
        {
            return Results.Content(result.ToString(Formatting.None), "application/json");
        }

        private JToken Call(HttpRequest request)
        {
            var p = request.Query.ToDictionary(q => q.Key, q => q.Value.ToString());
            lock (data)
            {
                var app = data["apps"].FirstOrDefault(a => (string)a["application_key"] == p.GetValueOrDefault("application_key"));
                var user = Find("access_token", p.GetValueOrDefault("access_token"));
                if (app == null)
                    return Error(101, "Unknown application_key");
                if (user == null)
                    return Error(102, "Unknown access_token");
                var paramString = string.Join("", p.Where(q => q.Key != "sig").OrderBy(q => q.Key).Select(q => $"{q.Key}={q.Value}"));
                if (Md5(paramString + Md5(p["access_token"] + app["secret_key"])) != p.GetValueOrDefault("sig"))
                    return Error(104, "Wrong sig");
                string me = (string)user["fields"]["uid"];
                string fields = p.GetValueOrDefault("fields", "");
                int count = int.Parse(p.GetValueOrDefault("count", "100"));
                switch (p["method"])
                {
                    case "users.getInfoBy":
                        var visited = Find("uid", p.GetValueOrDefault("uid"));
                        if (visited == null)
                            return Error(300, "Unknown uid");
                        if (p.GetValueOrDefault("register_as_guest") == "true")
                            ((JArray)visited["guests"]).Add(new JObject { ["userId"] = me, ["date"] = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) });
                        return Fields(visited, fields);
                    case "users.getInfo":
                        return new JArray(p.GetValueOrDefault("uids", "").Split(',').Select(uid => Find("uid", uid)).Where(u => u != null).Select(u => Fields(u, fields)));
                    case "users.getCurrentUser":
                        return Fields(user, fields);
                    case "friends.get":
                        return user["friends"];
                    case "users.getGuests":
                        return new JObject { ["guests"] = new JArray(user["guests"].OrderByDescending(g => (string)g["date"]).Take(count)) };
                    case "photos.getAlbums":
                        return new JObject { ["albums"] = user["albums"] };
                    case "photos.getUserPhotos":
                        return new JObject { ["photos"] = new JArray(user["photos"].Take(count)) };
                    case "photos.deletePhoto":
                        var photo = user["photos"].FirstOrDefault(f => (string)f["fid"] == p.GetValueOrDefault("photo_id"));
                        if (photo == null)
                            return Error(300, "Unknown photo_id");
                        photo.Remove();
                        return false;
                    case "photos.deleteAlbum":
                        user["albums"].FirstOrDefault(a => (string)a["aid"] == p.GetValueOrDefault("aid"))?.Remove();
                        return true;
                    case "photosV2.getUploadUrl":
                        string slot = Guid.NewGuid().ToString("N");
                        uploadSlots[slot] = me;
                        return new JObject { ["upload_url"] = $"{request.Scheme}://{request.Host}/upload/{slot}" };
                    case "photosV2.commit":
                        string id = p.GetValueOrDefault("photo_id", "");
                        if (!pendingPhotos.TryGetValue(id, out var pending) || pending.owner != me || pending.token != p.GetValueOrDefault("token"))
                            return Error(100, "Unknown photo_id or token");
                        pendingPhotos.Remove(id);
                        ((JArray)user["photos"]).Add(new JObject { ["fid"] = id });
                        return new JObject { ["photo_id"] = id };
                }
                return Error(3, "Unknown method");
            }
        }

        /// <summary>
        /// A user by access_token, or by uid among its fields.
        /// </summary>
        private JObject Find(string key, string value)
        {
            return data["users"].Cast<JObject>().FirstOrDefault(u => (string)(key == "uid" ? u["fields"]["uid"] : u[key]) == value);
        }

        /// <summary>
        /// The user's uid and those of the comma-separated fields that the user has, keyed in lower case.
        /// </summary>
        private static JObject Fields(JObject user, string fields)
        {
            var result = new JObject { ["uid"] = user["fields"]["uid"] };
            foreach (var field in fields.ToLowerInvariant().Split(','))
                if (user["fields"][field] != null)
                    result[field] = user["fields"][field];
            return result;
        }

        private static JObject Error(int code, string message)
        {
            return new JObject { ["error_code"] = code, ["error_msg"] = message };
        }

        private static string Md5(string input)
        {
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(input)));
        }
    }
}
