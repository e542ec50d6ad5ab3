/*
 * Holds the settings for a currency request cell: delegate, request id, sender name and level,
 * images and initial selection, with no gift amount.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Social
{
    public class SocialCurrencyRequestItemViewConfig
    {
        public ISocialSelectionDelegate selectionDelegate;
        public string requestId;

        public string imagePath;
        public string friendName;
        public string giftImagePath;
        public bool defaultSelected;
        public int senderLevel;
    }
}
