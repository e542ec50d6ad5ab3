using System;

namespace Belsavel.Core
{
    /// <summary>
    /// Announces the player's new level whenever UserInfo reports a level change.
    /// </summary>
    public static class UserLevelManager
    {
        public static event Action<int> OnUserLevelChanged = delegate { };

        static UserLevelManager()
        {
            UserInfo.OnUserInfoChanged += HandleUserInfoChanged;
        }

        private static void HandleUserInfoChanged(UserInfo.UserInfoKeyType type)
        {
            if (type == UserInfo.UserInfoKeyType.Level)
            {
                OnUserLevelChanged(UserInfo.Instance.Level);
            }
        }
    }
}
