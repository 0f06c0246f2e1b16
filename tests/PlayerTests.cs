/*
 * Checks the media player window of a project. The Player it keeps in the private player field is
 * read again after every step, because closing and reopening the window replaces it. Media are
 * added with the timeline's addMedia and played through the menu entry, the timeline's buttons or
 * the player window's own buttons, volume bar and mute box. The tests read back the play state,
 * position, frame and the DirectShow audio volume.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using DirectShowLibrary;
using Screenplay_new;
using Xunit;

public class PlayerTests
{
	/// <summary>
	/// The field is read at each use, because it is null while the player is closed.
	/// </summary>
	static Player Player(mainframe mf) { return Ui.Field<Player>(mf.mp, "player"); }

	[Fact]
	public void TheMenuEntryPlaysTheSelectedSceneAndClosesThePlayer()
	{
		mainframe mf = Ui.Project("Film", 1);
		mf.tl.addMedia(Wav.Make("d.wav", 1));
		ToolStripMenuItem entry = Ui.Field<ToolStripMenuItem>(mf, "mediaplayerToolStripMenuItem");
		entry.PerformClick();
		Assert.True(mf.mp.Visible && entry.Checked);
		Assert.Equal(PlayState.Playing, Player(mf).PLAYSTATE);
		Assert.Equal(1.0, Ui.Field<QuartzTypeLib.IMediaPosition>(Player(mf), "m_objMediaPosition").Duration);
		// A second click hides the window without disposing it and drops the player.
		entry.PerformClick();
		Assert.False(mf.mp.Visible || entry.Checked || mf.mp.IsDisposed);
		Assert.Null(Player(mf));
		entry.PerformClick();
		Assert.True(mf.mp.Visible && entry.Checked);
		Assert.Equal(PlayState.Playing, Player(mf).PLAYSTATE);
	}

	[Fact]
	public void PlayAllJumpsBetweenScenes()
	{
		mainframe mf = Ui.Project("Film", 2);
		mf.tl.selectScene(0);
		mf.tl.addMedia(Wav.Make("s1.wav", 2));
		mf.tl.selectScene(1);
		mf.tl.addMedia(Wav.Make("s2.wav", 3));
		mf.saveToolStripMenuItem_Click(null, EventArgs.Empty);
		Ui.Click(mf.tl, "stopButton");
		Ui.Click(mf.mp, "pauseButton");
		// Frame 10 lies in the first, 2-second scene. forward jumps to 51, one past the second
		// scene's start at frame 50, and from there back returns to 0.
		Player(mf).seek(10L);
		Ui.Click(mf.mp, "forwardButton");
		Assert.Equal(51, Player(mf).getActualFrame());
		Ui.Click(mf.mp, "forwardButton");
		Assert.Equal(51, Player(mf).getActualFrame());
		Ui.Click(mf.mp, "backButton");
		Assert.Equal(0, Player(mf).getActualFrame());
	}

	[Fact]
	public void ControlsPausePlayStopVolumeAndMute()
	{
		mainframe mf = Ui.Project("Film", 1);
		mf.tl.addMedia(Wav.Make("e.wav", 3));
		Ui.Click(mf.tl, "playButton");
		Thread.Sleep(100);
		Ui.Click(mf.mp, "pauseButton");
		double paused = Player(mf).getCurrentPosition();
		Thread.Sleep(100);
		// DoEvents lets the window handle its queued messages, so the label can show Paused.
		Application.DoEvents();
		Assert.Equal(paused, Player(mf).getCurrentPosition());
		Assert.StartsWith("Paused", Ui.Field<Label>(mf.mp, "positionLabel").Text);
		Ui.Click(mf.mp, "playButton");
		Thread.Sleep(100);
		Assert.True(Player(mf).getCurrentPosition() > paused);
		Ui.Click(mf.mp, "stopButton");
		Assert.Equal(PlayState.Stopped, Player(mf).PLAYSTATE);
		Assert.Equal(0, Player(mf).getCurrentPosition());
		Ui.Click(mf.mp, "playButton");
		// Setting the bar's value reaches the player, whose volume follows to -2000.
		Ui.Field<TrackBar>(mf.mp, "volumeBar").Value = -2000;
		Assert.Equal(-2000, Player(mf).getVolume());
		Ui.Field<CheckBox>(mf.mp, "muteBox").Checked = true;
		// Muting sets the DirectShow volume to -10000, the lowest value, while getVolume still
		// reports the -2000 to restore on unmute.
		Assert.Equal(-10000, Ui.Field<QuartzTypeLib.IBasicAudio>(Player(mf), "m_objBasicAudio").Volume);
		Ui.Field<CheckBox>(mf.mp, "muteBox").Checked = false;
		Assert.Equal(-2000, Ui.Field<QuartzTypeLib.IBasicAudio>(Player(mf), "m_objBasicAudio").Volume);
		Ui.Field<CheckBox>(mf.mp, "muteBox").Checked = true;
		// The mute survives a stop followed by a new play.
		Ui.Click(mf.mp, "stopButton");
		Ui.Click(mf.mp, "playButton");
		Assert.Equal(-10000, Ui.Field<QuartzTypeLib.IBasicAudio>(Player(mf), "m_objBasicAudio").Volume);
		Assert.Equal(-2000, Player(mf).getVolume());
	}

	[Fact]
	public void ThePlayerShowsStoppedAtTheEnd()
	{
		mainframe mf = Ui.Project("Film", 1);
		mf.tl.addMedia(Wav.Make("f.wav", 0.5));
		Ui.Click(mf.tl, "playButton");
		Label position = Ui.Field<Label>(mf.mp, "positionLabel");
		Assert.StartsWith("Playing", position.Text);
		DateTime end = DateTime.Now.AddSeconds(5);
		// Polls for up to 5 s, processing window messages, until the label reports the end of the
		// 0.5 s file.
		while (!position.Text.StartsWith("Stopped") && DateTime.Now < end)
		{
			Application.DoEvents();
			Thread.Sleep(20);
		}
		// At the end the label shows the position back at 0.
		Assert.StartsWith("Stopped  0.00 s", position.Text);
		Assert.Equal(PlayState.Stopped, Player(mf).PLAYSTATE);
	}
}
