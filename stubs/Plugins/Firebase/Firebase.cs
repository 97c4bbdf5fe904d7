// Stand-in for the SimpleFirebaseUnity plug-in: a database reference answered on the next frame (no network) from a tree on
// this machine, which the server keeps in Firebase.json under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using SimpleFirebaseUnity.MiniJSON;

namespace SimpleFirebaseUnity
{
    public class Firebase
    {
        public Action<Firebase, DataSnapshot> OnGetSuccess;
        public Action<Firebase, FirebaseError> OnGetFailed;
        public Action<Firebase, DataSnapshot> OnUpdateSuccess;
        public Action<Firebase, FirebaseError> OnUpdateFailed;
        public Action<Firebase, DataSnapshot> OnPushSuccess;
        public Action<Firebase, FirebaseError> OnPushFailed;

        readonly Dictionary<string, Firebase> children = new Dictionary<string, Firebase>();

        Firebase(string host, string fullKey)
        {
            Host = host;
            FullKey = fullKey;
            int slash = fullKey.LastIndexOf('/');
            Key = slash < 0 ? fullKey : fullKey.Substring(slash + 1);
        }

        public string Host { get; }
        public string Key { get; }
        public string FullKey { get; }

        public static Firebase CreateNew(string host, string credential = "")
        {
            return new Firebase(host, "");
        }

        // The same child reference is handed out again unless a new one is asked for.
        public Firebase Child(string path, bool isNew = false)
        {
            path = path.Trim('/');
            if (!isNew && children.TryGetValue(path, out var child)) return child;
            child = new Firebase(Host, FullKey.Length == 0 ? path : FullKey + "/" + path);
            if (!isNew) children[path] = child;
            return child;
        }

        public void GetValue(string param = "")
        {
            UnityStandIn.FirebaseStandIn.Request(s => OnGetSuccess?.Invoke(this, s), e => OnGetFailed?.Invoke(this, e), () => UnityStandIn.FirebaseStandIn.GetJson(Host, FullKey));
        }

        // Each key of the value replaces that child of this node.
        public void UpdateValue(object value, string param = "")
        {
            UnityStandIn.FirebaseStandIn.Request(s => OnUpdateSuccess?.Invoke(this, s), e => OnUpdateFailed?.Invoke(this, e), () =>
            {
                var d = UnityStandIn.FirebaseStandIn.Copy(value) as Dictionary<string, object>;
                if (d == null) throw new FirebaseError(HttpStatusCode.BadRequest, "Invalid data; couldn't parse JSON object.");
                foreach (var kv in d) UnityStandIn.FirebaseStandIn.Set(Host, FullKey + "/" + kv.Key, kv.Value);
                return Json.Serialize(d);
            });
        }

        // Stores the value under a new time-ordered key; the answer names that key.
        public void Push(object value, string param = "")
        {
            UnityStandIn.FirebaseStandIn.Request(s => OnPushSuccess?.Invoke(this, s), e => OnPushFailed?.Invoke(this, e), () =>
            {
                string key = UnityStandIn.FirebaseStandIn.NewPushKey();
                UnityStandIn.FirebaseStandIn.Set(Host, FullKey + "/" + key, UnityStandIn.FirebaseStandIn.Copy(value));
                return Json.Serialize(new Dictionary<string, object> { { "name", key } });
            });
        }
    }

    public class DataSnapshot
    {
        readonly object value;

        public DataSnapshot(string json)
        {
            RawJson = json;
            value = Json.Deserialize(json);
        }

        public string RawJson { get; }

        public T Value<T>()
        {
            return value is T t ? t : default(T);
        }
    }

    public class FirebaseError : Exception
    {
        internal FirebaseError(HttpStatusCode status, string message) : base(message) { Status = status; }

        public HttpStatusCode Status { get; }

        public override string ToString() { return (int)Status + " " + Status + ": " + Message; }
    }
}

namespace UnityStandIn
{
    using SimpleFirebaseUnity;

    // The Firebase server on this machine: its trees (one per host), kept as {host: tree} in FilePath, which seeds them
    // (example/Firebase.json holds a user); and test hooks: forced failures.
    public static class FirebaseStandIn
    {
        static Dictionary<string, Dictionary<string, object>> trees;
        static readonly List<(int frame, Action answer)> queue = new List<(int, Action)>();
        static bool hooked;
        static long lastPushTime;
        static int pushCounter;

        // The next N requests fail with FailStatus instead of touching the tree.
        public static int FailNext;
        public static HttpStatusCode FailStatus = HttpStatusCode.ServiceUnavailable;

        // Requests answered so far (successes and failures).
        public static int Answered { get; private set; }

        public static int Pending { get { return queue.Count; } }

