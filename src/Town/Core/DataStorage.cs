using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    /// <summary>
    /// Reads and writes save objects as JSON. Every public field is kept; an object whose runtime
    /// type differs from the declared one carries a "$type" entry with the type's full name (e.g.
    /// "DRATEREX.Town.Core.ItemSaveData"), the names <see cref="SaveDataParseManager"/> migrates
    /// older saves to. Dictionaries with object keys are written as lists of key/value pairs.
    /// </summary>
    public static class DataStorage
    {
        private static JsonSerializerSettings settings;

        private static JsonSerializerSettings Settings
        {
            get
            {
                if (settings == null)
                {
                    settings = new JsonSerializerSettings
                    {
                        TypeNameHandling = TypeNameHandling.Auto,
                        SerializationBinder = new FullNameBinder(),
                        ContractResolver = new FieldContractResolver(),
                        Formatting = Formatting.Indented,
                        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                        MetadataPropertyHandling = MetadataPropertyHandling.ReadAhead,
                    };
                }
                return settings;
            }
        }

        /// <summary>
        /// Writes the object as JSON to the file, replacing it.
        /// </summary>
        public static void StoreObjectToFile(object obj, string path)
        {
            StoreObjectToFile(obj, path, false);
        }

        /// <summary>
        /// Writes the object as JSON to the file; with createDirectory the file's folder is made
        /// first when missing.
        /// </summary>
        public static void StoreObjectToFile(object obj, string path, bool createDirectory)
        {
            string json = JsonConvert.SerializeObject(obj, obj != null ? obj.GetType() : typeof(object), Settings);
            if (createDirectory)
            {
                string directory = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
            }
            File.WriteAllText(path, json);
        }

        /// <summary>
        /// Reads an object of the given type from JSON text; false (and null) when the text is
        /// empty or does not fit.
        /// </summary>
        public static bool LoadObjectFromString(string json, Type type, out object result)
        {
            result = null;
            if (string.IsNullOrEmpty(json))
            {
                return false;
            }

            try
            {
                result = JsonConvert.DeserializeObject(json, type, Settings);
            }
            catch (Exception e)
            {
                Debug.Log("DataStorage: could not read " + type.Name + ": " + e.Message);
                result = null;
            }
            return result != null;
        }

        /// <summary>
        /// Deletes the file; a missing file is ignored.
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Writes types by their full name and finds them again in any loaded assembly.
        /// </summary>
        private class FullNameBinder : ISerializationBinder
        {
            private readonly Dictionary<string, Type> cache = new Dictionary<string, Type>();

            public void BindToName(Type serializedType, out string assemblyName, out string typeName)
            {
                assemblyName = null;
                typeName = serializedType.FullName;
            }

            public Type BindToType(string assemblyName, string typeName)
            {
                Type type;
                if (cache.TryGetValue(typeName, out type))
                {
                    return type;
                }

                type = Type.GetType(typeName);
                if (type == null)
                {
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        type = assembly.GetType(typeName);
                        if (type != null)
                        {
                            break;
                        }
                    }
                }

                if (type == null)
                {
                    throw new JsonSerializationException("DataStorage: unknown type " + typeName);
                }
                cache[typeName] = type;
                return type;
            }
        }

        /// <summary>
        /// Keeps public fields only (as the engine's serializer does), creates objects that have no
        /// parameterless constructor without running one, and writes dictionaries with object keys
        /// as lists.
        /// </summary>
        private class FieldContractResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                Type keyType;
                if (IsDictionaryWithObjectKey(objectType, out keyType))
                {
                    return CreateArrayContract(objectType);
                }

                JsonContract contract = base.CreateContract(objectType);
                JsonObjectContract objectContract = contract as JsonObjectContract;
                if (objectContract != null && !objectType.IsValueType && !objectType.IsAbstract &&
                    objectType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
                {
                    objectContract.OverrideCreator = null;
                    objectContract.CreatorParameters.Clear();
                    objectContract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                    objectContract.DefaultCreatorNonPublic = false;
                }
                return contract;
            }

            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                List<MemberInfo> members = new List<MemberInfo>();
                foreach (FieldInfo field in objectType.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (!field.IsInitOnly && !field.IsDefined(typeof(NonSerializedAttribute), true))
                    {
                        members.Add(field);
                    }
                }
                return members;
            }

            private static bool IsDictionaryWithObjectKey(Type type, out Type keyType)
            {
                keyType = null;
                if (!type.IsGenericType || type.GetGenericTypeDefinition() != typeof(Dictionary<,>))
                {
                    return false;
                }
                keyType = type.GetGenericArguments()[0];
                return !(keyType.IsPrimitive || keyType.IsEnum || keyType == typeof(string) || keyType == typeof(decimal));
            }
        }
    }
}
