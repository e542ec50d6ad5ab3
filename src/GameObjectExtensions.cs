using System;
using UnityEngine;

/// <summary>
/// Component helpers on GameObject and Component. A component removed here is destroyed at the end
/// of the frame, as Object.Destroy does, so GetComponent still finds it until then.
/// </summary>
public static class GameObjectExtensions
{
    public static T GetOrAddComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }

    public static T GetOrAddComponent<T>(this Component component) where T : Component
    {
        return component.gameObject.GetOrAddComponent<T>();
    }

    public static Component GetOrAddComponent(this GameObject gameObject, Type type)
    {
        Component component = gameObject.GetComponent(type);
        return component != null ? component : gameObject.AddComponent(type);
    }

    /// <summary>
    /// A missing component is a setup error: it is logged with the object's name, and null is
    /// returned.
    /// </summary>
    public static T GetRequiredComponent<T>(this GameObject gameObject)
    {
        T component = gameObject.GetComponent<T>();
        if (component == null || (component is UnityEngine.Object unityObject && unityObject == null))
        {
            Debug.LogError(string.Format("{0} requires a {1} component", gameObject.name, typeof(T).Name));
            return default(T);
        }
        return component;
    }

    public static T GetRequiredComponent<T>(this Component component)
    {
        return component.gameObject.GetRequiredComponent<T>();
    }

    /// <summary>
    /// Destroys the first component of type T, if there is one.
    /// </summary>
    public static void RemoveComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        if (component != null)
        {
            UnityEngine.Object.Destroy(component);
        }
    }

    public static void RemoveComponent<T>(this Component component) where T : Component
    {
        component.gameObject.RemoveComponent<T>();
    }

    public static bool HasComponent<T>(this GameObject gameObject)
    {
        T component = gameObject.GetComponent<T>();
        return component != null && !(component is UnityEngine.Object unityObject && unityObject == null);
    }

    public static bool HasComponent<T>(this Component component)
    {
        return component.gameObject.HasComponent<T>();
    }
}
