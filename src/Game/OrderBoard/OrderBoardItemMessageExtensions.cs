/*
 * Builds NPC image file names by adding a suffix to NpcThumbnail, or returns null when it is
 * unset.
 */
namespace Belsavel.Game.OrderBoard
{
	public static class OrderBoardItemMessageExtensions
	{
		public static string GetNpcThumbFileName(this OrderBoardItemMessage message)
		{
			if (message.NpcThumbnail == null) {
				return null;
			}
			// "chef" gives "chef_thumb.png".
			return string.Format("{0}_thumb.png", message.NpcThumbnail);
		}
		
		public static string GetNpcFullFileName(this OrderBoardItemMessage message)
		{
			if (message.NpcThumbnail == null) {
				return null;
			}
			return string.Format("{0}_full.png", message.NpcThumbnail);
		}
	}
}
