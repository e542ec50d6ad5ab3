using System;

namespace Belsavel.EntityComponentSystem
{
    /// <summary>
    /// A component that works on a TMessage, read from its container each time, so that it always
    /// sees the container's current message.
    /// </summary>
    public abstract class S8Component<TMessage> : IS8Component
    {
        private IContainer<TMessage> _container;

        public void Configure(IContainer<TMessage> container)
        {
            _container = container;
        }

        /// <summary>
        /// Configures the component with an entity that contains its message.
        /// </summary>
        public void ConfigureWithEntity(object entity)
        {
            var container = entity as IContainer<TMessage>;
            if (container == null)
            {
                throw new ArgumentException(entity.GetType().Name + " contains no " + typeof(TMessage).Name + " for " + GetType().Name);
            }
            Configure(container);
        }

        protected TMessage Message
        {
            get { return _container.GetContainedObject(); }
        }
    }
}
