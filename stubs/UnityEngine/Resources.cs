// Stand-in for the Unity engine: Resources.Load of ScriptableObjects kept as JSON files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            Converters = { new StringEnumConverter() }
        };

        // A ScriptableObject filled from Resources/<path>.json beside the assembly of T (its
        // serialized fields; enums by name), the same object on each load; null when absent.
        public static T Load<T>(string path) where T : Object
        {
            if (loaded.TryGetValue(path, out var known) && known && known is T t)
                return t;
            string file = Path.Combine(Path.GetDirectoryName(typeof(T).Assembly.Location), "Resources", path + ".json");
            // Any T that is not a ScriptableObject gives null here, where Unity also loads
            // prefabs, textures, audio and other asset types.
            if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)) || !File.Exists(file))
                return null;
            var asset = (ScriptableObject)Engine.New(typeof(T));
            asset.name = Path.GetFileName(path);
            JsonConvert.PopulateObject(File.ReadAllText(file), asset, settings);
            Object.Defaults(asset);
            ScriptableObject.Wake(asset);
            loaded[path] = asset;
            return (T)(Object)asset;
        }

        internal static void Reset() => loaded.Clear();

        // Fields as Unity serializes them; properties are left alone.
        sealed class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var members = new List<MemberInfo>();
                for (var t = objectType; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (Object.Serialized(f))
                            members.Add(f);
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }
    }
}
