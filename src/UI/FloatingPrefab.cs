/*
 * Spawns a named prefab through the main view manager at a world point or a screen point, and the
 * follower variant keeps it tracking a transform. Each variant runs the same steps once the
 * manager hands back the instance. It starts the instance's tween if it has a TweenController,
 * activates it and, if asked, moves it to the bottom of the view order. The follower also attaches
 * or reuses a FollowTransformUIObject aimed at the target.
 */
using UnityEngine;
using Belsavel.Core;

namespace Belsavel.UI
{
    public static class FloatingPrefab
    {
        public static void PopupPrefabFollower(string prefabName, Transform targetTransform, bool moveToBottom = false)
        {
            // Only the target's position at call time places the object; the
            // FollowTransformUIObject added in the callback moves it after that.
            ViewManagerRegistry.MainViewManager.CreateAtWorldPoint(prefabName, targetTransform.position, (GameObject obj) =>
            {
                HandleSetup(obj);

                if(moveToBottom)
                {
                    ViewManagerRegistry.MainViewManager.MoveToBottom(obj);
                }

                FollowTransformUIObject followUIObject = obj.gameObject.GetOrAddComponent<FollowTransformUIObject>();
                followUIObject.TargetTransform = targetTransform;
            });
        }

        public static void PopupPrefabAtWorldPoint(string prefabName, Vector3 worldPoint, bool moveToBottom = false)
        {
            ViewManagerRegistry.MainViewManager.CreateAtWorldPoint(prefabName, worldPoint, (GameObject obj) =>
            {
                HandleSetup(obj);

                if(moveToBottom)
                {
                    ViewManagerRegistry.MainViewManager.MoveToBottom(obj);
                }
            });
        }

        public static void PopupPrefabAtScreenPoint(string prefabName, Vector3 screenPoint, bool moveToBottom = false)
        {
            ViewManagerRegistry.MainViewManager.CreateAtScreenPoint(prefabName, screenPoint, (GameObject obj) =>
            {
                HandleSetup(obj);

                if(moveToBottom)
                {
                    ViewManagerRegistry.MainViewManager.MoveToBottom(obj);
                }
            });
        }

        /// <summary>
        /// Tween playback is switched on before SetActive; objects without a TweenController are
        /// only activated.
        /// </summary>
        private static void HandleSetup(GameObject gameObject)
        {
            TweenController tween = gameObject.GetComponent<TweenController>();
            if(tween != null)
            {
                tween.Play = true;
            }

            gameObject.SetActive(true);
        }
    }
}
