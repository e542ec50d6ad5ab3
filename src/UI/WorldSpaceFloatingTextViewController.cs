/*
 * Shows a text at a fixed point of the world: the constructor keeps a prefab name, a world
 * position and the text, and Present has the main view manager create that prefab there, then
 * configures the new view's FloatingTextView with the text and plays it.
 */
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Floats a text over a point of the board.
    /// </summary>
    public class WorldSpaceFloatingTextViewController
    {
        private readonly string _prefabName;
        private readonly Vector3 _worldPosition;
        private readonly string _text;

        public WorldSpaceFloatingTextViewController(string prefabName, Vector3 worldPosition, string text)
        {
            _prefabName = prefabName;
            _worldPosition = worldPosition;
            _text = text;
        }

        public static void Present(WorldSpaceFloatingTextViewController controller)
        {
            controller.ShowView();
        }

        private void ShowView()
        {
            // The fields are read inside the callback, once the view exists; being readonly, they
            // still hold the constructor's values then.
            ViewManagerRegistry.MainViewManager.CreateAtWorldPoint(_prefabName, _worldPosition, (view) =>
            {
                FloatingTextView floatingText = view.GetComponent<FloatingTextView>();
                floatingText.Configure(_text, null);
                floatingText.Play();
            });
        }
    }
}
