/*
 * Converts values between the types of parameter fields, script variables and JSON. Convert is the
 * shared core: ToJson and FromJson fall back on it, and Script.ExecuteFunction<T> uses it to
 * coerce a script's return value. Numbers and strings go through System.Convert with the invariant
 * culture, so "2.5" reads as 2.5 whatever the machine's locale is. Enums travel as integers in
 * JSON and in ints, and they are parsed by name when given as a string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using LightJson;

namespace RALNOFEN.Parameters
{
    // Conversions of parameter and script-variable values between types and to and from JSON
    internal static class ParameterValues
    {
        public static object Convert(object value, Type type)
        {
            if (value == null)
            {
                // Null becomes the type's default, so a missing value reads as 0 or false for
                // value types and as null for others.
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                // An enum name is matched ignoring case; a number of any width goes through Int64
                // before it becomes the enum value.
                return value is string name
                    ? Enum.Parse(type, name, true)
                    : Enum.ToObject(type, System.Convert.ToInt64(value, CultureInfo.InvariantCulture));
            }
            if (value is Enum && type != typeof(string))
            {
                // An enum going to a number is unwrapped to its integer first, so an enum field
                // can set an int or double variable.
                value = System.Convert.ToInt64(value, CultureInfo.InvariantCulture);
            }
            // Going to an integer rounds to the nearest value, so 3.7 becomes 4.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        public static JsonValue ToJson(object value)
        {
            switch (value)
            {
                case null:
                    return JsonValue.Null;
                case bool b:
                    return b;
                case string s:
                    return s;
                case Enum e:
                    // This case comes before int and IEnumerable so that enums are saved as their
                    // integer value.
                    return System.Convert.ToInt32(e, CultureInfo.InvariantCulture);
                case int i:
                    return i;
                case JsonValue json:
                    return json;
                case JsonObject jsonObject:
                    return jsonObject;
                case JsonArray jsonArray:
                    return jsonArray;
                case IPropertyGroup group:
                    return group.Internal_GetSerializedData();
                case double _:
                case float _:
                case long _:
                case short _:
                case byte _:
                case uint _:
                case decimal _:
                    // Every other numeric type is widened to a JSON double.
                    return System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
                // Strings, JSON containers and groups are matched above, so a string is never
                // written as an array of characters.
                case IEnumerable list:
                    var array = new JsonArray();
                    foreach (object item in list)
                    {
                        array.Add(ToJson(item));
                    }
                    return array;
                default:
                    return value.ToString();
            }
        }

        public static object FromJson(JsonValue json, Type type)
        {
            if (json.IsNull)
            {
                return Convert(null, type);
            }
            if (type == typeof(bool))
            {
                return json.AsBoolean;
            }
            if (type == typeof(string))
            {
                // A non-string JSON value is kept as its JSON text.
                return json.IsString ? json.AsString : json.ToString();
            }
            if (type.IsEnum)
            {
                return json.IsString ? Convert(json.AsString, type) : Enum.ToObject(type, json.AsInteger);
            }
            // Only a JSON array fills a List<T>, item by item through this method.
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && json.IsJsonArray)
            {
                Type itemType = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonValue item in json.AsJsonArray)
                {
                    list.Add(FromJson(item, itemType));
                }
                return list;
            }
            // JSON numbers arrive as doubles; JSON 3 read into an int gives 3 through Convert.
            return Convert(json.IsString ? json.AsString : json.AsNumber, type);
        }
    }
}