        public static string FilePath => Path.Combine(UnityEngine.Application.persistentDataPath, "Firebase.json");

        // Forgets the trees held in memory (they are read again from FilePath) and the requests.
        public static void Reset()
        {
            trees = null;
            queue.Clear();
            FailNext = 0;
            Answered = 0;
        }

        // The node at the path as JSON ("null" when absent).
        public static string GetJson(string host, string path)
        {
            return Json.Serialize(Get(host, path));
        }

        // A copy of the node at the path: Dictionary<string, object>, List<object>, string, long, double, bool or null.
        public static object Get(string host, string path)
        {
            object node = Tree(host);
            foreach (var seg in Split(path))
            {
                if (!(node is Dictionary<string, object> d) || !d.TryGetValue(seg, out node)) return null;
            }
            return Copy(node);
        }

        // Writes (or, with null, removes) the node at the path; the value is stored as its JSON copy.
        public static void Set(string host, string path, object value)
        {
            var segs = Split(path);
            value = Copy(value);
            if (segs.Length == 0)
            {
                Trees()[host ?? ""] = value as Dictionary<string, object> ?? new Dictionary<string, object>();
                Save();
                return;
            }
            var d = Tree(host);
            for (int i = 0; i < segs.Length - 1; i++)
            {
                if (!(d.TryGetValue(segs[i], out var next) && next is Dictionary<string, object> nd))
                {
                    if (value == null) return;
                    nd = new Dictionary<string, object>();
                    d[segs[i]] = nd;
                }
                d = nd;
            }
            if (value == null) d.Remove(segs[segs.Length - 1]);
            else d[segs[segs.Length - 1]] = value;
            Prune(host);
            Save();
        }

        internal static object Copy(object value)
        {
            return Json.Deserialize(Json.Serialize(value));
        }

        // Firebase-style push key: 8 characters of milliseconds, then a counter, in an alphabet that sorts in time order.
        internal static string NewPushKey()
        {
            const string chars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            if (now <= lastPushTime) now = lastPushTime;
            pushCounter = now == lastPushTime ? pushCounter + 1 : 0;
            lastPushTime = now;
            var k = new char[20];
            for (int i = 7; i >= 0; i--) { k[i] = chars[(int)(now % 64)]; now /= 64; }
            long n = pushCounter;
            for (int i = 19; i >= 8; i--) { k[i] = chars[(int)(n % 64)]; n /= 64; }
            return new string(k);
        }

        // The request is answered on the next frame of the stand-in engine.
        internal static void Request(Action<DataSnapshot> ok, Action<FirebaseError> failed, Func<string> work)
        {
            if (!hooked)
            {
                hooked = true;
                Engine.FrameTick += Flush;
                Engine.Resetting += queue.Clear;
            }
            queue.Add((Engine.Frame, () =>
            {
                Answered++;
                FirebaseError error = null;
                string json = null;
                if (FailNext > 0)
                {
                    FailNext--;
                    error = new FirebaseError(FailStatus, "The stand-in was asked to fail this request.");
                }
                else
                {
                    try { json = work(); }
                    catch (FirebaseError e) { error = e; }
                }
                if (error != null) failed(error);
                else ok(new DataSnapshot(json));
            }));
        }

        static void Flush()
        {
            var due = queue.FindAll(q => q.frame < Engine.Frame);
            if (due.Count == 0) return;
            queue.RemoveAll(q => q.frame < Engine.Frame);
            foreach (var q in due) q.answer();
        }

        static Dictionary<string, Dictionary<string, object>> Trees()
        {
            if (trees != null) return trees;
            trees = new Dictionary<string, Dictionary<string, object>>();
            if (File.Exists(FilePath) && Json.Deserialize(File.ReadAllText(FilePath)) is Dictionary<string, object> hosts)
                foreach (var kv in hosts) trees[kv.Key] = kv.Value as Dictionary<string, object> ?? new Dictionary<string, object>();
            return trees;
        }

        static void Save()
        {
            File.WriteAllText(FilePath, Json.Serialize(trees));
        }

        static Dictionary<string, object> Tree(string host)
        {
            if (!Trees().TryGetValue(host ?? "", out var t)) trees[host ?? ""] = t = new Dictionary<string, object>();
            return t;
        }

        static string[] Split(string path)
        {
            return (path ?? "").Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        // Empty objects vanish, as in Firebase.
        static void Prune(string host)
        {
            PruneNode(Tree(host));
        }

        static bool PruneNode(Dictionary<string, object> d)
        {
            foreach (var k in new List<string>(d.Keys))
                if (d[k] is Dictionary<string, object> c && PruneNode(c)) d.Remove(k);
            return d.Count == 0;
        }
    }
}
