/*
 * A collection cell for one currency gift from a friend, with a selection toggle. Configure copies
 * the delegate and request id, sets the toggle, loads the gift image, and fills in the name,
 * reward text and sender level. It also picks between the downloaded portrait and a default image.
 * OnToggled passes touched toggle changes to the selection delegate, keyed by the request id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Belsavel.Core;
using Belsavel.UI;
using Cocos2dConstants;
using S8UI = Belsavel.UI;

namespace Belsavel.Social
{
    public class SocialCurrencyGiftItemViewConfig
    {
        public ISocialSelectionDelegate selectionDelegate;
        public string requestId;

        public string imagePath;
        public string friendName;
        public int giftAmount;
        public string giftImagePath;
        public bool defaultSelected;
        public int senderLevel;
    }

    public class SocialCurrencyGiftItemView : MonoBehaviour,
                                              IConfigurable<SocialCurrencyGiftItemViewConfig>,
                                              S8UI.ICollectionViewElement
    {
        [SerializeField]
        private Toggle _selection;

        [SerializeField]
        private Image _friendImage;

        [SerializeField]
        private Image _giftImage;

        [SerializeField]
        private S8UI.FontController _friendName;

        [SerializeField]
        private S8UI.FontController _giftText;

        [SerializeField]
        private Image _defaultFriendImage;

        [SerializeField]
        private S8UI.FontController _senderLevel;

        private ISocialSelectionDelegate _selectionDelegate;
        private string _requestId;

        public int Index {get; set;}

        public void Configure(SocialCurrencyGiftItemViewConfig config)
        {
            _selectionDelegate = config.selectionDelegate;
            _requestId = config.requestId;
            // The delegate and request id are stored before the toggle is set, so OnToggled has
            // them if it runs.
            _selection.SetIsOn(config.defaultSelected);

            _giftImage.AsyncLoadSprite(config.giftImagePath);
            _friendName.text = config.friendName;
            // The reward text comes from the string table entry FB:LOGIN:REWARD, formatted with
            // the gift amount.
            _giftText.text = GameContextModel<Belsavel.Core.GameContext.AppStringsMessage, AppStrings>.Instance.StringForKey("FB:LOGIN:REWARD", config.giftAmount);

            // A null or empty path shows the default image and skips the download.
            if (!string.IsNullOrEmpty(config.imagePath))
            {
                StartCoroutine(FacebookHelper.Instance.DownloadProfileImage(config.imagePath, _friendImage, "guide_sam_thumb.png"));
                _friendImage.gameObject.SetActive(true);
                _defaultFriendImage.gameObject.SetActive(false);
            }
            else
            {
                _friendImage.gameObject.SetActive(false);
                _defaultFriendImage.gameObject.SetActive(true);
            }

            _senderLevel.text = config.senderLevel.ToString();
        }

        public void OnToggled(bool toggleOn)
        {
            // Only changes that _selection.WasTouched reports are forwarded; other changes are
            // ignored.
            if (!_selection.WasTouched())
            {
                return;
            }

            if (toggleOn)
            {
                this._selectionDelegate.AddSelectedSocialId(this._requestId);
            }
            else
            {
                this._selectionDelegate.RemoveSelectedSocialId(this._requestId);
            }
        }
    }
}
