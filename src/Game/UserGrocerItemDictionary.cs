/*
 * Wraps the user's grocer data as a two-level lookup, grocer id then ingredient id, that returns
 * null for any missing key instead of throwing. Enumerating it yields the grocer messages.
 */
using System.Collections;
using System.Collections.Generic;

using Belsavel.Core;

namespace Belsavel.Game
{
    public class UserGrocerItemDictionary : GameContextModel<UserGrocerDictionaryMessage, UserGrocerItemDictionary>, IEnumerable<UserGrocerMessage>
    {
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Data.data.Values.GetEnumerator();
        }

        public UserGrocerMessage this[int grocerId]
        {
            get
            {
                if (Data.data.ContainsKey(grocerId) == false)
                {
                    return null;
                }

                return Data.data[grocerId];
            }
            set
            {
                // Adds the grocer or replaces the existing entry for that id.
                Data.data[grocerId] = value;
            }
        }
        
        public UserGrocerItemMessage this[int grocerId, int ingredientId]
        {
            get
            {
                var userGrocer = this[grocerId];

                // Null when either the grocer or the ingredient is missing.
                if (userGrocer == null || userGrocer.data.ContainsKey(ingredientId) == false)
                {
                    return null;
                }

                return userGrocer.data[ingredientId];
            }
        }

        public bool ContainsKey(int grocerId)
        {
            return Data.data.ContainsKey(grocerId);
        }

        public IEnumerator<UserGrocerMessage> GetEnumerator()
        {
            return Data.data.Values.GetEnumerator();
        }
    }
}
