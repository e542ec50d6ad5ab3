/*
 * Looks up sprites packed ahead of time, indexed by sprite name, so callers can assign them
 * directly instead of loading them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Belsavel.Core
{
    public class PackedSpriteCodex : MonoBehaviour
    {
        private static PackedSpriteCodex _instance;
        public static PackedSpriteCodex Instance 
        {
            get
            {
                if (_instance == null)
                {
                    // The first access finds the scene object named PackedSpriteCodex and keeps
                    // its component.
                    GameObject go = GameObject.Find("PackedSpriteCodex");
                    _instance = go.GetComponent<PackedSpriteCodex>();
                }

                return _instance;
            }
        }

        [SerializeField, ReadOnly]
        private Sprite[] _sprites;

        private Dictionary<string, Sprite> _spriteDictionary = new Dictionary<string, Sprite>();

        void Awake()
        {
            // When two sprites share a name, the first in the array is kept and later ones are
            // skipped.
            for (int i = 0; i < _sprites.Length; ++i)
            {
                if (_spriteDictionary.ContainsKey(_sprites[i].name))
                {
                    continue;
                }
                _spriteDictionary.Add(_sprites[i].name, _sprites[i]);
            }
        }

        public Sprite GetPackedSpriteReferenceIfAvailable(string spriteName)
        {
            // Every .png in the name is removed, so icon.png looks up icon; a name with no packed
            // sprite gives null.
            string packedSpritesKey = spriteName.Replace(".png", string.Empty);
            Sprite sprite = null;
            _spriteDictionary.TryGetValue(packedSpritesKey, out sprite);
            return sprite;
        }
    }
}
