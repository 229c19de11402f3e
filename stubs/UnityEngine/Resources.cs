// Stand-in for Unity's asset side: Resources.Load reads Resources/<path>.json (text assets:
// <path>.txt) beside the program and builds the prefab or data asset once, outside the scene;
// Instantiate clones a prefab into the scene as Unity does (new components, serialized fields
// copied, references inside the copied tree remapped). The JSON form is in the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Turns JSON files into prefab or data objects, cached by path and kept outside the scene, and
    /// copies objects for Instantiate by rebuilding the tree first, then copying serialized fields
    /// with references remapped into the copy.
    /// </summary>
    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Clear() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        internal static Object Load(string path, Type type)
        {
            // Unity's TextAsset also loads .json, .bytes, .csv and other text extensions; here
            // only a .txt file is found.
            string key = path + (type == typeof(TextAsset) ? ".txt" : ".json");
            if (!cache.TryGetValue(key, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", key);
                asset = !File.Exists(file) ? null
                    : type == typeof(TextAsset) ? new TextAsset { name = path, text = File.ReadAllText(file) }
                    : Prefab.Read(path, type, File.ReadAllText(file));
                cache[key] = asset;
            }
            return asset is GameObject go && type != typeof(GameObject) ? go.GetComponent(type) : asset;
        }
    }

    internal static class Prefab
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Object Read(string path, Type type, string json)
        {
            using JsonDocument doc = JsonDocument.Parse(json);
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
            {
                var asset = (Object)Activator.CreateInstance(type, true);
                asset.name = path;
                Fill(asset, doc.RootElement, null);
                return asset;
            }
            var fields = new List<(object, JsonElement)>();
            GameObject root = Build(doc.RootElement, null, fields);
            foreach (var (target, e) in fields) Fill(target, e, root, true);
            return root;
        }

        private static GameObject Build(JsonElement e, Transform parent, List<(object, JsonElement)> fields)
        {
            var go = new GameObject(Get(e, "name")?.GetString() ?? "GameObject", Get(e, "rect")?.GetBoolean() == true, true);
            go.transform.SetParent(parent, false);
            go.active = Get(e, "active")?.GetBoolean() ?? true;
            go.layer = Get(e, "layer")?.GetInt32() ?? 0;
            if (Get(e, "position") is JsonElement p) go.transform.localPosition = (Vector3)Convert(p, typeof(Vector3), null);
            if (Get(e, "rotation") is JsonElement r) go.transform.localEulerAngles = (Vector3)Convert(r, typeof(Vector3), null);
            if (Get(e, "scale") is JsonElement s) go.transform.localScale = (Vector3)Convert(s, typeof(Vector3), null);
            foreach (JsonElement c in Items(e, "components"))
            {
                Type type = FindType(c.GetProperty("type").GetString());
                Component component = typeof(Transform).IsAssignableFrom(type) ? go.transform : (Component)Activator.CreateInstance(type, true);
                if (component != go.transform) go.Attach(component);
                fields.Add((component, c));
            }
            foreach (JsonElement child in Items(e, "children")) Build(child, go.transform, fields);
            return go;
        }

        private static JsonElement? Get(JsonElement e, string name) => e.TryGetProperty(name, out JsonElement v) ? v : (JsonElement?)null;

        private static IEnumerable<JsonElement> Items(JsonElement e, string name) =>
            e.TryGetProperty(name, out JsonElement v) ? v.EnumerateArray() : Enumerable.Empty<JsonElement>();

        private static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            Type[] all = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(Types).ToArray();
            found = all.FirstOrDefault(t => t.FullName == name) ?? all.Single(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            return types[name] = found;
        }

        private static IEnumerable<Type> Types(Assembly a)
        {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>Sets the fields the JSON names; serialized arrays and lists it leaves out are empty, as in Unity.</summary>
        private static void Fill(object target, JsonElement e, GameObject root, bool component = false)
        {
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (component && p.Name == "type") continue;
                string name = p.Name.TrimStart('@');  // "@type" names a field called type
                FieldInfo field = Cloner.Field(target.GetType(), name) ?? throw new MissingFieldException(target.GetType().Name, name);
                field.SetValue(target, Convert(p.Value, field.FieldType, root));
            }
            foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
                if (Cloner.IsList(f.FieldType) && f.GetValue(target) == null)
                    f.SetValue(target, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        private static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(int)) return v.GetInt32();
            if (t == typeof(float)) return v.GetSingle();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t == typeof(Vector3) || t == typeof(Vector2) || t == typeof(Color))
            {
                float[] a = v.EnumerateArray().Select(x => x.GetSingle()).Concat(new[] { 0f, 0f, 1f }).ToArray();
                return t == typeof(Vector3) ? new Vector3(a[0], a[1], a[2]) : t == typeof(Vector2) ? (object)new Vector2(a[0], a[1]) : new Color(a[0], a[1], a[2], a[3]);
            }
            if (Cloner.IsList(t))
            {
                Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = v.EnumerateArray().Select(x => Convert(x, et, root)).ToList();
                IList list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                    if (t.IsArray) list[i] = items[i];
                    else list.Add(items[i]);
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                string s = v.GetString();
                if (s.StartsWith("asset:")) return Resources.Load(s.Substring(6), t);
                if (t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t))
                {
                    // Art: a blank placeholder of that name.
                    var art = (Object)Activator.CreateInstance(t, true);
                    art.name = s;
                    return art;
                }
                Transform found = root.transform;
                foreach (string part in s.Split('/').Where(x => x != "."))
                    found = found.children.FirstOrDefault(c => c.name == part) ?? throw new ArgumentException($"No child '{s}' in prefab '{root.name}'");
                return t == typeof(GameObject) ? found.gameObject : found.gameObject.GetComponent(t) ?? throw new ArgumentException($"No {t.Name} on '{s}' in prefab '{root.name}'");
            }
            object o = Activator.CreateInstance(t, true);
            Fill(o, v, root);
            return o;
        }
    }

    internal static class Cloner
    {
        internal static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    ?? t.GetField($"<{name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        internal static T Clone<T>(T original) where T : Object
        {
            if (!(original is GameObject) && !(original is Component))
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, null);
                // Unity adds a (Clone) suffix to the name of a cloned non-scene object as well;
                // here the copy keeps the original name.
                copy.name = original.name;
                return (T)copy;
            }
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject root = Copy(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return (T)map[original];
        }

        private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, false) { layer = source.layer, active = source.active };
            go.transform.SetParent(parent, false);
            map[source] = go;
            foreach (Component c in source.components)
            {
                Component copy = c is Transform ? go.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (copy != go.transform) go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in source.transform.children) Copy(child.gameObject, go.transform, map, pairs);
            return go;
        }

        /// <summary>An array or a List&lt;T&gt;.</summary>
        internal static bool IsList(Type t) => t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        /// <summary>
        /// Unity serializes a custom struct only when it is marked [Serializable] and skips lists
        /// of lists; this test accepts every value type and nested lists at any depth.
        /// </summary>
        private static bool Serialized(Type t) =>
            t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
            || IsList(t) && Serialized(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0])
            || t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);

        /// <summary>The fields Unity serializes: public or [SerializeField], not readonly, of a serializable type, base classes included.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))
                        yield return f;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        private static object CloneValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                // For a field of a [Serializable] class, Unity's copy holds a new default instance
                // where this stub keeps null.
                case null: return null;
                case Object o: return map != null && map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string _: case ValueType _: return v;
                case Array a:
                    Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copy.SetValue(CloneValue(a.GetValue(i), map), i);
                    return copy;
                case IList list:
                    var newList = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) newList.Add(CloneValue(item, map));
                    return newList;
                default:
                    object clone = Activator.CreateInstance(v.GetType(), true);
                    CopyFields(v, clone, map);
                    return clone;
            }
        }
    }
}
