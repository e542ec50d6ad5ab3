// Stand-in for the Unity engine's UnityEvent<T0>: a list of callbacks taking one argument.
// Abstract in the engine; a plain class here so that it can be created with new.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var call in PrepareInvoke()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
