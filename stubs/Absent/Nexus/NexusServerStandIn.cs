// Stands for the absent Nexus web API server: it keeps what it is sent in a local folder and answers from what it holds.
// It answers at the base URL of the Nexus settings (Nexus.vars.urlServer), whatever it is; a sign-in is refused unless
// the participant was created on it (AddParticipant / AddPidParticipant).
//   <Folder>/users/<username>.json   accounts          <Folder>/pids/<pid>.json    participant IDs
//   <Folder>/tokens/<token>.json     issued tokens     <Folder>/slots/<id>.json    memory slots
//   <Folder>/sessions/<n>.json       uploaded game sessions, as received
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace RALNOFEN.NexusSpace
{
    public static class NexusServerStandIn
    {
        public struct Reply
        {
            public long Code;
            public string Text;
            public string ConnectionError;
        }

        public static string Folder => Path.Combine(Application.persistentDataPath, "NexusServer");

        // Creates a participant account; returns its record (its "id" is the participant ID)
        public static JObject AddParticipant(string username, string password, string studyId, string participantTaskId, JObject config = null)
        {
            string id = Guid.NewGuid().ToString();
            var user = new JObject
            {
                ["id"] = id,
                ["username"] = username,
                ["password"] = password,
                ["type"] = new JArray("participant"),
                ["studyId"] = studyId,
                ["participantTaskId"] = participantTaskId,
                ["participantId"] = id,
                ["config"] = config ?? new JObject()
            };
            Write("users", username, user);
            return user;
        }

        // Creates a participant ID that can sign in on its own
        public static JObject AddPidParticipant(string pid, string participantTaskId, JObject config = null)
        {
            var participant = new JObject
            {
                ["pid"] = pid,
                ["task"] = participantTaskId,
                ["config"] = config ?? new JObject()
            };
            Write("pids", pid, participant);
            return participant;
        }

        // The memory slots held, as stored: {"id", "type", "data", ...what was sent}
        public static List<JObject> Slots() => ReadAll("slots");

        // The game sessions received, in order
        public static List<JObject> Sessions() => ReadAll("sessions")
            .OrderBy(x => (int)x["number"]).Select(x => (JObject)x["received"]).ToList();

        public static Reply Answer(string method, string uri, Dictionary<string, string> header, string body)
        {
            string baseUrl = Nexus.vars.urlServer ?? "";
            if (!uri.StartsWith(baseUrl, StringComparison.Ordinal))
            {
                return new Reply { Code = 0, ConnectionError = "Cannot resolve destination host" };
            }

            string path = uri.Substring(baseUrl.Length);
            var query = new Dictionary<string, string>();
            int queryStart = path.IndexOf('?');
            if (queryStart >= 0)
            {
                foreach (string pair in path.Substring(queryStart + 1).Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] parts = pair.Split(new[] { '=' }, 2);
                    query[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
                }
                path = path.Substring(0, queryStart);
            }

            JObject sent = ParseBody(body);
            string[] segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string route = "/" + string.Join("/", segments) + "/";

            try
            {
                switch (method + " " + route)
                {
                    case "POST /authentication/login/":
                        return LoginAccount(Read("users", (string)sent?["username"]), (string)sent?["password"], (string)sent?["instance"]);
                    case "POST /authentication/pid/":
                        return LoginPid(Read("pids", (string)sent?["pid"]), (string)sent?["instance"]);
                    case "POST /authentication/token/":
                        return Refresh((string)sent?["refresh"], (string)sent?["instance"]);
                    case "GET /authentication/profile/":
                        return FromAccount(header, user => user["administered"] ?? new JArray());
                    case "GET /group/teacher_groups/":
                        return FromAccount(header, user => user["groups"] ?? new JArray());
                    case "POST /authentication/guardian_participant_task/":
                        return FromAccount(header, user => AdministeredLogin(user, (string)sent?["administered"], "id"));
                    case "POST /authentication/teacher_basic_auth/":
                        return FromAccount(header, user => AdministeredLogin(user, (string)sent?["username"], "username"));
                    case "GET /memory/slot/":
                        return Ok(200, new JArray(Slots().Where(slot => query
                            .Where(x => x.Key != "app_id" && x.Key != "api_key")
                            .All(x => Field(slot, x.Key) == x.Value))));
                    case "POST /memory/slot/":
                        return Ok(201, SaveSlot(Guid.NewGuid().ToString(), new JObject(), sent));
                }

                if (route == "/" + string.Join("/", NexusGlobalVar.saveDataEndPoint.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries)) + "/"
                    && method == "POST")
                {
                    return Ok(201, SaveSession(sent));
                }

                if (segments.Length == 3 && segments[0] == "memory" && segments[1] == "slot")
                {
                    JObject slot = Read("slots", segments[2]);
                    if (slot == null)
                    {
                        return NotFound();
                    }

                    switch (method)
                    {
                        case "GET":
                            return Ok(200, slot);
                        case "PATCH":
                            return Ok(200, SaveSlot(segments[2], slot, sent));
                        case "DELETE":
                            File.Delete(FilePath("slots", segments[2]));
                            return new Reply { Code = 204, Text = "" };
                    }
                }

                if (segments.Length == 4 && method == "GET" && segments[0] == "group" && segments[1] == "teacher_groups" && segments[3] == "participants")
                {
                    return FromAccount(header, user => ((user["groups"] as JArray) ?? new JArray())
                        .FirstOrDefault(g => (string)g["id"] == segments[2])?["participants"] ?? new JArray());
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidCastException || e is FormatException)
            {
                return new Reply { Code = 400, Text = new JObject { ["detail"] = e.Message }.ToString(Formatting.None) };
            }

            return NotFound();
        }

        private static Reply LoginAccount(JObject user, string password, string instance)
        {
            if (user == null || (string)user["password"] != password)
            {
                return new Reply { Code = 401, Text = new JObject { ["detail"] = "No active account found with the given credentials" }.ToString(Formatting.None) };
            }

            return Ok(200, LoginReply(user, instance));
        }

        private static Reply LoginPid(JObject participant, string instance)
        {
            if (participant == null)
            {
                return new Reply { Code = 404, Text = new JObject { ["detail"] = "Unknown participant ID" }.ToString(Formatting.None) };
            }

            return Ok(200, new JObject
            {
                ["task"] = participant["task"],
                ["config"] = participant["config"],
                ["instance"] = instance ?? ""
            });
        }

        private static Reply Refresh(string refreshToken, string instance)
        {
            JObject token = Read("tokens", refreshToken);
            JObject user = token != null && (string)token["kind"] == "refresh" ? Read("users", (string)token["username"]) : null;
            if (user == null)
            {
                return new Reply { Code = 401, Text = new JObject { ["detail"] = "Token is invalid or expired" }.ToString(Formatting.None) };
            }

            return Ok(200, LoginReply(user, instance));
        }

        private static JObject LoginReply(JObject user, string instance)
        {
            string accessToken = IssueToken((string)user["username"], "access");
            string refreshToken = IssueToken((string)user["username"], "refresh");
            return new JObject
            {
                ["access_token"] = accessToken,
                ["refresh_token"] = refreshToken,
                ["instance"] = instance ?? "",
                ["profile"] = new JObject { ["id"] = user["id"], ["username"] = user["username"], ["type"] = user["type"] },
                ["config"] = user["config"] ?? new JObject(),
                ["participantTaskId"] = user["participantTaskId"],
                ["studyId"] = user["studyId"],
                ["participantId"] = user["participantId"] ?? user["id"]
            };
        }

        // The login of a participant that the signed-in guardian or teacher administers
        private static JToken AdministeredLogin(JObject account, string participant, string field)
        {
            JToken administered = ((account["administered"] as JArray) ?? new JArray()).FirstOrDefault(x => (string)x[field] == participant);
            JObject user = administered == null ? null : Read("users", (string)administered["username"]);
            return user == null ? null : LoginReply(user, (string)account["instance"]);
        }

        private static Reply FromAccount(Dictionary<string, string> header, Func<JObject, JToken> answer)
        {
            header.TryGetValue("Authorization", out string authorization);
            string accessToken = authorization != null && authorization.StartsWith("Bearer ") ? authorization.Substring(7) : null;
            JObject token = Read("tokens", accessToken);
            JObject user = token != null && (string)token["kind"] == "access" ? Read("users", (string)token["username"]) : null;
            if (user == null)
            {
                return new Reply { Code = 401, Text = new JObject { ["detail"] = "Authentication credentials were not provided." }.ToString(Formatting.None) };
            }

            JToken reply = answer(user);
            return reply == null ? NotFound() : Ok(200, reply);
        }

        private static string IssueToken(string username, string kind)
        {
            string token = Guid.NewGuid().ToString("N");
            Write("tokens", token, new JObject { ["username"] = username, ["kind"] = kind });
            return token;
        }

        private static JObject SaveSlot(string id, JObject slot, JObject sent)
        {
            foreach (var property in sent ?? new JObject())
            {
                slot[property.Key] = property.Value;
            }
            slot["id"] = id;
            Write("slots", id, slot);
            return slot;
        }

        private static JObject SaveSession(JObject sent)
        {
            int number = ReadAll("sessions").Count;
            string id = Guid.NewGuid().ToString();
            Write("sessions", number.ToString("0000"), new JObject { ["number"] = number, ["id"] = id, ["received"] = sent });
            return new JObject { ["id"] = id };
        }

        // A slot's own field, or else the field of its data
        private static string Field(JObject slot, string key)
        {
            JToken value = slot[key] ?? (slot["data"] as JObject)?[key];
            return value == null || value.Type == JTokenType.Null ? null
                : value.Type == JTokenType.String ? (string)value : value.ToString(Formatting.None);
        }

        private static JObject ParseBody(string body)
        {
            if (string.IsNullOrEmpty(body))
            {
                return null;
            }

            if (body.TrimStart().StartsWith("{"))
            {
                return JObject.Parse(body);
            }

            var form = new JObject();
            foreach (string pair in body.Split('&'))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                form[Uri.UnescapeDataString(parts[0])] = parts.Length > 1 ? Uri.UnescapeDataString(parts[1]) : "";
            }
            return form;
        }

        private static Reply Ok(long code, JToken reply) => new Reply { Code = code, Text = reply.ToString(Formatting.None) };

        private static Reply NotFound() => new Reply { Code = 404, Text = new JObject { ["detail"] = "Not found." }.ToString(Formatting.None) };

        private static string FilePath(string kind, string name)
        {
            string safe = string.Concat(name.Select(c => Path.GetInvalidFileNameChars().Contains(c) || c == '.' ? '_' : c));
            return Path.Combine(Folder, kind, safe + ".json");
        }

        private static JObject Read(string kind, string name)
        {
            if (string.IsNullOrEmpty(name) || !File.Exists(FilePath(kind, name)))
            {
                return null;
            }

            return JObject.Parse(File.ReadAllText(FilePath(kind, name)));
        }

        private static List<JObject> ReadAll(string kind)
        {
            string directory = Path.Combine(Folder, kind);
            if (!Directory.Exists(directory))
            {
                return new List<JObject>();
            }

            return Directory.GetFiles(directory, "*.json").OrderBy(x => x, StringComparer.Ordinal)
                .Select(x => JObject.Parse(File.ReadAllText(x))).ToList();
        }

        private static void Write(string kind, string name, JObject value)
        {
            Directory.CreateDirectory(Path.Combine(Folder, kind));
            File.WriteAllText(FilePath(kind, name), value.ToString(Formatting.Indented));
        }
    }
}
