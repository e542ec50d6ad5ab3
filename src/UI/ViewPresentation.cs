namespace Belsavel.UI
{
    /// <summary>
    /// How ViewPresentationManager presents a view.
    /// </summary>
    public enum ViewPresentation
    {
        /// <summary>
        /// Shown at once, over whatever is presented.
        /// </summary>
        Immediate,
        /// <summary>
        /// Waits until the manager is initialized and no presented view is left, then shown in
        /// the order pushed.
        /// </summary>
        Background
    }
}
