using UnityEngine;

namespace Belsavel.Social
{
    /// <summary>
    /// A button that logs the player in to the social network.
    /// </summary>
    public class FBConnectButton : MonoBehaviour
    {
        public void OnConnectPressed()
        {
            FacebookManager.Instance.Login();
        }
    }
}
