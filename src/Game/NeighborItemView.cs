/*
 * A collection cell for one neighbor, with portrait, name, level badge and visited marker.
 * Configure stores the config from NeighborViewController, and Start writes it into the UI and
 * starts downloading the portrait. A tap reports the cell's Index back to CellTapped.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;
using Cocos2dConstants;
using Belsavel.Social;

namespace Belsavel.Game
{
    public class NeighborItemViewConfig
    {
        public NeighborViewController controller;
        public bool showLevel;
        public int level;
        public string name;
        public string imagePath;
        public bool visited;
    }

    public class NeighborItemView : MonoBehaviour,
                                    IConfigurable<NeighborItemViewConfig>,
                                    ICollectionViewElement
    {
        [SerializeField]
        private Image _neighborImage;

        [SerializeField]
        private GameObject _levelView;

        [SerializeField]
        private FontController _levelText;

        [SerializeField]
        private FontController _nameText;

        [SerializeField]
        private GameObject _visitedView;

        private NeighborViewController _controller;
        private NeighborItemViewConfig _config;

        public int Index { get; set; }

        void Start()
        {
            // Nothing is shown if Configure has not run before Start, and later Configure calls
            // are not applied.
            if (_config != null)
            {
                _levelText.text = _config.level.ToString();
                _levelView.SetActive(_config.showLevel);
                _nameText.text = _config.name;
                _visitedView.SetActive(_config.visited);

                // The download runs as a coroutine on this component, so Unity stops it if the
                // object is disabled or destroyed.
                StartCoroutine(FacebookHelper.Instance.DownloadProfileImage(_config.imagePath, _neighborImage, "guide_sam_thumb.png"));
            }
        }

        public void Configure(NeighborItemViewConfig config)
        {
            _controller = config.controller;
            _config = config;
        }

        public void CleanUp()
        {}

        public void OnItemTapped()
        {
            _controller.CellTapped(Index);
        }
    }
}
