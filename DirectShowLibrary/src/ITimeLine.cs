/*
 * Editing contract for a frame-based clip timeline, implemented by TimeLine. Clips are placed,
 * moved, resized, removed and split as MediaObject values. Space is inserted, cleared or removed
 * across all tracks, the tracks of one kind, or a single track, and the result is saved or
 * rendered, whole or over a range.
 */
namespace DirectShowLibrary
{
	public interface ITimeLine
	{
		void addObject(MediaObject oMediaObject);

		/// <summary>
		/// With remove set, the gap left at the old place is closed before the clip is placed
		/// again.
		/// </summary>
		MediaObject cutAndPasteObject(MediaObject oMediaObject, KindOfMedia eKindOfMedia, int index, long startFrame, bool remove);

		MediaObject resizeObject(MediaObject oMediaObject, long FrameCount, bool begin, bool autosize);
	
		void removeObject(MediaObject oMediaObject, bool remove);

		void insertSpace(long startFrame, long endFrame);

		void insertSpace(KindOfMedia eKindOfMedia, long startFrame, long endFrame);

		void insertSpace(KindOfMedia eKindOfMedia, int index, long startFrame, long endFrame);

		MediaObject getMediaObject(KindOfMedia eKindOfMedia, int index, long startFrame);

		System.Collections.ArrayList getAllMediaObjects();

		void removeSpace(long startFrame, long EndFrame);

		void removeSpace(KindOfMedia eKindOfMedia, long startFrame, long endFrame);

		void removeSpace(KindOfMedia eKindOfMedia, int index, long startFrame, long endFrame);

		void clearSpace(long startFrame, long EndFrame);

		void clearSpace(KindOfMedia eKindOfMedia, long startFrame, long endFrame);

		void clearSpace(KindOfMedia eKindOfMedia, int index, long startFrame, long endFrame);

		void splitAt(long SplitFrame);

		void splitAt(KindOfMedia eKindOfMedia, long SplitFrame);

		void splitAt(KindOfMedia eKindOfMedia, int index, long SplitFrame);

		/// <summary>
		/// Returns the two pieces, found again at the clip's start and at the split frame.
		/// </summary>
		MediaObject[] splitAt(MediaObject oMediaObject, long SplitFrame);

		void saveTimeLine(string filename);

		void render();

		void render(long startFrame, long stopFrame);
		
		void render(double startTime, double stopTime);

		void render(int minImage, int maxImage, int minAudio, int maxAudio, long startFrame, long stopFrame);
		
		void render(int minImage, int maxImage, int minAudio, int maxAudio, double startTime, double stopTime);
	
		
		long getTimeLineDuration();
	}
}
