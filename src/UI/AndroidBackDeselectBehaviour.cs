using UnityEngine;
using Belsavel.InputHandling;

namespace Belsavel.UI
{
    /// <summary>
    /// The device's back key deselects the selected board object, which closes the view this sits
    /// on. There is no back key here, so nothing calls OnBackButtonPressed.
    /// </summary>
    public class AndroidBackDeselectBehaviour : MonoBehaviour
    {
        public void OnBackButtonPressed()
        {
            Singleton<SelectionManager>.Instance.Deselect();
        }
    }
}
