using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>Makes the item being edited swell and shrink gently; removing it restores the scale.</summary>
    public class CellPulseEffect : MonoBehaviour
    {
        private const float kPeriod = 1f;
        private const float kAmplitude = 0.05f;

        private Vector3 _scale;
        private float _time;

        private void Awake()
        {
            _scale = transform.localScale;
        }

        private void Update()
        {
            _time += Time.deltaTime;
            transform.localScale = _scale * (1f + kAmplitude * Mathf.Sin(2f * Mathf.PI * _time / kPeriod));
        }

        private void OnDestroy()
        {
            transform.localScale = _scale;
        }
    }
}
