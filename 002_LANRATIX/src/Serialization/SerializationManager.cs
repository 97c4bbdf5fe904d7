using System;
using ACT.WordList;
using LightJson;
using Study;
using UnityEngine;

namespace Serialization
{
    // The names under which enum values are saved
    public static class SerializationManager
    {
        public static string ToSerializationString(SessionElementType type)
        {
            return type.ToString();
        }

        // A session element type saved by name (or by number); MAX if it is none
        public static SessionElementType ParseSessionElementType(JsonValue value)
        {
            if (value.IsString && Enum.TryParse(value.AsString, out SessionElementType type) && Enum.IsDefined(typeof(SessionElementType), type))
            {
                return type;
            }
            if (value.IsInteger && Enum.IsDefined(typeof(SessionElementType), value.AsInteger))
            {
                return (SessionElementType)value.AsInteger;
            }
            Debug.LogError($"Unknown session element type: {value}");
            return SessionElementType.MAX;
        }

        // A word order saved by name; an empty one is the first order
        public static WordOrderType ParseWordOrderType(string value)
        {
            return ParseEnum(value, WordOrderType.Order1, "word order");
        }

        // A recognition word order saved by name; an empty one is the first order
        public static RecognitionWordOrderType ParseRecognitionWordOrderType(string value)
        {
            return ParseEnum(value, RecognitionWordOrderType.Order1, "recognition word order");
        }

        private static T ParseEnum<T>(string value, T first, string what) where T : struct, Enum
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return first;
            }
            if (Enum.TryParse(value.Trim(), true, out T parsed) && Enum.IsDefined(typeof(T), parsed))
            {
                return parsed;
            }
            Debug.LogError($"Unknown {what}: {value}");
            return first;
        }
    }
}
