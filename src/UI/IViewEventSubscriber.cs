namespace Belsavel.UI
{
    /// <summary>
    /// Marks an object that subscribes to a view's show and hide events. Which events it gets
    /// depends on the IView...Subscriber interfaces it also implements.
    /// </summary>
    public interface IViewEventSubscriber
    {
    }
}
