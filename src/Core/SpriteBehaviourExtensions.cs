/*
 * Extension methods that put a sprite on an Image, SpriteRenderer or Button. A name found in
 * PackedSpriteCodex is assigned at once and the callback gets true synchronously; otherwise a
 * loading behaviour is added to the object and given the name, and it reports through its
 * ImageFinishedLoadingCallback. An empty name or URL returns without calling the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Core
{
    public static class SpriteBehaviourExtensions
    {
        public static void AsyncLoadSprite(this Image imageComponent, string spriteName, Action<bool> callback = null)
        {
            if (string.IsNullOrEmpty(spriteName))
                return;

            callback = callback ?? delegate(bool a) { };

            Sprite sprite = PackedSpriteCodex.Instance.GetPackedSpriteReferenceIfAvailable(spriteName);

            if (sprite != null)
            {
                imageComponent.sprite = sprite;
                callback(true);
                return;
            }

            ImageLoadingBehaviour loadingBehavior = imageComponent.gameObject.GetOrAddComponent<ImageLoadingBehaviour>();
            // Assigning replaces any callback a pending load on this object had, so only the
            // latest caller is notified.
            loadingBehavior.ImageFinishedLoadingCallback = callback;
            loadingBehavior.LoadSpriteWhenActive(spriteName, false);
        }

        public static void AsyncLoadSprite(this SpriteRenderer spriteComponent, string spriteName, Action<bool> callback = null)
        {
            if (string.IsNullOrEmpty(spriteName))
                return;

            callback = callback ?? delegate(bool a) { };

            Sprite sprite = PackedSpriteCodex.Instance.GetPackedSpriteReferenceIfAvailable(spriteName);

            if (sprite != null)
            {
                spriteComponent.sprite = sprite;
                callback(true);
                return;
            }

            // SpriteRenderers go through SpriteLoadingBehaviour rather than ImageLoadingBehaviour.
            SpriteLoadingBehaviour loadingBehavior = spriteComponent.gameObject.GetOrAddComponent<SpriteLoadingBehaviour>();
            loadingBehavior.ImageFinishedLoadingCallback = callback;
            loadingBehavior.LoadSpriteWhenActive(spriteName, false);
        }

        public static void AsyncLoadSpriteFromURL(this Image imageComponent, string url, Action<bool> callback = null)
        {
            if (string.IsNullOrEmpty(url))
                return;

            // URL images skip PackedSpriteCodex and always load through ImageLoadingBehaviour with
            // isURL set.
            callback = callback ?? (a => {});

            ImageLoadingBehaviour loadingBehavior = imageComponent.gameObject.GetOrAddComponent<ImageLoadingBehaviour>();
            loadingBehavior.ImageFinishedLoadingCallback = callback;
            loadingBehavior.LoadSpriteWhenActive(url, true);
        }

        public static void AsyncLoadSprites(this Button buttonComponent, string backgroundSpriteName, string pressedSpriteName = null, string disabledSpriteName = null)
        {
            if (string.IsNullOrEmpty(backgroundSpriteName))
                return;

            Sprite sprite = PackedSpriteCodex.Instance.GetPackedSpriteReferenceIfAvailable(backgroundSpriteName);

            if (sprite != null)
            {
                buttonComponent.GetComponent<Image>().sprite = sprite;
            }
            else
            {
                // No callback is assigned, so the component keeps whatever callback it already
                // had.
                ImageLoadingBehaviour loadingBehaviour = buttonComponent.gameObject.GetOrAddComponent<ImageLoadingBehaviour>();
                loadingBehaviour.LoadSpriteWhenActive(backgroundSpriteName, false);
            }

            // Pressed and disabled sprites load through a separate behaviour when either name is
            // given; the background sprite is not passed to it.
            if (!string.IsNullOrEmpty(pressedSpriteName) || !string.IsNullOrEmpty(disabledSpriteName))
            {
                ButtonSpriteStateLoadingBehaviour imagesLoader = buttonComponent.gameObject.GetOrAddComponent<ButtonSpriteStateLoadingBehaviour>();
                imagesLoader.LoadButtonSpritesWhenActive(pressedSpriteName, disabledSpriteName);
            }
        }
    }
}
