// Stand-in for UnityEngine.Resources and the art asset types: registered prefabs, JSON data from the Resources folder, blank placeholder art.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> dataAssets = new Dictionary<string, Object>();
        private static readonly Dictionary<(string, Type), Object> placeholders = new Dictionary<(string, Type), Object>();
        private static readonly Dictionary<string, Type> scripts = new Dictionary<string, Type>();

        private static readonly JsonSerializer serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new StringEnumConverter(), new ObjectReferenceConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        });

        public static Object Load(string path)
        {
            return Load(path, null);
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>A registered prefab, else the JSON file Resources/&lt;path&gt;.json next to the program, else placeholder art, else null.</summary>
        public static Object Load(string path, Type type)
        {
            GameObject prefab = EngineLoop.GetPrefab(path);
            if (prefab != null)
            {
                return type != null && typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
            }
            if (!dataAssets.TryGetValue(path, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (File.Exists(file))
                {
                    asset = ReadJson(path, File.ReadAllText(file), type);
                }
            }
            if (asset != null)
            {
                return type == null || type.IsInstanceOfType(asset) ? asset : null;
            }
            // A path asked for as a Sprite, Texture, Texture2D or AudioClip yields a blank object
            // even when no asset exists there. Unity returns null for a missing path. With no type
            // given, the result is still null.
            return Placeholder(path, type);
        }

        /// <summary>
        /// Does nothing here. Unity frees the asset's memory and loads it again from disk the next
        /// time it is used.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        /// <summary>Forgets loaded data and placeholders, as a new run would: the next Load reads the files again, and data assets still held compare equal to null.</summary>
        internal static void ClearCache()
        {
            foreach (Object asset in dataAssets.Values)
            {
                if (!(asset is null))
                {
                    asset.destroyed = true;
                }
            }
            dataAssets.Clear();
            placeholders.Clear();
        }

        private static Object Placeholder(string path, Type type)
        {
            if (type == typeof(Texture))
            {
                type = typeof(Texture2D);
            }
            if (type != typeof(Sprite) && type != typeof(Texture2D) && type != typeof(AudioClip))
            {
                return null;
            }
            if (!placeholders.TryGetValue((path, type), out Object placeholder))
            {
                placeholder = (Object)Activator.CreateInstance(type, true);
                placeholder.name = Path.GetFileName(path);
                placeholders[(path, type)] = placeholder;
            }
            return placeholder;
        }

        // The class is the top-level "m_Script" when it names a fitting class, else the requested type.
        private static Object ReadJson(string path, string text, Type type)
        {
            JObject json = JObject.Parse(text);
            Type script = FindScript((string)json["m_Script"]);
            Type objectType = script != null && (type == null || type.IsAssignableFrom(script)) ? script : type;
            if (objectType == null || objectType.IsAbstract || objectType == typeof(Object) || objectType == typeof(ScriptableObject))
            {
                Debug.LogError($"Resources.Load(\"{path}\"): no class for the data (set \"m_Script\").");
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(objectType, true);
            asset.name = Path.GetFileName(path);
            dataAssets[path] = asset;
            using (JsonReader reader = json.CreateReader())
            {
                serializer.Populate(reader, asset);
            }
            return asset;
        }

        // A UnityEngine.Object class by simple or full name; the game's classes win over the stand-ins'.
        private static Type FindScript(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (scripts.TryGetValue(name, out Type cached))
            {
                return cached;
            }
            Assembly stubs = typeof(Object).Assembly;
            Type found = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly != stubs && !assembly.GetReferencedAssemblies().Any(reference => reference.Name == stubs.GetName().Name))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(type => type != null).ToArray();
                }
                foreach (Type type in types)
                {
                    if ((type.Name == name || type.FullName == name) && typeof(Object).IsAssignableFrom(type) && (found == null || found.Assembly == stubs))
                    {
                        found = type;
                    }
                }
            }
            if (found != null)
            {
                scripts[name] = found;
            }
            return found;
        }

        /// <summary>Unity's serialized fields only: public or [SerializeField], inherited ones too, no properties.</summary>
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                HashSet<string> names = new HashSet<string>();
                for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
                {
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Unity skips fields of types it cannot serialize, such as Dictionary.
                        // Json.NET fills them here as well.
                        if (!field.IsDefined(typeof(NonSerializedAttribute)) && !field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            && names.Add(field.Name))
                        {
                            members.Add(field);
                        }
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && !objectType.IsAbstract && !objectType.IsInterface)
                {
                    bool hasDefault = objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
                    contract.DefaultCreator = () => hasDefault ? Activator.CreateInstance(objectType, true) : RuntimeHelpers.GetUninitializedObject(objectType);
                    contract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }
        }

        /// <summary>A UnityEngine.Object field holds an asset path: the asset is Resources.Load of it with the field's type.</summary>
        private sealed class ObjectReferenceConverter : JsonConverter
        {
            public override bool CanWrite => false;

            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.String)
                {
                    return Load((string)reader.Value, objectType);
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

    public abstract class Texture : Object
    {
        /// <summary>
        /// Every texture reports 1 by 1 here, unlike Unity, where these give the image's size in
        /// pixels.
        /// </summary>
        public int width => 1;

        public int height => 1;
    }

    /// <summary>A blank 1x1 placeholder; there are no pixels here.</summary>
    public class Texture2D : Texture
    {
        private Texture2D()
        {
        }
    }

    /// <summary>A blank placeholder named after its path.</summary>
    public sealed class Sprite : Object
    {
        private Sprite()
        {
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            // Only the texture's name is used: rect, pivot and pixelsPerUnit are dropped. The
            // sprite is named after the texture, while Unity leaves a created sprite's name empty.
            return new Sprite { name = texture != null ? texture.name : "Sprite" };
        }
    }

    /// <summary>A blank placeholder named after its path; nothing plays.</summary>
    public sealed class AudioClip : Object
    {
        private AudioClip()
        {
        }
    }
}
