// Stand-in for UnityEngine.ScriptableObject (Unity engine).
using System;
using StandIn;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            T so = (T)Activator.CreateInstance(typeof(T), true);
            so.Loaded();
            return so;
        }

        internal void Loaded()
        {
            Engine.Call(this, "Awake");
            Engine.Call(this, "OnEnable");
        }
    }
}
