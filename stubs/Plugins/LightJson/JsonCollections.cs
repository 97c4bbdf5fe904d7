// Stand-in for the LightJson plug-in: JSON objects (insertion-ordered) and arrays.
using System.Collections;
using System.Collections.Generic;

namespace LightJson
{
    public class JsonObject : IEnumerable<KeyValuePair<string, JsonValue>>
    {
        readonly Dictionary<string, JsonValue> properties = new Dictionary<string, JsonValue>();

        public int Count => properties.Count;

        public JsonValue this[string key]
        {
            get => properties.TryGetValue(key, out var v) ? v : JsonValue.Null;
            set => properties[key] = value;
        }

        public JsonObject Add(string key, JsonValue value)
        {
            properties[key] = value;
            return this;
        }

        public bool ContainsKey(string key) => properties.ContainsKey(key);
        public JsonValue Get(string key) => Get(key, JsonValue.Null);
        public JsonValue Get(string key, JsonValue defaultValue) => properties.TryGetValue(key, out var v) ? v : defaultValue;

        public IEnumerator<KeyValuePair<string, JsonValue>> GetEnumerator() => properties.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => JsonText.Write(this, false);
        public string ToString(bool pretty) => JsonText.Write(this, pretty);
    }

    public class JsonArray : IEnumerable<JsonValue>
    {
        readonly List<JsonValue> items;

        public JsonArray() { items = new List<JsonValue>(); }
        public JsonArray(params JsonValue[] values) { items = new List<JsonValue>(values); }

        public int Count => items.Count;

        public JsonValue this[int index] => index >= 0 && index < items.Count ? items[index] : JsonValue.Null;

        public JsonArray Add(JsonValue value) { items.Add(value); return this; }

        public IEnumerator<JsonValue> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => JsonText.Write(this, false);
    }
}
