// Stand-in for the Unity engine's UnityEventBase: the listener list shared by the UnityEvents.
// Only runtime listeners exist (no persistent calls). Invoke runs the listeners present when it
// starts: listeners added or removed during an invoke take effect from the next one.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        // Runtime listeners are not serialized in the engine, so a copied event (Instantiate copying a
        // script's fields memberwise) must start without them: they are kept outside the object,
        // keyed by its identity.
        private static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> s_Calls =
            new ConditionalWeakTable<UnityEventBase, List<Delegate>>();

        private List<Delegate> Calls { get { return s_Calls.GetOrCreateValue(this); } }

        internal void AddCall(Delegate call)
        {
            if (call != null) Calls.Add(call);
        }

        internal void RemoveCall(Delegate call)
        {
            if (call != null) Calls.RemoveAll(c => c.Equals(call));
        }

        /// <summary>A snapshot of the listeners, for one invoke.</summary>
        internal Delegate[] PrepareInvoke() { return Calls.ToArray(); }

        public override string ToString() { return base.ToString() + " " + GetType().FullName; }
    }
}
