/*
 * Exercises the DirectShow library's TimeLine and Player directly, with no window. Sound files of
 * known length are built once in the static fields, and clips are placed on numbered tracks. Most
 * tests then compare the whole clip list, as Clips renders it, against an expected string. The
 * expectations treat Wav.Make's second argument as seconds at 25 frames each, so a2 gives 50
 * frames and a4 gives 100, while the image always takes 250. The Player tests run real playback,
 * so they depend on sleeps being longer or shorter than the file lengths.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using DirectShowLibrary;
using Xunit;

public class LibraryTests
{
	static readonly string a2 = Wav.Make("a2.wav", 2), a4 = Wav.Make("a4.wav", 4), a3 = Wav.Make("a3.wav", 3), a1 = Wav.Make("a1.wav", 1);
	static readonly string img = Path.GetFullPath("picture.png");

	/// <summary>
	/// The image's bytes are plain text, yet the timeline still lists it with 250 frames.
	/// </summary>
	static LibraryTests() { File.WriteAllText(img, "not a sound"); }

	/// <summary>
	/// Every clip as kind, track, start frame, first frame in the file and length.
	/// </summary>
	static string Clips(TimeLine tl)
	{
		// Clips come back images first, then by track, then by start frame, as every expected
		// string shows. For example, Audio0:50+75/25 is a clip on audio track 0 that starts at
		// frame 50, is taken from file frame 75 and runs 25 frames.
		return string.Join(" ", tl.getAllMediaObjects().Cast<MediaObject>().Select(o => o.eKindOfMedia + "" + o.index + ":" + o.startFrame + "+" + o.startObjectFrame + "/" + o.frameCount));
	}

	[Fact]
	public void AddObjectPlacesClipsAndPushesThoseInItsPlace()
	{
		TimeLine tl = new TimeLine();
		tl.addObject(new MediaObject(a4, KindOfMedia.Audio, 2, 0));
		tl.addObject(new MediaObject(img, KindOfMedia.Image, 1, 0));
		Assert.Null(tl.getMediaObject(KindOfMedia.Image, 2, 0));
		Assert.Null(tl.getMediaObject(KindOfMedia.Audio, 3, 0));
		// a2 lands on frame 0 of track 2, where a4 already sits, so a4 is pushed to frame 50, the
		// end of the new clip.
		tl.addObject(new MediaObject(a2, KindOfMedia.Audio, 2, 0));
		tl.addObject(new MediaObject(a2, KindOfMedia.Audio, 0, 30));
		// The clip at 30 overlaps the new clip, which spans 10 to 60, so it moves to 60; the space
		// before 10 stays empty.
		tl.addObject(new MediaObject(a2, KindOfMedia.Audio, 0, 10));
		Assert.Equal("Image1:0+0/250 Audio0:10+0/50 Audio0:60+0/50 Audio2:0+0/50 Audio2:50+0/100", Clips(tl));
		// The third argument finds the first clip on the track that starts at or after that frame:
		// frame 1 skips a2 at 0 and returns a4 at 50.
		Assert.Equal(a4, tl.getMediaObject(KindOfMedia.Audio, 2, 1).filename);
	}

	[Fact]
	public void ClipsAreMovedResizedAndRemoved()
	{
		TimeLine tl = new TimeLine();
		MediaObject moved = tl.cutAndPasteObject(Add(tl, a4, 0, 0), KindOfMedia.Audio, 1, 25, false);
		Assert.Equal("Audio1:25+0/100", Clips(tl));
		// true keeps the start and trims the end, so 100 frames become 50, still read from file
		// frame 0.
		MediaObject shorter = tl.resizeObject(moved, 50, true, false);
		Assert.Equal("Audio1:25+0/50", Clips(tl));
		// false keeps the end at frame 75 and moves the start: 20 frames start at 55 and skip the
		// first 30 of the 50 file frames used before.
		MediaObject fromEnd = tl.resizeObject(shorter, 20, false, false);
		Assert.Equal("Audio1:55+30/20", Clips(tl));
		// Asking for 200 frames is more than the 70 file frames left after offset 30, so the same
		// object comes back and the list is unchanged.
		Assert.Same(fromEnd, tl.resizeObject(fromEnd, 200, true, false));
		Assert.Equal("Audio1:55+30/20", Clips(tl));

		tl.clearAll();
		MediaObject first = Add(tl, a2, 0, 0);
		Add(tl, a2, 0, 50);
		Add(tl, a2, 0, 100);
		// true closes the gap, so the clips at 50 and 100 slide back by the removed 50 frames;
		// false on the next removal leaves the remaining clip at 50.
		tl.removeObject(first, true);
		Assert.Equal("Audio0:0+0/50 Audio0:50+0/50", Clips(tl));
		tl.removeObject(tl.getMediaObject(KindOfMedia.Audio, 0, 0), false);
		Assert.Equal("Audio0:50+0/50", Clips(tl));
	}

	static MediaObject Add(TimeLine tl, string file, int index, long start)
	{
		// The kind is chosen only by comparing the path with img; any other file is added as
		// audio.
		MediaObject o = new MediaObject(file, file == img ? KindOfMedia.Image : KindOfMedia.Audio, index, start);
		tl.addObject(o);
		return o;
	}

	[Fact]
	public void SpaceIsInsertedRemovedAndCleared()
	{
		TimeLine tl = new TimeLine();
		Add(tl, a2, 0, 0);
		Add(tl, a2, 1, 50);
		Add(tl, img, 0, 50);
		// Two frames open the range 25 to 75, which is 50 frames, on every track: clips starting
		// at 50 move to 100, while Audio0, which starts before 25, stays whole and in place.
		tl.insertSpace(25, 75);
		Assert.Equal("Image0:100+0/250 Audio0:0+0/50 Audio1:100+0/50", Clips(tl));
		// With a kind, the range 0 to 50 shifts every audio track, here moving 0 to 50 and 100 to
		// 150, but leaves images alone.
		tl.insertSpace(KindOfMedia.Audio, 0, 50);
		// With a kind and a track, only image track 0 moves, by the 10 frames from 0 to 10.
		tl.insertSpace(KindOfMedia.Image, 0, 0, 10);
		Assert.Equal("Image0:110+0/250 Audio0:50+0/50 Audio1:150+0/50", Clips(tl));

		tl = new TimeLine();
		Add(tl, a4, 0, 0);
		Add(tl, a2, 1, 60);
		Add(tl, img, 0, 100);
		// Removing 50 to 75 cuts the clips that overlap it. a4 (0 to 100) keeps 0 to 50, and its
		// tail from file frame 75 slides to 50. a2 at 60 loses its first 15 frames and starts at
		// 50 with 35 left. The image at 100 moves to 75.
		tl.removeSpace(50, 75);
		Assert.Equal("Image0:75+0/250 Audio0:0+0/50 Audio0:50+75/25 Audio1:50+15/35", Clips(tl));
		// The kind form removes 0 to 25 from image tracks only; the four-argument form below
		// touches only audio track 1, moving it from 50 to 40.
		tl.removeSpace(KindOfMedia.Image, 0, 25);
		tl.removeSpace(KindOfMedia.Audio, 1, 0, 10);
		Assert.Equal("Image0:50+0/250 Audio0:0+0/50 Audio0:50+75/25 Audio1:40+15/35", Clips(tl));

		// clearSpace empties a range without shifting anything after it: clearing 0 to 10 leaves
		// Audio0 at 10, with file offset 10 and 40 frames.
		tl.clearSpace(0, 10);
		// The image spans exactly 50 to 300, so clearing that range drops it altogether.
		tl.clearSpace(KindOfMedia.Image, 50, 300);
		// Audio1 covers 40 to 75, so clearing 40 to 50 leaves 50 to 75 and raises its file offset
		// from 15 to 25.
		tl.clearSpace(KindOfMedia.Audio, 1, 40, 50);
		Assert.Equal("Audio0:10+10/40 Audio0:50+75/25 Audio1:50+25/25", Clips(tl));
	}

	[Fact]
	public void ClipsAreSplit()
	{
		TimeLine tl = new TimeLine();
		Add(tl, a4, 0, 0);
		Add(tl, a4, 1, 0);
		Add(tl, img, 0, 0);
		Add(tl, img, 1, 0);
		// Splitting at 20 cuts all four clips into 8. The audio-only split at 40 adds 2, the split
		// of image track 1 at 60 adds 1, and splitting one clip at 70 brings the total to 12.
		tl.splitAt(20);
		Assert.Equal(8, tl.getAllMediaObjects().Count);
		tl.splitAt(KindOfMedia.Audio, 40);
		Assert.Equal(10, tl.getAllMediaObjects().Count);
		tl.splitAt(KindOfMedia.Image, 1, 60);
		// The clip from 40 to 100 comes back as both halves, and each half keeps the file offset
		// that matches its start, 40 and 70.
		MediaObject[] halves = tl.splitAt(tl.getMediaObject(KindOfMedia.Audio, 0, 40), 70);
		Assert.Equal("40+40/30 70+70/30", halves[0].startFrame + "+" + halves[0].startObjectFrame + "/" + halves[0].frameCount + " " + halves[1].startFrame + "+" + halves[1].startObjectFrame + "/" + halves[1].frameCount);
		Assert.Equal("Image0:0+0/20 Image0:20+20/230 Image1:0+0/20 Image1:20+20/40 Image1:60+60/190 Audio0:0+0/20 Audio0:20+20/20 Audio0:40+40/30 Audio0:70+70/30 Audio1:0+0/20 Audio1:20+20/20 Audio1:40+40/60", Clips(tl));
	}

	[Fact]
	public void DurationFollowsTheClipsAndClearAllEmpties()
	{
		TimeLine tl = new TimeLine();
		Add(tl, a4, 1, 10);
		// Duration is where the last clip ends: a4 from frame 10 runs 100 frames to 110, and the
		// 250-frame image then raises it to 250.
		Assert.Equal(110, tl.getTimeLineDuration());
		Add(tl, img, 0, 0);
		Assert.Equal(250, tl.getTimeLineDuration());
		Assert.Equal(a4, tl.getMediaObject(KindOfMedia.Audio, 1, 0).filename);
		tl.clearAll();
		Assert.Empty(tl.getAllMediaObjects());
		Assert.Equal(0, tl.getTimeLineDuration());

		// 29 and 57 frames are seconds that double cannot hold exactly: they read back whole.
		Add(tl, a1, 0, 29);
		Add(tl, a1, 0, 57);
		Assert.Equal("Audio0:29+0/25 Audio0:57+0/25", Clips(tl));
		Assert.Equal(25, tl.getMediaObject(KindOfMedia.Audio, 0, 29).frameCount);
		Assert.Equal(57, tl.getMediaObject(KindOfMedia.Audio, 0, 30).startFrame);
		// 82 is the later clip's start, 57, plus its 25 frames.
		Assert.Equal(82, tl.getTimeLineDuration());
		tl.clearAll();
		Assert.Empty(tl.getAllMediaObjects());
	}

	[Fact]
	public void SavedTimelineLoadsWithTheSameClips()
	{
		TimeLine tl = new TimeLine();
		Add(tl, a4, 2, 5);
		Add(tl, img, 1, 0);
		// Splitting a4 (5 to 105) at 30 gives 25 frames from file offset 0 and 75 frames from
		// offset 25; the reloaded list must match exactly.
		tl.splitAt(KindOfMedia.Audio, 2, 30);
		tl.saveTimeLine("saved.xml");
		Assert.Equal("Image1:0+0/250 Audio2:5+0/25 Audio2:30+25/75", Clips(new TimeLine("saved.xml")));
	}

	[Fact]
	public void ScenesAreJoinedEndToEnd()
	{
		TimeLine one = new TimeLine(), two = new TimeLine();
		Add(one, a2, 0, 0);
		Add(two, a4, 0, 0);
		Add(two, img, 0, 0);
		ArrayList durations;
		// durations holds each scene's length in seconds: 50 frames give 2.0, and the 250-frame
		// image makes the second 10.0. The second scene's clips are shifted by the first scene's
		// 50 frames.
		TimeLine all = TimeLine.concatenateTimeLines(new[] { one, two }, out durations);
		Assert.Equal(new object[] { 2.0, 10.0 }, durations.ToArray());
		Assert.Equal("Image0:50+0/250 Audio0:0+0/50 Audio0:50+0/100", Clips(all));
		// A single timeline comes back as the same object, with only its own duration.
		Assert.Same(one, TimeLine.concatenateTimeLines(new[] { one }, out durations));
		Assert.Equal(new object[] { 2.0 }, durations.ToArray());
	}

	[Fact]
	public void RenderBuildsAGraphOfTheChosenTracksAndRange()
	{
		TimeLine tl = new TimeLine();
		Add(tl, a4, 1, 0);
		Add(tl, a2, 2, 0);
		// With no bounds every track counts, and the 4-second a4 sets the graph's duration.
		tl.render();
		Assert.Equal(4.0, ((QuartzTypeLib.IMediaPosition)tl.GraphBuilderObject).Duration);
		// Frame bounds 25 to 75 give 50 frames, or 2 s. The double overload takes seconds, and 1.0
		// to 10.0 yields 3 s because the clips end at 4 s.
		tl.render(25L, 75L);
		Assert.Equal(2.0, ((QuartzTypeLib.IMediaPosition)tl.GraphBuilderObject).Duration);
		tl.render(1.0, 10.0);
		Assert.Equal(3.0, ((QuartzTypeLib.IMediaPosition)tl.GraphBuilderObject).Duration);
		// Third and fourth arguments of 2 and 2 leave only the 2-second clip on track 2, while 0
		// and 1 in the last call keep the 4-second clip on track 1; rendering leaves the clip list
		// as it was.
		tl.render(0, 1, 2, 2, 0L, 250L);
		Assert.Equal(2.0, ((QuartzTypeLib.IMediaPosition)tl.GraphBuilderObject).Duration);
		tl.render(0, 1, 0, 1, 0.0, 10.0);
		Assert.Equal(4.0, ((QuartzTypeLib.IMediaPosition)tl.GraphBuilderObject).Duration);
		Assert.Equal(2, tl.getAllMediaObjects().Count);
	}

	[Fact]
	public void FilePlayerPlaysPausesSeeksAndStopsAtTheEnd()
	{
		// The file lasts half a second and no window handles are given; every sleep below is
		// measured against that length.
		Player p = new Player(IntPtr.Zero, new Rectangle(0, 0, 10, 10), IntPtr.Zero, Wav.Make("p.wav", 0.5));
		p.play();
		Assert.Equal(PlayState.Playing, p.PLAYSTATE);
		Assert.False(p.proveToBeStopped());
		Thread.Sleep(100);
		p.pause();
		double paused = p.getCurrentPosition();
		Assert.True(paused > 0);
		Thread.Sleep(50);
		// While paused, the position stays where 100 ms of play left it.
		Assert.Equal(paused, p.getCurrentPosition());
		Assert.Equal(PlayState.Paused, p.PLAYSTATE);
		p.seek(0.25);
		// 5.0 s is past the 0.5 s file, so the position stays at 0.25; seek with a long counts
		// frames instead of seconds.
		p.seek(5.0);
		Assert.Equal(0.25, p.getCurrentPosition());
		p.seek(5L);
		Assert.Equal(5, p.getActualFrame());
		p.stop();
		Assert.Equal(PlayState.Stopped, p.PLAYSTATE);
		Assert.Equal(0, p.getCurrentPosition());

		// Volume is clamped to -10000..0, so 500 reads back 0 and -20000 reads back -10000.
		p.setVolume(500);
		Assert.Equal(0, p.getVolume());
		p.setVolume(-20000);
		Assert.Equal(-10000, p.getVolume());
		p.setVolume(-3000);
		p.setMute(true);
		// A volume set while muted is not kept: unmuting restores -3000, not -100.
		p.setVolume(-100);
		Assert.True(p.IsMuted);
		p.setMute(false);
		Assert.Equal(-3000, p.getVolume());

		p.play();
		// 700 ms is longer than the 0.5 s file, so playback has ended by itself.
		Thread.Sleep(700);
		Assert.True(p.proveToBeStopped());
		Assert.Equal(PlayState.Stopped, p.PLAYSTATE);
	}

	[Fact]
	public void TimelinePlayerJumpsBetweenScenes()
	{
		TimeLine one = new TimeLine(), two = new TimeLine();
		Add(one, a2, 0, 0);
		Add(two, a3, 0, 0);
		ArrayList durations;
		Player p = new Player(IntPtr.Zero, new Rectangle(0, 0, 10, 10), IntPtr.Zero, TimeLine.concatenateTimeLines(new[] { one, two }, out durations));
		// The scene lengths, 2.0 and 3.0 s, put the second scene's start at 2 s, which is frame
		// 50.
		p.aSceneryObject = durations;
		p.play();
		p.pause();
		p.seek(55L);
		Assert.Equal(55, p.getActualFrame());
		// Frame 55 is 5 frames into the second scene, and backward goes to the first scene at 0;
		// from frame 60, 10 frames in, it returns to the second scene's start at 2.0 s.
		p.backward();
		Assert.Equal(0, p.getCurrentPosition());
		p.seek(60L);
		p.backward();
		Assert.Equal(2.0, p.getCurrentPosition());
		p.seek(29L);
		Assert.Equal(29, p.getActualFrame());
		// forward from 29 lands on frame 51, one past the second scene's start; with no later
		// scene, a second forward stays there.
		p.forward();
		Assert.Equal(51, p.getActualFrame());
		p.forward();
		Assert.Equal(51, p.getActualFrame());
		p.setRectangle(new Rectangle(0, 0, 20, 20));
		// After clearAll nothing is loaded, so the actual frame reads -1.
		p.clearAll();
		Assert.Equal(-1, p.getActualFrame());
	}
}
