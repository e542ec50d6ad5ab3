using UnityEngine;

namespace Belsavel.UI
{
    /// <summary>
    /// The device's back key hides the view this sits on. There is no back key here, so nothing
    /// calls OnBackButtonPressed.
    /// </summary>
    public class AndroidBackDefaultHideBehavior : MonoBehaviour
    {
        public void OnBackButtonPressed()
        {
            ViewShowHideHelper helper = GetComponent<ViewShowHideHelper>();
            if (helper != null)
            {
                helper.Hide();
            }
        }
    }
}
