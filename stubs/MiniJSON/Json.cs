// Stand-in for the MiniJSON parser: Serialize and Deserialize with its object model (objects as
// Dictionary<string, object>, arrays as List<object>, integers as long, other numbers as double),
// handing the parsing and writing on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace DRAVATRO.MiniJSON
{
    public static class Json
    {
        /// <summary>The value of a JSON text, or null when the text is not JSON.</summary>
        public static object Deserialize(string json)
        {
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json)) return ToObject(doc.RootElement);
            }
            catch (JsonException) { return null; }
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> d = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = ToObject(p.Value);
                    return d;
                case JsonValueKind.Array:
                    List<object> l = new List<object>();
                    foreach (JsonElement i in e.EnumerateArray()) l.Add(ToObject(i));
                    return l;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    long n;
                    return e.TryGetInt64(out n) ? (object)n : e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }

        /// <summary>The JSON text of dictionaries, lists, strings, numbers, booleans and null.</summary>
        public static string Serialize(object obj)
        {
            using (MemoryStream s = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(s)) Write(w, obj);
                return Encoding.UTF8.GetString(s.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object v)
        {
            if (v == null) w.WriteNullValue();
            else if (v is string) w.WriteStringValue((string)v);
            else if (v is bool) w.WriteBooleanValue((bool)v);
            else if (v is IDictionary)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry p in (IDictionary)v) { w.WritePropertyName(p.Key.ToString()); Write(w, p.Value); }
                w.WriteEndObject();
            }
            else if (v is IEnumerable)
            {
                w.WriteStartArray();
                foreach (object i in (IEnumerable)v) Write(w, i);
                w.WriteEndArray();
            }
            else if (v is char) w.WriteStringValue(v.ToString());
            else if (v is float || v is double || v is decimal) w.WriteNumberValue(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            else if (v is IConvertible && !(v is Enum)) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else w.WriteStringValue(v.ToString());
        }
    }
}
