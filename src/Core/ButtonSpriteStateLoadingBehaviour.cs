using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Core
{
    /// <summary>
    /// Loads the pressed and disabled sprites of the Button on its object once the object is
    /// active. A sprite that is missing leaves that state as it was.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class ButtonSpriteStateLoadingBehaviour : MonoBehaviour
    {
        private string _pressedSpriteName;
        private string _disabledSpriteName;
        private bool _isLoading;
        private Vector2 _defaultCenter = new Vector2(0.5f, 0.5f);

        /// <summary>
        /// Picks up a load that was requested or cut off while the object was inactive.
        /// </summary>
        private void Update()
        {
            StartSpritesLoad();
        }

        private void OnDisable()
        {
            _isLoading = false;
        }

        public void LoadButtonSpritesWhenActive(string pressedSpriteName, string disabledSpriteName)
        {
            _pressedSpriteName = pressedSpriteName;
            _disabledSpriteName = disabledSpriteName;
            _isLoading = false;

            if (gameObject.activeInHierarchy)
            {
                StartSpritesLoad();
            }
        }

        private void StartSpritesLoad()
        {
            if (!_isLoading && (!string.IsNullOrEmpty(_pressedSpriteName) || !string.IsNullOrEmpty(_disabledSpriteName)))
            {
                _isLoading = true;
                StopAllCoroutines();
                StartCoroutine(LoadSprites());
            }
        }

        private IEnumerator LoadSprites()
        {
            Button button = GetComponent<Button>();

            yield return LoadSprite(_pressedSpriteName, delegate (Sprite sprite) {
                SpriteState state = button.spriteState;
                state.pressedSprite = sprite;
                button.spriteState = state;
            });

            yield return LoadSprite(_disabledSpriteName, delegate (Sprite sprite) {
                SpriteState state = button.spriteState;
                state.disabledSprite = sprite;
                button.spriteState = state;
            });

            _pressedSpriteName = null;
            _disabledSpriteName = null;
        }

        /// <summary>
        /// A packed sprite is used at once; otherwise the image is loaded by name.
        /// </summary>
        private IEnumerator LoadSprite(string spriteName, Action<Sprite> setSprite)
        {
            if (string.IsNullOrEmpty(spriteName))
            {
                yield break;
            }

            Sprite sprite = PackedSpriteCodex.Instance.GetPackedSpriteReferenceIfAvailable(spriteName);

            if (sprite == null)
            {
                AssetLoadRequest request = AssetManager.Instance.LoadAsset(spriteName, true);
                yield return request;

                Texture2D texture = request.Asset<Texture2D>();
                if (texture != null)
                {
                    sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), _defaultCenter);
                }
            }

            if (sprite != null)
            {
                setSprite(sprite);
            }
        }
    }
}
