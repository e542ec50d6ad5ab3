using System;

namespace Belsavel.UI
{
    /// <summary>
    /// One candidate for the HUD's featured button. Descriptors compare with each other, so that
    /// FeaturedButtonManager can sort them; the first in that order is shown.
    /// </summary>
    public interface IFeaturedButtonDescriptor : IComparable<IFeaturedButtonDescriptor>
    {
        string ButtonImageName { get; }
        long TimeRemaining { get; }
        void ButtonAction();
    }
}
