/*
 * Base for the quest dialog's two lists. Subclasses give the element count, cell name and setup;
 * this class answers every size query with one fixed 400 by 80 cell and no flexible growth.
 * ReloadData hands this controller to the view, which registers it and reloads.
 */
using Belsavel.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// A list of the quest dialog: one cell per element, all of one size.
    /// </summary>
    public abstract class QuestCollectionViewController : ICollectionViewDataProvider, ICollectionElementCallbackSubscriber
    {
        /// <summary>
        /// Serves as both the preferred and the minimum size of every cell, so no cell grows or
        /// shrinks.
        /// </summary>
        private static readonly Size kCellSize = new Size(400f, 80f);

        private readonly QuestListCollectionView _view;
        /// <summary>
        /// Protected so that subclasses can read ActiveQuests or SelectedQuestTasks from the owner.
        /// </summary>
        protected readonly QuestViewController _owner;

        protected QuestCollectionViewController(QuestListCollectionView view, QuestViewController owner)
        {
            _view = view;
            _owner = owner;
        }

        public void ReloadData()
        {
            _view.Configure(this);
        }

        public abstract int GetElementsCount();

        public abstract string GetElementName(int index);

        public abstract void OnSetupElement(ICollectionViewElement element);

        public string GetStandinName(int index)
        {
            // Every index gets the same placeholder name.
            return "----------";
        }

        public Size GetElementSize(int index)
        {
            return kCellSize;
        }

        public Size GetElementMinSize(int index)
        {
            return kCellSize;
        }

        public int GetElementFlexibleWidth(int index)
        {
            return 0;
        }

        public int GetElementFlexibleHeight(int index)
        {
            return 0;
        }

        public void OnCleanupElement(ICollectionViewElement element)
        {
        }
    }
}
