/*
 * Track group kind; TimeLine reads a group named "Audio" as Audio and any other as Image.
 */
namespace DirectShowLibrary
{
	public enum KindOfMedia
	{
		Audio,Image
	}
}
