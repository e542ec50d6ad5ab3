using System;
using Belsavel.Core.GameContext;

namespace Belsavel.Core
{
    /// <summary>
    /// The player's level, experience and early unlocks, from the "UserInfo" key: the game's
    /// AppUserInfo, registered for that key, hands each of its messages on to this model.
    /// </summary>
    public class UserInfo : GameContextModel<IUserInfoMessage, UserInfo>
    {
        public enum UserInfoKeyType
        {
            Level,
            Experience
        }

        /// <summary>
        /// Raised when an update changes the level or the experience; not for the first data.
        /// </summary>
        public static event Action<UserInfoKeyType> OnUserInfoChanged = delegate { };

        private bool _hasData;
        private int _level;
        private int _experience;

        public int Level
        {
            get { return Data == null ? 0 : Data.Level; }
        }

        public int Experience
        {
            get { return Data == null ? 0 : Data.Experience; }
        }

        public int Happiness
        {
            get { return Data == null ? 0 : Data.Happiness; }
        }

        /// <summary>
        /// The item (by its id string) was unlocked for the player ahead of its level.
        /// </summary>
        public bool HasUnlockedItem(string itemId)
        {
            return Data != null && Data.UnlockedItems != null && Data.UnlockedItems.Contains(itemId);
        }

        public bool IsAlreadyPurchasedItem(int itemId)
        {
            return HasUnlockedItem(itemId.ToString());
        }

        /// <summary>
        /// The item was bought ahead of its level: it counts as unlocked from now on.
        /// </summary>
        public void AddPurchasedItem(int itemId)
        {
            Data.UnlockedItems.Add(itemId.ToString());
        }

        internal void SetUserInfo(IUserInfoMessage data)
        {
            Data = data;
            HandleDataUpdated(data);
        }

        protected override void HandleDataUpdated(IUserInfoMessage data)
        {
            bool levelChanged = _hasData && data.Level != _level;
            bool experienceChanged = _hasData && data.Experience != _experience;
            _hasData = true;
            _level = data.Level;
            _experience = data.Experience;
            if (levelChanged)
            {
                OnUserInfoChanged(UserInfoKeyType.Level);
            }
            if (experienceChanged)
            {
                OnUserInfoChanged(UserInfoKeyType.Experience);
            }
        }
    }
}
