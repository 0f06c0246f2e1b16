/*
 * Immutable description of one clip on the timeline: media file, kind, track index, start frame on
 * the timeline, first frame used inside the media, and frame count. Both constructors open the
 * file through DexterLib's MediaDet to read its stream length in seconds. Non-image lengths are
 * derived from or checked against that length, while images get a fixed length.
 */
using System;

namespace DirectShowLibrary
{
	public class MediaObject
	{
		public readonly string filename;
		public readonly KindOfMedia eKindOfMedia;
		public readonly int index;
		public readonly long startFrame;
		public readonly long startObjectFrame;
		public readonly long frameCount;
		public readonly double mediaLength;
		/// <summary>
		/// Set once from TimeLine.fps when the type is first used: 25 × 10 = 250 frames. Changing
		/// fps later leaves it as it was.
		/// </summary>
		public static long ImageFrameCount = TimeLine.fps*10;
		public MediaObject(string filename, KindOfMedia eKindOfMedia, int index, long startFrame)
		{
			this.filename = filename;
			this.eKindOfMedia = eKindOfMedia;
			this.index = index;
			this.startFrame = startFrame;

			DexterLib.MediaDetClass mediaDetClass = new DexterLib.MediaDetClass();

			mediaDetClass.Filename = filename;

			mediaLength = mediaDetClass.StreamLength;

			// Frame count rounds down: a 7.3 s file at 25 fps gives 182.5, so 182 frames.
			// startObjectFrame stays 0 in this constructor.
			if(eKindOfMedia != KindOfMedia.Image)
				this.frameCount = (long)Math.Floor(this.mediaLength*TimeLine.fps);
			else
				this.frameCount = ImageFrameCount;
		}

		public MediaObject(string filename, KindOfMedia eKindOfMedia, int index, long startFrame, long startObjectFrame, long frameCount)
		{
			this.filename = filename;
			this.eKindOfMedia = eKindOfMedia;
			this.index = index;
			this.startFrame = startFrame;

			DexterLib.MediaDetClass mediaDetClass = new DexterLib.MediaDetClass();

			mediaDetClass.Filename = filename;

			mediaLength = mediaDetClass.StreamLength;

			this.startObjectFrame = startObjectFrame;
			this.frameCount = frameCount;

			// Images skip the check, as their maximum is -1. For a 4 s file (100 frames), offset
			// 30 with 80 frames gives 110 and throws.
			if(eKindOfMedia != KindOfMedia.Image)
				if(this.getMaximimumFrameSize() < startObjectFrame+frameCount)
					throw new Exception("Die Summe aus dem Start-Frames des Objekts und der Anzahl der abzuspielenden Frames muß kleiner gleich der Anzahl der verfügbaren Objekt-Frames sein.");
		}

		public long getMaximimumFrameSize()
		{
			switch(this.eKindOfMedia)
			{
				case KindOfMedia.Image:
					return -1;
				default:
					return (long)(TimeLine.fps*this.mediaLength);
			}
		}
	}
}
