// Stand-in for the Unity engine's UnityEvent<T0,T1>: a list of callbacks taking two arguments.
// Abstract in the engine; a plain class here so that it can be created with new.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) { AddCall(call); }

        public void RemoveListener(UnityAction<T0, T1> call) { RemoveCall(call); }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var call in PrepareInvoke()) ((UnityAction<T0, T1>)call)(arg0, arg1);
        }
    }
}
