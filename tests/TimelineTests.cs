/*
 * Tests the timeline window through the clip list of the selected scene tab. Media go onto the
 * track chosen in the track box, and a removed clip's gap closes. Play and stop hand the scene, or
 * the whole screenplay, to the media player window.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DirectShowLibrary;
using Screenplay_new;
using Xunit;

public class TimelineTests
{
	/// <summary>
	/// The clips listed for the selected scene: track, file, start frame and length.
	/// </summary>
	public static string Clips(Screenplay_new.Timeline.timeline tl)
	{
		ListView list = (ListView)Ui.Field<TabControl>(tl, "tabControl1").SelectedTab.Controls[0];
		return string.Join(" ", list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
	}

	[Fact]
	public void MediaGoOnTheChosenTrackAndARemovedClipClosesItsGap()
	{
		mainframe mf = Ui.Project("Film", 1);
		File.WriteAllText("picture.png", "not a sound");
		// Index 1 is shown as track 2, and b.wav is placed after a.wav, at frame 50.
		Ui.Field<ComboBox>(mf.tl, "trackBox").SelectedIndex = 1;
		foreach (string file in new[] { "picture.png", Wav.Make("a.wav", 2), Wav.Make("b.wav", 1) })
			mf.tl.addMedia(file);
		Assert.Equal("Image 2|picture.png|0|250 Audio 2|a.wav|0|50 Audio 2|b.wav|50|25", Clips(mf.tl));
		ListView list = (ListView)Ui.Field<TabControl>(mf.tl, "tabControl1").SelectedTab.Controls[0];
		list.Items[1].Selected = true;
		// Removing a.wav slides b.wav back to 0, while the image on its own track stays.
		Ui.Click(mf.tl, "removeButton");
		Assert.Equal("Image 2|picture.png|0|250 Audio 2|b.wav|0|25", Clips(mf.tl));
		Ui.Field<ComboBox>(mf.tl, "trackBox").SelectedIndex = 2;
		mf.tl.addMedia("picture.png");
		// Index 2, shown as track 3, is refused for images with a message.
		Assert.Equal(new[] { "Image has no track 3" }, Ui.Messages.ToArray());
	}

	[Fact]
	public void PlayShowsTheSceneAndStopPlaysTheWholeScreenplay()
	{
		mainframe mf = Ui.Project("Film", 2);
		mf.tl.addMedia(Wav.Make("c.wav", 3));
		Ui.Click(mf.tl, "playButton");
		// Playing writes the selected scene's timeline file, here the one for scene 2.
		Assert.True(mf.mp.Visible && File.Exists("Film/xml/timeline/tlscene2.xml"));
		Player player = Ui.Field<Player>(mf.mp, "player");
		Assert.Equal(PlayState.Playing, player.PLAYSTATE);
		Ui.Click(mf.tl, "stopButton");
		player = Ui.Field<Player>(mf.mp, "player");
		Assert.Equal(PlayState.Playing, player.PLAYSTATE);
		// Stop builds a new player for the whole screenplay with scene lengths in seconds, and the
		// empty first scene gives 0.0.
		Assert.Equal(new object[] { 0.0, 3.0 }, player.aSceneryObject.ToArray());
	}
}
