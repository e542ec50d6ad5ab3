/*
 * Plain fields that ItemToolTipView.Configure copies onto its labels and image.
 */
namespace Belsavel.Game
{
    public class ItemToolTipViewConfig
    {
        public string itemName;
        public string itemThumbnail;
        public bool showWithInfo;
        public string itemInfoDescription;
    }
}
