using Belsavel.InputHandling;
using UnityEngine;

namespace Belsavel.CellBoard
{
    /// <summary>
    /// While an item is edited, a tap on it turns it a quarter, as the edit view's rotate button does.
    /// </summary>
    public class RotatableCell : MonoBehaviour
    {
        private void EditableItemEditModeOnObjectTapEnded(TappableObject tappableObject)
        {
            IEditableItem item = GetComponent<IEditableItem>();
            if (item != null && item.CanRotateEditableItem())
            {
                item.RotateEditableItem();
            }
        }
    }
}
