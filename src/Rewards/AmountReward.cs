using System;

namespace Belsavel.Rewards
{
    /// <summary>
    /// An amount of one thing the player gets (coins, experience, gems or an item): Apply adds it to
    /// the player's local data; the server grants it by the change event that earned it.
    /// </summary>
    public class AmountReward : IReward
    {
        private readonly string _spriteName;
        private readonly string _text;
        private readonly int _amount;
        private readonly Action<int> _add;

        public AmountReward(string spriteName, string text, int amount, Action<int> add)
        {
            _spriteName = spriteName;
            _text = text;
            _amount = amount;
            _add = add;
        }

        public void Apply()
        {
            _add(_amount);
        }

        public string DisplaySpriteName()
        {
            return _spriteName;
        }

        public string DisplaySpriteNameLarge { get; set; }

        public string DisplayText()
        {
            return _text;
        }

        public int Count()
        {
            return _amount;
        }
    }
}
