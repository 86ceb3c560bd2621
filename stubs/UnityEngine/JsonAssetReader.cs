// Stand-in for Unity's asset deserialization: fills serialized fields from JSON (Unity's serialization rules).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    internal static class JsonAssetReader
    {
        private static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        internal static void FromJsonOverwrite(string json, object target)
        {
            JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                Fill(doc.RootElement, target);
            }
        }

        internal static object Create(Type type)
        {
            return type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static bool IsSerializableCustom(Type t)
        {
            string ns = t.Namespace ?? string.Empty;
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsPrimitive && !t.IsEnum && !t.IsArray && !t.IsAbstract && !t.IsInterface
                && !typeof(Delegate).IsAssignableFrom(t) && ns != "System" && !ns.StartsWith("System.", StringComparison.Ordinal);
        }

        /// <summary>The instance fields a type declares below the engine's base classes, cached.</summary>
        internal static List<FieldInfo> DeclaredFields(Type type)
        {
            lock (fieldCache)
            {
                if (!fieldCache.TryGetValue(type, out List<FieldInfo> fields))
                {
                    fields = new List<FieldInfo>();
                    for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component)
                        && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Transform); t = t.BaseType)
                    {
                        fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                    }
                    fieldCache[type] = fields;
                }
                return fields;
            }
        }

        internal static List<FieldInfo> SerializedFields(Type type)
        {
            return DeclaredFields(type).FindAll(f => !f.IsInitOnly && (f.Attributes & FieldAttributes.NotSerialized) == 0 && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));
        }

        private static void Fill(JsonElement json, object target)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (json.TryGetProperty(f.Name, out JsonElement value))
                {
                    try
                    {
                        f.SetValue(target, Read(value, f.FieldType, f.GetValue(target)));
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Reading " + target.GetType().Name + "." + f.Name + ": " + e.Message);
                    }
                }
            }
        }

        private static object Read(JsonElement v, Type t, object current)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                string path = v.ValueKind == JsonValueKind.String ? v.GetString() : null;
                Object asset = string.IsNullOrEmpty(path) ? null : Resources.Load(path, t);
                if (asset == null && !string.IsNullOrEmpty(path))
                {
                    Debug.LogWarning("No " + t.Name + " resource at '" + path + "'");
                }
                return asset;
            }
            if (current == null && t.IsValueType)
            {
                current = Activator.CreateInstance(t);
            }
            if (v.ValueKind == JsonValueKind.Null)
            {
                return current;
            }
            if (t == typeof(string))
            {
                return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            }
            if (t == typeof(bool))
            {
                return v.ValueKind == JsonValueKind.True || (v.ValueKind == JsonValueKind.Number && v.GetDouble() != 0);
            }
            if (t.IsEnum)
            {
                return v.ValueKind == JsonValueKind.Number ? Enum.ToObject(t, v.GetInt64()) : Enum.Parse(t, v.GetString());
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (v.ValueKind == JsonValueKind.String)
                {
                    return Convert.ChangeType(v.GetString(), t, CultureInfo.InvariantCulture);
                }
                if (t == typeof(float))
                {
                    return (float)v.GetDouble();
                }
                return Convert.ChangeType(v.TryGetInt64(out long l) ? (object)l : v.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            bool isList = t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            if (t.IsArray || isList)
            {
                if (v.ValueKind != JsonValueKind.Array)
                {
                    return current;
                }
                Type element = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                foreach (JsonElement item in v.EnumerateArray())
                {
                    list.Add(Read(item, element, null));
                }
                if (isList)
                {
                    return list;
                }
                Array array = Array.CreateInstance(element, list.Count);
                list.CopyTo(array, 0);
                return array;
            }
            if (v.ValueKind == JsonValueKind.Object && IsSerializableCustom(t))
            {
                object target = current ?? Create(t);
                Fill(v, target);
                return target;
            }
            return current;
        }
    }
}
