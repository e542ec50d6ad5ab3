using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// A bar filled to progress out of goal, with "progress/goal" on its label.
    /// </summary>
    public class ChainProgressBarView : MonoBehaviour
    {
        [SerializeField]
        private Slider _progressSlider;

        [SerializeField]
        private FontController _progressLabel;

        public void Configure(int progress, int goal)
        {
            _progressSlider.value = goal > 0 ? Mathf.Clamp01((float)progress / goal) : 0f;
            _progressLabel.text = string.Format("{0}/{1}", progress, goal);
        }
    }
}
