using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// A quest of the quest list: its icon and title, with a badge while it is new.
    /// </summary>
    public class QuestListItemView : MonoBehaviour, IConfigurable<QuestListItemViewConfig>, ICollectionViewElement
    {
        [SerializeField] private Image _iconImage;
        [SerializeField] private FontController _titleLabel;
        [SerializeField] private GameObject _newBadge;

        private QuestListItemViewConfig _config;

        public int Index { get; set; }

        public void Configure(QuestListItemViewConfig config)
        {
            _config = config;
            _iconImage.AsyncLoadSprite(config.questIconFilename);
            _titleLabel.text = config.quest.GetData().title;
            _newBadge.SetActive(config.newBadgeVisible);
        }

        public void OnItemTapped()
        {
            _config.controller.OnItemTapped(Index);
        }
    }
}
