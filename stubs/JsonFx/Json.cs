// Replacement for JsonFx.Json 1.x (JsonReader/JsonWriter) that hands the parsing and writing on to
// Newtonsoft.Json and gives the results JsonFx's types: objects as Dictionary<string, object>, whole numbers
// as int (long when larger), other numbers as double, arrays whose items share one type as typed arrays
// (int[], double[], string[], bool[], Dictionary<string, object>[]), other and empty arrays as object[].
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace JsonFx.Json
{
    public static class JsonReader
    {
        public static T Deserialize<T>(string value)
        {
            if (typeof(T) == typeof(object) || typeof(T).IsInterface)
            {
                var settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };
                JToken token = JsonConvert.DeserializeObject<JToken>(value, settings);
                return (T)Convert(token);
            }
            return JsonConvert.DeserializeObject<T>(value);
        }

        static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JProperty p in ((JObject)token).Properties()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JTokenType.Array:
                    return ConvertArray((JArray)token);
                case JTokenType.Integer:
                    long l = token.Value<long>();
                    return l >= int.MinValue && l <= int.MaxValue ? (object)(int)l : l;
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.String:
                    return token.Value<string>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                default:
                    return null;
            }
        }

        static object ConvertArray(JArray array)
        {
            var items = new List<object>();
            foreach (JToken item in array) items.Add(Convert(item));
            Type common = null;
            foreach (object item in items)
            {
                Type t = item == null ? null : item.GetType();
                if (t == null || (common != null && common != t)) { common = null; break; }
                common = t;
            }
            if (common == null || items.Count == 0) return items.ToArray();
            Array typed = Array.CreateInstance(common, items.Count);
            for (int i = 0; i < items.Count; i++) typed.SetValue(items[i], i);
            return typed;
        }
    }

    public static class JsonWriter
    {
        public static string Serialize(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
