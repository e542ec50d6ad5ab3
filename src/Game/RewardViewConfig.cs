/*
 * A struct of three strings for a reward view: image URL, amount text and info text.
 */
namespace Belsavel.Game
{
    public struct RewardViewConfig
    {
        public string rewardImageURL;
        public string rewardAmountText;
        public string rewardInfoText;
    }
}
