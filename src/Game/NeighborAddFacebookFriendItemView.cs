/*
 * Shows one friend row of the invite list from its config: the name, the level (its view shown
 * only if showFriendLevel), a toggle preset to defaultSelected, and a profile picture loaded by a
 * coroutine, with "guide_sam_thumb.png" passed as the fallback image name. Toggle changes that
 * WasTouched lets through go to the config's controller. Configure must run before OnToggled,
 * which reads _config.
 */
using Belsavel.Core;
using Belsavel.Social;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// A friend in the invite dialog. The player's toggle selects or deselects the friend; a
    /// selection the controller refuses turns the toggle off again.
    /// </summary>
    public class NeighborAddFacebookFriendItemView : MonoBehaviour,
                                                     IConfigurable<NeighborAddFacebookFriendItemViewConfig>,
                                                     ICollectionViewElement
    {
        [SerializeField]
        private Toggle _selection;

        [SerializeField]
        private Image _friendImage;

        [SerializeField]
        private FontController _nameText;

        [SerializeField]
        private GameObject _levelView;

        [SerializeField]
        private FontController _levelText;

        private NeighborAddFacebookFriendItemViewConfig _config;

        public int Index { get; set; }

        public void Configure(NeighborAddFacebookFriendItemViewConfig config)
        {
            _config = config;
            _nameText.text = config.friendName;
            _levelText.text = config.friendLevel.ToString();
            _levelView.SetActive(config.showFriendLevel);
            _selection.SetIsOn(config.defaultSelected);
            // The download runs as a coroutine on this component, so the StopAllCoroutines in
            // CleanUp can cancel it when the cell shows another friend.
            StartCoroutine(FacebookHelper.Instance.DownloadProfileImage(config.imagePath, _friendImage, "guide_sam_thumb.png"));
        }

        /// <summary>
        /// Stops the picture download of the friend shown before.
        /// </summary>
        public void CleanUp()
        {
            StopAllCoroutines();
        }

        public void OnToggled(bool isOn)
        {
            // Toggle changes for which WasTouched is false, which can include the SetIsOn calls in
            // Configure and below, never reach the controller.
            if (!_selection.WasTouched())
            {
                return;
            }

            if (!isOn)
            {
                _config.controller.RemoveSelectedFriend(_config.friendId);
            }
            else if (!_config.controller.AddSelectedFriend(_config.friendId))
            {
                // AddSelectedFriend returned false, so the toggle is set back off to match the
                // controller's selection.
                _selection.SetIsOn(false);
            }
        }
    }
}
