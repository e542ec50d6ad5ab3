using UnityEngine;

namespace Belsavel.InputHandling
{
    /// <summary>
    /// A tappable call-to-action bubble over a board object, on the "CTAs" layer. While shown, a tap
    /// on it goes to the ICTATap of the state that showed it.
    /// </summary>
    public class CTATappableBehaviour : MonoBehaviour
    {
        private ICTATap _target;

        private void Awake()
        {
            gameObject.layer = LayerMask.NameToLayer("CTAs");
            gameObject.GetOrAddComponent<TappableObject>();
        }

        /// <summary>The state names the look of the bubble; nothing is drawn here.</summary>
        public void ShowTappableCTAForState(string stateName, ICTATap target)
        {
            _target = target;
            gameObject.SetActive(true);
        }

        public void HideCTA()
        {
            _target = null;
            gameObject.SetActive(false);
        }

        private void OnObjectTapEnded(TappableObject tappableObject)
        {
            if (_target != null)
            {
                _target.OnCTATap();
            }
        }
    }
}
