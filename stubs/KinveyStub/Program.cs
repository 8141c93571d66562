// Stand-in for the Kinvey backend (not the real service): a small working replacement of the
// REST calls KinveyDAL makes, on 127.0.0.1, kept in memory and starting empty.
//   users:   POST /user/{app} (sign-up), POST /user/{app}/login, GET /user/{app}?query=,
//            PUT /user/{app}/{id}, DELETE /user/{app}/{id}[?hard=true],
//            POST /rpc/{app}/{username}/user-password-reset-initiate
//   appdata: POST /appdata/{app}/{collection}, GET ...?query=&sort=&limit=, PUT .../{id}
//   blobs:   PUT /blob/{app}/{id} (answers _uploadURL), GET /blob/{app}?query= (answers _downloadURL),
//            PUT /upload/{id} and GET /download/{id} carry the bytes
// ?query= is a JSON object of equalities; an array field matches when any member is equal.
// Usage: KinveyStub.exe <port>
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace KinveyStub
{
    static class Program
    {
        static readonly Dictionary<string, List<JObject>> Collections = new Dictionary<string, List<JObject>>();
        static readonly Dictionary<string, byte[]> Blobs = new Dictionary<string, byte[]>();
        static readonly List<JObject> Users = new List<JObject>();
        static string baseAddress;
        static long counter;

        static void Main(string[] args)
        {
            baseAddress = "http://127.0.0.1:" + args[0] + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(baseAddress);
            listener.Start();
            Console.WriteLine("listening");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Answer(context, 500, Error("KinveyInternalErrorRetry", e.Message));
                }
            }
        }

        static void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            // Segments are split before they are decoded, so an encoded '/' does not separate them.
            string path = request.RawUrl.Split('?')[0];
            string[] parts = path.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            string method = request.HttpMethod;
            MemoryStream raw = new MemoryStream();
            request.InputStream.CopyTo(raw);
            string body = Encoding.UTF8.GetString(raw.ToArray());
            Console.WriteLine(method + " " + request.RawUrl);

            if (parts[0] == "upload" && method == "PUT")
            {
                Blobs[parts[1]] = raw.ToArray();
                Answer(context, 200, null);
            }
            else if (parts[0] == "download" && method == "GET" && Blobs.ContainsKey(parts[1]))
            {
                Answer(context, 200, Blobs[parts[1]]);
            }
            else if (parts[0] == "user")
            {
                // User queries, updates and deletes are served without checking credentials, and
                // so are sign-up and login. Kinvey asks for user or app credentials on these
                // calls.
                HandleUser(context, parts, method, body);
            }
            else if (parts[0] == "rpc" && parts.Length == 4 && parts[3] == "user-password-reset-initiate" && method == "POST")
            {
                Console.WriteLine("password reset for " + parts[2]);
                Answer(context, 204, null);
            }
            else if (parts[0] == "appdata" && parts.Length >= 3)
            {
                // Appdata is read and written without credentials, and the app segment is ignored,
                // unlike Kinvey, which rejects requests that lack a valid Authorization header.
                HandleCollection(context, Collection(parts[2]), parts.Length > 3 ? parts[3] : null, method, body);
            }
            else if (parts[0] == "blob" && !Authenticated(request))
            {
                Answer(context, 401, Error("InvalidCredentials", "Invalid user credentials"));
            }
            else if (parts[0] == "blob" && method == "PUT" && parts.Length == 3)
            {
                JObject file = Parse(body);
                file["_id"] = parts[2];
                file["_filename"] = (string)file["_filename"] ?? (string)file["Filename"] ?? parts[2];
                Stamp(file);
                Collection("_blob").RemoveAll(f => (string)f["_id"] == parts[2]);
                Collection("_blob").Add(file);
                JObject answer = (JObject)file.DeepClone();
                answer["_uploadURL"] = baseAddress + "upload/" + parts[2];
                Answer(context, 201, answer);
            }
            else if (parts[0] == "blob" && method == "GET")
            {
                JArray files = new JArray(Find(Collection("_blob"), request).Select(f =>
                {
                    JObject file = (JObject)f.DeepClone();
                    file["_downloadURL"] = baseAddress + "download/" + f["_id"];
                    return file;
                }));
                Answer(context, 200, files);
            }
            else
            {
                Answer(context, 404, Error("NotFound", method + " " + path));
            }
        }

        static void HandleUser(HttpListenerContext context, string[] parts, string method, string body)
        {
            List<JObject> active = Users.Where(u => (string)u["_kmd"]["status"] != "disabled").ToList();
            if (method == "POST" && parts.Length == 2)
            {
                JObject user = Parse(body);
                if (active.Any(u => (string)u["username"] == (string)user["username"]))
                {
                    Answer(context, 409, Error("UserAlreadyExists", "This username is already taken"));
                    return;
                }
                user["_id"] = NewId();
                Stamp(user);
                Users.Add(user);
                Answer(context, 201, Public(user));
            }
            else if (method == "POST" && parts.Length == 3 && parts[2] == "login")
            {
                JObject login = Parse(body);
                JObject user = active.FirstOrDefault(u =>
                    (string)u["username"] == (string)login["username"] && (string)u["password"] == (string)login["password"]);
                if (user == null)
                    Answer(context, 401, Error("InvalidCredentials", "Invalid credentials. Please retry your request with correct credentials"));
                else
                    Answer(context, 200, Public(user));
            }
            else if (method == "GET" && parts.Length == 2)
            {
                Answer(context, 200, new JArray(Find(active, context.Request).Select(Public)));
            }
            else if ((method == "PUT" || method == "DELETE") && parts.Length == 3 && active.Any(u => (string)u["_id"] == parts[2]))
            {
                JObject user = active.First(u => (string)u["_id"] == parts[2]);
                if (method == "DELETE")
                {
                    if (context.Request.QueryString["hard"] == "true")
                        Users.Remove(user);
                    else
                        user["_kmd"]["status"] = "disabled";
                    Answer(context, 204, null);
                    return;
                }
                JObject update = Parse(body);
                // The password stays unless the update gives one.
                if (string.IsNullOrEmpty((string)update["password"]))
                    update["password"] = user["password"];
                update["_id"] = parts[2];
                Stamp(update);
                Users[Users.IndexOf(user)] = update;
                Answer(context, 200, Public(update));
            }
            else
            {
                Answer(context, 404, Error("UserNotFound", "This user does not exist for this app backend"));
            }
        }

        static void HandleCollection(HttpListenerContext context, List<JObject> collection, string id, string method, string body)
        {
            if (method == "POST" && id == null)
            {
                JObject entity = Parse(body);
                entity["_id"] = NewId();
                Stamp(entity);
                collection.Add(entity);
                Answer(context, 201, entity);
            }
            else if (method == "GET" && id == null)
            {
                Answer(context, 200, new JArray(Find(collection, context.Request)));
            }
            else if (method == "PUT" && id != null)
            {
                JObject entity = Parse(body);
                entity["_id"] = id;
                Stamp(entity);
                collection.RemoveAll(e => (string)e["_id"] == id);
                collection.Add(entity);
                Answer(context, 200, entity);
            }
            else
            {
                Answer(context, 404, Error("EntityNotFound", "This entity not found in the collection"));
            }
        }

        /// <summary>
        /// The entities that match ?query=, sorted by ?sort= and cut to ?limit=.
        /// </summary>
        static IEnumerable<JObject> Find(IEnumerable<JObject> entities, HttpListenerRequest request)
        {
            string query = request.QueryString["query"];
            JObject conditions = string.IsNullOrEmpty(query) ? new JObject() : Parse(query);
            // Only plain equalities are matched here. Kinvey's query also takes MongoDB operators
            // such as $in or $regex, which this stub compares as literal values, so such a
            // condition matches almost nothing.
            IEnumerable<JObject> found = entities.Where(e => conditions.Properties().All(c => Matches(e.SelectToken(c.Name), c.Value)));
            string sort = request.QueryString["sort"];
            if (!string.IsNullOrEmpty(sort))
            {
                foreach (JProperty key in Parse(sort).Properties().Reverse())
                {
                    Func<JObject, string> value = e => (string)e.SelectToken(key.Name);
                    // Keys compare as ordinal text, so the numbers 10 and 9 sort as "10" before
                    // "9". Kinvey orders by the value itself.
                    found = (int)key.Value < 0 ? found.OrderByDescending(value, StringComparer.Ordinal) : found.OrderBy(value, StringComparer.Ordinal);
                }
            }
            string limit = request.QueryString["limit"];
            return string.IsNullOrEmpty(limit) ? found.ToList() : found.Take(int.Parse(limit)).ToList();
        }

        /// <summary>
        /// Dates stay text, as they came.
        /// </summary>
        static JObject Parse(string json)
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                return JObject.Load(reader);
        }

        static bool Matches(JToken field, JToken wanted)
        {
            if (field is JArray array)
                return array.Any(member => JToken.DeepEquals(member, wanted));
            return JToken.DeepEquals(field ?? JValue.CreateNull(), wanted);
        }

        static bool Authenticated(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Basic "))
                return false;
            // Only Basic credentials are accepted here, while Kinvey also accepts a "Kinvey"
            // session-token header.
            string[] credentials = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(new[] { ':' }, 2);
            return Users.Any(u => (string)u["username"] == credentials[0] && (string)u["password"] == credentials[1]
                && (string)u["_kmd"]["status"] != "disabled");
        }

        static List<JObject> Collection(string name)
        {
            if (!Collections.ContainsKey(name))
                Collections[name] = new List<JObject>();
            return Collections[name];
        }

        /// <summary>
        /// Ids sort in the order they were made.
        /// </summary>
        static string NewId()
        {
            return DateTime.UtcNow.Ticks.ToString("x16") + (++counter).ToString("x8");
        }

        static void Stamp(JObject entity)
        {
            JObject kmd = entity["_kmd"] as JObject ?? new JObject();
            kmd["lmt"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'");
            entity["_kmd"] = kmd;
        }

        static JObject Public(JObject user)
        {
            JObject copy = (JObject)user.DeepClone();
            copy.Remove("password");
            return copy;
        }

        static JObject Error(string error, string description)
        {
            return new JObject { { "error", error }, { "description", description } };
        }

        static void Answer(HttpListenerContext context, int status, object content)
        {
            byte[] data = content as byte[] ?? (content == null ? new byte[0] : Encoding.UTF8.GetBytes(((JToken)content).ToString(Formatting.None)));
            context.Response.StatusCode = status;
            if (!(content is byte[]))
                context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = data.Length;
            context.Response.OutputStream.Write(data, 0, data.Length);
            context.Response.Close();
        }
    }
}
