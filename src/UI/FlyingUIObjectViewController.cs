/*
 * Launches pooled flying items from a shared config and signals completion once. ShowView requests
 * count views from the main view manager. Each view gets start and target points converted into
 * its local space, a delay staggered by index, and then Show. The overall completion callback
 * fires when the item with the last index finishes.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    public class FlyingUIObjectViewController
    {
        FlyingUIObjectViewControllerConfig _config;

        public FlyingUIObjectViewController(FlyingUIObjectViewControllerConfig config)
        {
            _config = config;
        }

        public static void Present(FlyingUIObjectViewController controller)
        {
            controller.ShowView();
        }

        public void ShowView()
        {
            var objectsToView = _config.count;
            // A do-while always launches at least one item; with a count of 0 that item gets index
            // 0, which OnAnimationComplete accepts through its count == 0 check.
            do
            {
                var index = _config.count - objectsToView;
                ViewManagerRegistry.MainViewManager.ReuseOrCreate<ReusableView>(_config.prefabName, delegate (ReusableView reusableView)
                {
                    var flyingElement = reusableView.GetRequiredComponent<FlyingUIObjectView>();

                    // Scale is set to one and position to zero before converting the world points,
                    // so they come out usable as local positions under the parent; the original
                    // scale is put back afterwards.
                    var scale = flyingElement.transform.localScale;
                    flyingElement.transform.localScale = Vector3.one;
                    flyingElement.transform.localPosition = Vector3.zero;

                    var startPosition = flyingElement.transform.InverseTransformPoint(_config.startWorldPosition);
                    var targetPosition = flyingElement.transform.InverseTransformPoint(_config.targetWorldPosition);

                    flyingElement.transform.localScale = scale;
                    // With count above 1, delay is config.delay times index, e.g. delay 0.2 and
                    // count 3 give 0, 0.2 and 0.4 seconds.
                    flyingElement.Configure(new FlyingUIObjectViewConfig()
                    {
                        startPosition = startPosition,
                        targetPosition = targetPosition,
                        duration = _config.duration,
                        delay = _config.count <= 1?_config.delay:_config.delay * index,
                        startSize = _config.startSize,
                        targetSize = _config.targetSize,
                        imageUrl = _config.imageUrl,
                        completionCallback = OnAnimationComplete,
                        index = index
                    });

                    reusableView.Show();

                    if(_config.viewLoadedCallback != null)
                    {
                        _config.viewLoadedCallback();
                    }
                });
                objectsToView--;
            }
            while(objectsToView > 0);
        }

        private void OnAnimationComplete(int index)
        {
            if(_config.completionCallback != null)
            {
                if(index == _config.count - 1 || _config.count == 0)
                {
                    _config.completionCallback();
                }
            }
        }
    }
}
