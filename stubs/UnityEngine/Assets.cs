// Stand-in for Unity's Resources and JsonUtility. Resources.Load(name) reads the asset shipped as
// Resources/NAME.json beside the program and fills the ScriptableObject class of that name from it.
// JsonUtility serializes public and [SerializeField] fields as Unity does (enums as numbers; names
// are read too). Nested assets and art are written inline; art is a named placeholder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out var asset)) return asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == path && typeof(ScriptableObject).IsAssignableFrom(t));
            if (type == null || !File.Exists(file)) return null;
            asset = ScriptableObject.CreateInstance(type);
            asset.name = path;
            JsonUtility.FromJsonOverwrite(File.ReadAllText(file), asset);
            return loaded[path] = asset;
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) => Write(obj).ToJsonString();

        /// <summary>
        /// Here T may be a ScriptableObject, which Read makes through CreateInstance, while Unity's
        /// JsonUtility.FromJson refuses types derived from UnityEngine.Object.
        /// </summary>
        public static T FromJson<T>(string json) => (T)Read(JsonNode.Parse(json), typeof(T), null);

        public static void FromJsonOverwrite(string json, object objectToOverwrite) => Read(JsonNode.Parse(json), objectToOverwrite.GetType(), objectToOverwrite);

        private static JsonNode Write(object value)
        {
            switch (value)
            {
                case null: return null;
                case Enum e: return JsonValue.Create(Convert.ToInt64(e));
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                // An asset or component is written here as its name only, while Unity's
                // JsonUtility writes such a reference as an instance id.
                case Object o: return new JsonObject { ["name"] = o.name };
                case IList list: return new JsonArray(list.Cast<object>().Select(Write).ToArray());
            }
            if (value.GetType().IsPrimitive) return JsonValue.Create(Convert.ToInt64(value));
            var result = new JsonObject();
            foreach (var field in Cloner.SerializedFields(value.GetType())) result[field.Name] = Write(field.GetValue(value));
            return result;
        }

        private static object Read(JsonNode node, Type type, object existing)
        {
            if (node == null) return existing;
            if (type == typeof(string)) return node.GetValue<string>();
            if (type.IsEnum)
            {
                return node.GetValueKind() == System.Text.Json.JsonValueKind.String
                    ? Enum.Parse(type, node.GetValue<string>())
                    : Enum.ToObject(type, (long)node.GetValue<double>());
            }
            if (type == typeof(bool)) return node.GetValue<bool>();
            if (type.IsPrimitive) return Convert.ChangeType(node.GetValue<double>(), type);
            if (type.IsArray || typeof(IList).IsAssignableFrom(type))
            {
                var elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                var items = node.AsArray().Select(n => Read(n, elementType, null)).ToList();
                var list = type.IsArray ? (IList)Array.CreateInstance(elementType, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
                }
                return list;
            }
            var obj = existing ?? (typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Cloner.Create(type));
            if (obj is Object unityObject && node["name"] != null) unityObject.name = node["name"].GetValue<string>();
            var fields = node.AsObject();
            foreach (var field in Cloner.SerializedFields(type).Where(f => fields.ContainsKey(f.Name)))
            {
                field.SetValue(obj, Read(fields[field.Name], field.FieldType, null));
            }
            return obj;
        }
    }
}
