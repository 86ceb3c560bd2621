// Stand-in for Unity's object cloning behind Object.Instantiate: deep-copies a hierarchy and remaps references into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject source = original as GameObject ?? ((Component)original).go;
            List<(Component, Component)> pairs = new List<(Component, Component)>();
            GameObject root = Shell(source, map, pairs);
            root.name = source.name + "(Clone)";
            foreach ((Component from, Component to) in pairs)
            {
                CopyFields(from, to, map);
                if (from is Transform ft)
                {
                    ((Transform)to).CopyLocal(ft);
                }
                else if (from is Behaviour fb)
                {
                    ((Behaviour)to).enabledValue = fb.enabledValue;
                }
            }
            if (parent != null)
            {
                root.transform.Link(parent);
            }
            if (root.activeInHierarchy)
            {
                root.Activated();
            }
            return original is GameObject ? root : (Object)map[original];
        }

        private static GameObject Shell(GameObject source, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = new GameObject(source.name, source.activeSelf, source.transform.GetType()) { tag = source.tag };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c.destroyed)
                {
                    continue;
                }
                Component made = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform))
                {
                    copy.Attach(made);
                }
                map[c] = made;
                pairs.Add((c, made));
            }
            foreach (Transform child in source.transform.children)
            {
                Shell(child.go, map, pairs).transform.Link(copy.transform);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in JsonAssetReader.DeclaredFields(from.GetType()))
            {
                f.SetValue(to, CloneValue(f.GetValue(from), f.GetValue(to), map));
            }
        }

        private static object CloneValue(object v, object current, Dictionary<object, object> map)
        {
            if (v == null)
            {
                return null;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal)
            {
                return v;
            }
            if (map.TryGetValue(v, out object mapped))
            {
                return mapped;
            }
            if (v is Object)
            {
                return v;
            }
            if (v is Delegate d)
            {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                {
                    result = Delegate.Combine(result, part.Target != null && map.TryGetValue(part.Target, out object target)
                        ? Delegate.CreateDelegate(part.GetType(), target, part.Method)
                        : part);
                }
                return result;
            }
            if (v is Array a)
            {
                Array array = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = array;
                for (int i = 0; i < a.Length; i++)
                {
                    array.SetValue(CloneValue(a.GetValue(i), null, map), i);
                }
                return array;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                map[v] = list;
                foreach (object item in (IList)v)
                {
                    list.Add(CloneValue(item, null, map));
                }
                return list;
            }
            if (!JsonAssetReader.IsSerializableCustom(t))
            {
                return t.IsValueType ? v : current ?? v;
            }
            object copy = t.IsValueType ? v : JsonAssetReader.Create(t);
            if (!t.IsValueType)
            {
                map[v] = copy;
            }
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
