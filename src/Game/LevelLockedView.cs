/*
 * Configure copies the locked-view data source onto the header, message, guide and requirement
 * labels. It keeps the data source so the close button can hand closing back to it.
 */
using Belsavel.Core;
using Belsavel.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Belsavel.Game
{
    /// <summary>
    /// Tells why a feature is locked: its guide, the message, and the level (or expansion) it still
    /// needs. Closing goes to the data source.
    /// </summary>
    public class LevelLockedView : MonoBehaviour, IConfigurable<ILockedViewDataSource>
    {
        [SerializeField] private FontController _headerLabel;
        [SerializeField] private FontController _messageLabel;
        [SerializeField] private FontController _guideNameLabel;
        [SerializeField] private FontController _guideJobLabel;
        [SerializeField] private Image _guideImage;
        [SerializeField] private FontController _levelLabel;
        [SerializeField] private FontController _expansionLabel;

        /// <summary>
        /// Set by Configure; OnClosePressed needs Configure to have run first.
        /// </summary>
        private ILockedViewDataSource _dataSource;

        public void Configure(ILockedViewDataSource dataSource)
        {
            _dataSource = dataSource;
            _headerLabel.text = dataSource.LockedMessageHeader;
            _messageLabel.text = dataSource.LockedMessage;
            _guideNameLabel.text = dataSource.GuideName;
            _guideJobLabel.text = dataSource.GuideJobName;
            _guideImage.AsyncLoadSprite(dataSource.GuideThumbnail);

            // Only the requirements still unmet are shown.
            _levelLabel.gameObject.SetActive(!dataSource.IsLevelRequirementMet);
            // The level text is written even while its label is hidden.
            _levelLabel.text = string.Format(AppSharedStrings.ItemLockedLevelString, dataSource.MinLevel);
            _expansionLabel.gameObject.SetActive(dataSource.HasExpansionRequirement && !dataSource.IsExpansionRequirementMet);
            // Shown as owned over needed, such as 3/5 for three expansions out of five.
            _expansionLabel.text = dataSource.UserExpansionCount + "/" + dataSource.MinExpansion;
        }

        public void OnClosePressed()
        {
            _dataSource.OnCloseDialog();
        }
    }
}
