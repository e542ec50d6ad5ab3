/*
 * Carries the element the player selected or deselected, and which of the two.
 */
namespace Belsavel.UI
{
    public delegate void ElementSelectionCallback(ISelectableElement element, bool selected);
}
