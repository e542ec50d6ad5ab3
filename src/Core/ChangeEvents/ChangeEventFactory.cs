using System;
using System.Collections.Generic;
using System.Linq;

namespace Belsavel.Core.ChangeEvents
{
    /// <summary>
    /// Knows which wrapper class stands for a change event message in the change queue. The game
    /// registers its wrappers at start; a queued message of a registered type is wrapped before it
    /// is queued.
    /// </summary>
    public static class ChangeEventFactory
    {
        private static readonly Dictionary<Type, Type> _wrapperTypes = new Dictionary<Type, Type>();

        /// <summary>
        /// The wrapper type needs a parameterless constructor and must implement
        /// IChangeEventWrapper of a type the message is. A later registration for the same message
        /// type replaces the earlier one.
        /// </summary>
        public static void RegisterChangeEventWrapper(Type changeEventType, Type wrapperType)
        {
            if (WrapperInterface(wrapperType, changeEventType) == null || wrapperType.GetConstructor(Type.EmptyTypes) == null)
            {
                throw new ArgumentException(wrapperType.Name + " cannot wrap " + changeEventType.Name);
            }
            _wrapperTypes[changeEventType] = wrapperType;
        }

        /// <summary>
        /// A new wrapper of the registered type around changeEvent, or changeEvent itself when none
        /// is registered for its type.
        /// </summary>
        public static IChangeEvent WrapChangeEvent(IChangeEvent changeEvent)
        {
            Type wrapperType;
            if (!_wrapperTypes.TryGetValue(changeEvent.GetType(), out wrapperType))
            {
                return changeEvent;
            }
            object wrapper = Activator.CreateInstance(wrapperType);
            WrapperInterface(wrapperType, changeEvent.GetType()).GetMethod("SetChangeEvent").Invoke(wrapper, new object[] { changeEvent });
            return (IChangeEvent)wrapper;
        }

        private static Type WrapperInterface(Type wrapperType, Type changeEventType)
        {
            return wrapperType.GetInterfaces().FirstOrDefault(i => i.IsGenericType
                && i.GetGenericTypeDefinition() == typeof(IChangeEventWrapper<>)
                && i.GetGenericArguments()[0].IsAssignableFrom(changeEventType));
        }
    }
}
