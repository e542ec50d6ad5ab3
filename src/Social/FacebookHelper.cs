using System.Collections;
using Belsavel.Core;
using UnityEngine.UI;

namespace Belsavel.Social
{
    public class FacebookHelper : Singleton<FacebookHelper>
    {
        /// <summary>
        /// Shows the picture at url on the image, or the fallback sprite when there is no url or
        /// the download fails.
        /// </summary>
        public IEnumerator DownloadProfileImage(string url, Image image, string fallbackSpriteName)
        {
            bool? loaded = string.IsNullOrEmpty(url) ? false : (bool?)null;
            if (loaded == null)
            {
                image.AsyncLoadSpriteFromURL(url, success => loaded = success);
            }
            while (loaded == null)
            {
                yield return null;
            }
            if (loaded == false)
            {
                image.AsyncLoadSprite(fallbackSpriteName);
            }
        }
    }
}
