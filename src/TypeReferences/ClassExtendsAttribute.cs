using System;

namespace TypeReferences
{
    /// <summary>
    /// Limits a ClassTypeReference field to classes that extend the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ClassExtendsAttribute : Attribute
    {
        public ClassExtendsAttribute(Type baseType)
        {
        }
    }
}
