/*
 * A single hook, ResetOnSceneChange, for resetting state when the scene changes.
 */
namespace Belsavel.Core
{
    public interface ISceneChangeResettable
    {
        void ResetOnSceneChange();
    }
}
