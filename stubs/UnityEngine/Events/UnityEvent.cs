// Stand-in for the Unity engine's UnityEvent: a list of parameterless callbacks.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }

        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            foreach (var call in PrepareInvoke()) ((UnityAction)call)();
        }
    }
}
