using System.Collections;
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;

namespace Belsavel.Actions
{
    /// <summary>
    /// Points an arrow (the "HighlightArrow" view, following the target) at a board object or a UI
    /// element until Undo, or for duration seconds when a duration is given. moveToBottom puts the
    /// arrow under the other views.
    /// </summary>
    public class GameActionHighlightTransform
    {
        private const string kArrowPrefab = "HighlightArrow";

        private readonly Transform _target;
        private readonly bool _moveToBottom;
        private readonly float _duration;
        private bool _executed;
        private GameObject _arrow;
        private CoroutineHelper _timer;

        public GameActionHighlightTransform(Transform target, bool moveToBottom = false, float duration = 0f)
        {
            _target = target;
            _moveToBottom = moveToBottom;
            _duration = duration;
        }

        public void Execute()
        {
            Undo();
            if (_target == null)
            {
                return;
            }

            _executed = true;
            ViewManager viewManager = ViewManagerRegistry.MainViewManager;
            viewManager.CreateAtWorldPoint(kArrowPrefab, _target.position, (GameObject arrow) =>
            {
                // Undone (or executed again) before the arrow loaded.
                if (!_executed || _arrow != null)
                {
                    Object.Destroy(arrow);
                    return;
                }
                _arrow = arrow;
                if (_moveToBottom)
                {
                    viewManager.MoveToBottom(arrow);
                }
                arrow.GetOrAddComponent<FollowTransformUIObject>().TargetTransform = _target;
            });

            if (_duration > 0f)
            {
                _timer = CoroutineHelper.StartCoroutine(UndoAfter(_duration));
            }
        }

        public void Undo()
        {
            _executed = false;
            if (_timer != null)
            {
                _timer.Stop();
                _timer = null;
            }
            if (_arrow != null)
            {
                Object.Destroy(_arrow);
                _arrow = null;
            }
        }

        private IEnumerator UndoAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            _timer = null;
            Undo();
        }
    }
}
