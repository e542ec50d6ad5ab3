using System.Collections.Generic;

namespace Belsavel.EntityComponentSystem
{
    /// <summary>
    /// An entity over a data source (a message), with the components that LoadComponents adds. An
    /// entity gives each component its messages by implementing IContainer of the component's
    /// message type.
    /// </summary>
    public abstract class S8Entity<T>
    {
        protected T _dataSource;
        private readonly List<IS8Component> _components = new List<IS8Component>();

        protected S8Entity(T dataSource)
        {
            _dataSource = dataSource;
            LoadComponents();
        }

        protected abstract void LoadComponents();

        protected void AddComponent(IS8Component component)
        {
            component.ConfigureWithEntity(this);
            _components.Add(component);
        }

        /// <summary>
        /// The first component of type TComponent; null when the entity has none.
        /// </summary>
        public TComponent GetComponent<TComponent>() where TComponent : class
        {
            foreach (IS8Component component in _components)
            {
                var match = component as TComponent;
                if (match != null)
                {
                    return match;
                }
            }
            return null;
        }
    }
}
