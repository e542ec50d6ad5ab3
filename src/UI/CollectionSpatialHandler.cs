using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.UI
{
    /// <summary>
    /// Scrolls a collection view's ScrollRect to its elements. Nothing happens without a
    /// ScrollRect on the collection view's object.
    /// </summary>
    public class CollectionSpatialHandler
    {
        private const float kDefaultScrollDuration = 0.3f;

        private readonly CollectionView _collectionView;
        private Coroutine _scrolling;

        public CollectionSpatialHandler(CollectionView collectionView)
        {
            _collectionView = collectionView;
        }

        /// <summary>
        /// Brings the element at index into view: the first element at the start of the scroll
        /// range, the last at its end. offset is added as a fraction of the range.
        /// </summary>
        public void MoveToIndex(int index, float offset = 0f, float duration = kDefaultScrollDuration, bool animated = true)
        {
            ScrollRect scrollRect = _collectionView.GetComponent<ScrollRect>();
            if(scrollRect == null)
            {
                return;
            }

            int count = _collectionView.ElementCount;
            float position = Mathf.Clamp01((count > 1 ? (float)index / (count - 1) : 0f) + offset);
            Vector2 target = scrollRect.normalizedPosition;
            if(scrollRect.horizontal)
            {
                target.x = position;
            }
            if(scrollRect.vertical)
            {
                // Vertical positions count from the bottom.
                target.y = 1f - position;
            }

            if(_scrolling != null)
            {
                _collectionView.StopCoroutine(_scrolling);
                _scrolling = null;
            }

            if(animated && duration > 0f && _collectionView.gameObject.activeInHierarchy)
            {
                _scrolling = _collectionView.StartCoroutine(Scroll(scrollRect, target, duration));
            }
            else
            {
                scrollRect.normalizedPosition = target;
            }
        }

        private IEnumerator Scroll(ScrollRect scrollRect, Vector2 target, float duration)
        {
            Vector2 start = scrollRect.normalizedPosition;
            for(float time = 0f; time < duration; time += Time.deltaTime)
            {
                scrollRect.normalizedPosition = Vector2.Lerp(start, target, time / duration);
                yield return null;
            }
            scrollRect.normalizedPosition = target;
            _scrolling = null;
        }
    }
}
