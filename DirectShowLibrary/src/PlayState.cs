/*
 * Whether a player is playing, stopped or paused.
 */
namespace  DirectShowLibrary
{
	public enum PlayState
	{
		Playing, Stopped, Paused
	}
}
