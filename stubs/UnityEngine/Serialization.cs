// Stand-in for Unity's serializer: which fields it keeps (public or [SerializeField], of
// serializable types), JsonUtility (handing on to Newtonsoft.Json), the copy that Instantiate makes,
// the "never null" rule for serialized fields, and the asset loader behind Resources/Addressables
// (data assets are JSON files in the output's Data folder; prefabs and art are blank placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    internal static class Serializer
    {
        private static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsCustomSerializable(Type t)
        {
            return (t.IsClass || (t.IsValueType && !t.IsPrimitive && !t.IsEnum)) && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t)
                   && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType
                   && t.Namespace?.StartsWith("System") != true && !typeof(Object).IsAssignableFrom(t);
        }

        private static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null; }

        private static bool IsFieldType(Type t, bool inCollection = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsCustomSerializable(t)) return true;
            var e = ElementType(t);
            return e != null && !inCollection && (!t.IsArray || t.GetArrayRank() == 1) && IsFieldType(e, true);
        }

        /// <summary>The fields Unity's serializer keeps, base class first.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            if (cache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                list.InsertRange(0, t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => (x.IsPublic || x.IsDefined(typeof(SerializeField), false)) && !x.IsInitOnly
                                && !x.IsDefined(typeof(NonSerializedAttribute), false) && IsFieldType(x.FieldType)));
            if (type.Assembly == typeof(Object).Assembly && IsCustomSerializable(type))
                list.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(x => !x.IsDefined(typeof(NonSerializedAttribute), false)));
            return cache[type] = list.ToArray();
        }

        /// <summary>Serialized strings, arrays, lists and serializable classes are never null, as in Unity.</summary>
        internal static void FillNulls(object obj, int depth = 0)
        {
            // Nesting deeper than eight levels is left alone here, while Unity's serializer stops
            // at a depth of ten.
            if (obj == null || depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (t == typeof(string)) v = "";
                    else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
                    else if (ElementType(t) != null || (IsCustomSerializable(t) && t.GetConstructor(Type.EmptyTypes) != null)) v = Activator.CreateInstance(t);
                    else continue;
                    f.SetValue(obj, v);
                }
                if (IsCustomSerializable(t) && t.IsClass) FillNulls(v, depth + 1);
            }
        }

        /// <summary>Copies serialized fields as Instantiate does: references into the copied tree are remapped.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, CloneValue(f.GetValue(src), f.FieldType, map, depth));
        }

        private static object CloneValue(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (v == null || depth > 7) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var e = ElementType(t);
            if (e != null)
            {
                var items = ((IEnumerable)v).Cast<object>().Select(x => CloneValue(x, e, map, depth + 1)).ToArray();
                if (t.IsArray)
                {
                    var arr = Array.CreateInstance(e, items.Length);
                    Array.Copy(items, arr, items.Length);
                    return arr;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            if (IsCustomSerializable(t) && t.IsClass)
            {
                var copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            return v;
        }

        private class Resolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Fields(objectType).Where(f => !typeof(Object).IsAssignableFrom(f.FieldType) && !typeof(Object).IsAssignableFrom(ElementType(f.FieldType) ?? typeof(int)))
                    .Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                var c = base.CreateObjectContract(objectType);
                if (c.DefaultCreator == null && !objectType.IsAbstract) c.DefaultCreator = () => Activator.CreateInstance(objectType, true);
                return c;
            }
        }

        internal static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ContractResolver = new Resolver(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            MissingMemberHandling = MissingMemberHandling.Ignore,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
            TypeNameHandling = TypeNameHandling.None,
        };
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, Serializer.Settings);
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            try
            {
                var obj = JsonConvert.DeserializeObject(json, type, Serializer.Settings);
                Serializer.FillNulls(obj);
                return obj;
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            try { JsonConvert.PopulateObject(json, objectToOverwrite, Serializer.Settings); }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message); }
            Serializer.FillNulls(objectToOverwrite);
        }
    }

    /// <summary>
    /// What the stand-in loads by key. A ScriptableObject or TextAsset comes from Data/&lt;key&gt;.json
    /// (or .txt) beside the program; a prefab is a blank object named after the key, kept out of the
    /// scene; a sprite or clip is a blank placeholder with the key as its name.
    /// </summary>
    internal static class Assets
    {
        private static GameObject holder;
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        internal static string DataFile(string key)
        {
            // Only the last path segment is looked up, so keys in different folders reach the same
            // file, while Unity keeps assets in different folders apart.
            var name = key.Replace('\\', '/').Split('/').Last();
            foreach (var ext in new[] { "", ".json", ".txt" })
            {
                var p = Path.Combine(AppContext.BaseDirectory, "Data", name + ext);
                if (File.Exists(p)) return p;
            }
            return null;
        }

        internal static GameObject Prefab(string key)
        {
            var name = key.Replace('\\', '/').Split('/').Last();
            if (!holder)
            {
                holder = new GameObject("[assets]");
                holder.SetActive(false);
                holder.persistent = true;
                prefabs.Clear();
            }
            if (!prefabs.TryGetValue(key, out var go) || !go)
            {
                go = new GameObject(name);
                go.transform.SetParent(holder.transform, false);
                prefabs[key] = go;
            }
            return go;
        }

        internal static Object Load(string key, Type type)
        {
            // Any key gives a prefab here, a blank object made on first request, and any other
            // non-data type gives a blank placeholder, while Unity's loaders return null for a
            // missing asset.
            if (type == typeof(GameObject) || type == typeof(Object)) return Prefab(key);
            var name = key.Replace('\\', '/').Split('/').Last();
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var file = DataFile(key);
                if (file == null) return null;
                // Awake and OnEnable run inside CreateInstance before the JSON data is written in,
                // so they see default field values, while Unity deserializes a loaded asset before
                // calling them.
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                so.name = name;
                return so;
            }
            if (type == typeof(TextAsset))
            {
                var file = DataFile(key);
                return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = name };
            }
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
