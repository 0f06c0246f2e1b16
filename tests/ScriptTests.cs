/*
 * Tests the script window and how the timeline window keeps its scene tabs in step with it.
 * Selecting, renaming, moving or deleting a scene in either window shows up in the other. Lines
 * are written into the selected scene's grid with Ui.Write and read back per tab with Lines.
 * Further tests save and reload a project, make voice files from the lines and read a scene aloud.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Screenplay_new;
using Xunit;

public class ScriptTests
{
	/// <summary>
	/// Tab titles are taken in order and joined by commas; this works for any window that has
	/// tabControl1.
	/// </summary>
	public static string Tabs(Form window)
	{
		return string.Join(",", Ui.Field<TabControl>(window, "tabControl1").TabPages.Cast<TabPage>().Select(p => p.Text));
	}

	static string Lines(ScriptPart script, int scene)
	{
		// The first control on a scene's tab is its grid, and the empty row kept for new input is
		// left out.
		DataGridView grid = (DataGridView)Ui.Field<TabControl>(script, "tabControl1").TabPages[scene].Controls[0];
		return string.Join(" ", grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))));
	}

	[Fact]
	public void ScenesAreWrittenRenamedMovedAndDeletedAndTheTimelineFollows()
	{
		mainframe mf = Ui.Project("Film", 3);
		ScriptPart script = mf.MyScriptPart;
		script.selectScene(0);
		Assert.Equal(0, mf.tl.getCurr());
		Ui.Write(script, new[] { "ANN", "softly", "Hello." });
		Ui.Field<TextBox>(script, "nameBox").Text = "Opening";
		Ui.Click(script, "renameButton");
		// Moving right swaps Opening with the second scene. The timeline's current scene follows
		// to index 1, and the other scenes keep their names.
		Ui.Click(script, "rightButton");
		Assert.Equal("Scene 2,Opening,Scene 3", Tabs(mf.tl));
		Assert.Equal(1, mf.tl.getCurr());
		script.selectScene(2);
		Ui.Click(script, "deleteButton");
		Assert.Equal("Scene 2,Opening", Tabs(script));
		Assert.Equal(Tabs(script), Tabs(mf.tl));
		// The written line moved with its scene to tab 1.
		Assert.Equal("ANN|softly|Hello.", Lines(script, 1));

		// Selecting in the timeline selects the same scene in the script, and renaming there
		// renames the script's tab.
		Ui.Field<TabControl>(mf.tl, "tabControl1").SelectedIndex = 0;
		Assert.Equal(0, script.getCurr());
		Ui.Field<TextBox>(mf.tl, "nameBox").Text = "Arrival";
		Ui.Click(mf.tl, "renameButton");
		Assert.Equal("Arrival,Opening", Tabs(script));
	}

	[Fact]
	public void SavedProjectLoadsWithItsLinesClipsAndMedia()
	{
		mainframe mf = Ui.Project("Film", 2);
		Ui.Write(mf.MyScriptPart, new[] { "ANN", "", "First." }, new[] { "BOB", "aside", "Second." });
		string sound = Wav.Make("sound.wav", 2);
		mf.tl.addMedia(sound);
		mf.MyMediaLibrary.addFile(sound);
		mf.saveToolStripMenuItem_Click(null, System.EventArgs.Empty);

		mainframe other = new mainframe();
		other.Show();
		Ui.Open("Film.xml");
		other.loadToolStripMenuItem_Click(null, System.EventArgs.Empty);
		// The written lines come back in the second scene and the first stays empty. The clip
		// belongs to the second scene, which is selected again before it is read.
		Assert.Equal("", Lines(other.MyScriptPart, 0));
		Assert.Equal("ANN||First. BOB|aside|Second.", Lines(other.MyScriptPart, 1));
		other.tl.selectScene(1);
		Assert.Equal("Audio 1|sound.wav|0|50", TimelineTests.Clips(other.tl));
		Assert.Equal("sound.wav|Audio", LibraryWindowTests.Entries(other.MyMediaLibrary));
	}

	[Fact]
	public void CreateAudioMakesOneVoiceFilePerLineLaidEndToEndOnTheTimeline()
	{
		mainframe mf = Ui.Project("Film", 1);
		Ui.Write(mf.MyScriptPart, new[] { "ANN", "", "Good morning." }, new[] { "BOB", "", "Good morning to you, Ann." });
		// With the voice folder gone, the audio list is still written, but with no audio entries.
		Directory.Delete("Film/audio/voice");
		Ui.Click(mf.MyScriptPart, "audioButton");
		Assert.DoesNotContain("<audio", File.ReadAllText("Film/audio/audio1.xml"));
		Directory.CreateDirectory("Film/audio/voice");
		Ui.Click(mf.MyScriptPart, "audioButton");
		XmlDocument doc = new XmlDocument();
		doc.Load("Film/audio/audio1.xml");
		XmlElement[] lines = doc.SelectNodes("/sound/audio").Cast<XmlElement>().ToArray();
		Assert.Equal(2, lines.Length);
		long begin = 0;
		foreach (XmlElement line in lines)
		{
			string file = "Film/audio/voice/" + line.GetAttribute("filename");
			// The expectation takes a 44-byte header and 44100 bytes per second, so a 44144-byte
			// file gives 1000 ms.
			long length = (new FileInfo(file).Length - 44) * 1000 / 44100;
			Assert.True(length > 300);
			Assert.Equal(length.ToString(), line.GetAttribute("length"));
			Assert.Equal(begin.ToString(), line.GetAttribute("tcbegin"));
			// Each line begins where the one before ends, so the tcend of one is the tcbegin of
			// the next.
			begin += length;
			Assert.Equal(begin.ToString(), line.GetAttribute("tcend"));
		}
		// The file names differ only in the line's number, and the speaker is the line's
		// character.
		Assert.Equal("Film#1#1#.wav ANN Film#1#2#.wav BOB", string.Join(" ", lines.Select(l => l.GetAttribute("filename") + " " + l.GetAttribute("speaker"))));
		// Milliseconds become frames at 25 per second with integer division, so 1500 ms gives 37.
		long second = long.Parse(lines[1].GetAttribute("tcbegin")) * 25 / 1000;
		Assert.Matches("^Audio 1\\|Film#1#1#.wav\\|0\\|\\d+ Audio 1\\|Film#1#2#.wav\\|" + second + "\\|\\d+$", TimelineTests.Clips(mf.tl));
	}

	[Fact]
	public void VoicesAreListedTestedAndTheSceneIsReadAloud()
	{
		mainframe mf = Ui.Project("Film", 1);
		ComboBox voices = Ui.Field<ComboBox>(mf.MyScriptPart, "voiceBox");
		Assert.True(voices.Items.Count > 1);
		// Index 1 picks a voice other than the first, and the read-aloud list records it as voice
		// 1.
		voices.SelectedIndex = 1;
		Ui.Click(mf.MyScriptPart, "voiceButton");
		Ui.Write(mf.MyScriptPart, new[] { "ANN", "", "Hello." });
		Ui.Click(mf.MyScriptPart, "readButton");
		AudioComponent speech = Ui.Field<AudioComponent>(mf.MyScriptPart, "speech");
		Assert.Equal("Hello. 1", string.Join(" ", speech.alldlg.Cast<Dialog>().Select(d => d.dialogue + " " + d.voice)));
		Assert.Equal(1, speech.aktsc);
	}
}
