/*
 * Keeps a sorted list of featured button descriptors and exposes the first one's image name,
 * action and remaining time. With an empty list these give null, do nothing, or 0.
 */
using System.Collections.Generic;

namespace Belsavel.UI 
{
    public class FeaturedButtonManager 
    {
        private List<IFeaturedButtonDescriptor> _featuredButtons;

        public FeaturedButtonManager()
        {
            _featuredButtons = new List<IFeaturedButtonDescriptor>();
        }

        public bool HasFeaturedButton
        {
            get
            {
                return _featuredButtons.Count > 0;
            }
        }

        public string CurrentButtonImageName 
        {
            get
            {
                if (HasFeaturedButton == false)
                {
                    return null;
                }
                return _featuredButtons[0].ButtonImageName;
            }
        }

        public void CurrentButtonAction() 
        {
            if (HasFeaturedButton == false)
            {
                return;
            }
            _featuredButtons[0].ButtonAction();
        }

        public long CurrentTimeRemaining
        {
            get
            {
                if (HasFeaturedButton == false)
                {
                    return 0;
                }
                return _featuredButtons[0].TimeRemaining;
            }
        }

        public void Add(IFeaturedButtonDescriptor buttonDescriptor) 
        {
            _featuredButtons.Add(buttonDescriptor);
            // List.Sort uses the default comparer, so the descriptor types must be comparable. The
            // first entry after sorting is the one shown. Duplicates are allowed.
            _featuredButtons.Sort();
        }

        public void Remove(IFeaturedButtonDescriptor buttonDescriptor) 
        {
            // Removes only the first equal entry; the remaining entries keep their sorted order,
            // so no re-sort is needed.
            _featuredButtons.Remove(buttonDescriptor);
        }
    }
}
