using System;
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
    }
}
