// Stand-in for the Unity player's internals: live objects, messages called by name, end-of-frame destruction.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    internal static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            lock (methods)
            {
                if (!methods.TryGetValue((type, name, argCount), out MethodInfo found))
                {
                    for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == argCount)
                            {
                                found = m;
                                break;
                            }
                        }
                    }
                    methods[(type, name, argCount)] = found;
                }
                return found;
            }
        }

        internal static object Call(object target, string name, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), name, args.Length);
            return m == null ? null : Invoke(target, m, args);
        }

        internal static object Invoke(object target, MethodInfo m, params object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            List<string> lines = new List<string>(e.ToString().Split('\n'));
            lines.RemoveAll(l => l.Contains(" System.Reflection.") || l.Contains(" InvokeStub_") || l.Contains(" StandIn.Engine.Invoke("));
            Debug.LogError(string.Join("\n", lines).TrimEnd());
        }

        internal static void ProcessDestroy()
        {
            for (int i = 0; i < PendingDestroy.Count; i++)
            {
                Object o = PendingDestroy[i];
                if (o.destroyed)
                {
                    continue;
                }
                if (o is GameObject go)
                {
                    if (go.activeInHierarchy)
                    {
                        go.Deactivated();
                    }
                    CallOnDestroy(go);
                    Transform t = go.transform;
                    if (t.parentT != null)
                    {
                        t.Link(null);
                    }
                    MarkDestroyed(go);
                }
                else if (o is Component c)
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.Deactivated();
                        if (mb.awoken)
                        {
                            Call(mb, "OnDestroy");
                        }
                    }
                    c.go.components.RemoveAt(c.go.components.FindIndex(x => ReferenceEquals(x, c)));
                    c.destroyed = true;
                }
                else
                {
                    o.destroyed = true;
                }
            }
            PendingDestroy.Clear();
            Objects.RemoveAll(g => g.destroyed);
            Behaviours.RemoveAll(b => b.destroyed);
        }

        private static void CallOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    Call(mb, "OnDestroy");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                CallOnDestroy(child.go);
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    Scheduler.StopAll(mb);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.go);
            }
        }

        internal static void Reset()
        {
            foreach (GameObject go in Objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            Objects.Clear();
            Behaviours.Clear();
            PendingDestroy.Clear();
            Scheduler.Reset();
        }
    }
}
