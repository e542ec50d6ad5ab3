namespace Belsavel.EntityComponentSystem
{
    /// <summary>
    /// Holds an object of type T for others to read, such as the message a component works on.
    /// </summary>
    public interface IContainer<T>
    {
        T GetContainedObject();
    }
}
