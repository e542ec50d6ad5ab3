using System;

namespace TypeReferences
{
    /// <summary>
    /// A serialized reference to a class: the type it names.
    /// </summary>
    [Serializable]
    public class ClassTypeReference
    {
        public Type Type { get; set; }
    }
}
