/*
 * A TweenBase that a TweenController sets from 0 to 1; each call puts the object on the straight
 * line between the two points, with no easing.
 */
using Belsavel.Core;
using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// Moves the object in its parent's space from Source to Target.
    /// </summary>
    public class TweenRectTranslationPoints : TweenBase, ITargetable
    {
        [SerializeField]
        private Vector3 _source;

        [SerializeField]
        private Vector3 _target;

        public Vector3 Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        public Vector3 Target
        {
            get
            {
                return _target;
            }
            set
            {
                _target = value;
            }
        }

        public override void SetProgress(float progress)
        {
            // Vector3.Lerp clamps progress to 0..1: with source (0,0,0) and target (100,0,0), 0.25
            // gives (25,0,0) and 1.5 stays at (100,0,0).
            transform.localPosition = Vector3.Lerp(_source, _target, progress);
        }
    }
}
