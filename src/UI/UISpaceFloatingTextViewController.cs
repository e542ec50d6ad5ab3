using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Floats a text with an optional icon at a point of the UI (such as a view's position),
    /// under the other views when moveToBottom is set.
    /// </summary>
    public class UISpaceFloatingTextViewController
    {
        private readonly string _prefabName;
        private readonly Vector3 _position;
        private readonly string _text;
        private readonly string _iconName;
        private readonly bool _moveToBottom;

        public UISpaceFloatingTextViewController(string prefabName, Vector3 position, string text, string iconName, bool moveToBottom)
        {
            _prefabName = prefabName;
            _position = position;
            _text = text;
            _iconName = iconName;
            _moveToBottom = moveToBottom;
        }

        public static void Present(UISpaceFloatingTextViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            ViewManager viewManager = ViewManagerRegistry.MainViewManager;
            viewManager.CreateAtScreenPoint(_prefabName, _position, (view) =>
            {
                // The position is already one of the UI, so it is kept as it is.
                view.transform.position = _position;
                if(_moveToBottom)
                {
                    viewManager.MoveToBottom(view);
                }

                FloatingTextView floatingText = view.GetComponent<FloatingTextView>();
                floatingText.Configure(_text, _iconName);
                floatingText.Play();
            });
        }
    }
}
