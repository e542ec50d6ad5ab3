namespace Belsavel.EntityComponentSystem
{
    /// <summary>
    /// A component that an S8Entity holds; the entity hands itself to the component when added.
    /// </summary>
    public interface IS8Component
    {
        void ConfigureWithEntity(object entity);
    }
}
