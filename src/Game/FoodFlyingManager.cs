using System;
using Belsavel.CellBoard;
using UnityEngine;

namespace Belsavel.Game
{
    /// <summary>
    /// Flies a food item from a start point into a cell's food anchor (the cell's pivot until the
    /// owner sets another), optionally shrinking it as it arrives. Setting SecondaryItemId loads that
    /// item's food; the owner sets the start point and resets the time before.
    /// </summary>
    public class FoodFlyingManager
    {
        private const float kFoodAnimationDuration = 1f;

        /// <summary>
        /// Raised on every update once the food has arrived, until the owner removes it.
        /// </summary>
        public static event Action<FoodFlyingManager> FoodFlyingComplete = delegate { };

        public Transform _foodAnchor;
        public Vector3 _foodAnimationStartPoint;
        public float _foodAnimationTime;
        public GameObject _food;

        private readonly ItemInstantiator _instantiator;
        private readonly bool _shrinkOnArrival;

        public FoodFlyingManager(AppCell cell, ItemInstantiator instantiator, bool shrinkOnArrival)
        {
            _foodAnchor = cell.pivot;
            _instantiator = instantiator;
            _shrinkOnArrival = shrinkOnArrival;
        }

        public int SecondaryItemId
        {
            set
            {
                _instantiator.InstantiateItem(value, (GameObject food) =>
                {
                    if (_food != null)
                    {
                        UnityEngine.Object.Destroy(_food);
                    }
                    _food = food;
                    _food.transform.position = _foodAnimationStartPoint;
                });
            }
        }

        public void UpdateAnimation()
        {
            if (_food == null || _foodAnchor == null)
            {
                return;
            }
            _foodAnimationTime += Time.deltaTime;
            float progress = Mathf.Clamp01(_foodAnimationTime / kFoodAnimationDuration);
            _food.transform.position = Vector3.Lerp(_foodAnimationStartPoint, _foodAnchor.position, progress);
            if (_shrinkOnArrival)
            {
                _food.transform.localScale = Vector3.one * (1f - progress);
            }
            if (progress >= 1f)
            {
                FoodFlyingComplete(this);
            }
        }
    }
}
