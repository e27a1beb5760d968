// Stand-in for the game's servers: an HttpListener on http://127.0.0.1:PORT/ with a JSON tree kept
// in memory. Leaderboard (Firebase-like REST): POST /users.json, GET /users.json?orderBy=..[&equalTo=..]
// [&limitToLast=N], GET and PATCH /users/KEY.json; country look-up: GET /json;
// analytics: POST /bulk (each command printed). Every request is logged as "METHOD path".
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public static class ServerStandIn {
    public static HttpListener Start(int port, string country, TextWriter log) {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Store store = new Store(country, TextWriter.Synchronized(log ?? TextWriter.Null));
        Thread thread = new Thread(() => store.Serve(listener));
        thread.IsBackground = true;
        thread.Name = "server stand-in " + port;
        thread.Start();
        return listener;
    }

    class Store {
        static readonly JsonSerializerOptions writeOptions = new JsonSerializerOptions {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        /// <summary>
        /// Held only in memory: each Start begins with no users, and every record is gone when the
        /// process ends, whereas a Firebase database keeps them.
        /// </summary>
        readonly JsonObject users = new JsonObject();
        readonly string country;
        readonly TextWriter log;
        readonly Random random = new Random();
        int counter;

        public Store(string country, TextWriter log) {
            this.country = string.IsNullOrEmpty(country) ? "CZ" : country.ToUpperInvariant();
            this.log = log;
        }

        public void Serve(HttpListener listener) {
            while (listener.IsListening) {
                HttpListenerContext context;
                try {
                    context = listener.GetContext();
                } catch (Exception) {
                    return; // stopped
                }
                try {
                    Handle(context);
                } catch (Exception) {
                    // The client went away; keep serving.
                }
            }
        }

        void Handle(HttpListenerContext context) {
            HttpListenerRequest request = context.Request;
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8)) {
                body = reader.ReadToEnd();
            }
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            int status = 200;
            string answer;
            lock (this) {
                Log(request.HttpMethod + " " + Uri.UnescapeDataString(request.Url.PathAndQuery));
                try {
                    answer = Answer(request.HttpMethod, path, request.QueryString, body, ref status);
                } catch (Exception e) {
                    status = 500;
                    answer = Error(e.Message);
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        string Answer(string method, string path, NameValueCollection query, string body, ref int status) {
            if (method == "GET" && path == "/json") {
                // Always the configured code, whatever address the request comes from; a real
                // look-up answers by the caller's address.
                return Write(new JsonObject { ["countryCode"] = country });
            }
            if (method == "POST" && path == "/bulk") {
                return Bulk(body, ref status);
            }
            if (path == "/users.json") {
                if (method == "GET") {
                    return Query(query, ref status);
                }
                if (method == "POST") {
                    return Push(body, ref status);
                }
            }
            if (path.StartsWith("/users/") && path.EndsWith(".json") && path.Length > "/users/.json".Length) {
                string key = path.Substring("/users/".Length, path.Length - "/users/.json".Length);
                if (key.IndexOf('/') < 0) {
                    if (method == "GET") {
                        return Write(users[key]);
                    }
                    if (method == "PATCH") {
                        return Patch(key, body, ref status);
                    }
                }
            }
            // Only the routes above are served: PUT, DELETE, the root and paths below a record,
            // such as /users/KEY/score.json, get 404 here, though Firebase's REST API serves them.
            status = 404;
            return Error("not found: " + method + " " + path);
        }

        // POST /users.json: stores the record under a new key, answers {"name": KEY}.
        string Push(string body, ref int status) {
            JsonNode record = Parse(body);
            if (record == null) {
                status = 400;
                return Error("Invalid data; couldn't parse JSON object");
            }
            counter++;
            // A key is "-N", the counter in four digits and eight random characters, e.g. "-N0003"
            // plus eight letters, 14 characters against the 20 of a Firebase push id; keys sort by
            // ordinal in creation order while the counter stays under 10000.
            StringBuilder key = new StringBuilder("-N" + counter.ToString("D4"));
            const string letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            for (int i = 0; i < 8; i++) {
                key.Append(letters[random.Next(letters.Length)]);
            }
            users[key.ToString()] = record;
            return Write(new JsonObject { ["name"] = key.ToString() });
        }

        // PATCH /users/KEY.json: merges the body's members into the record, making the record if
        // missing; answers the record.
        string Patch(string key, string body, ref int status) {
            JsonObject changes = Parse(body) as JsonObject;
            if (changes == null) {
                status = 400;
                return Error("Invalid data; couldn't parse JSON object");
            }
            JsonObject record = users[key] as JsonObject;
            if (record == null) {
                record = new JsonObject();
                users[key] = record;
            }
            foreach (KeyValuePair<string, JsonNode> change in changes) {
                // A null member is stored as a JSON null, and a name holding '/' as one literal
                // member; Firebase's PATCH deletes the child for null and treats such names as
                // paths.
                record[change.Key] = change.Value?.DeepClone();
            }
            return Write(record);
        }

        // GET /users.json: the records orderBy / equalTo / limitToLast pick (ordered as Firebase
        // orders them; the answer is an object, so clients sort).
        string Query(NameValueCollection query, ref int status) {
            string orderBy = null;
            JsonNode equalTo = null;
            bool hasEqualTo = false;
            int limitToLast = -1;
            foreach (string name in query.AllKeys) {
                string value = query[name];
                if (name == "orderBy") {
                    JsonValue parsed = Parse(value) as JsonValue;
                    if (parsed == null || parsed.GetValueKind() != JsonValueKind.String) {
                        status = 400;
                        return Error("orderBy must be a valid JSON encoded path");
                    }
                    orderBy = parsed.GetValue<string>();
                } else if (name == "equalTo") {
                    equalTo = Parse(value);
                    hasEqualTo = true;
                    if ((equalTo == null && value != "null") || equalTo is JsonObject || equalTo is JsonArray) {
                        status = 400;
                        return Error("equalTo must be a valid JSON value");
                    }
                } else if (name == "limitToLast" && int.TryParse(value, out limitToLast) && limitToLast > 0) {
                } else {
                    status = 400;
                    return Error("bad query parameter: " + name + "=" + value);
                }
            }
            if (orderBy == null) {
                status = 400;
                return Error("orderBy must be defined");
            }
            List<KeyValuePair<string, JsonNode>> picked = new List<KeyValuePair<string, JsonNode>>();
            foreach (KeyValuePair<string, JsonNode> entry in users) {
                JsonNode child = Child(entry, orderBy);
                if (!hasEqualTo || Compare(child, equalTo) == 0) {
                    picked.Add(entry);
                }
            }
            picked.Sort((a, b) => {
                int order = Compare(Child(a, orderBy), Child(b, orderBy));
                return order != 0 ? order : string.CompareOrdinal(a.Key, b.Key);
            });
            if (limitToLast > 0 && picked.Count > limitToLast) {
                picked.RemoveRange(0, picked.Count - limitToLast);
            }
            JsonObject result = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> entry in picked) {
                result[entry.Key] = entry.Value == null ? null : entry.Value.DeepClone();
            }
            return Write(result);
        }

        static JsonNode Child(KeyValuePair<string, JsonNode> entry, string orderBy) {
            if (orderBy == "$key") {
                return JsonValue.Create(entry.Key);
            }
            // orderBy names one member of the record as it stands; "$value", "$priority" and
            // nested paths such as "a/b" find no member, so every record ranks as null and only
            // the key orders them.
            JsonObject record = entry.Value as JsonObject;
            return record == null ? null : record[orderBy];
        }

        // Firebase's order: missing/null, false, true, numbers, strings, objects.
        static int Compare(JsonNode a, JsonNode b) {
            int rankA = Rank(a);
            int rankB = Rank(b);
            if (rankA != rankB) {
                return rankA.CompareTo(rankB);
            }
            if (rankA == 3) {
                return a.GetValue<double>().CompareTo(b.GetValue<double>());
            }
            if (rankA == 4) {
                return string.CompareOrdinal(a.GetValue<string>(), b.GetValue<string>());
            }
            return 0;
        }

        static int Rank(JsonNode node) {
            switch (node == null ? JsonValueKind.Null : node.GetValueKind()) {
                case JsonValueKind.Null: return 0;
                case JsonValueKind.False: return 1;
                case JsonValueKind.True: return 2;
                case JsonValueKind.Number: return 3;
                case JsonValueKind.String: return 4;
                default: return 5;
            }
        }

        // POST /bulk: prints "event <type> <properties>" or "customer <properties>" per command.
        string Bulk(string body, ref int status) {
            JsonObject batch = Parse(body) as JsonObject;
            JsonArray commands = batch == null ? null : batch["commands"] as JsonArray;
            if (commands == null) {
                status = 400;
                return Error("expected {\"commands\": [...]}");
            }
            JsonArray results = new JsonArray();
            foreach (JsonNode command in commands) {
                JsonObject data = command == null ? null : command["data"] as JsonObject;
                string name = data == null ? null : Text(command["name"]);
                string properties = data == null || data["properties"] == null ? "{}" : Write(data["properties"]);
                if (name == "crm/events") {
                    Log("event " + Text(data["type"]) + " " + properties);
                    results.Add(new JsonObject { ["status"] = "ok" });
                } else if (name == "crm/customers") {
                    Log("customer " + properties);
                    results.Add(new JsonObject { ["status"] = "ok" });
                } else {
                    results.Add(new JsonObject { ["status"] = "error", ["errors"] = new JsonArray("unknown command") });
                }
            }
            return Write(new JsonObject { ["results"] = results });
        }

        static string Text(JsonNode node) {
            JsonValue value = node as JsonValue;
            return value != null && value.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : Write(node);
        }

        static JsonNode Parse(string json) {
            try {
                return JsonNode.Parse(json);
            } catch (Exception) {
                return null;
            }
        }

        static string Write(JsonNode node) {
            return node == null ? "null" : node.ToJsonString(writeOptions);
        }

        static string Error(string message) {
            return Write(new JsonObject { ["error"] = message });
        }

        void Log(string line) {
            log.WriteLine(line);
            log.Flush();
        }
    }
}
