// Stand-in for UnityEngine's Resources and serializer rules (engine not available here): ScriptableObjects from <path>.json under Host.ResourcesPath (Newtonsoft.Json with Unity's field rules), blank assets from placeholder files, cached per path until Host.Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        private static readonly string[] audioExtensions = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };
        private static readonly string[] imageExtensions = { ".png", ".jpg", ".jpeg", ".psd", ".tga", ".bmp", ".gif" };
        private static JsonSerializer serializer;

        public static T Load<T>(string path) where T : Object
        {
            return (T)LoadAsset(path, typeof(T));
        }

        public static Object Load(string path)
        {
            return LoadAsset(path, typeof(Object));
        }

        // Every asset of type T in the folder and its subfolders, in path order.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string rel = Normalize(path);
            string dir = Path.Combine(Host.ResourcesPath, rel);
            var list = new List<T>();
            if (!Directory.Exists(dir))
            {
                T single = Load<T>(path);
                if (!(single is null))
                {
                    list.Add(single);
                }
                return list.ToArray();
            }
            string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            var seen = new HashSet<object>(ReferenceEqualityComparer.Instance);
            foreach (string file in files)
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext.Length == 0 || ext == ".meta")
                {
                    continue;
                }
                string relFile = Path.GetRelativePath(Host.ResourcesPath, file).Replace('\\', '/');
                relFile = relFile.Substring(0, relFile.Length - ext.Length);
                Object asset = ext == ".json" ? FromJson(relFile, file, typeof(T)) : FromFile(relFile, file, typeof(T));
                if (asset is T t && seen.Add(asset))
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            var keys = new List<string>();
            foreach (KeyValuePair<string, Object> pair in cache)
            {
                if (ReferenceEquals(pair.Value, assetToUnload))
                {
                    keys.Add(pair.Key);
                }
            }
            foreach (string key in keys)
            {
                cache.Remove(key);
            }
        }

        // Host.Reset destroys every object, loaded assets too: scripts that cached one load it anew.
        internal static void ClearCache()
        {
            foreach (Object asset in cache.Values)
            {
                asset.destroyed = true;
            }
            cache.Clear();
        }

        // A ScriptableObject type from <path>.json; a plain asset from any other <path>.<ext>; else null.
        internal static Object LoadAsset(string path, Type type)
        {
            string rel = Normalize(path);
            string full = Path.Combine(Host.ResourcesPath, rel);
            Object asset = null;
            if (File.Exists(full + ".json"))
            {
                asset = FromJson(rel, full + ".json", type);
            }
            if (asset is null)
            {
                string file = FindPlaceholder(full, type);
                if (file != null)
                {
                    asset = FromFile(rel, file, type);
                }
            }
            return asset;
        }

        private static string Normalize(string path)
        {
            return (path ?? string.Empty).Replace('\\', '/').Trim('/');
        }

        private static JsonSerializer Serializer
        {
            get
            {
                if (serializer == null)
                {
                    var settings = new JsonSerializerSettings();
                    settings.ContractResolver = new UnityContractResolver();
                    settings.ObjectCreationHandling = ObjectCreationHandling.Replace;
                    settings.MissingMemberHandling = MissingMemberHandling.Ignore;
                    settings.Converters.Add(new StringEnumConverter());
                    settings.Converters.Add(new AssetConverter());
                    serializer = JsonSerializer.Create(settings);
                }
                return serializer;
            }
        }

        private static Object FromJson(string rel, string file, Type type)
        {
            // Only a concrete ScriptableObject type is built from JSON, so an untyped Load (type
            // Object) of a .json asset gets null here, where Unity returns the asset at that path
            // whatever its class.
            if (!typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                return null;
            }
            // The key joins the path and the requested type, so loading one .json as two different
            // types builds two separate objects, each with its own OnEnable call, where Unity
            // returns the single asset at that path for both.
            string key = rel + "|" + type.FullName;
            Object cached;
            if (cache.TryGetValue(key, out cached) && !cached.destroyed)
            {
                return cached;
            }
            // The object is of the requested type, not of a type recorded in the file:
            // Load<ScriptableObject> gives a plain ScriptableObject filled from the JSON, where
            // Unity gives the asset's own class.
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = Path.GetFileName(rel);
            cache[key] = so;
            try
            {
                using (var reader = new JsonTextReader(File.OpenText(file)))
                {
                    Fill(so, reader, Serializer);
                }
            }
            catch (JsonException e)
            {
                cache.Remove(key);
                throw new InvalidDataException("Resources: cannot read " + file + " as " + type.Name + ": " + e.Message, e);
            }
            return so;
        }

        // Fields from the JSON, Unity's non-null defaults for the rest, then OnEnable.
        private static void Fill(ScriptableObject so, JsonReader reader, JsonSerializer jsonSerializer)
        {
            jsonSerializer.Populate(reader, so);
            Serialization.FillNulls(so, 0);
            Host.Call(so, "OnEnable");
        }

        private static Object FromFile(string rel, string file, Type requested)
        {
            Type type = BlankType(requested, Path.GetExtension(file).ToLowerInvariant());
            if (type == null)
            {
                return null;
            }
            string key = rel + "|" + type.FullName;
            Object cached;
            if (cache.TryGetValue(key, out cached) && !cached.destroyed)
            {
                return cached;
            }
            // The blank carries only its name, and the placeholder file's contents are never read,
            // so a Texture2D, AudioClip or other asset made here holds no pixels, samples or data,
            // where Unity loads the imported asset itself.
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileNameWithoutExtension(file);
            cache[key] = asset;
            return asset;
        }

        // The type of blank asset a placeholder file gives for a request: untyped loads go by extension
        // (sound: AudioClip, image: Texture2D); GameObjects, components and ScriptableObjects never come from one.
        private static Type BlankType(Type requested, string ext)
        {
            bool audio = Array.IndexOf(audioExtensions, ext) >= 0;
            bool image = Array.IndexOf(imageExtensions, ext) >= 0;
            if (requested == typeof(Object))
            {
                string name = audio ? "UnityEngine.AudioClip" : image ? "UnityEngine.Texture2D" : null;
                return name == null ? null : typeof(Object).Assembly.GetType(name);
            }
            if (requested.IsAbstract || typeof(GameObject).IsAssignableFrom(requested)
                || typeof(Component).IsAssignableFrom(requested) || typeof(ScriptableObject).IsAssignableFrom(requested))
            {
                return null;
            }
            if ((requested.Name == "AudioClip" && !audio) || ((requested.Name == "Sprite" || requested.Name == "Texture2D") && !image))
            {
                return null;
            }
            return requested;
        }

        private static string FindPlaceholder(string full, Type requested)
        {
            string dir = Path.GetDirectoryName(full);
            string baseName = Path.GetFileName(full);
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
            {
                return null;
            }
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext.Length == 0 || ext == ".json" || ext == ".meta" || Path.GetFileNameWithoutExtension(file) != baseName)
                {
                    continue;
                }
                if (BlankType(requested, ext) != null)
                {
                    return file;
                }
            }
            return null;
        }

        // Serialized fields only (Unity's rules); properties are ignored.
        private sealed class UnityContractResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return new List<MemberInfo>(Serialization.Fields(objectType));
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                property.Ignored = false;
                return property;
            }
        }

        // An asset field holds a Resources path (loaded from it) or, for a ScriptableObject, the object inline.
        private sealed class AssetConverter : JsonConverter
        {
            public override bool CanWrite { get { return false; } }

            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.String)
                {
                    return LoadAsset((string)reader.Value, objectType);
                }
                if (reader.TokenType == JsonToken.StartObject && typeof(ScriptableObject).IsAssignableFrom(objectType) && !objectType.IsAbstract)
                {
                    var so = (ScriptableObject)Activator.CreateInstance(objectType, true);
                    Fill(so, reader, serializer);
                    return so;
                }
                reader.Skip();
                return null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }
        }
    }

    // Unity's serializer rules: which fields are serialized, and the non-null values it gives them.
    internal static class Serialization
    {
        private static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        // Public or [SerializeField] instance fields, not readonly or [NonSerialized], of a serializable type.
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (fields.TryGetValue(type, out result))
            {
                return result;
            }
            var list = new List<FieldInfo>();
            var names = new HashSet<string>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType) && names.Add(f.Name))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            fields[type] = result;
            return result;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            if (t.IsAbstract || t.IsInterface || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)
                || (t.Namespace ?? string.Empty).StartsWith("System", StringComparison.Ordinal))
            {
                return false;
            }
            if (t.IsValueType && t.Namespace == "UnityEngine")
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsElement(Type t)
        {
            return !t.IsArray && !IsList(t) && IsSerializable(t);
        }

        private static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        // Unity never leaves a serialized string, list, array or [Serializable] class null.
        internal static void FillNulls(object obj, int depth)
        {
            if (depth > 7)
            {
                return;
            }
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                Type ft = f.FieldType;
                if (ft.IsPrimitive || ft.IsEnum || typeof(Object).IsAssignableFrom(ft))
                {
                    continue;
                }
                object value = f.GetValue(obj);
                if (ft == typeof(string))
                {
                    if (value == null)
                    {
                        f.SetValue(obj, string.Empty);
                    }
                }
                else if (ft.IsArray)
                {
                    if (value == null)
                    {
                        f.SetValue(obj, Array.CreateInstance(ft.GetElementType(), 0));
                    }
                    else
                    {
                        FillElements((IList)value, ft.GetElementType(), depth);
                    }
                }
                else if (IsList(ft))
                {
                    if (value == null)
                    {
                        value = Activator.CreateInstance(ft);
                        f.SetValue(obj, value);
                    }
                    FillElements((IList)value, ft.GetGenericArguments()[0], depth);
                }
                else if (ft.IsValueType)
                {
                    if (ft.Namespace != "UnityEngine")
                    {
                        FillNulls(value, depth + 1);
                        f.SetValue(obj, value);
                    }
                }
                else
                {
                    if (value == null)
                    {
                        value = New(ft);
                        f.SetValue(obj, value);
                    }
                    FillNulls(value, depth + 1);
                }
            }
        }

        private static void FillElements(IList list, Type element, int depth)
        {
            if (element.IsPrimitive || element.IsEnum || typeof(Object).IsAssignableFrom(element)
                || (element.IsValueType && element.Namespace == "UnityEngine"))
            {
                return;
            }
            for (int i = 0; i < list.Count; i++)
            {
                object item = list[i];
                if (element == typeof(string))
                {
                    if (item == null)
                    {
                        list[i] = string.Empty;
                    }
                    continue;
                }
                if (item == null)
                {
                    item = New(element);
                }
                FillNulls(item, depth + 1);
                list[i] = item;
            }
        }

        private static object New(Type t)
        {
            if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }
    }
}
