using System.Collections.Generic;
using UnityEngine;
using Belsavel.InputHandling;

namespace Belsavel.Game
{
    /// <summary>
    /// The views that belong to a board object while it is selected (a repair countdown...). A state
    /// adds a view controller type for its object; the controller is presented while the object is
    /// selected and dismissed when another object is selected, on deselection and on removal.
    /// </summary>
    public class ContextualCellBehaviour : MonoBehaviour, ISelectionSubscriber
    {
        private readonly List<IContextualCellViewController> _controllers = new List<IContextualCellViewController>();
        private bool _presented;

        /// <summary>A controller of type T already added to the object is kept.</summary>
        public static void AddContextualCellBehaviour<T>(MonoBehaviour behaviour) where T : IContextualCellViewController, new()
        {
            ContextualCellBehaviour contextual = behaviour.gameObject.GetOrAddComponent<ContextualCellBehaviour>();
            if (contextual._controllers.Exists(c => c is T))
            {
                return;
            }

            T controller = new T();
            controller.Configure(behaviour);
            contextual._controllers.Add(controller);
            if (contextual._presented)
            {
                controller.Present();
            }
        }

        public static void RemoveContextualCellBehaviour<T>(MonoBehaviour behaviour) where T : IContextualCellViewController
        {
            ContextualCellBehaviour contextual = behaviour.gameObject.GetComponent<ContextualCellBehaviour>();
            if (contextual == null)
            {
                return;
            }

            IContextualCellViewController controller = contextual._controllers.Find(c => c is T);
            if (controller != null)
            {
                contextual._controllers.Remove(controller);
                if (contextual._presented)
                {
                    controller.Dismiss();
                }
            }
        }

        private void Awake()
        {
            Singleton<SelectionManager>.Instance.AddSubscriber(this);
        }

        private void OnDestroy()
        {
            Singleton<SelectionManager>.Instance.RemoveSubscriber(this);
        }

        public void OnManagedSelection()
        {
            SetPresented(Singleton<SelectionManager>.Instance.IsSelected(gameObject));
        }

        public void OnManagedDeselection()
        {
            SetPresented(false);
        }

        public bool IsActive()
        {
            return true;
        }

        private void SetPresented(bool presented)
        {
            if (presented == _presented)
            {
                return;
            }
            _presented = presented;
            foreach (IContextualCellViewController controller in _controllers.ToArray())
            {
                if (presented)
                {
                    controller.Present();
                }
                else
                {
                    controller.Dismiss();
                }
            }
        }
    }
}
