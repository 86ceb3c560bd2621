// Stand-in for UnityEngine.MonoBehaviour (Unity engine): lifecycle state, coroutines and Invoke.
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool enableCalled;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && ReferenceEquals(routine.owner, this))
            {
                routine.done = true;
            }
        }

        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time);

        internal void Activated()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            if (enabledValue && !enableCalled && !destroyed && go.activeInHierarchy)
            {
                enableCalled = true;
                Engine.Call(this, "OnEnable");
            }
        }

        internal void Deactivated()
        {
            Scheduler.StopAll(this);
            if (enableCalled)
            {
                enableCalled = false;
                Engine.Call(this, "OnDisable");
            }
        }

        internal void EnabledChanged()
        {
            if (!awoken || destroyed || !go.activeInHierarchy)
            {
                return;
            }
            if (enabledValue && !enableCalled)
            {
                enableCalled = true;
                Engine.Call(this, "OnEnable");
            }
            else if (!enabledValue && enableCalled)
            {
                enableCalled = false;
                Engine.Call(this, "OnDisable");
            }
        }
    }
}
