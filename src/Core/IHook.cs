namespace Belsavel.Core
{
    /// <summary>
    /// Interface for all hooks. Hooks are used to manipulate values that the containing
    /// class normally returns.
    /// </summary>
    /// <typeparam name="TObject">The type of object this hook is meant for.
    /// i.e. if the hook is for a value that a Counter cell returns,
    /// the type for this is Counter</typeparam>
    /// <typeparam name="TProperty">The type of value that this hook is meant for.
    /// i.e. if the hook is for a value that a Counter cell returns,
    /// the type for this is int</typeparam>
    public interface IHook<TObject, TProperty>
    {
        /// <summary>
        /// Method for the hook to manipulate the value that's being returned.
        /// </summary>
        /// <param name="target">The object that called this hook</param>
        /// <param name="baseValue">The base value that's supposed to be returned normally
        /// by the object before this hook is executed.</param>
        /// <returns>Manipulated value</returns>
        TProperty GetValue(TObject target, TProperty baseValue);
    }
}
