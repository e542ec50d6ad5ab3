/*
 * Tutorial dialog content for timed order sets. Configure takes the header text and the go-button
 * visibility from the controller, and the go action calls back into that controller. When hiding
 * ends, the view raises the static OnViewHide event, which listeners can observe without a
 * reference to any view instance.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    public class TimedOrderSetTutorialView : MonoBehaviour, IConfigurable<TimedOrderSetTutorialViewController>, IViewEventSubscriber, IViewHideEndSubscriber
	{
		[SerializeField]
		private FontController _headerText;
        [SerializeField]
        private GameObject _goButtonContainer;

		private TimedOrderSetTutorialViewController _controller;

        /// <summary>
        /// Starts with an empty delegate so it can be raised with no subscribers.
        /// </summary>
        public static event System.Action OnViewHide = delegate {};

		public void Configure(TimedOrderSetTutorialViewController controller)
		{
			_controller = controller;
			_headerText.text = _controller.DialogHeaderText;
            _goButtonContainer.SetActive(_controller.GoToTimedOrderUI);
		}

		public void ShowTimedOrderSetDialog()
		{
			// Guards against a press before Configure has set the controller.
			if (_controller != null) 
			{
				_controller.ShowTimedOrderSetUI();
			}
		}

        void Awake()
        {
           this.GetOrAddComponent<ViewShowHideHelper>().Subscribe(this);
        }

        void OnDestroy()
        {
            GetComponent<ViewShowHideHelper>().Unsubscribe(this);
        }

        public void OnViewHideEnd(GameObject view)
        {
            OnViewHide();
        }
	}
}
