// Stand-in for the Unity engine's EventSystem: holds the selected object and is reached through
// EventSystem.current (the first enabled one). No input is read; nothing is raycast.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();

        [NonSerialized] private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        private BaseEventData m_DummyData;

        public static EventSystem current
        {
            get { return m_EventSystems.Count > 0 ? m_EventSystems[0] : null; }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                // Setting an EventSystem that is not enabled does nothing here; Unity logs an
                // error instead.
                if (index < 0) return;
                m_EventSystems.RemoveAt(index);
                m_EventSystems.Insert(0, value);
            }
        }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        public bool alreadySelecting { get { return m_SelectionGuard; } }

        private BaseEventData baseEventDataCache { get { return m_DummyData ?? (m_DummyData = new BaseEventData(this)); } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, baseEventDataCache); }

        /// <summary>Selects the object: the old one gets OnDeselect and the new one OnSelect, as in the engine.</summary>
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            if (selected == m_CurrentSelected)
            {
                m_SelectionGuard = false;
                return;
            }
            try
            {
                // A handler's exception escapes here and skips the handlers after it, and if it
                // comes from OnDeselect it also skips the change of selection; Unity logs each
                // handler's exception and carries on.
                foreach (var h in Handlers<IDeselectHandler>(m_CurrentSelected)) h.OnDeselect(pointer);
                m_CurrentSelected = selected;
                foreach (var h in Handlers<ISelectHandler>(m_CurrentSelected)) h.OnSelect(pointer);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        private static IEnumerable<T> Handlers<T>(GameObject go) where T : class
        {
            if (go == null || !go.activeInHierarchy) yield break;
            foreach (var h in go.GetComponents<T>())
                if (!(h is Behaviour b) || b.isActiveAndEnabled) yield return h;
        }

        /// <summary>Nothing is drawn, so the pointer is never over a UI object.</summary>
        public bool IsPointerOverGameObject() { return false; }

        public bool IsPointerOverGameObject(int pointerId) { return false; }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_EventSystems.Add(this);
        }

        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        public override string ToString() { return "<b>Selected:</b>" + currentSelectedGameObject; }
    }
}
