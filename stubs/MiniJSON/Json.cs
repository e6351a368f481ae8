// Stand-in for MiniJSON (namespace MiniJSON, static class Json), the small JSON reader/writer the
// game uses for server answers and the level save strings. Parsing and writing are handed to
// Newtonsoft.Json; values come back in MiniJSON's shapes: Dictionary<string, object> for objects,
// List<object> for arrays, long for integers, double for other numbers, string, bool and null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
    public static class Json
    {
        /// <summary>Parses a JSON text; null when the text is null, empty or not valid JSON.</summary>
        public static object Deserialize(string json)
        {
            if (string.IsNullOrEmpty(json)) return null;
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)))
                {
                    reader.DateParseHandling = DateParseHandling.None;
                    reader.FloatParseHandling = FloatParseHandling.Double;
                    var token = JToken.ReadFrom(reader);
                    if (reader.Read()) return null; // text after the value
                    return ToPlain(token);
                }
            }
            catch (JsonException) { return null; }
        }

        private static object ToPlain(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (var p in (JObject)token) dict[p.Key] = ToPlain(p.Value);
                    return dict;
                case JTokenType.Array:
                    var list = new List<object>();
                    foreach (var item in (JArray)token) list.Add(ToPlain(item));
                    return list;
                case JTokenType.Integer:
                    var v = ((JValue)token).Value;
                    return v is System.Numerics.BigInteger big ? (object)(double)big : Convert.ToInt64(v, CultureInfo.InvariantCulture);
                case JTokenType.Float: return Convert.ToDouble(((JValue)token).Value, CultureInfo.InvariantCulture);
                case JTokenType.String: return (string)((JValue)token).Value;
                case JTokenType.Boolean: return (bool)((JValue)token).Value;
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                default: return token.ToString();
            }
        }

        /// <summary>Writes dictionaries (keys as text), lists and arrays, strings, numbers, bools
        /// and null as compact JSON; any other value is written as its ToString() text.</summary>
        public static string Serialize(object obj)
        {
            return ToToken(obj).ToString(Formatting.None);
        }

        private static JToken ToToken(object value)
        {
            switch (value)
            {
                case null: return JValue.CreateNull();
                case string s: return new JValue(s);
                case char c: return new JValue(c.ToString());
                case bool b: return new JValue(b);
                case IDictionary dict:
                    var obj = new JObject();
                    foreach (DictionaryEntry e in dict) obj[e.Key.ToString()] = ToToken(e.Value);
                    return obj;
                case IEnumerable items:
                    var arr = new JArray();
                    foreach (var item in items) arr.Add(ToToken(item));
                    return arr;
                case float f: return new JValue(f);
                case double d: return new JValue(d);
                case decimal m: return new JValue(m);
                case ulong u: return new JValue(u);
                case sbyte _: case byte _: case short _: case ushort _: case int _: case uint _: case long _:
                    return new JValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                default: return new JValue(value.ToString());
            }
        }
    }
}
