/*
 * A collection cell that offers a Facebook connection, with an optional reward amount.
 * NeighborViewController.OnSetupElement passes the config in through Configure. Start copies the
 * reward into the text and sets its visibility, and a tap calls the controller's FBConnectTapped.
 */
using System;
using UnityEngine;
using Belsavel.Core;
using Belsavel.UI;
using Cocos2dConstants;
using Belsavel.Social;

namespace Belsavel.Game
{
    public class NeighborFBConnectViewConfig
    {
        public NeighborViewController controller;
        public int connectReward;
        public bool showReward;
    }

    public class NeighborFBConnectView : MonoBehaviour,
                                         IConfigurable<NeighborFBConnectViewConfig>,
                                         ICollectionViewElement
    {
        [SerializeField]
        private FontController _rewardText;

        [SerializeField]
        private GameObject _rewardView;

        private NeighborViewController _controller;
        private NeighborFBConnectViewConfig _config;

        public int Index { get; set; }

        void Start()
        {
            // Settings are applied only in Start, so a Configure call after Start doesn't update
            // the display.
            if (_config != null)
            {
                _rewardText.text = _config.connectReward.ToString();
                _rewardView.SetActive(_config.showReward);
            }
        }

        public void Configure(NeighborFBConnectViewConfig config)
        {
            _controller = config.controller;
            _config = config;
        }

        public void CleanUp()
        {}

        public void OnItemTapped()
        {
            _controller.FBConnectTapped();
        }
    }
}
