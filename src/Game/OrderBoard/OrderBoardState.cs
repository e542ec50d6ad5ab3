/*
 * INVALID is -1, so Idle, Boxing, Finished and Locked continue at 0 to 3.
 */
namespace Belsavel.Game.OrderBoard
{
	public enum OrderBoardState
	{
		INVALID = -1,
		Idle,
		Boxing,
		Finished,
		Locked
	}
}
