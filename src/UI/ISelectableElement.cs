namespace Belsavel.UI
{
    /// <summary>
    /// An element that can be selected. The collection view sets Selected; the element calls
    /// OnElementSelected when the player selects or deselects it.
    /// </summary>
    public interface ISelectableElement
    {
        bool Selected { get; set; }
        ElementSelectionCallback OnElementSelected { get; set; }
    }
}
