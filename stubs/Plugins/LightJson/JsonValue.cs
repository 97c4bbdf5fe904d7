// Stand-in for the LightJson plug-in: the JSON value (null, boolean, number, string, object, array).
using System;
using System.Globalization;

namespace LightJson
{
    internal enum JsonValueType { Null, Boolean, Number, String, Object, Array }

    public readonly struct JsonValue : IEquatable<JsonValue>
    {
        public static readonly JsonValue Null = default;

        readonly JsonValueType type;
        readonly double number;
        readonly object reference;

        JsonValue(JsonValueType type, double number, object reference)
        {
            this.type = reference == null && (type == JsonValueType.String || type == JsonValueType.Object || type == JsonValueType.Array) ? JsonValueType.Null : type;
            this.number = number;
            this.reference = reference;
        }

        internal JsonValueType Type => type;
        public bool IsNull => type == JsonValueType.Null;
        public bool IsInteger => type == JsonValueType.Number && number == Math.Floor(number) && number >= int.MinValue && number <= int.MaxValue;
        public bool IsString => type == JsonValueType.String;
        public bool IsJsonObject => type == JsonValueType.Object;
        public bool IsJsonArray => type == JsonValueType.Array;

        /// <summary>
        /// A string is true only when it reads true, ignoring case, and an object or array is
        /// false; LightJson takes any non-empty string and any object or array as true.
        /// </summary>
        public bool AsBoolean => type == JsonValueType.Boolean ? number != 0 : type == JsonValueType.Number ? number != 0 : type == JsonValueType.String && string.Equals((string)reference, "true", StringComparison.OrdinalIgnoreCase);
        public double AsNumber => type == JsonValueType.Number || type == JsonValueType.Boolean ? number
            : type == JsonValueType.String && double.TryParse((string)reference, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0;
        public int AsInteger => (int)AsNumber;
        // The text of a string; any other value as JSON text (null stays null).
        public string AsString => type == JsonValueType.String ? (string)reference : IsNull ? null : JsonText.Write(this, false);
        public JsonObject AsJsonObject => reference as JsonObject;
        public JsonArray AsJsonArray => reference as JsonArray;

        public static implicit operator JsonValue(bool value) => new JsonValue(JsonValueType.Boolean, value ? 1 : 0, null);
        public static implicit operator JsonValue(int value) => new JsonValue(JsonValueType.Number, value, null);
        public static implicit operator JsonValue(double value) => new JsonValue(JsonValueType.Number, value, null);
        public static implicit operator JsonValue(string value) => new JsonValue(JsonValueType.String, 0, value);
        public static implicit operator JsonValue(JsonObject value) => new JsonValue(JsonValueType.Object, 0, value);
        public static implicit operator JsonValue(JsonArray value) => new JsonValue(JsonValueType.Array, 0, value);

        public static implicit operator bool(JsonValue value) => value.AsBoolean;
        public static explicit operator int(JsonValue value) => value.AsInteger;
        public static explicit operator float(JsonValue value) => (float)value.AsNumber;
        public static implicit operator string(JsonValue value) => value.AsString;
        public static implicit operator JsonObject(JsonValue value) => value.AsJsonObject;
        public static implicit operator JsonArray(JsonValue value) => value.AsJsonArray;

        public bool Equals(JsonValue other) => type == other.type && number.Equals(other.number) && Equals(reference, other.reference);
        public override bool Equals(object obj) => obj is JsonValue v ? Equals(v) : obj == null && IsNull;
        public override int GetHashCode() => HashCode.Combine(type, number, reference);
        public static bool operator ==(JsonValue a, JsonValue b) => a.Equals(b);
        public static bool operator !=(JsonValue a, JsonValue b) => !a.Equals(b);

        internal object Reference => reference;
        internal double Number => number;

        public override string ToString() => JsonText.Write(this, false);
    }
}
