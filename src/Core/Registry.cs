using System.Collections.Generic;

namespace Belsavel.Core
{
    /// <summary>
    /// One shared table per type of named objects, so that code elsewhere can reach an object
    /// (such as a HUD image) by its name.
    /// </summary>
    public class Registry<T> where T : class
    {
        public static readonly Registry<T> Instance = new Registry<T>();

        private readonly Dictionary<string, T> _entries = new Dictionary<string, T>();

        /// <summary>
        /// A later registration under the same key replaces the earlier one.
        /// </summary>
        public void Register(string key, T value)
        {
            _entries[key] = value;
        }

        /// <summary>
        /// Removes the entry only while it still holds value, so an object that was replaced does
        /// not remove its successor.
        /// </summary>
        public void Unregister(string key, T value)
        {
            T current;
            if (_entries.TryGetValue(key, out current) && ReferenceEquals(current, value))
            {
                _entries.Remove(key);
            }
        }
    }
}
